/*
 * Declares ad banner sizes, numbered from 1, and in-app purchase resolution results.
 */
using UnityEngine;


public enum GADBannerSize {
	BANNER = 1
	,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE
}
public enum GADInAppResolution {

	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}
