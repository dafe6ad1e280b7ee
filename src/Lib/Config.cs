/*
 * Declares the input setting enums. Every enum here reserves Invalid as -1 and ends its real
 * members with Num, so Num equals the member count and bounds loops over 0..Num-1.
 */
using UnityEngine;

namespace Telvefen.Lib
{
    public enum ButtonConfig
    {
        Invalid = -1,
        Circle,
        Cross,

        /// <summary>
        /// Num is 2, the count of Circle and Cross.
        /// </summary>
        Num
    }

    public enum OperateType
    {
        Invalid = -1,
        Pad,
        TouchPanel,

        Num
    }

    public enum TouchOperateType
    {
        Invalid = -1,
        Tablet,
        Mouse,

        Num
    }

    // ボタン
    public enum BtnId
    {
        Invalid = -1,

        // コントローラ
        ALL = 0,
        ALU,
        ALR,
        ALD,
        DLL,
        DLU,
        DLR,
        DLD,
        DRL,
        DRU,
        DRR,
        DRD,
        ST,
        SL,
        L1,
        L2,
        L3,
        R1,
        R2,
        R3,

        // 共通
        Decide,
        Cancel,
        Escape,

        // タッチ
        Stick,
        Trackpad,

        // 状況による振り分け
        Common_01,
        Common_02,
        Common_03,
        Common_04,
        Common_05,
        Common_06,
        Common_07,
        Common_08,
        Common_09,
        Common_10,
        Common_11,
        Common_12,
        Common_13,
        Common_14,
        Common_15,
        Common_16,
        Common_17,
        Common_18,
        Common_19,
        Common_20,
        Common_21,
        Common_22,
        Common_23,
        Common_24,

        // ダイアログ
        Yes,
        No,

        // デバッグ
        Debug_01,
        Debug_02,
        Debug_03,
        Debug_04,
        Debug_05,
        Debug_06,
        Debug_07,
        Debug_08,
        Debug_09,
        Debug_10,
        Debug_11,
        Debug_12,

        DebugPause,
        DebugOneUpdate,

        /// <summary>
        /// Num is 65: 20 controller ids, Decide, Cancel, Escape, 2 touch ids, 24 Common ids, Yes,
        /// No, 12 debug ids and the 2 debug step ids.
        /// </summary>
        Num,

        // for PS4
        DLeft = DLL,
        DUp = DLU,
        DRight = DLR,
        DDown = DLD,

        /// <summary>
        /// The aliases sit after Num and reuse values of earlier members, so they add no ids and
        /// leave Num at 65; ToString on a shared value may return either name.
        /// </summary>
        ALeft = ALL,
        AUp = ALU,
        ARight = ALR,
        ADown = ALD,

        Square = DRL,
        Triangle = DRU,
        Circle = DRR,
        Cross = DRD,

        Start = ST,
        Select = SL,
    }

    public enum BtnEditId
    {
        Invalid = -1,

        // コントローラ
        LL = 0,
        LU,
        LR,
        LD,
        RL,
        RU,
        RR,
        RD,

        ST,
        SL,

        L1,
        R1,

        Decide,
        Cancel,

        /// <summary>
        /// Num is 14: LL to RD as 0 to 7, then ST, SL, L1, R1, Decide and Cancel.
        /// </summary>
        Num,

        // for PS4
        DLeft = LL,
        DUp = LU,
        DRight = LR,
        DDown = LD,

        Square = RL,
        Triangle = RU,
        Circle = RR,
        Cross = RD,

        Start = ST,
        Select = SL,
    }

    /// <summary>
    /// Holds the same names at the same values 0 to 13 as BtnEditId, without the aliases, so a cast
    /// between the two keeps the name.
    /// </summary>
    public enum BtnEditBaseId
    {
        Invalid = -1,

        // コントローラ
        LL = 0,
        LU,
        LR,
        LD,
        RL,
        RU,
        RR,
        RD,
        ST,
        SL,
        L1,
        R1,
        Decide,
        Cancel,

        Num,
    }

    public enum InputConfig
    {
        Invalid = -1,
        TypeXB360,
        TypePS4,
        Custom,

        /// <summary>
        /// Num is 3: TypeXB360, TypePS4 and Custom.
        /// </summary>
        Num
    }
}
