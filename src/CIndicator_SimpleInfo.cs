/*
 * Shows a fixed-size information panel for an item (globe, stone, consumable or grimoire) or for a
 * skill, built from a pool of display objects created once in OnInit. Callers choose the kind with
 * SetType, then supply content through SetItemData, SetExpendItemId or SetSkillId. Each content
 * change first hides every object in Unset; Setup then shows and fills only the objects the
 * current kind needs. Parameter texts go into seven interchangeable font slots, handed out in
 * order by GetUsableFontDispObject. Open and Close only move a small state machine, which OnUpdate
 * advances and OnRender checks before drawing.
 */
using UnityEngine;

namespace Telvefen
{
public class CIndicator_SimpleInfo
{
    /// <summary>
    /// Panel width and height, passed to the background panel in OnInit; the offsets used in Setup
    /// place content within this 336 by 160 area.
    /// </summary>
    public const float SIZE_W = 336.0f;
    public const float SIZE_H = 160.0f;

    /// <summary>
    /// Lifecycle state. It starts at Invalid, and only Open and Close change it afterwards;
    /// OnUpdate then moves it on to Wait or End.
    /// </summary>
    private enum State
    {
        Invalid = -1,
        End,
        Open,
        Close,
        Wait,

        Num,
    }

    /// <summary>
    /// Selects which branch of Setup fills the panel. The four item kinds share one branch, and
    /// Skill reads from the skill database instead.
    /// </summary>
    public enum Type
    {
        Invalid = -1,
        Globe,
        Stone,
        Expend,
        Grimoire,
        Skill,

        Num,
    }

    /// <summary>
    /// Indexes into m_DispObj, so the order matters. OnInit and GetUsableFontDispObject loop over
    /// contiguous ranges, Setup reaches the grade sprites as Spr_Grade1 plus i, and Num (22) sizes
    /// the array.
    /// </summary>
    private enum DispObjId
    {
        Invalid         = -1,
        Panel_Bg        = 0,
        Spr_IconBg,
        Spr_Icon,
        Spr_Attack,
        Spr_UseMp,
        Spr_StoneSlot,
        Spr_Grade1,
        Spr_Grade2,
        Spr_Grade3,
        Spr_Grade4,
        Spr_SpIcon,
        Spr_Lv,
        Spr_HaveNum,
        Spr_EquipIcon,
        Font_Name,
        Font_Param1,
        Font_Param2,
        Font_Param3,
        Font_Param4,
        Font_Param5,
        Font_Param6,
        Font_Param7,

        Num,
    }

    /// <summary>
    /// One display object per DispObjId entry. It is allocated in OnInit and set to null in OnExit,
    /// so every setter that indexes it needs OnInit to have run first.
    /// </summary>
    private Telvefen.Lib.CDispObject[]   m_DispObj;

    private Type                m_Type          = Type.Invalid;
    private State               m_State         = State.Invalid;
    private Vector2             m_Pos           = new Vector2();
    /// <summary>
    /// The panel's own item data, filled through Copy in SetItemData and emptied in Unset.
    /// </summary>
    private CItemData           m_ItemData      = new CItemData();
    /// <summary>
    /// The caller's item object as it was passed in. SetItemData compares it by reference, together
    /// with the content check, to skip rebuilding for the same input.
    /// </summary>
    private CItemData           m_ItemDataAddr;
    private SkillId             m_SkillId       = SkillId.Invalid;
    private bool                m_bVisible      = true;
    /// <summary>
    /// Read only inside Setup. Changing this flag or m_bVisibleEquipIcon has an effect only on the
    /// next rebuild, which SetItemData skips for unchanged data.
    /// </summary>
    private bool                m_bVisibleHaveNum;
    private bool                m_bVisibleEquipIcon;

    public CIndicator_SimpleInfo()
    {
    }

    public void OnInit()
    {
        m_Pos.x = 0.0f;
        m_Pos.y = 0.0f;

        // Every slot is filled with a fresh object before any OnInit_ call. Later code indexes any
        // slot without a null check.
        m_DispObj = new Telvefen.Lib.CDispObject[(int)DispObjId.Num];
        for (int i = 0; i < m_DispObj.Length; i++)
        {
            m_DispObj[i] = new Telvefen.Lib.CDispObject();
        }

        m_DispObj[(int)DispObjId.Panel_Bg].OnInit_Panel( SpriteListId.Main_Interface_1, PanelType.CommonPanelA, 0.0f, 0.0f, SIZE_W, SIZE_H );

        // Sprites start with SpriteDataId.Invalid; Setup gives them real sprite ids when it shows
        // them.
        for( int i = (int)DispObjId.Spr_IconBg; i <= (int)DispObjId.Spr_EquipIcon; i++ )
        {
            m_DispObj[i].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.Invalid, 0.0f, 0.0f );
        }

