using UnityEngine;

namespace Telvefen.Lib
{
    /// <summary>
    /// Num is the count of sound types, and Invalid at -1 falls outside it.
    /// </summary>
    public enum SoundType
    {
        Invalid = -1,
        Se,
        Bgm,

        Num
    }
    public enum SeCategory
    {
        Invalid = -1,
        System,
        Main,
        Sub,

        Num
    }
}
