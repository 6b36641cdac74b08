namespace Lib
{
    /// <summary>
    /// Pooling of loaded resources. Only the management types are used: they are passed where
    /// SpriteRend.LoadMultiple takes its sprite index.
    /// </summary>
    public static class Pooling
    {
        /// <summary>
        /// 管理定義の種類。None は番号無し（スプライト名をそのまま使う：負の番号）
        /// </summary>
        public static class eManageDefType
        {
            public const int None = -1;
        }
    }
}
