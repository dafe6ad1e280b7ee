/*
 * Declares SpriteAnimType and SpriteAnimCategory, each with Invalid at -1 and Num as its member
 * count.
 */
using UnityEngine;

namespace Telvefen.Lib
{
    public enum SpriteAnimType
    {
        Invalid = -1,
        Pos,
        PosX,
        PosY,
        PosZ,
        PosOffset,
        PosOffsetX,
        PosOffsetY,
        PosOffsetZ,
        Scale1,
        Scale2,
        ScaleX,
        ScaleY,
        Size,
        Rotate,
        Alpha,
        TexCoord,
        ChangeSprite,
        ChangeSpriteFlipH,
        ChangeSpriteFlipV,
        /// <summary>
        /// Num is 19, from Pos at 0 to ChangeSpriteFlipV at 18.
        /// </summary>
        Num
    }

    public enum SpriteAnimCategory
    {
        Invalid = -1,
        Begin,
        Loop,
        End,
        /// <summary>
        /// Num is 3 here.
        /// </summary>
        Num
    }
}
