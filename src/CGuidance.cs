/*
 * Builds and drives an in-game heads-up display: virtual-pad button overlays, four action skill
 * buttons with reload fill, a consumable item slot, a countdown timer, a money readout,
 * abnormal-status icons and three gauges. OnInit takes sprites from the sprite manager, places
 * them from virtual-pad button areas and reads the starting values from the play data. OnUpdate
 * runs each frame: it applies one shared fade alpha to every element and then restyles each
 * element from live play data. OnRender draws the result, and OnExit releases everything.
 * ProcEvent lets outside code switch the auto-lock label, start a fade or shake the HP gauge.
 */
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen
{
	public class CGuidance
	{
		/// <summary>
		/// Commands accepted by ProcEvent; Invalid and Num are range markers and have no case
		/// there.
		/// </summary>
		public enum EventId
		{
			Invalid = -1,

			ChangeAutoLockOn,	// 自動Lockオンの有効/無効を変更。
			FadeIn,				// フェードイン。
			FadeOut,			// フェードアウト。
			HpGaugeShake,		// HpGaugeを震わせる。

			Num,
		}

		/// <summary>
		/// Per-status sprite set, one per AbnormalStatusType; m_bValid holds whether the status was
		/// active on the previous update so a newly started status can be detected.
		/// </summary>
		public class AbnormalStatusData
		{
			public CSpriteSimple m_SprIcon;
			public CSpriteSimple m_SprValue1;
			public CSpriteSimple m_SprValue2;
			public CSpriteSimple m_SprValue3;
			public bool m_bValid;
		}

		
		/// <summary>
		/// Read only by IsEnd in the shown code.
		/// </summary>
		private State m_State;
		/// <summary>
		/// Indexed by SprId; allocated in OnInit, so OnUpdate, OnRender and ProcEvent need OnInit
		/// to have run first.
		/// </summary>
		private CSpriteSimple[] m_Spr;
		private CFontObject[] m_Font;

		private AbnormalStatusData[] m_AbnSttsData;

		private GuidanceGauge m_Gauge_Hp = new GuidanceGauge();
		private GuidanceGauge m_Gauge_Mp = new GuidanceGauge();
		private GuidanceGauge m_Gauge_Mana = new GuidanceGauge();
		private CInterpolate m_Itpl_Alpha = new CInterpolate();		// αフェード用

		/// <summary>
		/// Last item count shown, so OnUpdate only swaps the digit sprite when the count changes.
		/// </summary>
		private int m_ExpendItemNum;
		/// <summary>
		/// Last money shown, so the text is rebuilt only on change.
		/// </summary>
		private int m_Money;

		/// <summary>
		/// Set by OnInit and cleared by OnExit; GetInstance returns null outside that window.
		/// </summary>
		private static CGuidance s_Instance;

		public CGuidance(){
			// Allocates one entry per abnormal status type up front; their sprites are only taken
			// in OnInit.
			m_AbnSttsData = new AbnormalStatusData[(int)(AbnormalStatusType.Num)];
			for( int i=0; i<m_AbnSttsData.Length; i++ ){
				m_AbnSttsData[i] = new AbnormalStatusData();
			}
		}

		// 初期化。
		public void OnInit(){
			// Registered first so the instance is reachable while the rest of setup runs.
			s_Instance = this;

			CPlayData play_data = CPlayData.GetInstance();
			CSpriteMan sprite_man = CSpriteMan.GetInstance();
			CVirtualPad vpad = CVirtualPad.GetInstance();

			// Takes one sprite per SprId slot from the same sprite list; OnExit destroys them.
			m_Spr = new CSpriteSimple[(int)(SprId.Num)];
			for( int i=0; i<m_Spr.Length; i++ ){
				m_Spr[i] = sprite_man.GetUsableSimpleFromSpriteListId( SpriteListId.Main_Interface_1 );
			}

			// 方向キー
			{
				CBox box = vpad.GetButtonData_AreaBox(BtnId.Trackpad);

				CSpriteSimple spr = m_Spr[(int)(SprId.Btn_DirKey)];
				spr.SetFromSpriteDataId(SpriteDataId.Guidance_Btn_DirKey);
				spr.SetPos( box.x + (box.w * 0.5f), box.y + (box.h * 0.5f) );
			}

			// A, B, X, Y
			for( int i=0; i<4; i++ ){
				// Offset of action button i inside each block of four consecutive SprId entries
				// (Base, BaseGray, Icon, Lv).
				int base_spr_id = 1 * i;
				CDBSkillData skill_data = null;
				
				// Button 0 to 3 maps to grades G1 to G4, which map to Square, Cross, Triangle and
				// Circle; a null skill hides that button's icon and level.
				switch( (ActionGrade)(i) ){
				case ActionGrade.G1:	skill_data = play_data.GetSkillDataFromActionType(ActionType.Square);		break;
				case ActionGrade.G2:	skill_data = play_data.GetSkillDataFromActionType(ActionType.Cross);		break;
				case ActionGrade.G3:	skill_data = play_data.GetSkillDataFromActionType(ActionType.Triangle);		break;
				case ActionGrade.G4:	skill_data = play_data.GetSkillDataFromActionType(ActionType.Circle);		break;
				}

				// アイコン
				if( skill_data != null ){
					CSpriteSimple spr;
					spr = m_Spr[(int)(SprId.Btn_Action1_Icon)+base_spr_id];
					spr.SetFromSpriteDataId( skill_data.m_SpriteDataId );
					spr.SetVisible( true );

					// LV
					spr = m_Spr[(int)(SprId.Btn_Action1_Lv)+base_spr_id];
					// The level sprites are assumed to be consecutive starting at IconValue_01. A level of
					// 1 maps to IconValue_01 itself.
					spr.SetFromSpriteDataId( SpriteDataId.IconValue_01 + skill_data.m_Level - 1 );
					spr.SetVisible( true );
				}
				else {
					m_Spr[(int)(SprId.Btn_Action1_Icon)+base_spr_id].SetVisible( false );
					m_Spr[(int)(SprId.Btn_Action1_Lv)+base_spr_id].SetVisible( false );
				}

				// Positions the button backgrounds for the current control scheme; it loops over
				// all four buttons itself.
				SetupOperate();
			}

			// ポーズボタン。
			{
				CCircle circle = vpad.GetButtonData_AreaCircle(BtnId.ST);

				CSpriteSimple spr = m_Spr[(int)(SprId.Btn_PauseMenu)];
				spr.SetFromSpriteDataId(SpriteDataId.Guidance_Btn_Pause);
				spr.SetPos( circle.x, circle.y );
			}

			// 自動Lockボタン。
			{
				CCircle circle = vpad.GetButtonData_AreaCircle(BtnId.L1);

				CSpriteSimple spr;
				spr = m_Spr[(int)(SprId.Btn_AutoLockOn_Base)];
				spr.SetFromSpriteDataId(SpriteDataId.Btn_AutoLockOn_Base);
				spr.SetPos( circle.x, circle.y );

				spr = m_Spr[(int)(SprId.Btn_AutoLockOn_Text)];
				spr.SetPos( circle.x, circle.y );

				// Picks the On or Off label sprite from the current auto-lock setting, reusing the
				// same path that handles a runtime toggle.
				ProcEvent( EventId.ChangeAutoLockOn );
			}

			// 回復アイテム。
			{
				CCircle circle = vpad.GetButtonData_AreaCircle(BtnId.R1);

				ExpendItemId expend_item_id = play_data.GetPlayerStatusData().GetEquipExpendItem();
				CDBItemData item_data = CDBParam.GetItemData( ItemUtility.GetItemIdFromExpendItemId(expend_item_id) );

				CSpriteSimple spr;

				spr = m_Spr[(int)(SprId.Btn_ExpendItem_Base)];
				spr.SetFromSpriteDataId(SpriteDataId.Guidance_Btn_Action_S);
				spr.SetPos( circle.x, circle.y );
				spr.SetVisible( true );

				spr = m_Spr[(int)(SprId.Btn_ExpendItem_Btn)];
				spr.SetFromSpriteDataId(SpriteDataId.Guidance_Btn_R);
				// Places the R button hint 28 px left of and 12 px below the slot centre.
				spr.SetPos( circle.x - 24 - 4, circle.y+12 );
				spr.SetVisible( true );

				if( item_data != null ){
					int num = play_data.GetExpendItemHaveNum( expend_item_id );

					spr = m_Spr[(int)(SprId.Btn_ExpendItem_Icon)];
					spr.SetFromSpriteDataId(item_data.m_SpriteDataId);
					spr.SetPos( circle.x, circle.y );
					spr.SetVisible( true );

					spr = m_Spr[(int)(SprId.Btn_ExpendItem_Value)];
					// The item count is drawn as a single sprite chosen by offset from
					// Value_S_White_0. This assumes the count fits the range of consecutive digit
					// sprites.
					spr.SetFromSpriteDataId( SpriteDataId.Value_S_White_0 + num );
					spr.SetPos( circle.x + 24, circle.y + 20 );
					spr.SetVisible( true );

					// The cache stays at its default when no item is equipped; OnUpdate then sets
					// the digit once the count differs.
					m_ExpendItemNum = num;
				}
				else {
					m_Spr[(int)(SprId.Btn_ExpendItem_Icon)].SetVisible( false );
					m_Spr[(int)(SprId.Btn_ExpendItem_Value)].SetVisible( false );
				}
			}

			// 残り時間
			{
				// Five timer glyphs laid out left to right: tens of minutes at x 419, minutes at
				// 445, colon at 471, tens of seconds at 486, seconds at 512.
				float org_x = 419;
				float org_y = 24;

				m_Spr[(int)(SprId.LimitTime_1_1)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 );
				m_Spr[(int)(SprId.LimitTime_1_2)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 );
				m_Spr[(int)(SprId.LimitTime_2_1)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 );
				m_Spr[(int)(SprId.LimitTime_2_2)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 );
				m_Spr[(int)(SprId.LimitTime_Colon)].SetFromSpriteDataId( SpriteDataId.LimitTime_Colon );

				m_Spr[(int)(SprId.LimitTime_1_1)].SetPos( org_x, org_y );
				org_x += 26;

				m_Spr[(int)(SprId.LimitTime_1_2)].SetPos( org_x, org_y );
				org_x += 26;

				m_Spr[(int)(SprId.LimitTime_Colon)].SetPos( org_x, org_y );
				org_x += 15;

				m_Spr[(int)(SprId.LimitTime_2_1)].SetPos( org_x, org_y );
				org_x += 26;

				m_Spr[(int)(SprId.LimitTime_2_2)].SetPos( org_x, org_y );
			}

			// フォント
			m_Font = new CFontObject[(int)(FontId.Num)];
			for( int i=0; i<m_Font.Length; i++ ){
				m_Font[i] = new CFontObject();
				m_Font[i].OnInit( FontType.S22 );
				m_Font[i].SetSpriteListId( SpriteListId.Main_Font24_1 );
			}
			{
				// Money text is placed at (24, 84) under the three gauges at y 24, 44 and 64.
				int money = play_data.GetMoney();

				m_Font[(int)(FontId.Money)].SetPos( 24, 84 );
				m_Font[(int)(FontId.Money)].SetText( string.Format( "{0}＄", money ) );
				m_Money = money;
			}
			
			// 異常ステータス、情報
			for( int i=0; i<m_AbnSttsData.Length; i++ ){
				AbnormalStatusData data = m_AbnSttsData[i];

				// Each status takes four sprites up front so no sprite requests happen while
				// statuses come and go.
				data.m_SprIcon = sprite_man.GetUsableSimpleFromSpriteListId( SpriteListId.Main_Interface_1 );
				data.m_SprValue1 = sprite_man.GetUsableSimpleFromSpriteListId( SpriteListId.Main_Interface_1 );
				data.m_SprValue2 = sprite_man.GetUsableSimpleFromSpriteListId( SpriteListId.Main_Interface_1 );
				data.m_SprValue3 = sprite_man.GetUsableSimpleFromSpriteListId( SpriteListId.Main_Interface_1 );
				data.m_bValid = false;
			}


			// GaugeHp.
			m_Gauge_Hp.OnInit( GuidanceGauge.Type.Hp, 24, 24 );

			// GaugeMp.
			m_Gauge_Mp.OnInit( GuidanceGauge.Type.Mp, 24, 44 );

			// GaugeMana.
			m_Gauge_Mana.OnInit( GuidanceGauge.Type.Mana, 24, 64 );


			// The HUD starts fully transparent and stays invisible until a FadeIn event raises the
			// interpolated alpha.
			m_Itpl_Alpha.SetValue( 0.0f );
		}

		// 終了。
		public void OnExit(){
			// Null checks let OnExit tolerate slots that were already released.
			for( int i=0; i<m_Spr.Length; i++ ){
				if( m_Spr[i] != null ){
					m_Spr[i].OnDestroy();
					m_Spr[i] = null;
				}
			}
			for( int i=0; i<m_AbnSttsData.Length; i++ ){
				AbnormalStatusData data = m_AbnSttsData[i];

				if( data.m_SprIcon != null ){
					data.m_SprIcon.OnDestroy();
					data.m_SprIcon = null;
				}
				if( data.m_SprValue1 != null ){
					data.m_SprValue1.OnDestroy();
					data.m_SprValue1 = null;
				}
				if( data.m_SprValue2 != null ){
					data.m_SprValue2.OnDestroy();
					data.m_SprValue2 = null;
				}
				if( data.m_SprValue3 != null ){
					data.m_SprValue3.OnDestroy();
					data.m_SprValue3 = null;
				}
			}
			for( int i=0; i<m_Font.Length; i++ ){
				if( m_Font[i] != null ){
					m_Font[i].OnExit();
					m_Font[i] = null;
				}
			}

			// GaugeHp.
			m_Gauge_Hp.OnExit();

			// GaugeMp.
			m_Gauge_Mp.OnExit();

			// GaugeMana.
			m_Gauge_Mana.OnExit();

			// Cleared last so GetInstance stops handing out this object once its sprites are gone.
			s_Instance = null;
		}

		// 更新。
		public void OnUpdate(){

			// GaugeHp.
			m_Gauge_Hp.OnUpdate();

			// GaugeMp.
			m_Gauge_Mp.OnUpdate();

			// GaugeMana.
			m_Gauge_Mana.OnUpdate();


			// 補間更新。
			m_Itpl_Alpha.OnUpdate();

			CPlayData play_data = CPlayData.GetInstance();

			// α設定。
			{
				// Every frame resets all HUD parts to the fade value; the per-button MulAlpha
				// further down runs after this reset, so the dimming is applied to this frame's
				// fade value.
				float alpha = m_Itpl_Alpha.GetValue();

				for( int i=0; i<m_Spr.Length; i++ ){
					m_Spr[i].SetAlpha( alpha );
				}
				for( int i=0; i<m_Font.Length; i++ ){
					if( m_Font[i] != null ){
						m_Font[i].SetAlpha( alpha );
					}
				}
				for( int i=0; i<m_AbnSttsData.Length; i++ ){
					AbnormalStatusData data = m_AbnSttsData[i];

					data.m_SprIcon.SetAlpha( alpha );
					data.m_SprValue1.SetAlpha( alpha );
					data.m_SprValue2.SetAlpha( alpha );
					data.m_SprValue3.SetAlpha( alpha );
				}

				// GaugeHp.
				m_Gauge_Hp.SetAlpha( alpha );

				// GaugeMp.
				m_Gauge_Mp.SetAlpha( alpha );

				// GaugeMana.
				m_Gauge_Mana.SetAlpha( alpha );
			}

			// 異常ステータス情報。
			{
				CObjectMan obj_man = CObjectMan.GetInstance();

				if( obj_man != null ){
					CObject_Player player = obj_man.GetPlayer();
					if( player != null ){
						CAbnormalStatus a_sttus = player.GetAbnormalStatus();

						for( int i=0; i<m_AbnSttsData.Length; i++ ){
							AbnormalStatusData data = m_AbnSttsData[i];

							// Sets the icon only when a status turns on (active now, inactive last
							// update); Shock reuses the Paralysis icon and an unmapped type keeps
							// its previous sprite.
							bool bValid = a_sttus.IsValid( (AbnormalStatusType)(i) );
							if( bValid && !data.m_bValid ){
								SpriteDataId icon_sprite_data_id = SpriteDataId.Invalid;

								switch( (AbnormalStatusType)(i) ){
								case AbnormalStatusType.Slow:		icon_sprite_data_id = SpriteDataId.AbnormalStatus_MoveSpeed_Down;	break;
								case AbnormalStatusType.Poison:		icon_sprite_data_id = SpriteDataId.AbnormalStatus_Poison;	break;
								case AbnormalStatusType.Burn:		icon_sprite_data_id = SpriteDataId.AbnormalStatus_Burn;		break;
								case AbnormalStatusType.Freeze:		icon_sprite_data_id = SpriteDataId.AbnormalStatus_Freeze;	break;
								case AbnormalStatusType.Paralysis:	icon_sprite_data_id = SpriteDataId.AbnormalStatus_Paralysis;	break;
								case AbnormalStatusType.Shock:		icon_sprite_data_id = SpriteDataId.AbnormalStatus_Paralysis;	break;
								}

								if( icon_sprite_data_id != SpriteDataId.Invalid ){
									data.m_SprIcon.SetFromSpriteDataId( icon_sprite_data_id );
								}
							}
							// Stored every frame so the next update can detect a status turning on
							// again after it ended.
							data.m_bValid = bValid;
						}
					}
				}
			}

			// A, B, X, Y
			for( int i=0; i<4; i++ ){
				ActionGrade action_grade = (ActionGrade)(i);
				ActionType action_type = play_data.GetActionType( action_grade );

				float alpha = 1.0f;
				Vector4 vColor;

				// Three tiers: usable under the stricter check (argument true) is white, usable
				// under the looser check (argument false) is gray, otherwise dark gray at half
				// alpha.
				if( play_data.IsUsableSkillFromActionGrade( action_grade, true ) == true ){
					vColor = LibDef.COLOR_WHITE;
				}
				else
				if( play_data.IsUsableSkillFromActionGrade( action_grade, false ) == true ){
					vColor = LibDef.COLOR_GRAY;
				}
				else {
					vColor = LibDef.COLOR_DARK_GRAY;
					alpha = 0.5f;
				}
				
				m_Spr[(int)(SprId.Btn_Action1_Icon)+i].SetColor( vColor );
				m_Spr[(int)(SprId.Btn_Action1_Lv)+i].SetColor( vColor );
				m_Spr[(int)(SprId.Btn_Action1_Base)+i].SetColor( vColor );
				m_Spr[(int)(SprId.Btn_Action1_BaseGray)+i].SetColor( vColor );
				m_Spr[(int)(SprId.Btn_Action1_Icon)+i].MulAlpha( alpha );
				m_Spr[(int)(SprId.Btn_Action1_Lv)+i].MulAlpha( alpha );
				m_Spr[(int)(SprId.Btn_Action1_Base)+i].MulAlpha( alpha );
				m_Spr[(int)(SprId.Btn_Action1_BaseGray)+i].MulAlpha( alpha );

				// リロード中スプライトの描画量を計算。
				{
					CPlayerActionData data = play_data.GetPlayerActionData( action_type );
					float timer = data.GetActionTimer();
					float reload_time = data.GetActionReloadTime( 1.0f, true );
					// Fill rate from 0 to 1 of the elapsed action timer over the reload time;
					// clamping keeps overshoot and negative values inside the sprite.
					float rate = Mathf.Clamp( timer / reload_time, 0.0f, 1.0f );
					CSpriteSimple spr_reload = m_Spr[(int)(SprId.Btn_Action1_Base)+i];
					CSpriteSimple spr_reload_usable = m_Spr[(int)(SprId.Btn_Action1_BaseGray)+i];
					CDBSpriteData reload_data = spr_reload.GetDBSpriteData();
					CDBSpriteData reload_usable_data = spr_reload_usable.GetDBSpriteData();

					// Splits the button height by rate. Example: DispH 64 and rate 0.25 give 16 px
					// for the BaseGray part at the top and 48 px for the Base part beneath.
					int reload_cal_display_h = ((int)(reload_data.m_DispH * rate));
					int reload_rest_display_h = reload_data.m_DispH - reload_cal_display_h;
					int reload_cal_tex_h = ((int)(reload_data.m_TexH * rate));
					int reload_rest_tex_h = reload_data.m_TexH - reload_cal_tex_h;

					// Base shows only the lower (1 - rate) part: it is shifted down by the filled
					// height and its texture starts that many rows lower, and it is hidden once
					// rate reaches 1.
					spr_reload.SetPosOffset( 0, reload_cal_display_h );
					spr_reload.SetTexCoord( reload_data.m_TexU, reload_data.m_TexV + reload_cal_tex_h, reload_data.m_TexW, reload_rest_tex_h );
					spr_reload.SetSize( reload_data.m_DispW, reload_rest_display_h );
					spr_reload.SetVisible( rate < 1.0f );

					// BaseGray shows the top rate part from the texture's first row and is hidden
					// at rate 0, so the two sprites together cover the whole button.
					spr_reload_usable.SetPosOffset( 0, 0 );
					spr_reload_usable.SetTexCoord( reload_usable_data.m_TexU, reload_usable_data.m_TexV, reload_usable_data.m_TexW, reload_cal_tex_h );
					spr_reload_usable.SetSize( reload_usable_data.m_DispW, reload_cal_display_h );
					spr_reload_usable.SetVisible( rate > 0.0f );
				}
			}

			// 回復アイテム。
			{
				ExpendItemId expend_item_id = play_data.GetPlayerStatusData().GetEquipExpendItem();
				int num = play_data.GetExpendItemHaveNum( expend_item_id );

				// A count of zero or less greys out both the icon and its digit.
				m_Spr[(int)(SprId.Btn_ExpendItem_Icon)].SetColor( num <= 0 ? LibDef.COLOR_LIGHT_GRAY : LibDef.COLOR_WHITE );
				m_Spr[(int)(SprId.Btn_ExpendItem_Value)].SetColor( num <= 0 ? LibDef.COLOR_LIGHT_GRAY : LibDef.COLOR_WHITE );

				if( num != m_ExpendItemNum ){
					m_Spr[(int)(SprId.Btn_ExpendItem_Value)].SetFromSpriteDataId( SpriteDataId.Value_S_White_0 + num );
					m_ExpendItemNum = num;
				}
			}

			// 残り時間
			if( play_data.IsEnableLimitTime() ){
				// Splits the remaining seconds into four digits. Example: 125 s gives min 2 and
				// sec 5, drawn as 0 2 : 0 5; below 10 s all glyphs turn light red.
				int time = ((int)(play_data.GetRestTime()));
				int min = time / 60;
				int sec = time % 60;
				bool bRed = (time < 10);

				m_Spr[(int)(SprId.LimitTime_1_1)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 + min / 10 );
				m_Spr[(int)(SprId.LimitTime_1_2)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 + min % 10 );
				m_Spr[(int)(SprId.LimitTime_2_1)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 + sec / 10 );
				m_Spr[(int)(SprId.LimitTime_2_2)].SetFromSpriteDataId( SpriteDataId.LimitTime_0 + sec % 10 );

				m_Spr[(int)(SprId.LimitTime_1_1)].SetColor( bRed ? LibDef.COLOR_LIGHT_RED : LibDef.COLOR_WHITE );
				m_Spr[(int)(SprId.LimitTime_1_2)].SetColor( bRed ? LibDef.COLOR_LIGHT_RED : LibDef.COLOR_WHITE );
				m_Spr[(int)(SprId.LimitTime_2_1)].SetColor( bRed ? LibDef.COLOR_LIGHT_RED : LibDef.COLOR_WHITE );
				m_Spr[(int)(SprId.LimitTime_2_2)].SetColor( bRed ? LibDef.COLOR_LIGHT_RED : LibDef.COLOR_WHITE );
				m_Spr[(int)(SprId.LimitTime_Colon)].SetColor( bRed ? LibDef.COLOR_LIGHT_RED : LibDef.COLOR_WHITE );
			}

			// 所持金額
			{
				int money = play_data.GetMoney();

				if( money != m_Money ){
					// Only a changed value rebuilds the string, so the font is not re-laid out
					// every frame.
					m_Font[(int)(FontId.Money)].SetText( string.Format( "{0}＄", money ) );
					m_Money = money;
				}
			}
		}

		// 描画。
		public void OnRender(){

			// GaugeHp.
			m_Gauge_Hp.OnRender();

			// GaugeMp.
			m_Gauge_Mp.OnRender();

			// GaugeMana.
			m_Gauge_Mana.OnRender();

			// 各種スプライト。
			{
				// Draw order is back to front: gauges first, then the button sprites, then fonts
				// and status icons last.
				m_Spr[(int)(SprId.Btn_PauseMenu)].OnRender();
				m_Spr[(int)(SprId.Btn_AutoLockOn_Base)].OnRender();
				m_Spr[(int)(SprId.Btn_AutoLockOn_Text)].OnRender();

				// A, B, X, Y
				{
					// The four layers are drawn in separate passes so each layer of every button
					// is drawn over the layers before it: Base, then BaseGray, then icon, then
					// level.
					for( int i=0; i<4; i++ ){
						m_Spr[(int)(SprId.Btn_Action1_Base)+i].OnRender();
					}
					for( int i=0; i<4; i++ ){
						m_Spr[(int)(SprId.Btn_Action1_BaseGray)+i].OnRender();
					}
					for( int i=0; i<4; i++ ){
						m_Spr[(int)(SprId.Btn_Action1_Icon)+i].OnRender();
					}
					for( int i=0; i<4; i++ ){
						m_Spr[(int)(SprId.Btn_Action1_Lv)+i].OnRender();
					}
				}

				// 回復アイテム。
				m_Spr[(int)(SprId.Btn_ExpendItem_Base)].OnRender();
				m_Spr[(int)(SprId.Btn_ExpendItem_Icon)].OnRender();
				m_Spr[(int)(SprId.Btn_ExpendItem_Value)].OnRender();
				m_Spr[(int)(SprId.Btn_ExpendItem_Btn)].OnRender();

				// 残り時間
				if( CPlayData.GetInstance().IsEnableLimitTime() ){
					m_Spr[(int)(SprId.LimitTime_1_1)].OnRender();
					m_Spr[(int)(SprId.LimitTime_1_2)].OnRender();
					m_Spr[(int)(SprId.LimitTime_Colon)].OnRender();
					m_Spr[(int)(SprId.LimitTime_2_1)].OnRender();
					m_Spr[(int)(SprId.LimitTime_2_2)].OnRender();
				}

				// 方向キー
				if( CConfigData.GetInstance().GetOperateType() == OperateType.TouchPanel ){
					m_Spr[(int)(SprId.Btn_DirKey)].OnRender();
				}
			}

			// フォント
			{
				for( int i=0; i<m_Font.Length; i++ ){
					if( m_Font[i] != null ){
						m_Font[i].OnRender( -1 );
					}
				}
			}
			
			// 異常ステータス情報。
			{
				CObjectMan obj_man = CObjectMan.GetInstance();

				if( obj_man != null ){
					CObject_Player player = obj_man.GetPlayer();
					if( player != null ){
						// Icons run right to left: the first active status sits at x 256 (280 -
						// 24), and each later one moves 30 px left (24 icon + 6 gap).
						float icon_wh = 24;
						float org_icon_x = 280 - icon_wh;
						float offset_x = 0;
						float num_w = 12;
						float org_y = 84;

						CAbnormalStatus a_sttus = player.GetAbnormalStatus();

						for( int i=0; i<m_AbnSttsData.Length; i++ ){
							AbnormalStatusType type = (AbnormalStatusType)(i);

							if( a_sttus.IsValid( type ) == true ){
								int value;
								// Adding 0.999 before truncating rounds fractional seconds up: 3.2
								// s shows 4 and 3.0 s shows 3.
								int visible_time = ((int)(a_sttus.GetTime( type ) + 0.999f));

								AbnormalStatusData data = m_AbnSttsData[i];

								data.m_SprIcon.SetPos( org_icon_x - offset_x, org_y );
								data.m_SprIcon.OnRender();

								float num_x = org_icon_x - offset_x + 1;
								float num_y = org_y + icon_wh + 4;

								// The tens digit is drawn only from 10 up and shows (t / 10) % 10;
								// the ones digit always sits 12 px to the right of that slot.
								if( visible_time >= 10 ){
									value = (visible_time / 10) % 10;
									data.m_SprValue2.SetFromSpriteDataId( SpriteDataId.Value_S_White_0 + value );
									data.m_SprValue2.SetPos( num_x, num_y );
									data.m_SprValue2.OnRender();
								}
								num_x += num_w;

								value = visible_time % 10;
								data.m_SprValue3.SetFromSpriteDataId( SpriteDataId.Value_S_White_0 + value );
								data.m_SprValue3.SetPos( num_x, num_y );
								data.m_SprValue3.OnRender();

								offset_x += icon_wh + 6;
							}
						}
					}
				}
			}
		}

		// イベント処理。
		public void ProcEvent( EventId ev_id ){
			switch(ev_id){
			// Reads the auto-lock setting again, so callers send this event after changing the
			// setting to refresh the label.
			case EventId.ChangeAutoLockOn:		// 自動Lockオンの有効/無効を変更。
				{
					SpriteDataId sprid = SpriteDataId.Invalid;
					if( CPlayData.GetInstance().IsEnableAutoLockOn() ){
						sprid = SpriteDataId.Btn_AutoLockOn_Text_On;
					}
					else {
						sprid = SpriteDataId.Btn_AutoLockOn_Text_Off;
					}
					m_Spr[(int)(SprId.Btn_AutoLockOn_Text)].SetFromSpriteDataId(sprid);
				}
				break;

			case EventId.FadeIn:		// フェードイン。
				{
					// Differs from FadeOut only in its last argument, 1.0 against 0.0; OnUpdate
					// advances the interpolation and applies its value as the HUD alpha.
					m_Itpl_Alpha.Start( CInterpolate.Type.Normal, 0.0f, 0.5f, 1.0f );
				}
				break;
			case EventId.FadeOut:		// フェードアウト。
				{
					m_Itpl_Alpha.Start( CInterpolate.Type.Normal, 0.0f, 0.5f, 0.0f );
				}
				break;
			case EventId.HpGaugeShake:	// HpGaugeを震わせる。
				{
					// Only the HP gauge can be shaken through events.
					m_Gauge_Hp.StartShake();
				}
				break;
			}
		}

		static public CGuidance GetInstance(){ return s_Instance; }

		/// <summary>
		/// m_State is never assigned in the code shown here, so this reports the enum's default
		/// value, End (0).
		/// </summary>
		public bool IsEnd(){ return m_State == State.End; }
		public float GetAlpha(){ return m_Itpl_Alpha.GetValue(); }

		// フォント一覧
		enum FontId {
			Invalid = -1,

			Money,
			Num,
		}

		/// <summary>
		/// Each group of four action entries must stay consecutive and in button order, because
		/// code reaches buttons 1 to 4 by adding 0 to 3 to the Action1 entry.
		/// </summary>
		enum SprId {
			Invalid = -1,
			Btn_DirKey = 0,
			Btn_Action1_Base,
			Btn_Action2_Base,
			Btn_Action3_Base,
			Btn_Action4_Base,
			Btn_Action1_BaseGray,
			Btn_Action2_BaseGray,
			Btn_Action3_BaseGray,
			Btn_Action4_BaseGray,
			Btn_Action1_Icon,
			Btn_Action2_Icon,
			Btn_Action3_Icon,
			Btn_Action4_Icon,
			Btn_Action1_Lv,
			Btn_Action2_Lv,
			Btn_Action3_Lv,
			Btn_Action4_Lv,
			Btn_PauseMenu,
			Btn_AutoLockOn_Base,
			Btn_AutoLockOn_Text,
			Btn_ExpendItem_Base,
			Btn_ExpendItem_Icon,
			Btn_ExpendItem_Value,
			Btn_ExpendItem_Btn,
			LimitTime_1_1,
			LimitTime_1_2,
			LimitTime_2_1,
			LimitTime_2_2,
			LimitTime_Colon,

			Num,
		}

		enum State {
			Invalid = -1,

			End,
			Open,
			Close,
			Wait,

			Num,
		}

		/// <summary>
		/// Sets each action button's background sprites for the current control scheme and moves
		/// all four of its layers onto its virtual-pad circle; it can be called again after the
		/// scheme changes.
		/// </summary>
		public void SetupOperate(){
			bool b_touch_pad = (CConfigData.GetInstance().GetOperateType() == OperateType.TouchPanel);

			CVirtualPad vpad = CVirtualPad.GetInstance();

			for( int i=0; i<4; i++ ){
				int base_spr_id = 1 * i;
				SpriteDataId sprite_data_id1 = SpriteDataId.Invalid;
				SpriteDataId sprite_data_id2 = SpriteDataId.Invalid;
				CCircle circle = null;
				CSpriteSimple spr = null;

				// In touch-panel mode only the first button uses the large sprite; every other
				// case uses the medium one.
				if( b_touch_pad == true ){
					if( i == 0 ){
						sprite_data_id1 = SpriteDataId.Guidance_Btn_Action_L;
						sprite_data_id2 = SpriteDataId.Guidance_Btn_Action_L_Gray;
					}
					else {
						sprite_data_id1 = SpriteDataId.Guidance_Btn_Action_M;
						sprite_data_id2 = SpriteDataId.Guidance_Btn_Action_M_Gray;
					}
				}
				else {
					sprite_data_id1 = SpriteDataId.Guidance_Btn_Action_M;
					sprite_data_id2 = SpriteDataId.Guidance_Btn_Action_M_Gray;
				}

				// Button 0 to 3 sits on DRL, DRD, DRU and DRR, so the left button is the one that
				// gets the large sprite in touch mode.
				switch( i ){
				case 0:		circle = vpad.GetButtonData_AreaCircle(BtnId.DRL);		break;
				case 1:		circle = vpad.GetButtonData_AreaCircle(BtnId.DRD);		break;
				case 2:		circle = vpad.GetButtonData_AreaCircle(BtnId.DRU);		break;
				case 3:		circle = vpad.GetButtonData_AreaCircle(BtnId.DRR);		break;
				}

				{
					spr = m_Spr[(int)(SprId.Btn_Action1_Base)+base_spr_id];
					spr.SetFromSpriteDataId(sprite_data_id1);
					spr.SetPos( circle.x, circle.y );
				}
				{
					spr = m_Spr[(int)(SprId.Btn_Action1_BaseGray)+base_spr_id];
					spr.SetFromSpriteDataId(sprite_data_id2);
					spr.SetPos( circle.x, circle.y );
				}
				{
					spr = m_Spr[(int)(SprId.Btn_Action1_Icon)+base_spr_id];
					spr.SetPos( circle.x, circle.y );
				}
				{
					spr = m_Spr[(int)(SprId.Btn_Action1_Lv)+base_spr_id];
					// The level badge is offset 8 px right and 8 px down from the button centre.
					spr.SetPos( circle.x + 8, circle.y + 8 );
				}
			}
		}
	}

}
