/*
 * Declares iOS-side enums for dialogs, screen anchors, store errors, Game Center boards, pickers,
 * gallery formats, purchases and ad placement.
 */
using UnityEngine;


public enum IOSDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}

public enum ScreenPosition {
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}

public enum IOSTransactionErrorCode {
	SKErrorUnknown,
	SKErrorClientInvalid,
	SKErrorPaymentCancelled,
	SKErrorPaymentInvalid,
	SKErrorPaymentNotAllowed,
	SKErrorStoreProductNotAvailable

}

public enum GCBoardTimeSpan {
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
}

public enum GCCollectionType {
	/// <summary>
	/// FRIENDS is 0 and GLOBAL is 1, the reverse of GPCollectionType, so a value cast from one enum
	/// to the other lands on the opposite collection.
	/// </summary>
	FRIENDS = 0,
	GLOBAL = 1
}

public enum GameCenterDataSendType {
	RELIABLE,
	UNRELIABLE
}

public enum IOSDateTimePickerMode {
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4
}

public enum IOSGalleryLoadImageFormat {
	PNG,
	JPEG
}

public enum InAppPurchaseState {
	Purchased,
	Failed,
	Deferred,
	Restored
}

public enum iAdGravity {
	TOP,
	BOTTOM
}
