using UnityEngine;

namespace ZenbeZo {
    // ほかのオブジェクトの前後左右どっちに出現するか
    public enum eUnitSetType {
        /// <summary>
        /// Negative so it sits outside the fixed directions 0..Num-1.
        /// </summary>
        Random = -1,
        Front = 0, // 前方（進む方向）
        Back, // 後方
        Left, // 左
        Right, // 右
        Around, // 周囲
        Center, // 中心
        /// <summary>
        /// Count of fixed placements, 6; Random is not counted.
        /// </summary>
        Num
    }
}
