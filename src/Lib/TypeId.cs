/*
 * Declares TypeId with S8 at 0 through Vector3 at 8, so Num is 9.
 */
using UnityEngine;

namespace Telvefen.Lib
{
    // 汎用型ID
    public enum TypeId
    {
        Invalid = -1,

        S8 = 0,
        S16,
        S32,
        U8,
        U16,
        U32,
        F32,
        Vector2,
        Vector3,

        Num
    }
}
