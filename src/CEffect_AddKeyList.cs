/*
 * Builds the sprite animation for one effect. The switch on effect_id picks a recipe. Each recipe
 * takes sprites from the pool with GetUsableSprite, or with GetUsableSpriteData where the slot's
 * m_bRide flag must be cleared first. It initialises each sprite from a SpriteDataId, sets its
 * starting scale, alpha, rotation and loop flag, and then attaches one key list per animated
 * property through CreateKeyList. Keys are appended in the order they are written to whichever
 * list al last received, so every recipe is a plain run of create-then-fill blocks. Some recipes
 * hand part of the work to the AddKeyList_DamageWave, AddKeyList_Explode, AddKeyList_Chill,
 * AddKeyList_DamageThunder_Shock and AddKeyList_Recovery helpers. Staggered delays, random values
 * from Utility and ring or arc layouts computed with Math.Vector2 make repeated sprites differ.
 */
using UnityEngine;


using Telvefen;
using Telvefen.Lib;


namespace Telvefen
{
	public partial class CEffect
	{
		//==============================================================================
		//		AddKeyList
		//==============================================================================
		private void	AddKeyList( EffectId effect_id )
		{
			// Scratch locals shared by all cases. spr is the sprite being set up. al is reassigned
			// by each CreateKeyList, so every AddKeyData call goes to the list created just before
			// it; moving a key block above a CreateKeyList moves its keys to another property.
			// ofs, fofs and f serve as angles or delays depending on the case. The four floats of
			// an AddKeyDataRnd1 call are read here as a step length, its spread, a value and its
			// spread, matching the length-then-value pairs passed to AddKeyData1.
			CSpriteEx	spr;
			CSpriteData	spr_data;
			CSpriteExAnimKeyList	al;

			//	SpriteId
			SpriteDataId	spr_id;
			
			int			i, j;
			int			k, l, m, n;

			float		f;
			float		ff;
			float		ofs;
			float		fofs;
			Vector2		vec2;

			// There is no default branch. An effect_id with no case below returns without taking
			// any sprite or adding any key list.
			switch( effect_id )
			{
			//------------------------------------------------------------------
			//	ダメージウェーブ
			//------------------------------------------------------------------
			case EffectId.DamageNone_Wave:
			case EffectId.DamageFire_Wave:
			case EffectId.DamageIce_Wave:
			case EffectId.DamageThunder_Wave:
				//	Sprite ID
				spr_id = SpriteDataId.Invalid;

				//	X,Y Offset FF
				k = 5;
				l = 4;
				// m and n come from RAND_MM with the bounds -k..k and -l..l, that is 5 and 4. They
				// become the second and third arguments of AddKeyList_DamageWave, the same slots
				// the Lightning cases fill with their wrapped x and y positions, so they shift
				// where the wave appears.
				m = Utility.RAND_MM( -k, k );
				n = Utility.RAND_MM( -l, l );

				// spr_id starts as Invalid. This inner switch lists exactly the four labels that
				// reach it, so every path through the case hands the helper a real wave sprite id.
				// A new wave id added to the outer labels needs a line here too.
				switch( effect_id )
				{
				case EffectId.DamageNone_Wave:		spr_id = SpriteDataId.EFFECT_DAMAGE_NONE_WAVE_01;		break;
				case EffectId.DamageFire_Wave:		spr_id = SpriteDataId.EFFECT_DAMAGE_FIRE_WAVE_01;		break;
				case EffectId.DamageIce_Wave:		spr_id = SpriteDataId.EFFECT_DAMAGE_ICE_WAVE_01;		break;
				case EffectId.DamageThunder_Wave:	spr_id = SpriteDataId.EFFECT_DAMAGE_THUNDER_WAVE_01;	break;
				}

				// The first argument is 0 here. Lightning and LightningLite pass a value that
				// grows from 0.15 by 0.05 per wave. In the last two slots, DamageNone_Burst passes
				// 1.25 and 0.1 and the Lightning cases pass 1.2 and 0.2, so those two slots are
				// where the wave variants differ.
				AddKeyList_DamageWave( 0, m, n, spr_id, 1.0f, 0.1f );
				break;
				
			//------------------------------------------------------------------
			//	ダメージファイア・バースト
			//------------------------------------------------------------------
			case EffectId.DamageNone_Burst:
				//	リスト
				ofs		= Utility.RAND_BS( 0, 360 );
				// ofs is the first spark's flight direction in degrees, taken from RAND_BS with 0
				// and 360. fofs is the start delay shared by the three key lists of one spark and
				// grows per spark below.
				fofs	= 0;

				vec2	= s_WorkVec2;
				
				// Four sparks, one sprite each. Every pass creates alpha, scale and position lists
				// with the same delay, so the three properties of one spark play together as a
				// unit.
				for( i = 0; i < 4; i ++ )
				{
					//	大元のスプライト
					spr		= GetUsableSprite();
					
					//	初期化
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_BALL_OF_MAGIC );

					// The sprite's own rotation is fixed by index at 0, 45, 90 and 135 degrees. It
					// does not depend on the random flight direction computed next, so the sprite
					// art does not turn to face where it flies.
					spr.SetRotate( 45 * i );
					spr.SetScale( 1 );
					spr.SetAlpha( 0 );

					//	ベクトル処理
					vec2.x	= 1;
					vec2.y	= 0;

					// The flight direction is the unit x axis turned by ofs degrees. Normalising
					// keeps its length at 1, so the offsets below scale exactly with f and no
					// spark flies farther than its chosen distance.
					Math.Vector2.Rotate( ref vec2, Utility.DegToRad( ofs ) );
					Math.Vector2.Normalize( ref vec2 );

					// f is the flight distance from RAND_F_BS(20, 40). The three offset pairs
					// place the spark at 20%, 80% and 100% of it. With f = 30 and ofs = 0 the
					// direction is (1, 0), so the x offsets come out 6, 24 and 30 and the y
					// offsets are all 0.
					f	= Utility.RAND_F_BS( 20, 40 );

					float	offset_x_enter = vec2.x * f * 0.2f;
					float	offset_y_enter = vec2.y * f * 0.2f;
					
					float	offset_x_leave = vec2.x * f * 0.8f;
					float	offset_y_leave = vec2.y * f * 0.8f;
					
					float	offset_x_end = vec2.x * f * 1.0f;
					float	offset_y_end = vec2.y * f * 1.0f;
					
					//	Alpha キーリスト
					al		= spr.CreateKeyList( SpriteAnimType.Alpha );
					
					// All three lists of this spark get the same fofs. Giving one list its own
					// delay would let the spark move while still invisible, or fade out before it
					// has flown.
					al.SetDelayTime( fofs );
					
					// Alpha starts at 0, rises to 0.8 (spread 0.2) over 0.15 (spread 0.05) and
					// returns to 0 over another 0.15. A spark is therefore visible for roughly 0.3
					// of its run.
					al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,	0.0f,	0.0f );
					al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.15f,	0.05f,	0.8f,	0.2f );
					al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.15f,	0.05f,	0.0f,	0.0f );
					al.SetIgnoreEnd( true );

					//	サイズ キーリスト
					al		= spr.CreateKeyList( SpriteAnimType.Scale1 );
					
					al.SetDelayTime( fofs );
					
