using UnityEngine;

namespace Lib
{
// eTouchState and eTouchTarget stand in InputController.cs.

/// <summary>
/// ユーザー入力情報.
/// </summary>
public struct stInput
{
	public eTouchState touchState;	///< タッチ状態
	public eTouchTarget touchTarget;///< タッチ対象
	public Vector2 touchBegin;		///< タッチ開始時の座標
	public Vector2 touchEnd;		///< タッチ終了時の座標
	public float touchTime;			///< タッチ時間

	/// <summary>
	/// Gives every field a set zero value, so the struct can be filled in one step.
	/// </summary>
	public static stInput Default()
	{
		stInput ret;
		ret.touchState = eTouchState.None;
		ret.touchTarget = eTouchTarget.None;
		ret.touchBegin = Vector2.zero;
		ret.touchEnd = Vector2.zero;
		ret.touchTime = 0.0f;

		return ret;
	}
}

/// <summary>
/// スワイプの情報.
/// </summary>
public struct stSwipe
{
	public eTouchState touchState;	///< タッチ状態
	public Vector2 touchBegin;		///< タッチ開始時の座標
	public Vector2 touchEnd;		///< タッチ終了時の座標

	/// <summary>
	/// Sets state None and zero positions.
	/// </summary>
	public static stSwipe Default()
	{
		stSwipe ret;
		ret.touchState = eTouchState.None;
		ret.touchBegin = Vector2.zero;
		ret.touchEnd = Vector2.zero;

		return ret;
	}
}
}