        // Covers the name and all seven parameter slots with the same font settings;
        // GetUsableFontDispObject adjusts the proportional flag later.
        for( int i = (int)DispObjId.Font_Name; i <= (int)DispObjId.Font_Param7; i++ )
        {
            m_DispObj[i].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0.0f, 0.0f, false, false, false );
        }
    }

    public void OnExit()
    {
        if( m_DispObj != null )
        {
            for (int i = 0; i < m_DispObj.Length; i++)
            {
                m_DispObj[i].OnExit();
                m_DispObj[i] = null;
            }
            m_DispObj = null;
        }
    }

    /// <summary>
    /// Each transition takes one call: Open becomes Wait on the next update, and Close becomes End.
    /// Invalid and Wait stay as they are.
    /// </summary>
    public void OnUpdate()
    {
        if( IsEnd() )
        {
            return;
        }

        switch( m_State )
        {
            case State.Open:
            {
                ChangeState( State.Wait );
            }   break;

            case State.Close:
            {
                ChangeState( State.End );
            }   break;

            case State.Wait:
            {
            }   break;
        }
    }

    /// <summary>
    /// Draws in every state except End, including Invalid before Open is called. Objects hidden by
    /// Unset are still passed to OnRender, so each object's own visibility decides what appears.
    /// </summary>
    public void OnRender()
    {
        if( IsEnd() )
        {
            return;
        }

        if( m_bVisible == false )
        {
            return;
        }

        for (int i = 0; i < m_DispObj.Length; i++)
        {
            m_DispObj[i].OnRender();
        }
    }


    public void Open()
    {
        ChangeState( State.Open );
    }

    public void Close()
    {
        ChangeState( State.Close );
    }

    /// <summary>
    /// Only hides the content and does not call Setup, so nothing shows until data arrives through
    /// SetItemData or SetSkillId. Passing the current type returns early and keeps what is shown.
    /// </summary>
    public void SetType( Type type )
    {
        if( m_Type == type )
        {
            return;
        }

        m_Type = type;
        Unset();
    }

    public void SetItemData( CItemData itemdata )
    {
        // Both tests must pass to skip the rebuild: the same object passed again with the same
        // content. A different object with equal content still rebuilds.
        if( itemdata == m_ItemDataAddr && m_ItemData.IsEqual( itemdata ) )
        {
            return;
        }

        // Unset comes first because it clears m_ItemData and m_ItemDataAddr; doing the copy
        // beforehand would lose the new data.
        Unset();
        m_ItemData.Copy( itemdata );
        m_ItemDataAddr = itemdata;
        Setup();
    }

    /// <summary>
    /// One work object shared by every panel. Because SetExpendItemId always passes this same
    /// instance, the reference test in SetItemData always matches after the first call, and IsEqual
    /// alone decides whether the panel rebuilds.
    /// </summary>
    private static CItemData s_WorkItemData = new CItemData();
    public void SetExpendItemId( ExpendItemId ei_id )
    {
        s_WorkItemData.Clear();
        s_WorkItemData.SetItemId( ItemUtility.GetItemIdFromExpendItemId( ei_id ) );
        SetItemData( s_WorkItemData );
    }

    public void SetSkillId( SkillId skill_id )
    {
        if( m_SkillId == skill_id )
        {
            return;
        }

        // Unset resets m_SkillId to Invalid, so the new id must be stored after it and before
        // Setup reads it.
        Unset();
        m_SkillId = skill_id;
        Setup();
    }

    /// <summary>
    /// Moves every display object to the same base point. Each object's placement inside the panel
    /// comes from the offset that Setup gives it.
    /// </summary>
    public void SetPos( float x, float y )
    {
        m_Pos.x = x;
        m_Pos.y = y;
        for (int i = 0; i < m_DispObj.Length; i++)
        {
            m_DispObj[i].SetPos( x, y );
        }
    }

    public void SetVisible( bool bVisible )
    {
        m_bVisible = bVisible;
    }

    public void SetVisibleExpendHaveNum( bool bVisible )
    {
        m_bVisibleHaveNum = bVisible;
    }

    public void SetVisibleEquipIcon( bool bVisible )
    {
        m_bVisibleEquipIcon = bVisible;
    }

    public bool IsWait()
    {
        return m_State == State.Wait;
    }

    public bool IsEnd()
    {
        return m_State == State.End;
    }

    private void ChangeState( State state )
    {
        m_State = state;
    }

    /// <summary>
    /// Expects Unset to have run just before it: font slots are claimed by finding hidden ones, so
    /// slots still visible from earlier content would be skipped. If the item or skill has no
    /// database entry, only the background panel and the optional equip icon show.
    /// </summary>
    private void Setup()
    {
        m_DispObj[(int)DispObjId.Panel_Bg].SetVisible( true );

        if( m_bVisibleEquipIcon == true )
        {
            var disp = m_DispObj[(int)DispObjId.Spr_EquipIcon];
            disp.GetSprite().SetFromSpriteDataId( SpriteDataId.SysScr_EquipIcon );
            disp.SetPosOffset( 10.0f, 12.0f );
            disp.SetVisible( true );
        }

        Telvefen.Lib.CDispObject disp_obj;
        switch( m_Type )
        {
            case Type.Globe:
            case Type.Stone:
            case Type.Expend:
            case Type.Grimoire:
            {
                var itemdata = m_ItemData.GetDB();
                if( itemdata != null )
                {
                    // 変数.
                    var player_data = CPlayData.GetInstance();

                    // 名前, アイコンのセット.
                    m_DispObj[(int)DispObjId.Font_Name].SetupFont( m_ItemData.GetItemName(), 84.0f, 8.0f );
                    m_DispObj[(int)DispObjId.Spr_IconBg].SetupSprite( SpriteDataId.InfoIndicator_IconBg, 44.0f, 44.0f );
                    m_DispObj[(int)DispObjId.Spr_Icon].SetupSprite( itemdata.m_SpriteDataId, 44.0f, 44.0f );

                    // 種類別の情報表示.
                    switch( m_Type )
                    {
                        // 魔晶.
                        case Type.Globe:
                        {
                            var itemdata_globe = itemdata.GetParamGlobe();

                            // 威力.
                            m_DispObj[(int)DispObjId.Spr_Attack].SetupSprite( SpriteDataId.InfoIndicator_Text_Attack, 84.0f, 32.0f );
                            disp_obj = GetUsableFontDispObject();
                            // "{0,3}" right-aligns to three characters, so 7 becomes "  7" and
                            // 1234 stays "1234". Clearing the proportional flag afterwards gives
                            // digits a fixed width, which keeps this column aligned with the one
                            // below.
                            disp_obj.SetText( string.Format( "{0,3}", m_ItemData.GetGlobeAttack() ) );
                            disp_obj.SetPosOffset( 218.0f, 32.0f );
                            disp_obj.SetVisible( true );
                            disp_obj.GetFont().SetProportionalFlag( false );

                            // スロット数.
                            m_DispObj[(int)DispObjId.Spr_StoneSlot].SetupSprite( SpriteDataId.InfoIndicator_Text_StoneSlot, 84.0f, 56.0f );
                            disp_obj = GetUsableFontDispObject();
                            disp_obj.SetText( string.Format( "{0,3}", m_ItemData.GetGlobeStoneSlot() ) );
                            disp_obj.SetPosOffset( 218.0f, 56.0f );
                            disp_obj.SetVisible( true );
                            disp_obj.GetFont().SetProportionalFlag( false );

                            // スキル発動率.
                            for( int i = 0; i < (int)ActionGrade.Num; i++ )
                            {
                                disp_obj = m_DispObj[(int)DispObjId.Spr_Grade1+i];
                                disp_obj.GetSprite().SetFromSpriteDataId( (SpriteDataId)( (int)SpriteDataId.InfoIndicator_Text_Grade1 + i ) );
                                disp_obj.SetPosOffset( 9.0f + 82.0f*i, 80.0f );
                                disp_obj.SetVisible( true );

                                disp_obj = GetUsableFontDispObject();
                                disp_obj.GetFont().SetText( m_ItemData.GetGlobeSkillRate( (ActionGrade)i ).ToString( "F2" ) );
                                disp_obj.SetPosOffset( 41.0f+82.0f*i, 80.0f );
                                disp_obj.SetVisible( true );
                            }

                            // スペシャルステータス.
                            if( itemdata_globe.m_SpStatusId != SpStatusId.Invalid )
                            {
                                disp_obj = m_DispObj[(int)DispObjId.Spr_SpIcon];
                                disp_obj.GetSprite().SetFromSpriteDataId( SpriteDataId.InfoIndicator_SpIcon );
                                disp_obj.SetPosOffset( 9.0f, 104.0f + 1.0f );
                                disp_obj.SetVisible( true );

                                // The looked-up info is used as a format string, and the status
                                // value fills its {0}.
                                var info = CDBParam.GetSpStatusInfo( itemdata_globe.m_SpStatusId );
                                disp_obj = GetUsableFontDispObject();
                                disp_obj.SetText( string.Format( info, itemdata_globe.m_SpStatusValue ) );
                                disp_obj.SetPosOffset( 33.0f, 104.0f );
                                disp_obj.SetVisible( true );
                            }
                        }   break;

                        // 魔石.
                        case Type.Stone:
                        {
                            var itemdata_stone = itemdata.GetParamStone();

                            // スペシャルステータス.
                            var info = CDBParam.GetSpStatusInfo( itemdata_stone.m_SpStatusId );
                            disp_obj = GetUsableFontDispObject();
                            disp_obj.SetText( string.Format( info, m_ItemData.GetStoneSpStatusValue() ) );
                            disp_obj.SetPosOffset( 9.0f, 80.0f );
                            disp_obj.SetVisible( true );
                        }   break;

                        // 再生薬.
                        case Type.Expend:
                        {
                            var itemdata_expend = itemdata.GetParamExpend();

                            disp_obj = GetUsableFontDispObject();
                            // The item's info text is the format string: {0} receives the HP
                            // recovery and {1} the MP recovery.
                            disp_obj.GetFont().SetText( string.Format( itemdata.m_Info, itemdata_expend.m_RecoveryHp, itemdata_expend.m_RecoveryMp ) );
                            disp_obj.SetPosOffset( 9.0f, 80.0f );
                            disp_obj.SetVisible( true );

                            if( m_bVisibleHaveNum == true )
                            {
                                // The stored item id is converted back to a consumable id to look
                                // up how many the player holds.
                                var num = player_data.GetExpendItemHaveNum( ItemUtility.GetExpendItemIdFromItemId( m_ItemData.GetItemId() ) );

                                disp_obj = m_DispObj[(int)DispObjId.Spr_HaveNum];
                                // The count is turned into a digit sprite by adding it to
                                // Value_S_White_0, so the digit sprites must be consecutive
                                // from N0 and the count must not run past the last one.
                                disp_obj.GetSprite().SetFromSpriteDataId( (SpriteDataId)( (int)( SpriteDataId.Value_S_White_0 + num ) ) );
                                disp_obj.SetPosOffset( 73.0f, 19.0f );
                                disp_obj.SetVisible( true );
                            }
                        }   break;

                        // 魔導書.
                        case Type.Grimoire:
                        {
                            if( m_Type == Type.Grimoire )
                            {
                                // The skill rank goes into the same Spr_Lv object and position
                                // that the Skill case uses.
                                var data = itemdata.GetParamGrimoire();

                                // スキルランク.
                                disp_obj = m_DispObj[(int)DispObjId.Spr_Lv];
                                // Rank 1 maps to InfoIndicator_Text_Grade1 itself, rank 2 to the next
                                // id, and so on. A level of 0 or less would point before the first
                                // rank sprite.
                                disp_obj.GetSprite().SetFromSpriteDataId( (SpriteDataId)( (int)SpriteDataId.InfoIndicator_Text_Grade1 + ( data.m_SkillLevel-1 ) ) );
                                disp_obj.SetPosOffset( 56.0f, 54.0f );
                                disp_obj.SetVisible( true );

                                // 説明文.
                                disp_obj = GetUsableFontDispObject();
                                disp_obj.GetFont().SetText( itemdata.m_Info );
                                disp_obj.SetPosOffset( 9.0f, 80.0f );
                                disp_obj.SetVisible( true );
                            }
                        }   break;
                    }
                }
            }   break;

            case Type.Skill:
            {
                // Nothing beyond the panel background shows when the skill id has no entry in the
                // database.
                var skill_data = CDBParam.GetSkillData( m_SkillId );
                if( skill_data != null )
                {
                    var object_data = CDBParam.GetObjectData( skill_data.m_ObjectId );

                    // 名前, アイコンのセット.
                    m_DispObj[(int)DispObjId.Font_Name].SetupFont( skill_data.m_Name, 84.0f, 8.0f );
                    m_DispObj[(int)DispObjId.Spr_IconBg].SetupSprite( SpriteDataId.InfoIndicator_IconBg, 44.0f, 44.0f );
                    m_DispObj[(int)DispObjId.Spr_Icon].SetupSprite( skill_data.m_SpriteDataId, 44.0f, 44.0f );

                    // ランク.
                    disp_obj = m_DispObj[(int)DispObjId.Spr_Lv];
                    // Uses the same rank-to-sprite offset as the grimoire case: m_Level 1 gives
                    // InfoIndicator_Text_Grade1.
                    disp_obj.GetSprite().SetFromSpriteDataId( (SpriteDataId)( (int)SpriteDataId.InfoIndicator_Text_Grade1 + ( skill_data.m_Level-1 ) ) );
                    disp_obj.SetPosOffset( 56.0f, 54.0f );
                    disp_obj.SetVisible( true );

                    // 威力.
                    disp_obj = m_DispObj[(int)DispObjId.Spr_Attack];
                    disp_obj.GetSprite().SetFromSpriteDataId( SpriteDataId.InfoIndicator_Text_Attack );
                    disp_obj.SetPosOffset( 84.0f, 32.0f );
                    disp_obj.SetVisible( true );

                    disp_obj = GetUsableFontDispObject();
                    // Shows the object's main and sub attack added together, so 30 and 12 print as
                    // " 42".
                    disp_obj.GetFont().SetText( string.Format( "{0,3}", object_data.m_Attack_Main + object_data.m_Attack_Sub ) );
                    disp_obj.SetPosOffset( 218.0f, 32.0f );
                    disp_obj.SetVisible( true );
                    disp_obj.GetFont().SetProportionalFlag( false );

                    // 使用MP.
                    disp_obj = m_DispObj[(int)DispObjId.Spr_UseMp];
                    disp_obj.GetSprite().SetFromSpriteDataId( SpriteDataId.InfoIndicator_Text_UseMp );
                    disp_obj.SetPosOffset( 84.0f, 56.0f );
                    disp_obj.SetVisible( true );

                    disp_obj = GetUsableFontDispObject();
                    disp_obj.GetFont().SetText( string.Format( "{0,3}", skill_data.m_UseMP ) );
                    disp_obj.SetPosOffset( 218.0f, 56.0f );
                    disp_obj.SetVisible( true );
                    disp_obj.GetFont().SetProportionalFlag( false );

                    // 説明文.
                    disp_obj = GetUsableFontDispObject();
                    // Two info lines are joined with a newline, and SetNewLineAddY adds 2 units of
                    // extra spacing between them. The text starts at y 83 instead of 80.
                    disp_obj.SetText( string.Format( "{0}\n{1}", skill_data.m_Info1, skill_data.m_Info2 ) );
                    disp_obj.SetPosOffset( 9.0f, 83.0f );
                    disp_obj.SetNewLineAddY( 2.0f );
                    disp_obj.SetVisible( true );
                }
            }   break;
        }
    }

    /// <summary>
    /// Hides all objects, including the background panel, and clears both the item data and the
    /// skill id. Any content setter must therefore rebuild everything through Setup.
    /// </summary>
    private void Unset()
    {
        for( int i = 0; i < m_DispObj.Length; i++ )
        {
            m_DispObj[i].SetVisible( false );
        }
        m_ItemData.Clear();
        m_ItemDataAddr = null;

        m_SkillId = SkillId.Invalid;
    }

    /// <summary>
    /// Returns the first hidden slot from Font_Param1 to Font_Param7, so slots are handed out in
    /// the order Setup asks for them, and it returns null when all seven are visible. Font_Name is
    /// outside this range and stays reserved for the name. Each handed-out slot gets its
    /// proportional flag set again; fixed-width columns turn it off after setting text.
    /// </summary>
    private Telvefen.Lib.CDispObject GetUsableFontDispObject()
    {
        for( int i = (int)DispObjId.Font_Param1; i <= (int)DispObjId.Font_Param7; i++ )
        {
            if( m_DispObj[i].IsVisible() == false )
            {
                m_DispObj[i].GetFont().SetProportionalFlag( true );
                return m_DispObj[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Picks a colour from comparing two values: val1 above val2 gives COLOR_VALUE_DOWN, below
    /// gives COLOR_VALUE_UP, and equal gives COLOR_NORMAL. For example, 5 against 8 returns
    /// COLOR_VALUE_UP.
    /// </summary>
    private Vector4 GetCompareColor( float val1, float val2 )
    {
        if( val1 > val2 )
        {
            return ItemDef.COLOR_VALUE_DOWN;
        }
        else if( val1 < val2 )
        {
            return ItemDef.COLOR_VALUE_UP;
        }
        return ItemDef.COLOR_NORMAL;
    }
}
}
