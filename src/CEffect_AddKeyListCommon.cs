/*
 * Builds short combat effects by taking sprites from this effect and attaching keyed animation
 * lists to each one. Every helper initialises a sprite from a sprite data id and creates one key
 * list per animated property: alpha, scale, rotation, position offset or sprite frame. All lists
 * on a sprite get the same delay, so its tracks start together. Key times add up along a list, so
 * a list lasts as long as the sum of its times. CSpriteData pairs a sprite with a position and
 * flags, and AddKeyList_Chill is the only helper here that reaches it to set the ride flag.
 */
using System;
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
/*////////////////////////////////////////////////////////////////////////////*/

public partial class CEffect
{

/*============================================================================*/

private void AddKeyList_Explode( float scale )
{
	// Flipbook explosion: eight frames at 0.025 s each play once in 0.2 s, under a random rotation
	// of up to 360 degrees.
	CSpriteEx spr = GetUsableSprite();
	spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_01 );

	spr.SetScale( scale );
	spr.SetAlpha( 1.0f );
	spr.SetRotate( 360.0f * Utility.GetRandRate() );
	spr.SetLoop( false );

	CSpriteExAnimKeyList key_list;
	float key_delta_time = 0.025f;
	
	// The first key repeats the frame the sprite was initialised with, so the first 0.025 s shows
	// no change.
	key_list = spr.CreateKeyList( SpriteAnimType.ChangeSprite );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_01 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_02 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_03 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_04 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_05 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_06 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_07 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, key_delta_time, (int)SpriteDataId.EFFECT_DAMAGE_FIRE_EXPLODE_08 );
	key_list.SetIgnoreEnd( true );
}
/*----------------------------------------------------------------------------*/
private void AddKeyList_DamageWave( float delay, int pos_x, int pos_y, SpriteDataId sd_id, float scale, float scale_rnd )
{
	// One ring-like flash that appears, holds, fades and grows from nothing over 0.2 s. The caller
	// staggers rings with delay and places them with pos_x and pos_y.
	CSpriteEx spr = GetUsableSprite();
	spr.OnInitFromSpriteDataId( sd_id );
	spr.SetRotate( 360.0f * Utility.GetRandRate() );

	CSpriteExAnimKeyList key_list;

	key_list = spr.CreateKeyList( SpriteAnimType.Alpha );
	key_list.SetDelayTime( delay );
	// Alpha reaches 1 after 0.04 s, holds for 0.08 s and falls to 0 over the last 0.08 s, so the
	// list runs 0.2 s in total.
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.04f, 1.0f );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.08f, 1.0f );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.08f, 0.0f );

	key_list = spr.CreateKeyList( SpriteAnimType.Scale1 );
	key_list.SetDelayTime( delay );
	// Zero-time first key starts the ring at scale 0, and the next key grows it over 0.2 s to a
	// size from scale, with scale_rnd as the random part.
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.0f, 0.0f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.2f, 0.0f, scale, scale_rnd );

	key_list = spr.CreateKeyList( SpriteAnimType.PosOffsetX );
	key_list.SetDelayTime( delay );
	// A single zero-time key pins the offset for the whole effect instead of moving it.
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.0f, pos_x );

	key_list = spr.CreateKeyList( SpriteAnimType.PosOffsetY );
	key_list.SetDelayTime( delay );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.0f, pos_y );
}
/*----------------------------------------------------------------------------*/
private void AddKeyList_DamageThunder_Shock( float delay, float interval, int pos_x_rnd, int pos_z_rnd, int num )
{
	// Spawns num lightning flashes, each starting interval seconds after the previous one.
	// Position and rotation are random only for the first flash; later flashes step from it in
	// fixed amounts. A num of zero or less creates no sprites.
	CSpriteEx spr;
	CSpriteExAnimKeyList key_list;
	
	float rot = 360.0f * Utility.GetRandRate();
	float pos_x = Utility.RAND_MM( -pos_x_rnd, pos_x_rnd );
	float pos_z = Utility.RAND_MM( -pos_z_rnd, pos_z_rnd );
	for( int i=0; i<num; ++i )
	{
		// 右むきか左向きか
		bool left = (Utility.RAND_BS( 0, 2 ) == 0);

		spr = GetUsableSprite();
		spr.OnInitFromSpriteDataId( SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_01 );
		// Starting at alpha 0 hides the flash while its delay is still counting down.
		spr.SetAlpha( 0.0f );

		key_list = spr.CreateKeyList( SpriteAnimType.PosOffset );
		key_list.SetDelayTime( delay );
		key_list.AddKeyData3( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.0f, pos_x, 0.0f, pos_z );
		key_list.SetIgnoreEnd( true );

		key_list = spr.CreateKeyList( SpriteAnimType.Rotate );
		key_list.SetDelayTime( delay );
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   0.0f, rot );
		key_list.SetIgnoreEnd( true );

		key_list = spr.CreateKeyList( SpriteAnimType.Alpha );
		key_list.SetDelayTime( delay );
		// Alpha goes to 1 in one 30th of a second, holds for three and drops over one, for 5/30 s
		// in total. This matches the five frame keys below at 1/30 s each.
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,     1.0f/30.0f, 1.0f );
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,   3.0f/30.0f, 1.0f );
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,     1.0f/30.0f, 0.0f );
		key_list.SetIgnoreEnd( true );

		key_list = spr.CreateKeyList( SpriteAnimType.ChangeSprite );
		key_list.SetDelayTime( delay );

		// Right-facing shocks use frames 01 to 05 and left-facing ones the _R_ frames 01 to 05.
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,     1.0f/30.0f, (!left)?(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_01:(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_R_01 );
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,     1.0f/30.0f, (!left)?(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_02:(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_R_02 );
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,     1.0f/30.0f, (!left)?(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_03:(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_R_03 );
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,     1.0f/30.0f, (!left)?(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_04:(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_R_04 );
		key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,     1.0f/30.0f, (!left)?(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_05:(int)SpriteDataId.EFFECT_DAMAGE_THUNDER_SHOCK_R_05 );
		key_list.SetIgnoreEnd( true );

		delay += interval;

		// Steps X by 0.65 of the range and wraps by twice the range, keeping it in [-pos_x_rnd,
		// pos_x_rnd). With a range of 100 and a start of 0, the flashes run 0, 65, -70, -5, 60.
		pos_x += pos_x_rnd*0.65f;
		if( pos_x >= pos_x_rnd )
		{
			// With a range of 0 this subtracts nothing, so every flash stays at 0.
			pos_x -= (pos_x_rnd*2);
		}

		// Z follows the same wrap with a 0.85 step, so its spread differs from X's and flashes do
		// not line up.
		pos_z += pos_z_rnd*0.85f;
		if( pos_z >= pos_z_rnd )
		{
			pos_z -= (pos_z_rnd*2);
		}

		// Steps of 135 degrees visit 0, 135, 270, 45, 180, 315, 90, 225 before repeating, so eight
		// flashes in a row all face different ways.
		rot += 135.0f;
		if( rot >= 360.0f )
		{
			rot -= 360.0f;
		}
	}
}
/*----------------------------------------------------------------------------*/
private void AddKeyList_Chill( SpriteDataId sd_id, float delay, float scale, int pos_x_rnd_1, int pos_x_rnd_2, int pos_y_rnd_1, int pos_y_rnd_2, int pos_z_1, int pos_z_2, int pos_z_rnd_1, int pos_z_rnd_2, bool bLoop, bool bRide )
{
	// Uses the sprite data holder instead of a bare sprite because the ride flag has to be stored
	// with this sprite.
	CEffect.CSpriteData sprite_data = GetUsableSpriteData();
	sprite_data.m_bRide = bRide;

	CSpriteEx spr = sprite_data.m_Spr;
	spr.OnInitFromSpriteDataId( sd_id );
	spr.SetAlpha( 0.0f );
	// bLoop decides whether the Loop-category keys below repeat. The Begin and End keys bracket
	// them.
	spr.SetLoop( bLoop );

	CSpriteExAnimKeyList key_list;

	key_list = spr.CreateKeyList( SpriteAnimType.Alpha );
	key_list.SetDelayTime( delay );
	// Alpha rises from 0 to about 0.8 (±0.1) over 0.15 s, holds for 0.15 s and fades over 0.30 s,
	// giving a 0.6 s loop. The End key then keeps it at 0 for 0.5 s.
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Begin,  CInterpolate.Type.Normal,    0.0f, 0.0f,  0.0f, 0.0f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Loop,   CInterpolate.Type.Normal,    0.15f, 0.0f,  0.8f, 0.1f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Loop,   CInterpolate.Type.Normal,    0.15f, 0.0f,  0.8f, 0.1f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Loop,   CInterpolate.Type.Normal,    0.30f, 0.0f,  0.0f, 0.0f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.End,    CInterpolate.Type.Normal,    0.5f, 0.0f, 0.0f, 0.0f );

	key_list = spr.CreateKeyList( SpriteAnimType.Scale1 );
	key_list.SetDelayTime( delay );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal,    0.0f, 0.0f, 0.0f, 0.0f );
	// Scale rises to half the requested scale in 0.1 s, then to 1.5 times it over 0.7 s. With
	// scale 2 that is 1.0 and then 3.0, each ±0.1.
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal,    0.1f, 0.0f, 0.5f*scale, 0.1f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Loop, CInterpolate.Type.Normal,    0.7f, 0.0f, 1.5f*scale, 0.1f );
	key_list.SetIgnoreEnd( true );

	key_list = spr.CreateKeyList( SpriteAnimType.Rotate );
	key_list.SetDelayTime( delay );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.0f, 0.0f, 0.0f, 0.0f );
	// Turns by about 90 degrees, give or take 30, over the same 0.7 s as the drift keys.
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.7f, 0.0f, 90.0f, 30.0f );
	key_list.SetIgnoreEnd( true );

	key_list = spr.CreateKeyList( SpriteAnimType.PosOffsetX );
	key_list.SetDelayTime( delay );
	// X and Y start at 0 with the first random spread and drift over 0.7 s to 0 with the second
	// spread. Passing 0 spreads keeps the sprite in place.
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.0f, 0.0f, 0.0f, pos_x_rnd_1 );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.7f, 0.0f, 0.0f, pos_x_rnd_2 );
	key_list.SetIgnoreEnd( true );

	key_list = spr.CreateKeyList( SpriteAnimType.PosOffsetY );
	key_list.SetDelayTime( delay );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.0f, 0.0f, 0.0f, pos_y_rnd_1 );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.7f, 0.0f, 0.0f, pos_y_rnd_2 );
	key_list.SetIgnoreEnd( true );

	key_list = spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
	key_list.SetDelayTime( delay );
	// Z drifts from pos_z_1 to pos_z_2 over 0.7 s, and each end gets its own random spread.
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.0f, 0.0f, pos_z_1, pos_z_rnd_1 );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.7f, 0.0f, pos_z_2, pos_z_rnd_2 );
	key_list.SetIgnoreEnd( true );
}
/*----------------------------------------------------------------------------*/
private void AddKeyList_Recovery( SpriteDataId sd_id, float delay, int pos_x, int pos_z, int pos_z_shift, int rotate, int rotate_rnd, float scale_1, float scale_2 )
{
	// A healing sparkle that fades in, swells, turns and rises along Z over about one second.
	CSpriteEx spr = GetUsableSprite();
	spr.OnInitFromSpriteDataId( sd_id );

	// Alpha 0 keeps the sprite hidden until its delay ends.
	spr.SetAlpha( 0.0f );

	CSpriteExAnimKeyList key_list;

	key_list = spr.CreateKeyList( SpriteAnimType.Alpha );
	key_list.SetDelayTime( delay );
	// Fades in to about 0.8 over 0.2 s, holds for 0.2 s and fades out over 0.4 s, ending at 0.8 s.
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.2f, 0.0f,  0.8f, 0.1f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.2f, 0.0f,  0.8f, 0.1f );
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.4f, 0.0f, 0.0f, 0.0f );

	key_list = spr.CreateKeyList( SpriteAnimType.Scale1 );
	key_list.SetDelayTime( delay );
	// Scale stays at 0 for the first 0.1 s, reaches scale_1 at 0.5 s and scale_2 at 0.9 s.
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.1f, 0.0f );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.4f, scale_1 );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.4f, scale_2 );

	key_list = spr.CreateKeyList( SpriteAnimType.Rotate );
	key_list.SetDelayTime( delay );
	// Rotation spans the full second, ending near rotate with rotate_rnd as its random spread.
	key_list.AddKeyDataRnd1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    1.0f, 0.0f,  rotate, rotate_rnd );

	key_list = spr.CreateKeyList( SpriteAnimType.PosOffsetX );
	key_list.SetDelayTime( delay );
	// X gets the same value at both ends, so it holds still for the full second.
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.0f, pos_x );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    1.0f, pos_x );

	key_list = spr.CreateKeyList( SpriteAnimType.PosOffsetZ );
	key_list.SetDelayTime( delay );
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    0.0f, pos_z );
	// Z moves by pos_z_shift over one second. With pos_z 0 and a shift of 40 it ends at 40.
	key_list.AddKeyData1( SpriteAnimCategory.Invalid, CInterpolate.Type.Normal,    1.0f, pos_z+pos_z_shift );
}
/*----------------------------------------------------------------------------*/

/*****************************************************************************/
//CEffect::CSpriteData
/*****************************************************************************/
private class CSpriteData
{
	/// <summary>
	/// The animated sprite that this holder carries.
	/// </summary>
	public CSpriteEx m_Spr;
	/// <summary>
	/// Position carried with the sprite. It starts at zero because it is built with the default
	/// constructor.
	/// </summary>
	public Vector3 m_Pos = new Vector3();
	/// <summary>
	/// Defaults to true. AddKeyList_Chill is the only code here that sets it, from its bRide
	/// argument.
	/// </summary>
	public bool m_bRide = true;
	/// <summary>
	/// Starts true for every new holder, and nothing shown here changes it.
	/// </summary>
	public bool m_bFirstSet = true;

/*============================================================================*/

public CSpriteData()
{
}

/*============================================================================*/

}

/*****************************************************************************/

/*============================================================================*/

}

}	//Telvefen

/*////////////////////////////////////////////////////////////////////////////*/
