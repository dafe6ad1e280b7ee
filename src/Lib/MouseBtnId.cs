/*
 * Declares MouseBtnId: Left 0, Right 1, Center 2, Num 3.
 */
namespace Telvefen.Lib
{
    public enum MouseBtnId
    {
        Invalid = -1,
        Left,   // 左ボタン
        Right,  // 右ボタン
        Center, // 中央ボタン

        Num
    }
}
