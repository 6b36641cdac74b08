/*
 * Groups enums for platform results, states and options: license checks, achievements,
 * leaderboards, multiplayer rooms and matches, quests and purchases. Most enums use implicit
 * values counting up from zero, so their order fixes their numbers. Those with explicit values
 * keep their numbers however members are arranged, which matters when an integer code is cast to
 * one of them.
 */
using UnityEngine;


public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}

public enum AN_PlusBtnSize {
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}
public enum AN_LicenseRequestResult {

	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}

public enum AdroidActivityResultCodes {
	/// <summary>
	/// RESULT_OK is -1 and RESULT_CANCELED is 0, so success is negative, and a test such as code
	/// &gt; 0 would miss it.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum GPAchievementState {
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}

public enum GPAchievementType {
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}

public enum GPBoardTimeSpan {
	/// <summary>
	/// Explicit values 0 to 2 pin each span to a fixed integer, the same three numbers
	/// GCBoardTimeSpan uses.
	/// </summary>
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
}

public enum GPCollectionType {
	GLOBAL,
	FRIENDS
}

public enum GPConnectionState {
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GPGameRequestType {
	/// <summary>
	/// Numbering starts at 1, so casting 0 gives a value that matches no member.
	/// </summary>
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum GPLogLevel {
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}

public enum GP_AppStateStatusCodes {
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	/// <summary>
	/// Codes jump from 7 to 14 and then to 2000, so they are not contiguous and cannot serve as
	/// array indexes or a 0-to-N range check.
	/// </summary>
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

public enum GP_GamesActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	/// <summary>
	/// These codes sit far above RESULT_FIRST_USER, while the first three repeat the values of
	/// AdroidActivityResultCodes.
	/// </summary>
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}

public enum GP_InvitationType {
	INVITATION_TYPE_REAL_TIME,
	INVITATION_TYPE_TURN_BASED
}

public enum GP_QuestSortOrder {
	SORT_ORDER_RECENTLY_UPDATED_FIRST,
	SORT_ORDER_ENDING_SOON_FIRST
}

public enum GP_QuestState {
	/// <summary>
	/// States start at 1, so 0 matches no member.
	/// </summary>
	STATE_UPCOMING = 1,
	STATE_OPEN = 2,
	STATE_ACCEPTED = 3,
	STATE_COMPLETED = 4,
	STATE_EXPIRED = 5,
	STATE_FAILED = 6
}

public enum GP_RTM_MessageType {
	Reliable,
	Unreliable
}

public enum GP_RTM_PackageType {
	RELIABLE,
	UNRELIABLE
}

public enum GP_RTM_ParticipantStatus {
	STATUS_NOT_INVITED_YET,
	STATUS_INVITED,
	STATUS_JOINED,
	STATUS_DECLINED,
	STATUS_LEFT,
	STATUS_FINISHED,
	STATUS_UNRESPONSIVE
}

public enum GP_RTM_RoomStatus {
	/// <summary>
	/// ROOM_VARIANT_DEFAULT is -1, below the statuses that run from 0 to 3.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
}

public enum GP_TBM_MatchStatus {
	MATCH_STATUS_AUTO_MATCHING,
	MATCH_STATUS_ACTIVE,
	MATCH_STATUS_COMPLETE,
	MATCH_STATUS_EXPIRED,
	MATCH_STATUS_CANCELED
}

public enum GP_TBM_MatchTurnStatus {
	MATCH_TURN_STATUS_INVITED,
	MATCH_TURN_STATUS_MY_TURN,
	MATCH_TURN_STATUS_THEIR_TURN,
	MATCH_TURN_STATUS_COMPLETE
}

public enum GP_TBM_MatchesSortOrder {
	SORT_ORDER_MOST_RECENT_FIRST,
	SORT_ORDER_SOCIAL_AGGREGATION
}

public enum GoogleGender {
	Unknown,
	Male,
	Female
}

public enum GooglePurchaseState {
	PURCHASED,
	CANCELED,
	REFUNDED
}
