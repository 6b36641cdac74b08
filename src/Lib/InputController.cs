/*
 * Input enums for platform, tap kind, touch phase and touch region, each with None at -1 and Num
 * after the last real value.
 */
using ZenbeZo;
using UnityEngine;

namespace Lib
{
    public enum eInputType {
        None = -1,
        PC = 0,
        Android,
        iOS,
        Num
    }

    public enum eTap
    {
        None = -1,
        Yes = 0,
        No,
        Reset,
        Long,
        Return,
        Num
    }

    public enum eTouchState
    {
        None = -1,
        Down = 0,
        Keep,
        Up,
        Num
    }

    public enum eTouchTarget
    {
        None = -1,
        Left = 0,
        Right,
        Center,
        Num,
        /// <summary>
        /// Start and End alias Left and Center, so Start to End covers all three real targets.
        /// </summary>
        Start = Left,
        End = Center
    }

}
