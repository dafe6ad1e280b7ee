/*
 * Declares SeCategory: System, Main and Sub as 0 to 2, Num 3.
 */
using UnityEngine;

namespace Telvefen.Lib
{
    public enum SeCategory
    {
        Invalid = -1,
        System,
        Main,
        Sub,

        Num
    }
}
