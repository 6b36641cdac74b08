/*
 * Declares Facebook app request states, request action kinds and profile image sizes.
 */
using UnityEngine;



public enum FBAppRequestState {
	Pending,
	Deleted
}

public enum FBAppRequestActionType {
	Send,
	AskFor,
	Turn,
	Undefined
}

public enum FacebookProfileImageSize {
	large,
	normal,
	small,
	square
}
