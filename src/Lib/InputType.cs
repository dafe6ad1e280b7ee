namespace Telvefen.Lib
{
    /// <summary>
    /// Like the other enums here, Invalid is -1 and Num is the count of real entries.
    /// </summary>
    public enum InputType
    {
        Invalid = -1,
        Pad,        // ゲームパッド
        Touch,      // タッチパネル
        Mouse,      // マウス
        Keyboard,   // キーボード

        Num
    }
}