					// Scale starts near 0.5 (spread 0.1), grows toward 1.0 with a wide 0.3 spread
					// at the flash and shrinks to about 0.3 as the spark fades. It uses the same
					// step lengths as the alpha list, so the largest size and the brightest moment
					// coincide.
					al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,		0.0f,	0.5f,	0.1f );
					al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.15f,	0.05f,	1.0f,	0.3f );
					al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.15f,	0.05f,	0.3f,	0.2f );
					al.SetIgnoreEnd( true );

					//	位置 キーリスト
					al		= spr.CreateKeyList( SpriteAnimType.PosOffset );

					al.SetDelayTime( fofs );
					
					// The x offsets go into the first value slot of AddKeyDataRnd3 and the y
					// offsets into the third, with the middle slot held at 0 and every spread 0.
					// The randomness of the path comes only from f and ofs. ResultTreasureBox
					// fills the slots the same way.
					al.AddKeyDataRnd3( SpriteAnimCategory.Loop,
										CInterpolate.Type.Normal, 0.0f,		0, offset_x_enter, 0,		0, 0,		offset_y_enter, 0	);
					al.AddKeyDataRnd3( SpriteAnimCategory.Loop,
										CInterpolate.Type.Normal, 0.15f,	0.05f, offset_x_leave, 0,		0, 0,		offset_y_leave, 0	);
					al.AddKeyDataRnd3( SpriteAnimCategory.Loop,
										CInterpolate.Type.Normal, 0.15f,	0.05f, offset_x_end, 0,		0, 0,	offset_y_end, 0	);
					al.SetIgnoreEnd( true );

					//	テーブル
					ofs	+= Utility.RAND_BS( 125, 20 );

					// One subtraction brings the angle back under 360 after the step built from
					// 125 and 20. For example, 300 + 125 = 425 becomes 65.
					if( ofs >= 360 )	{ ofs -= 360; }

					// Each spark starts 0.02 after the previous one, giving delays 0, 0.02, 0.04
					// and 0.06.
					fofs	+= 0.02f;
				}

				// After the sparks comes one centred wave with offsets 0 and 0. It passes 1.25 in
				// the slot where the plain elemental waves pass 1.0.
				AddKeyList_DamageWave( 0, 0, 0, SpriteDataId.EFFECT_DAMAGE_NONE_WAVE_01, 1.25f, 0.1f );
				break;

			//------------------------------------------------------------------
			//	ダメージエクスプローラ
			//------------------------------------------------------------------
			case EffectId.DamageFire_Explode:
				// The explode helper gets 1.0 here. The burn status case calls the same helper
				// with 0.75.
				AddKeyList_Explode( 1.0f );
				break;
				
			//------------------------------------------------------------------
			//	ダメージチル
			//------------------------------------------------------------------
			case EffectId.DamageIce_Chill:
				{
					// Three chill puffs are requested, with ofs 0, 0.2 and 0.4 as the second
					// argument of AddKeyList_Chill, so they arrive one after another.
					ofs	= 0;
					
					for( i = 0; i < 3; i ++ )
					{
						// The callers of AddKeyList_Chill differ only in numbers and in the first
						// flag. Icicle passes true there, while this case, AbnormalStatus_Freeze
						// and IcicleChill pass false. All of them pass true for the last flag.
						AddKeyList_Chill( SpriteDataId.EFFECT_DAMAGE_ICE_CHILL_01, ofs,
											0.8f, 5, 30, 0, 0, 30, -10, 5, 10, false, true );
						ofs	+= 0.2f;
					}
				}
				break;

			//------------------------------------------------------------------
			//	ダメージ雷・ショック
			//------------------------------------------------------------------
			case EffectId.DamageThunder_Shock:
				// ThunderShock and AbnormalStatus_Paralysis call the same helper with 0.2 instead
				// of 0.05 and with 3 or 4 instead of 6 in the last slot. Lightning and
				// LightningLite start at 0.3 and pass 50 and 40 where these cases pass 20 and
				// SPR_NUM.
				AddKeyList_DamageThunder_Shock( 0, 0.05f, 20, CEffect.SPR_NUM, 6 );
				break;

			//------------------------------------------------------------------
			//	ショックライトニング
			//------------------------------------------------------------------
			case EffectId.ThunderShock:
				AddKeyList_DamageThunder_Shock( 0, 0.2f, 20, CEffect.SPR_NUM, 3 );
				break;

			//------------------------------------------------------------------
			//	プレイヤー出現
			//------------------------------------------------------------------
			case EffectId.PlayerAppear:
				{
					// PlayerAppear layers one Effect_PlayerLight2 glow under seven staggered
					// Effect_PlayerLight1 particles. PlayerDisappear and PlayerGameOver below
					// build the same two layers with other timings.
					float kLightAlpha = 0.3f;
					
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.Effect_PlayerLight2 );

					spr.SetScale( 1 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						// The glow's Begin key waits 1.0 at alpha 0, which delays the glow. The
						// two Loop keys both hold kLightAlpha, so the looping part stays a steady
						// 0.3. The End key fades to 0 over 0.7.
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 1.000f,	0.000f );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.300f,	kLightAlpha );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.000f,	kLightAlpha );
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, 0.700f,	0.0f );
					}
					
					// These integers are used as key values and spreads, not as durations.
					// kWorkMove and kWorkWait are position spreads, kWorkRight and kWorkLeft build
					// the start and end heights, and kWorkAngle and kWorkAngleWait are the
					// rotation value and its spread.
					int	kWorkMove = 30;
					int	kWorkWait = 30;
					int	kWorkRight = 20;
					int	kWorkLeft = 80;
					int	kWorkAngle = 60;
					int	kWorkAngleWait = 30;
					
					float kWorkScaleB = 1.5f;
					float kWorkScaleE = 0.8f;
					
					fofs = 0;
					// Seven particles start 0.5 apart through fofs, so the last begins 3.0 after
					// the first. All five lists of a particle share that delay, which keeps its
					// fade, size, spin and path in step.
					for( i = 0; i < 7; i ++ )
					{
						spr		= GetUsableSprite();
					
						spr.OnInitFromSpriteDataId( SpriteDataId.Effect_PlayerLight1 );

						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( fofs );
							
							// Each particle's alpha rises to 0.8 (spread 0.1) over 0.1, holds over
							// 0.25 and falls to 0 over 0.45. A separate End key holds 0 for 0.4.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.100f,	0.000f, 0.800f,	0.100f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.250f,	0.000f, 0.800f,	0.100f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.450f,	0.000f, 0.000f,	0.000f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	CInterpolate.Type.Normal, 0.400f,	0.0f,	0.000f,	0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( fofs );
							// The remaining lists of a particle use SpriteAnimCategory.Invalid
							// keys with SetIgnoreEnd, unlike the alpha list above, which carries
							// Loop and End keys.
							al.SetIgnoreEnd( true );
							
							// Scale goes to 1.5 (spread 0.5) twice and then to 0.8 (spread 0.5).
							// The particle grows over 0.1, holds over 0.3 and shrinks over 0.4,
							// which totals the same 0.8 as its rotation.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f,	kWorkScaleB, 0.50f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.3f,	0.0f,	kWorkScaleB, 0.50f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.0f,	kWorkScaleE, 0.50f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// A single rotation key turns the particle to 60 degrees (spread 30)
							// over 0.8.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.8f,	0.000f,	kWorkAngle, kWorkAngleWait );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// A zero-length key with value 0 and spread 30 scatters the particle
							// sideways once at its start. No later key in this list changes x.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	0.0f, kWorkMove );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// Height runs from 100 (kWorkRight + kWorkLeft) down to 20 over 0.8,
							// both with spread 30, so the particles come down. PlayerDisappear
							// swaps these two values to send them up.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	kWorkRight + kWorkLeft, kWorkWait );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.8f, 0.000f,	kWorkRight, kWorkWait );
						}

						fofs += 0.5f;
					}
				}
				break;
			
			//------------------------------------------------------------------
			//	プレイヤー消滅
			//------------------------------------------------------------------
			case EffectId.PlayerDisappear:
				{
					// This case builds the same layers as PlayerAppear. Only the glow's Begin
					// keys, the order of the particles' alpha step lengths and the direction of
					// the height keys differ.
					float kLightAlpha = 0.3f;
					
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.Effect_PlayerLight2 );

					spr.SetScale( 1 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						// The glow's two Begin keys wait 0.7 at alpha 0 and then reach kLightAlpha
						// over kLightAlpha. kLightAlpha (0.3) is reused as a step length here and
						// in the End key, so changing it alters timing as well as brightness.
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0.7f,		0.0f );
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, kLightAlpha,	kLightAlpha );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.0f,		kLightAlpha );
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, kLightAlpha,	0.0f );
					}
					
					int	kWorkMove = 30;
					int	kWorkWait = 30;
					int	kWorkRight = 20;
					int	kWorkLeft = 80;
					int	kWorkAngle = 60;
					int	kWorkAngleWait = 30;
					
					float kWorkScaleB = 1.5f;
					float kWorkScaleE = 0.8f;
					
					fofs = 0;
					for( i = 0; i < 7; i ++ )
					{
						spr		= GetUsableSprite();
					
						spr.OnInitFromSpriteDataId( SpriteDataId.Effect_PlayerLight1 );

						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( fofs );
							
							// The alpha step lengths are the appear case's in reverse order (0.45,
							// 0.25, 0.1), so each particle fades in slowly and vanishes quickly.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.45f,	0.000f, 0.8f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.25f,	0.000f, 0.8f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.1f,		0.000f, 0.0f,	0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	CInterpolate.Type.Normal, 0.4f,		0.0f,	0.0f,	0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f,	kWorkScaleB, 0.50f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.3f,	0.0f,	kWorkScaleB, 0.50f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.0f,	kWorkScaleE, 0.50f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.8f,	0.000f,	kWorkAngle, kWorkAngleWait );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	0.0f, kWorkMove );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// Height climbs from 20 to 100 over 0.8, the reverse of the appear
							// path.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	kWorkRight, kWorkWait );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.8f, 0.000f,	kWorkRight + kWorkLeft, kWorkWait );
						}

						fofs += 0.5f;
					}
				}
				break;
			
			//------------------------------------------------------------------
			//	プレイヤー ゲームオーバー
			//------------------------------------------------------------------
			case EffectId.PlayerGameOver:
				{
					// Game over reuses the glow and the seven particles, but the particles split
					// left and right, move on shorter timings and start closer together.
					float kLightAlpha = 0.3f;
					
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.Effect_PlayerLight2 );

					spr.SetScale( 1 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0.7f,		0.0f );
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, kLightAlpha,	kLightAlpha );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.0f,		kLightAlpha );
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, kLightAlpha,	0.0f );
					}
					
					// kWorkSpread and kWorkCenterMove are the first and second sideways values,
					// and kWorkCenterMoveWait and kWorkEndMove are their spreads. kWorkUp and
					// kWorkUp + kWorkDown are the start and end heights, with kWorkEndMoveWait as
					// the spread for both.
					int	kWorkSpread = 5;
					int	kWorkCenterMove = 30;
					int	kWorkCenterMoveWait = 40;

					int	kWorkEndMove = 60;
					int	kWorkEndMoveWait = 30;
					int	kWorkUp = 20;
					int	kWorkDown = 80;
					int	kWorkAngle = 60;					
					int	kWorkAngleWait = 30;
					
					float kWorkScaleB = 1.5f;
					float kWorkScaleE = 0.8f;
					
					fofs = 0;
					for( i = 0; i < 7; i ++ )
					{
						// Odd indices go right and even ones go left. Of the seven particles, 1, 3
						// and 5 go right and 0, 2, 4 and 6 go left.
						bool	is_right = (( i & 1 ) == 1 );
					
						spr		= GetUsableSprite();
					
						spr.OnInitFromSpriteDataId( SpriteDataId.Effect_PlayerLight1 );

						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( fofs );
							
							// The alpha steps are 0.225, 0.125 and 0.1, with an End of 0.2. That
							// is about half of the disappear case's lengths, fitting the quicker
							// 0.25 stagger used here.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.225f,	0.000f, 0.8f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.125f,	0.000f, 0.8f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.1f,	0.000f, 0.0f,	0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	CInterpolate.Type.Normal, 0.2f,	0.0f,	0.0f,	0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f,	kWorkScaleB, 0.50f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.15f,	0.0f,	kWorkScaleB, 0.50f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.15f,	0.0f,	kWorkScaleE, 0.50f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.000f,	kWorkAngle, kWorkAngleWait );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// Right particles move from +5 (spread 40) to +30 (spread 60) over
							// 1.0, and left ones use the negated values with the same spreads. The
							// spreads exceed the values, so a particle can cross the centre line.
							if( is_right )
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f,	0.000f,	kWorkSpread, kWorkCenterMoveWait );
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f,	0.000f,	kWorkCenterMove, kWorkEndMove );
							}
							else
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f,	0.000f,	-kWorkSpread, kWorkCenterMoveWait );
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f,	0.000f,	-kWorkCenterMove, kWorkEndMove );
							}
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// Height rises from 20 to 100 over 0.4, with spread 30 on both keys.
							// That is half the 0.8 used by the appear and disappear cases.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f,	0.000f,	kWorkUp, kWorkEndMoveWait );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.000f,	kWorkUp + kWorkDown, kWorkEndMoveWait );
						}

						// Particles start 0.25 apart, from 0 up to 1.5 for the seventh.
						fofs += 0.25f;
					}
				}
				break;
			
			//------------------------------------------------------------------
			//	プレイヤー グレードアップ
			//------------------------------------------------------------------
			case EffectId.PlayerGradeUp:
				{
					// Grade-up has no glow sprite. Its eight particles share these spreads and the
					// end height of 100.
					int	kWorkTotalSpread = 30;
					int	kWorkTotalMove = 30;
					int	kWorkTotalMove2 = 100;
					
					f = 0;
					// f is the per-particle delay here, stepping by 0.1 so the eight particles
					// start between 0 and 0.7.
					for( i = 0; i < 8; i ++ )
					{
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.Effect_PlayerLight1 );

						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f, 0.8f, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.2f,	0.0f, 0.8f, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.3f,	0.0f, 0.0f,	0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f,	1.0f, 0.00f );
							// Scale goes 1.0, then 2.0 (spread 0.5), then back to 1.0, over 0.1,
							// 0.2 and 0.3. This single pulse matches the alpha list, which uses
							// the same three lengths.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.2f,	0.0f,	2.0f, 0.50f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.3f,	0.0f,	1.0f, 0.00f );
						}
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	0.0f, 0.0f );
							// Rotation starts at 0 with a zero-length key and reaches 330 (spread
							// 30) after 0.5, the same length as the height move.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.5f, 0.000f,	330.0f, 30.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f, 0.0f, kWorkTotalSpread );
						}
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	0.0f, kWorkTotalMove );
							// Height starts at 0 and ends at 0 + kWorkTotalMove2 = 100 after 0.5,
							// both with spread 30. kWorkTotalSpread above scatters x once at the
							// start.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.5f, 0.000f,		0 + kWorkTotalMove2, kWorkTotalMove );
						}

						f += 0.1f;
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	エネミー ライト
			//------------------------------------------------------------------
			case EffectId.EnemyLight_Slime:
			case EffectId.EnemyLight_Kobold:
			case EffectId.EnemyLight_Golem:
				{
					// spr_id starts as Invalid, and the switch maps each of the three enemy light
					// ids to its own glow sprite.
					spr_id = SpriteDataId.Invalid;
					float	light_alpha = 1.0f;

					switch( m_EffectId )
					{
					case EffectId.EnemyLight_Slime:	spr_id = SpriteDataId.Effect_EnemyLight_Slime;		break;
					case EffectId.EnemyLight_Kobold:	spr_id = SpriteDataId.Effect_EnemyLight_Kobold;	break;
					case EffectId.EnemyLight_Golem:	spr_id = SpriteDataId.Effect_EnemyLight_Golem;	break;
					}

					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( spr_id );

					spr.SetScale( 1 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						// The glow's first Begin key sets alpha 0 at once, and the second reaches
						// light_alpha (1.0) over 0.3. The Loop key holds that value and the End
						// key fades it over 0.3.
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0.000f,	0.000f );
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0.300f,	light_alpha );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.000f,	light_alpha );
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, 0.300f,	0.0f );
					}
					
					int	kWorkCenterMove = 30;
					int	kWorkCenterMoveWait = 30;
					int	kWorkSpread = 20;
					int	kWorkEndMove = 50;
					int	kWorkAngle = 60;
					int	kWorkAngleWait = 30;

					float kWorkScaleB = 2.0f;
					float kWorkScaleE = 0.5f;
					
					fofs = 0;
					// Seven EFFECT_DARK_BALL particles follow, 0.25 apart. Unlike the player
					// particles, their alpha list uses Invalid keys with SetIgnoreEnd.
					for( i = 0; i < 7; i ++ )
					{
						spr		= GetUsableSprite();
					
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DARK_BALL );

						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.2f,	0.000f, 0.9f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.000f, 0.9f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.3f,	0.000f, 0.0f,	0.0f );
						}
					
						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// Plain AddKeyData1 keys give every particle the same scale path: 0,
							// then 2.0 over 0.3, then 0.5 over 0.5. Size is the one property of
							// these particles without random spread.
							al.AddKeyData1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f );
							al.AddKeyData1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.3f,	kWorkScaleB );
							al.AddKeyData1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.5f,	kWorkScaleE );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.9f,	0.000f,	kWorkAngle, kWorkAngleWait );
						}
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	0.0f, kWorkCenterMove );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );

							// Height starts at 80 (30 + 50) and settles at 30 over 0.9, both with
							// spread 20. The 0.9 matches the rotation key.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	kWorkCenterMoveWait + kWorkEndMove, kWorkSpread );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal,	0.9f, 0.000f,	kWorkCenterMoveWait, kWorkSpread );
						}


						fofs += 0.25f;
					}
				}
				break;
			//------------------------------------------------------------------
			//	エネミー ジェネレータ
			//------------------------------------------------------------------
			case EffectId.EnemyLight_Generator:
				{
					// The generator light is one sprite. Its alpha and its scale both loop between
					// a centre value (_c) and a peak value (_p).
					float	light_alpha_c = 0.5f;
					float	light_alpha_p = 0.6f;
					
					float	light_size_c = 1.1f;
					float	light_size_p = 1.25f;
					
					//	Alpha
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.Effect_EnemyLight_Generator );

					spr.SetScale( 1 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0.000f, 0.000f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0.300f, 0.000f,	light_alpha_p, 0.0f );
						// The loop alternates alpha between 0.5 and 0.6 in steps of 0.4 (spread
						// 0.2). Scale alternates between 1.25 and 1.1 in steps of 0.8 (spread
						// 0.2). Because the loops have different lengths, the flicker and the
						// swell do not line up.
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,		CInterpolate.Type.Normal, 0.400f, 0.200f,	light_alpha_c, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,		CInterpolate.Type.Normal, 0.400f, 0.200f,	light_alpha_p, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, 0.300f, 0.000f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0.000f, 0.000f,	light_size_p, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,		CInterpolate.Type.Normal, 0.800f, 0.200f,	light_size_p, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,		CInterpolate.Type.Normal, 0.800f, 0.200f,	light_size_c, 0.05f );
						// Scale ends at 1.0 over 0.3, the same length as the alpha End key, so the
						// light is at base size when it disappears.
						al.AddKeyDataRnd1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, 0.300f, 0.000f,	1.0f, 0.0f );
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	エネミー 消滅
			//------------------------------------------------------------------
			case EffectId.EnemyDisappear:
				{
					// Enemy disappear sends eight dark balls out to the left and right and up to
					// kWorkEndPos. Half of them rise with accelerating interpolation.
					int	kWorkSpread = 5;
					int	kWorkCenterMove = 30;
					int	kWorkCenterMoveWait = 5;

					int	kWorkEndMove = 60;
					
					int	kWorkEndMoveWait = 30;
					
					float	kWorkEndPos = 100;
					
					float kWorkScaleB = 0.0f;
					float kWorkScaleM = 1.5f;
					float kWorkScaleE = 0.5f;
					
					fofs = 0;
					for( i = 0; i < 8; i ++ )
					{
						bool	is_right = (( i & 1 ) == 1 );
						// is_accel is true for indices 4 to 7, so the first four balls rise at a
						// steady rate and the last four speed up as they go.
						bool	is_accel = i >= 4;
					
						spr		= GetUsableSprite();
					
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DARK_BALL );

						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.000f, 0.9f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.000f, 0.9f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.6f,	0.000f, 0.0f,	0.0f );
						}
					
						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							// Scale grows from 0 to 1.5 (spread 0.5) and shrinks to 0.5, over 0.1,
							// 0.4 and 0.6. These are the same lengths as the alpha list, so each
							// ball is largest while fully visible.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f,	kWorkScaleB, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.0f,	kWorkScaleM, 0.5f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.6f,	0.0f,	kWorkScaleE, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f,	0.000f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f,	0.000f,	330.0f, 30.0f );
						}
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );

							if( is_right )
							{
								// Right balls go from +5 (spread 5) to +30 (spread 60), and left
								// ones mirror this. The spread of 60 is wider than the end value
								// of 30, so a ball can end up on the other side.
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	kWorkSpread, kWorkCenterMoveWait );
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f, 0.000f,	kWorkCenterMove, kWorkEndMove );
							}
							else
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	-kWorkSpread, kWorkCenterMoveWait );
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f, 0.000f,	-kWorkCenterMove, kWorkEndMove );
							}
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( fofs );
							al.SetIgnoreEnd( true );

							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal,	0.0f, 0.000f,	0.0f, kWorkEndMoveWait );
							
							// Both branches end at 0 + kWorkEndPos = 100 with spread 30 after 1.0;
							// only the interpolation type differs.
							if( is_accel )
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Accelerate,	1.0f, 0.000f,	0 + kWorkEndPos, kWorkEndMoveWait );
							}
							else
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f, 0.000f,	0 + kWorkEndPos, kWorkEndMoveWait );
							}
						}

						// Balls start 0.1 apart, from 0 to 0.7.
						fofs += 0.1f;
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	リカバリ
			//------------------------------------------------------------------
			case EffectId.RecoveryHp_S:
			case EffectId.RecoveryHp_L:
			case EffectId.RecoveryMp:
			case EffectId.RecoveryHpAndMp:
			case EffectId.RecoveryAbnormalStatus:
			case EffectId.RecoveryElixir:
				{
					// alpha_s, alpha_c and alpha_e are used as the step lengths of the light's
					// alpha keys, not as alpha values. light_alpha is the value.
					float	alpha_s = 0.1f;
					float	alpha_c = 0.3f;
					float	alpha_e = 0.5f;
				
					float	light_alpha = 0.5f;
					
					spr_id = SpriteDataId.Invalid;

					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.Effect_RecoveryCommon_Light );
					
					// The shared light sits 30 along the third offset axis with a random rotation.
					// It is the only sprite in this case not made by AddKeyList_Recovery.
					spr.SetPosOffset( 0, 0, 30 );
					spr.SetScale( 1 );
					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
					spr.SetAlpha( 0 );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						// The light's alpha reaches 0.5 over 0.1, holds over 0.3 and fades to 0
						// over 0.5.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, alpha_s, light_alpha );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, alpha_c, light_alpha );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, alpha_e, 0.0f );
					}

					// These parameters feed AddKeyList_Recovery. The switch below may overwrite
					// mv_x, mv_z, scale_b and scale_c. They are declared outside the column loop,
					// so the new values stay in place for the remaining columns.
					int	mv_x = 50;
					int	mv_y = 40;
					int	mv_z = -10;
					
					int	mv_time = 120;
					
					int	angle = 120;
					
					float	scale_b = 1.0f;
					float	scale_c = 0.5f;
					
					int		x;
					int		y;
					
					fofs = 0;
					
					// Three columns of three sprites each. Each column picks its sprite id and a
					// random start, and the inner loop steps the position and the delay for its
					// three helper calls.
					for( i = 0; i < 3; i ++ )
					{
						switch( effect_id )
						{
						// Ids are formed by adding the column index to a _S entry, so the enum
						// must keep two more sprite ids right after each of Effect_RecoveryHp_S,
						// Effect_RecoveryMp_S, Effect_RecoveryAbnormalStatus_S and
						// Effect_RecoveryElixir_S. RecoveryHp_S also shrinks the scales to 0.5 and
						// 0.2, while RecoveryHp_L keeps 1.0 and 0.5 with the same ids.
						case EffectId.RecoveryHp_S:	spr_id = (SpriteDataId)( (int)SpriteDataId.Effect_RecoveryHp_S + i );		scale_b = 0.5f;	scale_c = 0.2f; break;
						case EffectId.RecoveryHp_L:	spr_id = (SpriteDataId)( (int)SpriteDataId.Effect_RecoveryHp_S + i );		break;
						case EffectId.RecoveryMp:	spr_id = (SpriteDataId)( (int)SpriteDataId.Effect_RecoveryMp_S + i );		break;
						case EffectId.RecoveryHpAndMp:
							{
								// RecoveryHpAndMp chooses HP or MP sprites once per column from
								// RAND_BS(0, 2), so one effect can mix both kinds across its three
								// columns.
								if( Utility.RAND_BS( 0, 2 ) == 0 )
								{
									spr_id = (SpriteDataId)( (int)SpriteDataId.Effect_RecoveryHp_S + i );
								}
								else
								{
									spr_id = (SpriteDataId)( (int)SpriteDataId.Effect_RecoveryMp_S + i );
								}
							}
							break;
						case EffectId.RecoveryAbnormalStatus:
							// Abnormal status recovery keeps its sprites level (mv_z 0) and grows
							// them, with scale_c at 2.0 above scale_b at 1.0, where the other
							// kinds shrink.
							spr_id = (SpriteDataId)( (int)SpriteDataId.Effect_RecoveryAbnormalStatus_S + i );		
							mv_z = 0;
							
							scale_b = 1.0f;
							scale_c = 2.0f;
							break;
						case EffectId.RecoveryElixir:
							spr_id = (SpriteDataId)( (int)SpriteDataId.Effect_RecoveryElixir_S + i );
							// Elixir widens the x range to 60 (30 * 2) and also keeps mv_z at 0.
							mv_x = ( 30 * 2 );
							mv_z = 0;
							break;
						}
					
						// Each column starts at a random x and y drawn by RAND_MM within the mv_x
						// and mv_y bounds.
						x = Utility.RAND_MM( -mv_x, mv_x );
						y = Utility.RAND_MM( -mv_y, mv_y );
						
						// The column's first delay is 0.1 scaled by GetRandRate, which gives up to
						// 0.1 if the rate runs from 0 to 1, as the range notes elsewhere in this
						// method assume.
						fofs = 0.1f * Utility.GetRandRate();

						for( j = 0; j < 3; j ++ )
						{
							// y is passed shifted by mv_y. With mv_y = 40, a y of -30 arrives as
							// 10.
							AddKeyList_Recovery( spr_id, fofs, x, y + mv_y, mv_z, mv_time, angle, scale_b, scale_c );

							// x steps by mv_x plus RAND_BS(0, mv_x) and wraps once by 2 * mv_x.
							// With mv_x = 50, x = 10 and a random part of 20 gives 80, which wraps
							// to -20. y follows the same rule with mv_y, so consecutive sprites of
							// a column land apart.
							x	+= mv_x + Utility.RAND_BS( 0, mv_x );
							
							if( x >= mv_x )
							{
								x -= mv_x * 2;
							}
							
							y	+= mv_y + Utility.RAND_BS( 0, mv_y );
							
							if( y >= mv_y )
							{
								y -= mv_y * 2;
							}
							
							// Later sprites of a column follow 0.2 plus up to 0.1 later each,
							// under the same rate reading, so the three rise one after another.
							fofs += 0.2f + 0.1f * Utility.GetRandRate();
						}
					}
				}
				break;

			//------------------------------------------------------------------
			//	攻撃被弾
			//------------------------------------------------------------------
			case EffectId.ImpactS:
			case EffectId.ImpactL:
				{
					//	0.5 ~ 1.0
					float	scale_base = ( effect_id == EffectId.ImpactS )? 0.5f: 1.0f;
			
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_IMPACT_01 );
					
					spr.SetAlpha( 0 );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// Scale jumps in at 0.25 and reaches scale_base (0.5 for ImpactS, 1.0 for
						// ImpactL) over 0.3. Alpha peaks at 0.5 at 0.1 and is gone by 0.3, so the
						// flash ends just as the growth does.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.000f, 0.25f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.300f, scale_base );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.000f, 0.0f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.100f, 0.5f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.200f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	クラスター
			//------------------------------------------------------------------
			case EffectId.Cluster:
				{
					// Cluster uses eight sprites at 45-degree rotation steps. Each starts at scale
					// 1.5, and they are staggered 0.2 apart through ofs, which is a delay here,
					// not an angle.
					float	scale_base = 1.5f;
			
					//	リスト
					ofs		= 0;
			
					for( i = 0; i < 8; i ++ )
					{
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_CLUSTER_01 );
						
						spr.SetRotate( 45 * i );
						spr.SetScale( scale_base );
						spr.SetAlpha( 0 );
						spr.SetLoop( true );
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.SetDelayTime( ofs );
							
							// Scale falls from 1.5 to 0 over 0.7 with accelerating interpolation,
							// stays at 0 for 0.1, and the End key keeps it there. Alpha rises to
							// 0.4 and returns to 0 within the same 0.8, so each sprite collapses
							// as it fades.
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.000f, scale_base );
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Accelerate, 0.700f, 0.0f );
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Accelerate, 0.100f, 0.0f );
							al.AddKeyData1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.300f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( ofs );
							
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.100f, 0.0f );
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.400f, 0.4f );
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.300f, 0.0f );
							al.AddKeyData1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.300f, 0.0f );
						}

						ofs	+= 0.2f;
					}
				}
				break;
				
			case EffectId.Charge_Lv1:
			case EffectId.Charge_Lv2:
			case EffectId.Charge_Lv3:
				{
					//	スケール
					int	num = (int)effect_id - (int)EffectId.Charge_Lv1;

					// num is 0, 1 or 2 for Charge_Lv1 to Charge_Lv3, which requires those three
					// ids to be consecutive in the enum. scale_base is then 1.0, 1.25 or 1.5.
					float	scale_base = 1.0f + 0.25f * num;
			
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_CHARGE_01 );
					
					spr.SetScale( scale_base );
					spr.SetAlpha( 0 );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// The charge sprite starts at three times scale_base and shrinks to 0 over
						// 0.5; for Lv3 that is 4.5 down to 0. Alpha rises to 0.4 over 0.25 and
						// falls to 0 over the next 0.25, ending with the shrink.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.000f, scale_base * 3 );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.500f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.000f, 0.0f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.250f, 0.4f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.250f, 0.0f );
					}
				}
				break;
				
			//==================================================================
			//==================================================================

			//------------------------------------------------------------------
			//	ダーク・ボール
			//------------------------------------------------------------------
			case EffectId.DarkBall:
				{
					//		vibe
					//	0.3 ~ 0.4
					float	ph_w_alpha_all = 0.3f + Utility.GetRandRate() * 0.1f;
					
					// The start x and y lie within plus or minus 20 under the rate reading. With
					// the 0 to 30 height below, they become the zero-length first key of the
					// PosOffset list.
					float	ph_r_offset_x = (float)( Utility.GetRandRate() * 2 * 20 - 20 );
					float	ph_r_offset_y = (float)( Utility.GetRandRate() * 2 * 20 - 20 );			

					//	0 ~ 30
					float	ph_w_offset_z = (float)( Utility.GetRandRate() * 20 * 1.5f );
					
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DARK_BALL );
					
					// Size is 0.8 to 1.2 under the same rate reading, and rotation is random.
					spr.SetScale( 0.8f + Utility.GetRandRate() * 0.4f  );
					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
					spr.SetAlpha( 0 );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						// Alpha reaches 1 over 0.2, holds for ph_w_alpha_all and fades over
						// ph_w_alpha_all. It lasts 0.2 + 2 * ph_w_alpha_all, which is 0.8 to 1.0.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 1 );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, ph_w_alpha_all, 1 );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, ph_w_alpha_all, 0 );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffset );
						
						//	SetDelay無しにして スタート ポジション登録
						al.AddKeyData3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	ph_r_offset_x,		ph_r_offset_y,			ph_w_offset_z );
						
						// The end key takes 0.5 + 2 * ph_w_alpha_all, which is 0.3 longer than the
						// fade. With ph_w_alpha_all = 0.35 the ball is invisible at 0.9 and stops
						// moving at 1.2. It ends near its start in x and y (spread 10) and 35
						// higher (spread 17.5).
						al.AddKeyDataRnd3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f + ph_w_alpha_all * 2, 0.0f,
										ph_r_offset_x, 10,	ph_r_offset_y, 10,	( ph_w_offset_z + 35 ), 17.5f	);
					}
				}
				break;

			//------------------------------------------------------------------
			//	火花
			//------------------------------------------------------------------
			case EffectId.FireSparks:
				{
					//		vibe
					//	0.3 ~ 0.4
					float	ph_w_alpha_all = 0.3f + Utility.GetRandRate() * 0.1f;
					
					// Sparks start within plus or minus 10 on all three axes, including height,
					// where the dark ball only starts at or above 0.
					float	ph_r_offset_x = (float)( Utility.GetRandRate() * 2 * 10 - 10 );
					float	ph_r_offset_y = (float)( Utility.GetRandRate() * 2 * 10 - 10 );			

					float	ph_w_offset_z = (float)( Utility.GetRandRate() * 2 * 10 - 10 );
					
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_FIRE_SPARKS );
										
					spr.SetScale( 0.8f + Utility.GetRandRate() * 0.4f  );
					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
					spr.SetAlpha( 0 );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 1 );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, ph_w_alpha_all, 1 );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, ph_w_alpha_all, 0 );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffset );
						
						//	SetDelay無しにして スタート ポジション登録
						al.AddKeyData3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	ph_r_offset_x,		ph_r_offset_y,			ph_w_offset_z );
						
						// The end key, 0.5 + 2 * ph_w_alpha_all after the start, keeps each
						// coordinate at its start value with spread 15. Sparks therefore jitter
						// around their start instead of drifting one way.
						al.AddKeyDataRnd3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f + ph_w_alpha_all * 2, 0.0f,
										ph_r_offset_x, 15,	ph_r_offset_y, 15,	ph_w_offset_z, 15	);
					}
				}
				break;

			//------------------------------------------------------------------
			//	火花（マップ用）
			//------------------------------------------------------------------
			case EffectId.FireSparks_Map:
				{
					//		vibe
					float	ph_w_alpha_all = 0.6f + Utility.GetRandRate() * 0.3f;
					
					// The map variant scatters sparks over x within 480, y within 270 and height
					// within 30 either way, a 960 by 540 area, instead of placing them around one
					// point.
					float	ph_r_offset_x = (float)( Utility.GetRandRate() * 960 - 480 );
					float	ph_r_offset_y = (float)( Utility.GetRandRate() * 540 - 270 );			

					float	ph_w_offset_z = (float)( Utility.GetRandRate() * 2 * 30 - 30 );
					
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_FIRE_SPARKS );
										
					// Map sparks are larger, 1.5 to 2.0, and live longer, since ph_w_alpha_all is
					// 0.6 to 0.9 here.
					spr.SetScale( 1.5f + Utility.GetRandRate() * 0.5f  );
					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
					spr.SetAlpha( 0 );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 1 );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, ph_w_alpha_all, 1 );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, ph_w_alpha_all, 0 );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffset );
						
						//	SetDelay無しにして スタート ポジション登録
						al.AddKeyData3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	ph_r_offset_x,		ph_r_offset_y,			ph_w_offset_z );
						
						// Here the movement takes 0.2 + 2 * ph_w_alpha_all, the same as the alpha
						// list, so each spark stops moving as it disappears. The spread of 200 per
						// axis lets it drift far.
						al.AddKeyDataRnd3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f + ph_w_alpha_all * 2, 0.0f,
										ph_r_offset_x, 200,	ph_r_offset_y, 200, ph_w_offset_z, 200	);
					}
				}
				break;

			//------------------------------------------------------------------
			//	サテライトボール
			//------------------------------------------------------------------
			case EffectId.SatelliteBall:
				{
					//	ボール
					spr		= GetUsableSprite();
					
					// Satellite ball uses a body sprite and an EFFECT_SATELLITE_BALL_ADD sprite,
					// each with Begin, Loop and End keys on scale and alpha.
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_SATELLITE_BALL );

					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// Body scale opens to 1.0 over 0.1 and loops between 0.8 and 1.0 every
						// 0.4. In End it swells to 1.5 before shrinking to 0.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.9f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.7f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.9f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
					
					//	Add
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_SATELLITE_BALL_ADD );

					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// The add sprite waits 0.1 at scale 0. Each loop then snaps to 0, grows to
						// 4.0 over 0.4 and shrinks to 0 over 0.4. Its alpha snaps to 1 and fades
						// over the first 0.4, so the ring is brightest while small.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	4.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	魔法スプライト前段
			//------------------------------------------------------------------
			case EffectId.ArcMagicRayJoint:
				{
					//	Add
					spr		= GetUsableSprite();
					
					// ArcMagicRayJoint is one EFFECT_BALL_OF_MAGIC sprite that pulses between
					// scale 1.2 and 1.5 and between alpha 0.6 and 0.8 every 0.2.
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_BALL_OF_MAGIC );

					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.2f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );

						// End repeats the 0.1-long pulse four more times before the 0.2 collapse
						// to 0, so the ending lasts 0.6.
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.2f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.2f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.8f, 0.0f );
						// The alpha Loop and End keys carry a step spread of 0.1, so the flicker
						// timing varies while the scale list keeps fixed steps.
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.1f,	0.6f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.1f,	0.8f, 0.0f );

						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.1f,	0.6f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.1f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.1f,	0.6f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.1f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	魔法スプライト（マジック）
			//------------------------------------------------------------------
			case EffectId.MagicSpriteBall:
				{
					//	ボール
					spr		= GetUsableSprite();
					
					// MagicSpriteBall reuses the satellite ball's body and add sprite, then adds
					// three orbiting satellites.
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_SATELLITE_BALL );

					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.9f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.7f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.9f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
					
					//	Add
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_SATELLITE_BALL_ADD );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						// This add sprite's loop snaps to scale 3.0 at alpha 0 and shrinks to 0
						// over 0.5 while alpha rises to 0.5 over the same 0.5. Both then hold 0
						// for 0.1, so the ring contracts as it appears.
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	3.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f,	0.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
	
					//	サテライトボール
					ofs = 0;
					for( i = 0; i < 3; i ++ )
					{
						// The satellites come from GetUsableSpriteData so that the m_bRide flag of
						// their slot can be cleared before the sprite is used. The other sprites
						// in this case are taken with GetUsableSprite.
						spr_data = GetUsableSpriteData();
						
						spr_data.m_bRide = false;
						
						spr		= spr_data.m_Spr;

						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_SATELLITE_BALL_ADD );

						spr.SetScale( 0 );
						spr.SetAlpha( 0 );
						spr.SetLoop( true );
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffset );
							
							al.SetDelayTime( ofs );
							al.SetIgnoreEnd( true );

							// By AddKeyDataRnd3 slot, the first key scatters the first axis with
							// spread 16. The second value slot then steps to 32 and 64 over 0.4
							// each, with SetIgnoreEnd on.
							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0,	0,	0,	16,	0,	0,	0,	0	);
							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.4f,	0,	0,	0,	32,	0,	0,	0	);
							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.4f,	0,	0,	0,	64,	0,	0,	0	);
						}
	
						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( ofs );

							// Scale pops from 0 (spread 0.25) to 0.5 over 0.4 and back to 0 over
							// 0.4, matching the 0.8 of the position keys.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0,	0.0f,	0.0f, 0.25f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f,	0.0f,	0.5f, 0.05f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );

							al.SetDelayTime( ofs );
							
							// Alpha reaches 0.5 (spread 0.2) over 0.2, fades over 1.1 and stays at
							// 0 for 0.5. That makes a 1.8 loop, longer than the 0.8 of the
							// position and scale keys.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0,	0.0f, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f,	0.0f, 0.5f, 0.2f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 1.1f, 0.0f, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	CInterpolate.Type.Normal, 0.1f,	0.0f,	0.0f, 0.0f );
						}
						
						// Satellites start 0.4 apart, at 0, 0.4 and 0.8.
						ofs += 0.4f;
					}
				}
				break;

			//------------------------------------------------------------------
			//	ネステリアボール
			//------------------------------------------------------------------
			case EffectId.BurstBombBall:
				{
					//	ボール
					spr		= GetUsableSprite();
					
					// BurstBombBall and HellBombBall build the same body from
					// EFFECT_HELL_BOMB_BALL. They differ only in the add sprite's timings.
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_HELL_BOMB_BALL );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// A zero-length Begin key fixes the starting value before the 0.2 Begin
						// step. Here scale goes from 0 to 1.0, alpha from 0 to 1.0 and height from
						// -32 to 0, so the ball rises into place as it appears.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	0.0f, 0.0f );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.9f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.1f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	0.0f, 0.0f );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.5f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.7f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
						
						// The height list's Loop and End keys are zero-length at 0, so after the
						// rise the ball stays at height 0.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	-32.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
					}
					
					//	Add
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_HELL_BOMB_BALL_ADD );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// The add sprite waits 0.3 at 0. Each loop then snaps alpha to 1 and fades
						// it over 0.6 while scale grows to 3.0. HellBombBall uses 0.2, 0.4 and 0.2
						// for these lengths.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.3f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.6f, 0.0f,	3.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.3f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.3f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.6f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.3f, 0.0f,	0.0f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	ヘルボム・ボール
			//------------------------------------------------------------------
			case EffectId.HellBombBall:
				{
					//	ボール
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_HELL_BOMB_BALL );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	0.0f, 0.0f );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.9f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.1f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	0.0f, 0.0f );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.5f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.7f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	-32.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
					}
					
					//	Add
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_HELL_BOMB_BALL_ADD );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.4f, 0.0f,	3.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	魔法のボール
			//------------------------------------------------------------------
			case EffectId.BallOfMagic:
			case EffectId.BallOfFire:
			case EffectId.BallOfIce:
			case EffectId.BallOfThunder:
				{
					//	Sprite ID
					spr_id = SpriteDataId.Invalid;
					// Each BallOf effect pairs a body sprite with its _ADD sprite. Both ids start
					// as Invalid, and every label reaching this switch sets them.
					SpriteDataId	spr_id_add = SpriteDataId.Invalid;

					switch( effect_id )
					{
					case EffectId.BallOfMagic:	spr_id = SpriteDataId.EFFECT_BALL_OF_MAGIC;		spr_id_add = SpriteDataId.EFFECT_BALL_OF_MAGIC_ADD;		break;
					case EffectId.BallOfFire:	spr_id = SpriteDataId.EFFECT_BALL_OF_FIRE;		spr_id_add = SpriteDataId.EFFECT_BALL_OF_FIRE_ADD;		break;
					case EffectId.BallOfIce:	spr_id = SpriteDataId.EFFECT_BALL_OF_ICE;		spr_id_add = SpriteDataId.EFFECT_BALL_OF_ICE_ADD;		break;
					case EffectId.BallOfThunder:	spr_id = SpriteDataId.EFFECT_BALL_OF_THUNDER;	spr_id_add = SpriteDataId.EFFECT_BALL_OF_THUNDER_ADD;	break;
					}

					//	ボール
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( spr_id );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	0.0f, 0.0f );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.9f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.1f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	0.0f, 0.0f );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						// This is the bomb ball body recipe except for the alpha loop, which runs
						// between 0.6 and 0.9.
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.6f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.9f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.00f, 0.0f,	-32.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
					}
					
					//	Add
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( spr_id_add );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						// The add loop snaps to scale 3.0 and shrinks to 0 over 0.6. Alpha holds 0
						// for 0.1, rises to 0.5 over 0.2 and falls to 0 over 0.3, so the ring
						// shows in the middle of its contraction.
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	3.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.6f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.3f, 0.0f,	0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	グラビティ・ボール
			//------------------------------------------------------------------
			case EffectId.GravityBall:
				{
					//	ボール
					spr		= GetUsableSprite();
					
					// The gravity ball body loops scale between 0.8 and 1.0 and keeps a dim alpha
					// of 0.4 to 0.5. Two add rings follow.
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GRAVITY_BALL );

					spr.SetScale( 0 );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.5f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.4f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.5f, 0.1f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}
					
					//	Add
					ofs = 0;
					
					// Two add rings offset by 0.1, so their contractions overlap.
					for( i = 0; i < 2; i ++ )
					{
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GRAVITY_BALL_ADD );

						spr.SetScale( 0 );
						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.SetDelayTime( ofs );

							al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	3.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( ofs );

							al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f,	0.5f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
						}
						
						ofs	+= 0.1f;
					}
				}
				break;

			//------------------------------------------------------------------
			//	グラビティ・フィールド
			//------------------------------------------------------------------
			case EffectId.GravityFiled:
				{
					// Two field layers, two add rings and four converging balls are built in turn.
					// ofs is reset before each of the later groups.
					bool	is_up_down;
					SpriteDataId	id;
					float	time1;
					float	time2;
					float	ani_rote;
					
					for( i = 0; i < 2; i ++ )
					{
						// Pass 0 uses FIELD and turns clockwise (+360); pass 1 uses FIELD_ADD
						// and turns the other way (−360).
						is_up_down = ( i == 0 );
					
						//	id
						id = ( is_up_down )? SpriteDataId.EFFECT_GRAVITY_FIELD: SpriteDataId.EFFECT_GRAVITY_FIELD_ADD;
					
						//	time
						time1 = ( is_up_down )? 0.4f: 0.2f;
						// time1 and time2 are alpha values in the keys below, not lengths. Pass 0
						// loops between 0.4 and 0.6, and pass 1 between 0.2 and 0.3.
						time2 = ( is_up_down )? 0.6f: 0.3f;
						
						ani_rote = ( is_up_down )? 360: -360;

						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( id );
						
						// SetScaleBase(1.0f) is called before SetScale(0). These field sprites are
						// the only ones in this method given a scale base.
						spr.SetScaleBase( 1.0f );
						
						spr.SetScale( 0 );
						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.3f, 0.0f,	1.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f,	0.9f, 0.05f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f,	1.0f, 0.00f );

							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.3f, 0.0f,	0.0f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	time2, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	time1, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	time2, 0.1f );

							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.3f, 0.0f,	0.0f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetIgnoreEnd( true );
							// The rotation list holds one Loop key with SetLoopFlag set, turning
							// by ani_rote over 20 (spread 5). Each layer takes about 20 per full
							// turn, and the two layers turn opposite ways.
							al.SetLoopFlag( true );

							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 20, 5, ani_rote , 0 );
						}
					}
					
					//	Add
					ofs = 0;

					// Two add rings, 0.25 apart, snap to scale 3.0 and shrink to 0 over 0.8, while
					// alpha goes from 0 to 0.4 and back over the same 0.8.
					for( i = 0; i < 2; i ++ )
					{
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GRAVITY_FIELD_ADD );

						spr.SetScale( 0 );
						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.SetDelayTime( ofs );

							al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	3.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.8f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( ofs );

							al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.0f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.4f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						}
						
						ofs	+= 0.25f;
					}
					
					//	サテライトボール
					ofs = 0;
					// Four gravity balls, 0.3 apart, appear at a random spot with spread 128 on
					// the first two offset axes and return to 0 over 0.4. They shrink and fade as
					// they go, so they fall into the centre.
					for( i = 0; i < 4; i ++ )
					{
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GRAVITY_BALL );

						spr.SetScale( 0 );
						spr.SetAlpha( 0 );
						spr.SetLoop( true );
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffset );
							
							al.SetDelayTime( ofs );
							al.SetIgnoreEnd( true );

							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0,	0,	0,	128,	0,	128,	0,	0	);
							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.4f,	0,	0,	0,	0,	0,	0,	0	);
							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.4f,	0,	0,	0,	0,	0,	0,	0	);
						}
	
						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( ofs );

							// Scale starts at 1.5 (spread 0.25) and reaches 0 after 0.4. Alpha
							// peaks at 0.2 and is gone by 0.3.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0,	0.0f,	1.5f, 0.25f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f,	0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.4f, 0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );

							al.SetDelayTime( ofs );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0,	0.0f, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f,	0.0f, 0.9f, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.1f, 0.0f, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.5f, 0.0f, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End,	CInterpolate.Type.Normal, 0.1f,	0.0f,	0.0f, 0.0f );
						}
						
						ofs += 0.3f;
					}
				}
				break;
	
			//------------------------------------------------------------------
			//	フローズン・ダイアモンドダスト
			//------------------------------------------------------------------
			case EffectId.DiamondDust_Chill:
				{
					//	Spr Num
					int	spr_num = m_SprData.Length;
					
					// Spreads m_SprData.Length sprites evenly round a circle; with 12 entries
					// angle_dst is 30 degrees. With no entries the float division gives infinity,
					// but the loop then does not run.
					float	angle_dst = 360.0f / spr_num;
					
					Vector2	vec = Work.Vector2.work1;
					
					float	offset_x;
					float	offset_y;

					for( i = 0; i < spr_num; i ++ )
					{
						//	角度
						ofs	= angle_dst * i + angle_dst * Utility.GetRandRate() * 0.1f;
						
						// The angle gets up to a tenth of angle_dst extra, 3 degrees for 30. The x
						// and y radii, around 50 and 40 from RAND_F_BS, make the ring an ellipse.
						offset_x	= Utility.RAND_F_BS( 50, 10 );
						offset_y	= Utility.RAND_F_BS( 40, 10 );
						
						//	ベクトル処理
						vec.x	= 1;
						vec.y	= 0;

						Math.Vector2.Rotate( ref vec, Utility.DegToRad( ofs ) );
						Math.Vector2.Normalize( ref vec );
						
						// Scaling the unit direction by different x and y radii gives the end
						// point. At 90 degrees the point is (0, offset_y).
						vec.x *= offset_x;
						vec.y *= offset_y;
					
						//	大元のスプライト
						spr		= GetUsableSprite();
						
						//	初期化
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DAMAGE_ICE_CHILL_01 );

						spr.SetAlpha( 0 );
						
						//	Alpha キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,	0.0f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	0.0f,	0.2f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.6f,	0.0f,	0.0f, 0.00f );

						//	サイズ キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Scale1 );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,	0.8f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f,	1.0f, 0.10f );

						//	回転 キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Rotate );

						// Rotation reaches 120 (spread 30) over 1.0, while the position keys below
						// take 1.2 (spread 0.2).
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f,	120, 30 );
						
						//	位置 キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 0.0f );
						// Each crystal moves from the centre out to its ellipse point.
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.2f,	0.2f,		vec.x, 0.0f );
						
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetY );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.2f,	0.2f,		vec.y, 0.0f );

						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

						// Height starts at 10 (spread 5) and falls to -10 (spread 5) with
						// accelerating interpolation over 1.2.
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		10, 5 );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Accelerate, 1.2f,	0.0f,	-10, 5 );
					}
				}
				break;

			//------------------------------------------------------------------
			//	フローズン・ダイアモンドダスト・ダスト
			//------------------------------------------------------------------
			case EffectId.DiamondDust_Dust_1:
			case EffectId.DiamondDust_Dust_2:
			case EffectId.DiamondDust_Dust_3:
			case EffectId.DiamondDust_Dust_4:
			case EffectId.DiamondDust_Dust_5:
				{
					//	Spr Num
					int	spr_num = m_SprData.Length;
					n		= (int)effect_id - (int)EffectId.DiamondDust_Dust_1;	// 0~4
					
					// n runs 0 to 4 only if the five dust ids are consecutive in the enum. n sets
					// each ring's delay and radii: Dust_3 gives n = 2, a delay of 0.2 and radii of
					// 62 and 44.
					float	delay = 0.1f * n;
					
					float	offset_x = 30 + 16 * n;
					
					float	offset_y = 20 + 12 * n;
					
					float	angle_dst = 360.0f / spr_num;
					
					Vector2	vec = Work.Vector2.work1;
					Vector2	vec_s = Work.Vector2.work2;
					Vector2	vec_e = Work.Vector2.work3;
					
					float	f_ofs_x;
					float	f_ofs_y;

					for( i = 0; i < spr_num; i ++ )
					{
						//	角度
						ofs	= angle_dst * i + angle_dst * Utility.GetRandRate() * 0.1f;
						
						f_ofs_x	= Utility.RAND_F_BS( offset_x, 16 );
						f_ofs_y	= Utility.RAND_F_BS( offset_y, 12 );
						
						//	ベクトル処理
						vec.x	= 1;
						vec.y	= 0;

						Math.Vector2.Rotate( ref vec, Utility.DegToRad( ofs ) );
						Math.Vector2.Normalize( ref vec );
						
						// Each mote travels from the ellipse point at the random radii to a point
						// 8 farther in x and 6 farther in y along the same direction, a short
						// outward drift.
						vec_s.x = vec.x * f_ofs_x;
						vec_s.y = vec.y * f_ofs_y;
						
						vec_e.x = vec.x * ( f_ofs_x + 8 );
						vec_e.y = vec.y * ( f_ofs_y + 6 );
						
						//	大元のスプライト
						spr		= GetUsableSprite();
						
						//	初期化
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DIAMOND_DUST_01 );

						spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
						spr.SetAlpha( 0 );
						
						//	Alpha キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.SetDelayTime( delay );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,	0.0f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	0.0f,	0.5f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f,	0.0f, 0.00f );

						//	サイズ キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.SetDelayTime( delay );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,	0.5f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f,	0.5f, 0.10f );

						//	位置 キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

						al.SetDelayTime( delay );

						// Position uses AddKeyData1 without spreads, so the start and end points
						// computed above are used exactly. The move takes 1.4.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,		vec_s.x );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.4f,		vec_e.x );
						
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetY );

						al.SetDelayTime( delay );

						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,		vec_s.y );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.4f,		vec_e.y );

						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

						al.SetDelayTime( delay );

						// Height falls from 10 (spread 3) to -10 (spread 5) with acceleration over
						// the same 1.4.
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		10.0f, 3 );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Accelerate, 1.4f,	0.0f,	-10, 5 );
					}
				}
				break;

			//------------------------------------------------------------------
			//	フローズン・フリージングミスト
			//------------------------------------------------------------------
			case EffectId.FreezeMist:
				{
					//	Ice/Dust Count
					int	spr_num = m_SprData.Length / 2;

					//	角度
					float	angle_dst = 360.0f / spr_num;
					
					Vector2	vec_s = Work.Vector2.work1;
					Vector2	vec_e = Work.Vector2.work2;

					// Two passes each cover half of m_SprData.Length. Pass 0 uses
					// EFFECT_DIAMOND_DUST_01 and pass 1 uses EFFECT_DAMAGE_ICE_CHILL_01. With an
					// odd length, one entry is left over.
					for( i = 0; i < 2; i ++ )
					{
						//	Delay
						float	delay = ( i == 0 )? 0.0f: 0.05f;
						// Pass 0 delays its sprites 0, 0.1, 0.2 and so on. Pass 1 starts at 0.05,
						// so its sprites fall between those of pass 0.
						float	delay_time = 0.1f;
						
						for( n = 0; n < spr_num; n ++ )
						{
							//	角度
							ofs		= angle_dst * n + angle_dst * Utility.GetRandRate() * 0.1f;

							//	ベクトル処理
							vec_s.x	= 1;
							vec_s.y	= 0;

							Math.Vector2.Rotate( ref vec_s, Utility.DegToRad( ofs ) );
							Math.Vector2.Normalize( ref vec_s );
							
							vec_s.x *= vec_s.x;
							vec_s.y *= vec_s.y;

							//	大元のスプライト
							spr_data = GetUsableSpriteData();
							
							// Clears m_bRide on slots whose index has bit 1 clear: n = 0, 1, 4, 5,
							// 8, 9 and so on, two in every four. The same test chooses the
							// rotation direction below.
							if( ( n & 0x02 ) == 0x00 )
							{
								spr_data.m_bRide	= false;
							}
							
							spr		= spr_data.m_Spr;
							
							//	初期化
							if( i == 0 )
							{
								spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DIAMOND_DUST_01 );
							}
							else
							{
								spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DAMAGE_ICE_CHILL_01 );
							}

							spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
							spr.SetAlpha( 0 );
							spr.SetLoop( true );

							//	Alpha キーリスト
							al		= spr.CreateKeyList( SpriteAnimType.Alpha );

							al.SetDelayTime( delay );
							// Every list of these sprites loops through Loop keys with
							// SetIgnoreEnd. Alpha pulses to 0.5 (spread 0.1) over 0.3 and back out
							// over 0.5.
							al.SetIgnoreEnd( true );

							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,	0.0f, 0.00f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.3f,	0.0f,	0.5f, 0.10f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.5f,	0.0f,	0.0f, 0.00f );

							//	サイズ キーリスト
							al		= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );

							if( i == 0 )
							{
								// Pass 0 sets one zero-length scale key at 0.8 (spread 0.1). Pass
								// 1 sets 1.5 (spread 0.5) with a second key 0.8 later.
								al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,	0.8f, 0.10f );
							}
							else
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,	1.5f, 0.50f );
								al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.8f,	0.0f,	1.5f, 0.50f );
							}

							//	Rotate, PosOfsetZ key
							if( i == 1 )
							{
								//	回転 キーリスト
								al		= spr.CreateKeyList( SpriteAnimType.Rotate );
								
								al.SetDelayTime( delay );
								al.SetIgnoreEnd( true );

								// In pass 1, n values 0, 1, 4, 5 and so on turn to +50, and 2, 3,
								// 6, 7 and so on turn to -50, each with spread 10.
								if( ( n & 0x02 ) == 0x00 )
								{
									al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,	0, 10 );
									al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.8f,	0.0f,	50, 10 );
								}
								else
								{
									al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,	0, 10 );
									al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.8f,	0.0f,	-50, 10 );
								}
							}
							
							//	位置 キーリスト
							al		= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );

							// The position keys are zero-length scatters with spreads of 48 in x
							// and 32 in y around the centre.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 48 );
							
							al		= spr.CreateKeyList( SpriteAnimType.PosOffsetY );

							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );

							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 32 );

							//	Move
							if( i == 0 )
							{
								// In pass 0 only, the dust drops from 10 to -10 over 0.8.
								al		= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

								al.SetDelayTime( delay );
								al.SetIgnoreEnd( true );

								al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f,	0.0f,		10, 3 );
								al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.8f,	0.0f,		-10, 5 );
							}
							
							delay	+= delay_time;
						}
					}
				}
				break;

			//------------------------------------------------------------------
			//	フローズン・アイシクル
			//------------------------------------------------------------------
			case EffectId.Icicle:
				{
					// Icicle is one EFFECT_ICICLE_01 sprite stepped through sprite numbers by a
					// ChangeSprite list at 1/30 per frame, plus three chill puffs.
					float	time	= 1 / 30.0f;

					spr		= GetUsableSprite();
				
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_ICICLE_01 );

					spr.SetAlpha( 1.0f );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.ChangeSprite );

						// Three Begin frames count up, a Loop frame holds for 1, and three End
						// frames repeat the Begin frames in reverse order.
						al.AddKeyData1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, time,	477 );
						al.AddKeyData1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, time,	478 );
						al.AddKeyData1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, time,	479 );
						al.AddKeyData1( SpriteAnimCategory.Loop,  CInterpolate.Type.Normal, 1 ,		480 );
						al.AddKeyData1( SpriteAnimCategory.End,	  CInterpolate.Type.Normal, time,	479 );
						al.AddKeyData1( SpriteAnimCategory.End,	  CInterpolate.Type.Normal, time,	478 );
						al.AddKeyData1( SpriteAnimCategory.End,	  CInterpolate.Type.Normal, time,	477 );
					}
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.AddKeyData1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0, 		1.0f );
						al.AddKeyData1( SpriteAnimCategory.Loop,  CInterpolate.Type.Normal, 1, 		1.0f );
						// Alpha stays at 1 for 3 * time = 0.1, which matches the three End frames
						// of 1/30 each. Only then does it drop to 0 with a zero-length key.
						al.AddKeyData1( SpriteAnimCategory.End,	  CInterpolate.Type.Normal, time*3,	1.0f );
						al.AddKeyData1( SpriteAnimCategory.End,	  CInterpolate.Type.Normal, 0,		0.0f );
					}
				
					//	エフェクト素材
					ofs	= 0;
					for( i = 0; i < 3; i ++ )
					{
						AddKeyList_Chill( SpriteDataId.EFFECT_DAMAGE_ICE_CHILL_01, ofs,
											0.8f, 10, 30, 0, 0, 50, 10, 20, 20, true, true );
						// Puffs are spaced 0.5 apart, scaled by RAND_F_MM(0.8, 1.2).
						ofs	+= 0.5f * Utility.RAND_F_MM( 0.8f, 1.2f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	アース・ウォール ウェーブ
			//------------------------------------------------------------------
			case EffectId.EarthWallWave:
				{
					// EarthWallWave is a short impact flash. Scale goes from 0.25 to 0.4 over 0.1,
					// and alpha goes from 0 to 0.25 at 0.05 and back to 0 at 0.15.
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_IMPACT_01 );
					
					spr.SetAlpha( 0 );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.000f, 0.25f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.100f, 0.40f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.000f, 0.0f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.050f, 0.25f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.100f, 0.0f );
					}
				}				
				break;

			//------------------------------------------------------------------
			//	アース・ウォール ウェーブ
			//------------------------------------------------------------------
			case EffectId.EarthWall_Rock:
			case EffectId.EarthWall_Fire:
			case EffectId.EarthWall_Poison:
				{
					// time is 3/90, the same 1/30 per frame as Icicle. The three earth walls use
					// the icicle sprite as a base and differ only in the frame numbers below.
					float	time = 3 / 90.0f;

					spr		= GetUsableSprite();
				
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_ICICLE_01 );

					spr.SetAlpha( 1.0f );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.ChangeSprite );
					
						// Each wall uses four consecutive frame numbers in the same count-up, hold
						// and count-down layout as Icicle.
						switch( effect_id )
						{
						case EffectId.EarthWall_Rock:
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 485 );
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 486 );
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 487 );
							al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.0f,	488 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 487 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 486 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 485 );
							break;
						case EffectId.EarthWall_Fire:
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 489 );
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 490 );
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 491 );
							al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.0f,	492 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 491 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 490 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 489 );
							break;
						case EffectId.EarthWall_Poison:
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 493 );
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 494 );
							al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, time, 495 );
							al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.0f,	496 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 495 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 494 );
							al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, time, 493 );
							break;
						}
					}
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
					
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0,		1.0f );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.0f,		1.0f );
						// The alpha fade over 0.1 spans the three End frames, 3 * time.
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, 0.1f,		0.0f );
					}
				
					//	エフェクト素材
					ofs	= 0;
					// ff is the mean gap between smoke puffs. Each gap is ff times 0.75 to 1.25
					// under the rate reading, which is 0.06 to 0.10.
					ff	= 0.08f;
					
					for( i = 0; i < 5; i ++ )
					{
						// Each puff gets its own x, y and height from RAND_MM with the bounds
						// -20..20, -15..15 and 10..50.
						int	x = Utility.RAND_MM( -20, 20 );
						int	y = Utility.RAND_MM( -15, 15 );
						int	z = Utility.RAND_MM( 10, 50 );

						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_SMOKE_01 );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( ofs );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	0.0f, 0.3f, 0.10f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	0.0f, 0.3f, 0.10f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	0.0f, 0.0f, 0.00f	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.SetDelayTime( ofs );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	0.0f, 0.5f, 0.10f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 0.7f, 0.10f	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );
							
							al.SetDelayTime( ofs );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 90, 30	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );
							
							al.SetDelayTime( ofs );
							
							// x and y keep their start value on both keys, with spreads of 10 and
							// 6 on the end key after 1.0. Height keeps z with spread 5 and uses
							// accelerating interpolation.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, x, 0	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, x, 10	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetY );
							
							al.SetDelayTime( ofs );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, y, 0	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, y, 6	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
							
							al.SetDelayTime( ofs );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, z, 0	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Accelerate, 1.0f, 0.0f, z, 5	);
						}

						ofs	+= ff * ( 0.75f + 0.5f * Utility.GetRandRate() );
					}
				}
				break;

			//------------------------------------------------------------------
			//	サンダーボール
			//------------------------------------------------------------------
			case EffectId.ThunderBall:
				{
					//	ボール
					spr		= GetUsableSprite();
					
					// ThunderBall has a body and two EFFECT_THUNDER_BALL_ADD sprites. The first
					// add is a fast expanding ring and the second a larger, steadier halo.
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_THUNDER_BALL );
					
					spr.SetScale( 0 );
					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.8f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	1.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.5f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.9f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.7f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.9f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	1.0f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.00f );
					}
					
					//	Add
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_THUNDER_BALL_ADD );
					
					spr.SetScale( 0 );
					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// The first add waits 0.05 at 0. Each loop snaps to 0 with alpha 1, grows
						// to 4.0 over 0.2 while alpha falls to 0, then shrinks unseen over 0.2.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.05f, 0.0f,	0.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.00f, 0.0f,	0.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.20f, 0.0f,	4.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.20f, 0.0f,	0.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.05f, 0.0f,	0.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.00f, 0.0f,	1.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.20f, 0.0f,	0.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.20f, 0.0f,	0.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.0f, 0.0f );
					}

					//	Add
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_THUNDER_BALL_ADD );
					
					spr.SetScale( 0 );
					spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
					spr.SetAlpha( 0 );
					spr.SetLoop( true );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// The second add loops scale between 2.0 and 0.8 every 0.4 and alpha
						// between 0.45 and 0.35, then swells to 2.5 at the end.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	2.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.80f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	2.00f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	2.50f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.00f, 0.00f );
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f,	0.45f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.35f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	 CInterpolate.Type.Normal, 0.2f, 0.1f,	0.45f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.1f, 0.0f,	0.5f, 0.00f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,	 CInterpolate.Type.Normal, 0.2f, 0.0f,	0.0f, 0.00f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	ライトニング・ライトニング
			//------------------------------------------------------------------
			case EffectId.Lightning:
				{
					//	Seed
					int	seed = Utility.RAND_MM( 0, 2 );
					
					//	add
					int	add = Utility.RAND_MM( 1, 2 );
					
					
					//	雷
					for( i = 0; i < 2; i ++ )
					{
						// id is the base for the frame list: EFFECT_LIGHTNING_01 for the first
						// bolt and three entries later for the second. The initial sprite comes
						// from EFFECT_LIGHTNING_01 + seed.
						SpriteDataId	id = ( i == 0 )? SpriteDataId.EFFECT_LIGHTNING_01: (SpriteDataId)((int)SpriteDataId.EFFECT_LIGHTNING_01 + 3);

						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( (SpriteDataId)((int)SpriteDataId.EFFECT_LIGHTNING_01 + seed ) );
						
						spr.SetAlpha( 0 );
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
						
							// Height drops from 256 to 0 in 0.1, so the bolt comes down. Alpha
							// reaches 1 over 0.1, holds for 0.1 and fades over 0.2.
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	256.0f	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	0.0f	);
							
							al.SetIgnoreEnd( true );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1.0f	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1.0f	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	0.0f	);
							
							al.SetIgnoreEnd( true );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.ChangeSprite );
							
							// Each frame uses id + seed, then seed moves to (seed + add) % 3. With
							// seed 0 and add 1 the offsets go 0, 1, 2, 0, 1, 2; with add 2 they go
							// 0, 2, 1, 0, 2, 1. Six steps of add make a multiple of 3, so the
							// second bolt starts from the same seed as the first.
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							
							al.SetIgnoreEnd( true );
						}
					}

					//	エフェクト素材
					ff = 0.15f;

					// q1 and q2 bound the wave positions, and q3 and q4 are the steps between
					// consecutive waves.
					int q1 = 50;
					int q2 = 40;
					int q3 = 85;
					int q4 = 50;

					int x = Utility.RAND_MM( -q1, q1 );
					int y = Utility.RAND_MM( -q2, q2 );

					// Six thunder waves follow, with ff at 0.15, 0.20 and so on up to 0.40 in the
					// first helper argument.
					for( i = 0; i < 6; i ++ )
					{
						AddKeyList_DamageWave( ff, x, y, SpriteDataId.EFFECT_DAMAGE_THUNDER_WAVE_01, 1.2f, 0.2f );
						
						ff += 0.050f;
						
						x += q3;
						
						// x steps by 85 and wraps by 100 once it reaches 50: from -30 it goes 55
						// to -45, then 40, then 125 to 25. y steps by 50 and wraps by 80 at 40: 0
						// goes 50 to -30, then 20, then 70 to -10.
						if( x >= q1 )
						{
							x -= q1 * 2;
						}
						
						y += q4;
						
						if( y >= q2 )
						{
							y -= q2 * 2;
						}
					}

					// The case ends with a shock burst whose first argument is 0.3, after the
					// bolts have dropped.
					AddKeyList_DamageThunder_Shock( 0.3f, 0.10f, 50, 40, 4 );
				}
				break;
				
			//------------------------------------------------------------------
			//	ライトニング・ライトニング・ライト
			//------------------------------------------------------------------
			case EffectId.LightningLite:
				{
					//	Seed
					int	seed = Utility.RAND_MM( 0, 2 );
					
					//	add
					int	add = Utility.RAND_MM( 1, 2 );
					
					
					//	雷
					for( i = 0; i < 2; i ++ )
					{
						SpriteDataId	id = ( i == 0 )? SpriteDataId.EFFECT_LIGHTNING_01: (SpriteDataId)((int)SpriteDataId.EFFECT_LIGHTNING_01 + 3);

						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( (SpriteDataId)((int)SpriteDataId.EFFECT_LIGHTNING_01 + seed ) );
						
						spr.SetAlpha( 0 );
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
						
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	256.0f	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	0.0f	);
							
							al.SetIgnoreEnd( true );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							// The Lite alpha steps are 1/12, 1/12 and 1/6, a total of 1/3 instead
							// of Lightning's 0.4. Otherwise the bolts match Lightning.
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.083333336f,			1.0f	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.083333336f,			1.0f	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.16666667f,			0.0f	);
							
							al.SetIgnoreEnd( true );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.ChangeSprite );

							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 30.0f,	(int)id + seed	);	seed	= ( seed + add ) % 3;
							
							al.SetIgnoreEnd( true );
						}
					}

					//	エフェクト素材
					ff = 0.15f;

					int q1 = 50;
					int q2 = 40;
					int q3 = 85;
					int q4 = 50;

					int x = Utility.RAND_MM( -q1, q1 );
					int y = Utility.RAND_MM( -q2, q2 );

					// Three waves instead of six, and the shock passes 2 instead of 4 in its last
					// slot.
					for( i = 0; i < 3; i ++ )
					{
						AddKeyList_DamageWave( ff, x, y, SpriteDataId.EFFECT_DAMAGE_THUNDER_WAVE_01, 1.2f, 0.2f );
						
						ff += 0.050f;
						
						x += q3;
						
						if( x >= q1 )
						{
							x -= q1 * 2;
						}
						
						y += q4;
						
						if( y >= q2 )
						{
							y -= q2 * 2;
						}
					}

					AddKeyList_DamageThunder_Shock( 0.3f, 0.10f, 50, 40, 2 );
				}
				break;
				
			//------------------------------------------------------------------
			//	雷・お知らせ
			//------------------------------------------------------------------
			case EffectId.LightningNotice:
				{
					spr		= GetUsableSprite();

					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_THUNDER_NOTICE_ADD );
					
					// Notice sprites are not looped. Alpha rises to 0.4 over 0.3, holds over 1.0
					// and fades over 0.5, 1.8 in all.
					spr.SetLoop( false );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f, 0.0f, 0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.3f, 0.0f, 0.4f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f, 0.0f, 0.4f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f, 0.0f, 0.0f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	ファイア・ピラー・お知らせ
			//------------------------------------------------------------------
			case EffectId.FirePillarNotice:
				{
					spr		= GetUsableSprite();

					// Same single-sprite notice pattern and timings as LightningNotice, with the
					// fire pillar sprite.
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_FIRE_PILLAR_NOTICE_ADD );
					
					spr.SetLoop( false );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f, 0.0f, 0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.3f, 0.0f, 0.4f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f, 0.0f, 0.4f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f, 0.0f, 0.0f, 0.0f );
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	ヘルファイア・グランド
			//------------------------------------------------------------------
			case EffectId.HellFireGround:
				{
					spr		= GetUsableSprite();
					
					spr.OnInitFromSpriteDataId( SpriteDataId.Effect_HellFire_Ground );
					
					spr.SetLoop( true );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );

						// Alpha opens to 0.8 and loops between 0.4 and 0.8 with long 1.0 steps
						// (spread 0.5), giving a slow, uneven flicker. It fades over 1.0 at the
						// end.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f, 0.8f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,  CInterpolate.Type.Normal, 1.0f, 0.5f, 0.4f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop,  CInterpolate.Type.Normal, 1.0f, 0.5f, 0.8f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End,   CInterpolate.Type.Normal, 1.0f, 0,	  0.0f, 0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	鈍足・ベギン
			//------------------------------------------------------------------
			case EffectId.AbnormalStatus_Slow_Begin:
			case EffectId.AbnormalStatus_Slow:
				{
					//	Range, Low, Med, High
					int		range = 30;
					// range bounds x. low and med set the initial height bounds, RAND_MM(low -
					// med, low + med), here -5 and 5. high is the jitter bound added to each step
					// below.
					int		low = 0;
					int		med = 5;
					int		high = 5;
					
					//	Count
					int		create	= ( effect_id == EffectId.AbnormalStatus_Slow )? 1: 5;

					// f is the per-sprite delay, 0.1 apart. The begin variant creates five sprites
					// and AbnormalStatus_Slow creates one.
					f = 0;
					
					float	dx = Utility.RAND_MM( -range, range );
					float	dy = Utility.RAND_MM( ( low - med ), ( low + med ) );
					
					for( i = 0; i < create; i ++ )
					{
						spr		= GetUsableSprite();
				
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_Abnormal_Slow_01 );

						spr.SetAlpha( 0 );

						al	= spr.CreateKeyList( SpriteAnimType.PosOffset );

						al.SetDelayTime( f );
						// dx goes into the first value slot and dy into the third, the slot
						// DarkBall uses for height. The key is zero-length, so the sprite is
						// placed once.
						al.AddKeyData3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	dx, 0,	dy	);
						al.SetIgnoreEnd( true );
							
						al		= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.SetDelayTime( f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1				);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	1				);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0				);
						al.SetIgnoreEnd( true );

						al		= spr.CreateKeyList( SpriteAnimType.ChangeSprite );
						
						al.SetDelayTime( f );
						// Seven frames at 1/15 each take about 0.47 in all, while alpha lasts 0.1
						// + 0.4 = 0.5.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 15.0f,	515	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 15.0f,	516	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 15.0f,	517	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 15.0f,	518	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 15.0f,	519	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 15.0f,	520	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 15.0f,	521	);
						al.SetIgnoreEnd( true );
						
						f	+= 0.1f;
						
						// dx steps by 36 plus jitter and wraps by 60 once it reaches 30: from -10
						// with no jitter it goes to 26, then 62 to 2. dy steps by 6.75 plus jitter
						// and wraps by 10 once it reaches 5.
						dx += range * 1.2f + Utility.RAND_MM( -high, high );
						
						if( dx >= range )
						{
							dx -= range * 2;
						}
						
						dy += med * 1.35f + Utility.RAND_MM( -high, high );
						
						if( dy >= med )
						{
							dy -= med * 2;
						}
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	毒・ベギン
			//------------------------------------------------------------------
			case EffectId.AbnormalStatus_Poison_Begin:
			case EffectId.AbnormalStatus_Poison:
				{
					//	Range, Low, Med, High
					int		range = 30;
					int		low = 10;
					int		med = 50;
					int		high = 10;
					
					// wait is the jitter bound added to the dx and dy steps below. low also serves
					// as the height wrap limit, and med as the rise.
					int		wait = 5;
					
					//	Count
					int		create	= ( effect_id == EffectId.AbnormalStatus_Poison )? 1: 5;

					f = 0;
					
					float	dx = Utility.RAND_MM( -range, range );
					// The start height bounds are high - low and high + low, which are 0 and 20.
					float	dy = Utility.RAND_MM( ( high - low ), ( high + low ) );
					
					for( i = 0; i < create; i ++ )
					{
						spr		= GetUsableSprite();
				
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_Abnormal_Poison_01 );

						spr.SetAlpha( 0 );

						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

						al.SetDelayTime( f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	dx	);
						al.SetIgnoreEnd( true );
						
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

						al.SetDelayTime( f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	dy			);
						// Height rises from dy to dy + 35 over 0.5 and to dy + 50 over 0.3. Scale
						// grows from 0 to 1.5 over 0.7 and jumps to 6.0 in the last 0.1 as alpha
						// fades.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	dy + med * 0.7f	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.3f,	dy + med	);
						al.SetIgnoreEnd( true );

						al		= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.SetDelayTime( f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.3f,	1);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0);
						al.SetIgnoreEnd( true );
						
						al		= spr.CreateKeyList( SpriteAnimType.Scale1 );

						al.SetDelayTime( f );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0.00f);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.7f,	1.50f);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	6.00f);
						al.SetIgnoreEnd( true );
						
						// Sprites start 0.3 apart.
						f	+= 0.3f;
						
						// dx steps by 36 plus or minus wait and wraps by 60 at 30, as in the slow
						// case. dy steps by 13.5 plus or minus wait and wraps by 20 at 10.
						dx += range * 1.2f + Utility.RAND_MM( -wait, wait );
						
						if( dx >= range )
						{
							dx -= range * 2;
						}
						
						dy += low * 1.35f + Utility.RAND_MM( -wait, wait );
						
						if( dy >= low )
						{
							dy -= low * 2;
						}
					}
				}
				break;

			case EffectId.AbnormalStatus_Freeze:
				{
					// Two chill puffs, at delays 0 and 0.4.
					f = 0;
					
					for( i = 0; i < 2; i ++ )
					{
						AddKeyList_Chill( SpriteDataId.EFFECT_DAMAGE_ICE_CHILL_01, f,
											0.7f, 10, 20, 0, 0, 20, -5, 3, 5, false, true );
						f	+= 0.4f;
					}
				}
				break;

			case EffectId.AbnormalStatus_Paralysis:
				{
					// Paralysis uses the thunder shock helper with 4 in the last slot.
					AddKeyList_DamageThunder_Shock( 0, 0.2f, 20, CEffect.SPR_NUM, 4 );
				}
				break;
				
			//------------------------------------------------------------------
			//	バーン・エクスプローラ
			//------------------------------------------------------------------
			case EffectId.AbnormalStatus_Burn:
				{
					AddKeyList_Explode( 0.75f );
				}
				break;
				
			//------------------------------------------------------------------
			//	バンプ
			//------------------------------------------------------------------
			case EffectId.Smoke_01:
				{
					// Three puffs with identical keys. Their differences come only from the
					// spreads of AddKeyDataRnd1.
					for( i = 0; i < 3; i ++ )
					{
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_SMOKE_01 );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	0.0f, 0.8f, 0.1f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	0.0f, 0.8f, 0.1f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	0.0f, 0.0f, 0.0f	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	0.0f, 0.5f, 0.10f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 0.7f, 0.10f	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 90f, 30f	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, 0f, 0	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 0f, 20.0f);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetY );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, 0f, 0.0f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 0f, 10.0f	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, 0f, 0f	);
							// Height rises to 25 (spread 15) with acceleration, while x and y
							// drift by spreads of 20 and 10.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Accelerate, 1.0f, 0.0f, 25f, 15.0f	);
						}
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	ダッシュ・スモーク
			//------------------------------------------------------------------
			case EffectId.DashSmoke_01:
				{
					// A single dash puff, like Smoke_01 but larger (0.8 to 1.4, spread 0.3) and
					// with a lower 15 rise.
					spr		= GetUsableSprite();
						
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DASH_SMOKE_01 );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	0.0f, 0.8f, 0.1f	);
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	0.0f, 0.8f, 0.1f	);
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	0.0f, 0.0f, 0.0f	);
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	0.0f,	0.8f, 0.3f	);
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 	1.4f, 0.3f	);
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.Rotate );
							
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 90f, 30.0f	);
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );
							
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, 0f, 0	);
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 0f, 20.0f);
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetY );
							
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, 0f, 0.0f	);
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f, 0f, 10.0f	);
					}

					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
							
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f, 0f, 0f	);
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Accelerate, 1.0f, 0.0f, 15f, 10.0f	);
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	ポイズン・ガス・ライト・Up・Down
			//------------------------------------------------------------------
			case EffectId.GasPoison_Lite_U:
			case EffectId.GasPoison_Lite_D:
				{
					//	Spr Num
					int	spr_num = m_SprData.Length / 3;

					//	Base
					float	f_base	= 0;
					
					//	Is Down
					int		s_base	= ( effect_id == EffectId.GasPoison_Lite_U )? 0x00B4: 0x0000;
					
					//	角度
					float	angle_dst = 180.0f / spr_num;
					
					// The U variant adds 180 (0x00B4) to every angle, so U and D cover opposite
					// half circles. angle_dst splits 180 degrees over a third of m_SprData.Length.
					Vector2	vec = Work.Vector2.work1;
					Vector2	vec_s = Work.Vector2.work2;
					Vector2	vec_e = Work.Vector2.work3;
					
					float	f_ofs_x;
					float	f_ofs_y;
					float	f_ofs_x2;
					float	f_ofs_y2;

					for( i = 0; i < spr_num; i ++ )
					{
						//	角度
						ofs	= s_base + angle_dst * i + angle_dst * Utility.GetRandRate() * 0.1f;
						
						// Inner radii near 12 and 8 place the start, and outer radii near 48 and
						// 32 are added to reach the end.
						f_ofs_x		= Utility.RAND_F_BS( 12, 8 );
						f_ofs_y		= Utility.RAND_F_BS( 8, 6 );
						
						f_ofs_x2	= Utility.RAND_F_BS( 48, 16 );
						f_ofs_y2	= Utility.RAND_F_BS( 32, 12 );
						
						//	ベクトル処理
						vec.x	= 1;
						vec.y	= 0;

						Math.Vector2.Rotate( ref vec, Utility.DegToRad( ofs ) );
						Math.Vector2.Normalize( ref vec );
						
						vec_s.x = vec.x * f_ofs_x;
						vec_s.y = vec.y * f_ofs_y;
						
						// Each gas puff moves outward along its angle from the inner radii to the
						// combined radii.
						vec_e.x = vec.x * ( f_ofs_x + f_ofs_x2 );
						vec_e.y = vec.y * ( f_ofs_y + f_ofs_y2 );
						
						//	大元のスプライト
						spr		= GetUsableSprite();
						
						//	初期化
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GAS_POISON );

						spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
						spr.SetAlpha( 0 );
						
						//	Alpha キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.SetDelayTime( f_base );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 0.0f );
						// The peak key has a step spread of 0.3, so puffs reach full alpha at
						// different times. The fade takes 1.2.
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	0.3f,		0.5f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.2f,	0.0f,		0.0f, 0.0f );


						//	サイズ キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.SetDelayTime( f_base );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,			0.5f, 0.20f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.4f,	0.3f,			1.0f, 0.20f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f,			0.7f, 0.20f );


						//	回転 キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Rotate );
						
						al.SetDelayTime( f_base );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.7f,	0.0f,		90.0f, 60.0f );
						
						
						//	位置 キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetX );
						
						al.SetDelayTime( f_base );

						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,		vec_s.x );
						// Position moves over 1.7, the same length as the rotation key.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.7f,		vec_e.x );
						
						
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetY );
						
						al.SetDelayTime( f_base );

						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,		vec_s.y );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.7f,		vec_e.y );
					}
				}
				break;

			case EffectId.HellFireWall:
				{
					// Frames step every 1/30 going in and every 3/60 = 0.05 coming out.
					float	al_alpha_time = 1 / 30.0f;
					float	al_alpha_end_time = 3 / 60.0f;

					spr		= GetUsableSprite();
				
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_ICICLE_01 );

					spr.SetAlpha( 1.0f );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.ChangeSprite );

						// Four consecutive frame numbers in the count-up, hold and count-down
						// layout of Icicle.
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, al_alpha_time,	481 );
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, al_alpha_time,	482 );
						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, al_alpha_time,	483 );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1.0f ,			484 );
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, al_alpha_end_time,483 );
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, al_alpha_end_time,482 );
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, al_alpha_end_time,481 );
					}
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.AddKeyData1( SpriteAnimCategory.Begin,	CInterpolate.Type.Normal, 0, 				1.0f );
						al.AddKeyData1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 1, 				1.0f );
						// Alpha falls over al_alpha_end_time * 3 = 0.15, the length of the three
						// End frames.
						al.AddKeyData1( SpriteAnimCategory.End,		CInterpolate.Type.Normal, al_alpha_end_time*3,	0.0f );
					}
				}
				break;

			//------------------------------------------------------------------
			//	ヘルファイア・ウォール・Up・Down
			//------------------------------------------------------------------
			case EffectId.HellFireWallSmoke_U:
			case EffectId.HellFireWallSmoke_D:
				{
					//	Spr Num
					int	spr_num = m_SprData.Length / 3;

					//	Base
					float	f_base	= 0;
					// f_rand and f_pos_z are the mean inner radii in x and y passed to RAND_F_BS.
					int		f_rand	= 20;
					float	f_pos_z	= 13;
					
					//	Is Down
					int		s_base	= ( effect_id == EffectId.HellFireWallSmoke_U )? 0x00B4: 0x0000;
					
					//	角度
					float	angle_dst = 180.0f / spr_num;
					
					// Same half-circle layout as GasPoison, with HellFireWallSmoke_U adding 180.
					Vector2	vec = Work.Vector2.work1;
					Vector2	vec_s = Work.Vector2.work2;
					Vector2	vec_e = Work.Vector2.work3;
					
					float	f_ofs_x;
					float	f_ofs_y;
					float	f_ofs_x2;
					float	f_ofs_y2;

					for( i = 0; i < spr_num; i ++ )
					{
						//	角度
						ofs	= s_base + angle_dst * i + angle_dst * Utility.GetRandRate() * 0.1f;
						
						f_ofs_x		= Utility.RAND_F_BS( f_rand, 12 );
						f_ofs_y		= Utility.RAND_F_BS( f_pos_z, 8 );
						
						// The outer radii come from RAND_F_MM with bounds of 36 and 132 and of 24
						// and 88, much wider than the gas.
						f_ofs_x2	= Utility.RAND_F_MM( 36, 132 );
						f_ofs_y2	= Utility.RAND_F_MM( 24, 88 );
						
						//	ベクトル処理
						vec.x	= 1;
						vec.y	= 0;

						Math.Vector2.Rotate( ref vec, Utility.DegToRad( ofs ) );
						Math.Vector2.Normalize( ref vec );
						
						vec_s.x = vec.x * f_ofs_x;
						vec_s.y = vec.y * f_ofs_y;
						
						vec_e.x = vec.x * ( f_ofs_x + f_ofs_x2 );
						vec_e.y = vec.y * ( f_ofs_y + f_ofs_y2 );
						
						//	大元のスプライト
						spr		= GetUsableSprite();
						
						//	初期化
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_HELL_FIRE_WALL_SMOKE );

						spr.SetRotate( Utility.RAND_BS( 0, 360 ) );
						spr.SetAlpha( 0 );
						
						//	Alpha キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.SetDelayTime( f_base );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 0.0f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.35f,	0.0f,		0.3f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.6f, 	0.0f,		0.0f, 0.0f );


						//	サイズ キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						al.SetDelayTime( f_base );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.2f, 0.20f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.25f,	0.0f,		0.6f, 0.05f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0.0f,		0.8f, 0.05f );


						//	回転 キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.Rotate );
						
						al.SetDelayTime( f_base );

						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,	0.0f,		0.0f, 0.0f );
						// Rotation reaches 45 (spread 48) over 1.0, while position moves over 1.2.
						al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.0f,	0.0f,		45, 48 );
						
						
						//	位置 キーリスト
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetX );
						
						al.SetDelayTime( f_base );

						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,		vec_s.x );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.2f,		vec_e.x );
						
						
						al		= spr.CreateKeyList( SpriteAnimType.PosOffsetY );
						
						al.SetDelayTime( f_base );

						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f,		vec_s.y );
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.2f,		vec_e.y );
					}
				}
				break;

			case EffectId.IceBall:
				{
					// Ice ball is one sprite that spins from 0 to 360 every 0.2 in its Loop keys.
					spr		= GetUsableSprite();
				
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_ICE_BALL );

					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Rotate );
						
						al.AddKeyData1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.0f,	0.0f	);
						al.AddKeyData1( SpriteAnimCategory.Loop,  CInterpolate.Type.Normal, 0.0f,	0.0f	);
						al.AddKeyData1( SpriteAnimCategory.Loop,  CInterpolate.Type.Normal, 0.2f,	360f	);
					}
				}
				break;

			case EffectId.IcicleChill:
				{
					// Four chill puffs, 0.3 apart.
					f	= 0;
					
					for( i = 0; i < 4; i ++ )
					{
						AddKeyList_Chill( SpriteDataId.EFFECT_DAMAGE_ICE_CHILL_01, f,
										0.75f, 10, 40, 7, 30, 10, 0, 5, 3, false, true );
						f	+= 0.3f;
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	プレイヤー発見
			//------------------------------------------------------------------
			case EffectId.PlayerFind:
				{
					// PlayerFind is one sprite that fades in, holds for 1, fades over 0.5, pops in
					// scale and bounces up.
					spr		= GetUsableSprite();
				
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_PLAYER_FIND );

					//	Alpha動作
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0f,	0	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f, 1	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1f,	1	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0	);
					}
					
					//	Scale動作
					{
						al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
						
						// Scale uses AddKeyData2 with two values per key: 0.5 and 0, then 1 and
						// 1.5, then 1 and 1, each over 0.1.
						al.AddKeyData2( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	    0.5f, 0	);
						al.AddKeyData2( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f, 	1, 1.5f	);
						al.AddKeyData2( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1, 1	);
					}
					
					//	上下動	上下反転時、上下を交換して動かす
					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	    0	);
						// Height jumps to 24 over 0.15 and settles to 16 over 0.1.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.15f, 	24	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,		16	);
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	プレイヤー紛失
			//------------------------------------------------------------------
			case EffectId.PlayerLost:
				{
					spr		= GetUsableSprite();
				
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_PLAYER_LOST );
					// PlayerLost fades in over 0.5, holds for 1 and fades over 0.5 while sinking
					// from 24 to 8.
					spr.SetScale( 1 );

					//	Alpha動作
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f, 	1	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1f,	1	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0	);
					}
					
					//	上下動	上下反転時、上下を交換して動かす
					{
						al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
						
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0f,	24	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	16	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1f,	16	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	8	);
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	バルーン・！
			//------------------------------------------------------------------
			case EffectId.Balloon_Exclamation:
			case EffectId.Balloon_Anger:
			case EffectId.Balloon_Dot:
				{
					//	Baloon
					spr		= GetUsableSprite();
				
					spr.OnInitFromSpriteDataId( SpriteDataId.Balloon_Base );

					//	Alpha動作
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );

						// The balloon base lasts 2.6: in over 0.1, held for 2.0 and out over 0.5.
						// The exclamation and anger marks fade in 0.2 earlier.
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 2f,	1	);
						al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0	);
					}
					
					switch( effect_id )
					{
					case EffectId.Balloon_Exclamation:
						{
							spr		= GetUsableSprite();
						
							spr.OnInitFromSpriteDataId( SpriteDataId.Balloon_Exclamation );

							// The mark sits at -19 on the second offset axis; the dots below use
							// -20.
							spr.SetPosOffset( 0, -19, 0 );
							
							//	Alpha動作
							{
								al	= spr.CreateKeyList( SpriteAnimType.Alpha );

								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.8f,	1	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0	);
							}
							
							//	Scale動作
							{
								al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
								
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	    0.5f	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f, 	1	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1	);

							}
							
							//	上下動	上下反転時、上下を交換して動かす
							{
								al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
								
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	    0	);
								// The exclamation mark rises 24 over 0.2, drops to 0 over 0.15,
								// rebounds 5 over 0.1 and settles over 0.07.
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 	24	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.15f,		0	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,			5	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.07f,		0	);
							}
						}
						break;

					case EffectId.Balloon_Anger:
						{
							spr		= GetUsableSprite();
						
							spr.OnInitFromSpriteDataId( SpriteDataId.Balloon_Anger );

							spr.SetPosOffset( 0, -19, 0 );
							
							//	Alpha動作
							{
								al	= spr.CreateKeyList( SpriteAnimType.Alpha );

								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f,	1	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.8f,	1	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0	);
							}
							
							//	Scale動作
							{
								al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
								
								// The anger mark swings between scale 0.5 and 1 in 0.2 steps three
								// times, then holds at 1 for 1.0.
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	    0.5f	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 	1	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,		0.5f	);
								
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 	1	);
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,		0.5f	);
								
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 	1	);					
								al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1f,			1	);
							}
						}
						break;

					case EffectId.Balloon_Dot:
						{
							// work0 is each dot's x (-7, 0, 7), work1 its delay (0.3, 0.6, 0.9)
							// and work2 its hold (1.4, 1.1, 0.8).
							float	work0 = -7.0f;
							
							float	work1 = 0.3f;
							float	work2 = 1.7f - work1;
						
							for( i = 0; i < 3; i ++ )
							{
								spr		= GetUsableSprite();
							
								spr.OnInitFromSpriteDataId( SpriteDataId.Balloon_Dot );

								spr.SetPosOffset( work0, -20, 0 );
								
								//	Alpha動作
								{
									al	= spr.CreateKeyList( SpriteAnimType.Alpha );

									// Delay + 0.2 + hold is 1.9 for every dot (0.3 + 0.2 + 1.4,
									// 0.6 + 0.2 + 1.1, 0.9 + 0.2 + 0.8). The dots appear one by
									// one and fade together, finishing at 2.4, before the base's
									// 2.6.
									al.SetDelayTime( work1 );
									al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0	);
									al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f,	1	);
									al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, work2,1	);
									al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.5f,	0	);
								}
								
								work0 += 7.0f;
								work1 += 0.3f;
								work2 -= 0.3f;
							}
						}
						break;
					}
				}
				break;

			//------------------------------------------------------------------
			//	魔王・デーモンオーラ
			//------------------------------------------------------------------
			case EffectId.DemonAura:
				{
					//	Animation Alpha Move Time
					f = 0;
					
					//	エフェクト素材	Animation
					for( i = 0; i < 3; i ++ )
					{
						// Three aura sprites, offset by f in steps of 8/15. Each flips through the
						// ChangeSpriteFlipH frames.
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.Effect_DemonAura_01 );
						
						spr.SetScale( 1 );
						spr.SetAlpha( 1 );
						spr.SetLoop( true );
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.ChangeSpriteFlipH );
							
							al.SetDelayTime( f );

							// Six frames at 1/7.5 each take 0.8, with the last frame number
							// repeated. This matches the 0.8 length of the alpha loop below.
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 7.5f,	536	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 7.5f,	537	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 7.5f,	538	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 7.5f,	539	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 7.5f,	540	);
							al.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1 / 7.5f,	540	);
							
							al.SetIgnoreEnd( true );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );

							al.SetDelayTime( f );
							
							// The alpha loop sets 0 at once, rises over 1/7.5, holds for 0.4,
							// falls over 1/7.5 and holds 0 for 1/7.5, for 0.4 + 3/7.5 = 0.8 in
							// all.
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0,	0	);
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1 / 7.5f,	1	);
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.4f,	1	);
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1 / 7.5f,	0	);
							al.AddKeyData1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1 / 7.5f,	0	);
							al.AddKeyData1( SpriteAnimCategory.End, CInterpolate.Type.Normal, 0.5f,	0	);
						}
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( f );

							// Zero-length keys scatter x (spread 20), height 20 (spread 20) and
							// scale 0.8 (spread 0.4) at the start.
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0f,	0.0f, 0, 20 );
						}
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( f );

							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0.0f, 20, 20 );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( f );

							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0,	0.0f, 0.8f, 0.4f );
						}
						
						f	+= 8 / 15.0f;
					}

					//	プロジェクタイル要素作成
					int	kWorkCenterMove		= 0;
					// Both sideways values are 0, so the left and right branches below give the
					// same value. Only the spread of 20 moves these balls sideways.
					int	kWorkCenterMove2	= 0;
					
					int	kWorkWait1		= 20;
					int	kWorkWait2		= 20;
					
					int	kWorkUp1		= 0;
					int	kWorkUp2		= 100;

					int	kWorkEnd = 5;

					f = 0;
					
					// Five dark balls, 0.1 apart. is_accel is set for index 4 only.
					for( i = 0; i < 5; i ++ )
					{
						bool	is_right = (( i & 1 ) == 1 );
						bool	is_accel = i >= 4;

						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DARK_BALL );

						spr.SetAlpha( 0 );
						spr.SetLoop( true );

						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.000f, 0.9f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.000f, 0.9f,	0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.6f,	0.000f, 0.0f,	0.0f );
						}
					
						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.1f,	0.0f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.4f,	0.0f,	0.8f, 0.3f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.6f,	0.0f,	0.3f, 0.0f );
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Rotate );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f,	0.000f,	0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f,	0.000f,	330.0f, 30.0f );
						}
						
						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );

							if( is_right )
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	kWorkCenterMove, kWorkWait1 );
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f, 0.000f,	kWorkCenterMove2, kWorkWait2 );
							}
							else
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	-kWorkCenterMove, kWorkWait1 );
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f, 0.000f,	-kWorkCenterMove2, kWorkWait2 );
							}
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( f );
							al.SetIgnoreEnd( true );

							al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 0.0f, 0.000f,	kWorkUp1, kWorkEnd );
							
							if( is_accel )
							{
								// Height rises from 0 to 100 (spread 5) over 1.0, and only the
								// fifth ball accelerates.
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Accelerate,	1.0f, 0.000f,	0 + kWorkUp2, kWorkEnd );
							}
							else
							{
								al.AddKeyDataRnd1( SpriteAnimCategory.Invalid,	CInterpolate.Type.Normal, 1.0f, 0.000f,	0 + kWorkUp2, kWorkEnd );
							}
						}

						f += 0.1f;
					}
				}
				break;
				
			//------------------------------------------------------------------
			//	ゴールポータル
			//------------------------------------------------------------------
			case EffectId.GoalPortal_Base:
				{
					// Goal portal base uses a frame and a light that both loop their alpha,
					// followed by five rising balls.
					spr		= GetUsableSprite();
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GOAL_PORTAL_FRAME );
					spr.SetScale( 1 );
					
					spr.SetAlpha( 0 );
					spr.SetLoop( true );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						// Frame alpha loops between 0.8 and 0.6 every 1.0 (spread 0.1). The light
						// uses 0.5 and 0.3.
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.8f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.6f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.8f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End, CInterpolate.Type.Normal, 1.0f	, 0	  ,	0,	0	);
					}
					
					spr		= GetUsableSprite();
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GOAL_PORTAL_LIGHT );
					spr.SetScale( 1 );
					
					spr.SetAlpha( 0 );
					spr.SetLoop( true );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.5f, 0.050f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.3f, 0.050f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.5f, 0.050f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End, CInterpolate.Type.Normal, 1.0f	, 0	  ,	0,	0	);
					}
					
					
					//	エフェクト素材
					for( k = 0; k < 5; k ++ )
					{
						//	単体デレイプラス
						float	delay = ( 1 / 2.0f ) * k;
						
						// Balls start 0.5 apart: 0, 0.5, 1.0, 1.5 and 2.0.
						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GOAL_PORTAL_BALL );
						spr.SetAlpha( 0 );
						spr.SetScale( 0 );
						
						spr.SetLoop( true );
						
						{
							//	各エフェクトオブジェ
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( delay );
							
							// Ball alpha steps through 0.7, 0.4, 0.7 and 0, each over 0.4 (spread
							// 0.05), for 1.6 per loop.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.4f, 0.05f	, 0.7f, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.4f, 0.05f	, 0.4f, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.4f, 0.05f	, 0.7f, 0.1f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.4f, 0.05f	, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End, CInterpolate.Type.Normal, 0.4f, 0.05f	, 0.0f, 0.0f );
						}
						
						{
							//	スケール動作で、モワモワ
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.SetDelayTime( delay );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f, 0.0f,	1.0f, 0.50f );
						}

						{
							//	X移動
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );
							
							al.SetDelayTime( delay );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f, 0.0f,	0, 30	);
						}

						{
							//	Z移動	追加アニメ
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
							
							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f, 0.0f,	0, 20	);
							// Height rises to 100 (spread 20) over 2.5 (spread 0.5) with
							// SetIgnoreEnd. x and scale are zero-length scatters.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 2.5f, 0.5f,	100, 20	);
						}
					}
				}
				break;

			//------------------------------------------------------------------
			//	ゴールポータル
			//------------------------------------------------------------------
			case EffectId.GoalPortal_Add:
				{
					// GoalPortal_Add has a faster light and eight balls, 0.3 apart, that rise
					// higher and quicker than the base's.
					spr		= GetUsableSprite();
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GOAL_PORTAL_LIGHT );
					spr.SetScale( 1 );

					spr.SetAlpha( 0 );
					spr.SetLoop( true );

					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );

						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 0.1f, 0.0f	, 0.4f, 0.050f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.25f, 0.1f	, 0.4f, 0.050f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.25f, 0.1f	, 0.6f, 0.050f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End, CInterpolate.Type.Normal, 0.25f, 0	  ,	0,	0	);
					}


					//	エフェクト素材
					for( k = 0; k < 8; k ++ )
					{
						//	単体デレイプラス
						float	delay = ( 3 / 10.0f ) * k;

						spr		= GetUsableSprite();

						spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_GOAL_PORTAL_BALL );
						spr.SetAlpha( 0 );
						spr.SetScale( 0 );

						spr.SetLoop( true );

						{
							//	各エフェクトオブジェ
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );

							al.SetDelayTime( delay );

							// Each alpha key takes 2/25 = 0.08 (spread 0.02), a 0.32 loop.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 2 / 25.0f, 0.02f	, 0.7f, 0.050f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 2 / 25.0f, 0.02f	, 0.5f, 0.050f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 2 / 25.0f, 0.02f	, 0.7f, 0.050f );
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 2 / 25.0f, 0.02f	, 0.0f, 0.0f );
							al.AddKeyDataRnd1( SpriteAnimCategory.End, CInterpolate.Type.Normal, 2 / 25.0f, 0.02f	, 0.0f, 0.0f );
						}

						{
							//	スケール動作で、モワモワ
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );

							al.SetDelayTime( delay );

							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f, 0.0f,	1.5f, 0.50f );
						}

						{
							//	X移動
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetX );

							al.SetDelayTime( delay );

							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f, 0.0f,	0, 30	);
						}

						{
							//	Z移動
							al	= spr.CreateKeyList( SpriteAnimType.PosOffsetZ );

							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );

							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.0f, 0.0f,	0, 20	);
							// Height rises to 150 (spread 50) in 0.5.
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 0.5f, 0.0f,	150, 50	);
						}
					}
				}
				break;

			//------------------------------------------------------------------
			//	ワープポータル
			//------------------------------------------------------------------
			case EffectId.WarpPortal_Base:
				{
					// Warp portal base has only the frame sprite, with the same alpha loop as the
					// goal frame.
					spr		= GetUsableSprite();
					spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_WARP_PORTAL_FRAME );
					spr.SetScale( 1 );
					
					spr.SetAlpha( 0 );
					spr.SetLoop( true );
					
					{
						al	= spr.CreateKeyList( SpriteAnimType.Alpha );
						
						al.AddKeyDataRnd1( SpriteAnimCategory.Begin, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.8f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.6f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal, 1.0f, 0.1f	, 0.8f, 0.10f );
						al.AddKeyDataRnd1( SpriteAnimCategory.End, CInterpolate.Type.Normal, 1.0f	, 0	  ,	0,	0	);
					}
				}
				break;

			//------------------------------------------------------------------
			//	リザルトボックス
			//------------------------------------------------------------------
			case EffectId.ResultTreasureBox:
				{
					// kWorkRndStart and kWorkRndEnd are the position spreads at the start and the
					// end. kWorkTime is the delay step between lights.
					float	kWorkRndStart = 10;
					float	kWorkRndEnd = 30;
					float	delay = 0;
					float	kWorkTime = 0.05f;
					
					vec2 = Work.Vector2.work1;

					ofs		= Utility.RAND_BS( 0, 360 );
					
					// CEffect.SPR_NUM lights burst outward. Their directions step as in
					// DamageNone_Burst.
					for( i = 0; i < CEffect.SPR_NUM; i ++ )
					{
						vec2.x	= 1;
						vec2.y	= 0;

						Math.Vector2.Rotate( ref vec2, Utility.DegToRad( ofs ) );
						Math.Vector2.Normalize( ref vec2 );
						
						// Each light starts 10 and ends 120 along its direction.
						float	ex = vec2.x * 10;
						float	ey = vec2.y * 10;
						
						float		rx = vec2.x * 120;
						float		ry = vec2.y * 120;

						spr		= GetUsableSprite();
						
						spr.OnInitFromSpriteDataId( SpriteDataId.Result_Effect_LightBall );
						
						spr.SetLoop( true );
						
						//	Spr Component
						{
							al	= spr.CreateKeyList( SpriteAnimType.Alpha );
							
							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0,	0,	0,	0	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.1f,	0,	0.9f,	0.1f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.2f,	0,	0.9f,	0.1f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.1f,	0,	0,	0	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.Scale1 );
							
							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );
							
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0,	0,	0.5f,	0.1f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.2f,	0,	1.2f,	0.2f	);
							al.AddKeyDataRnd1( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.2f,	0,	1,	0.2f	);
						}

						{
							al	= spr.CreateKeyList( SpriteAnimType.PosOffset );
							
							al.SetDelayTime( delay );
							al.SetIgnoreEnd( true );
							
							// x goes in the first value slot and y in the third. The travel takes
							// 0.6 (spread 0.2).
							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0,	0,	ex,	kWorkRndStart,	0,	0,	ey,	kWorkRndStart	);
							al.AddKeyDataRnd3( SpriteAnimCategory.Loop,	CInterpolate.Type.Normal, 0.6f,	0.2f,	rx,	kWorkRndEnd,	0,	0,	ry,	kWorkRndEnd	);
						}
						
						
						ofs	+= Utility.RAND_BS( 125, 20 );
						
						if( ofs >= 360 )	{ ofs -= 360; }
						
						// Lights start 0.05 apart.
						delay	+= kWorkTime;
					}
				}
				break;
			}
		}
	}
}
