/*
 * Shows a loading indicator made of a text sprite, a ball and the ball's shadow, and bounces the
 * ball while the indicator is visible. OnInit takes the three sprites from the sprite manager and
 * publishes the instance through GetInstance, and OnExit destroys the sprites and clears it. Each
 * frame OnUpdate moves the ball and OnRender draws it. Both return at once while the indicator is
 * hidden, and both need OnInit to have run first.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
/*////////////////////////////////////////////////////////////////////////////*/

public class CDispNowLoading
{

/*============================================================================*/

private CSpriteSimple m_SprText;
private CSpriteSimple m_SprBall;
private CSpriteSimple m_SprBallShadow;

/// <summary>
/// Vertical offset of the ball from its resting point at y 508. The bounce keeps it between 0 and
/// about -164.
/// </summary>
private float m_PosOffsetY;
/// <summary>
/// Amount added to m_PosOffsetY each update. It starts at -8 and rises by 0.2 per update, so the
/// ball slows, turns and falls back.
/// </summary>
private float m_JumpPower;

private bool m_bVisible;

/*############################################################################*/

private static CDispNowLoading s_Instance = null;

/*############################################################################*/
/*############################################################################*/

/*============================================================================*/

public CDispNowLoading()
{
}

/*============================================================================*/

public void OnInit()
{
	s_Instance = this;

	CSpriteMan man = CSpriteMan.GetInstance();

	m_SprText = man.GetUsableSimpleFromSpriteListId( SpriteListId.System_NowLoading );
	m_SprText.SetFromSpriteDataId( SpriteDataId.System_NowLoading_Text );
	m_SprText.SetPos( 884.0f, 508.0f );

	m_SprBall = man.GetUsableSimpleFromSpriteListId( SpriteListId.System_NowLoading );
	m_SprBall.SetFromSpriteDataId( SpriteDataId.System_NowLoading_Ball );
	m_SprBall.SetPos( 916.0f, 508.0f );

	m_SprBallShadow = man.GetUsableSimpleFromSpriteListId( SpriteListId.System_NowLoading );
	m_SprBallShadow.SetFromSpriteDataId( SpriteDataId.System_NowLoading_BallShadow );
	m_SprBallShadow.SetPos( 916.0f, 508.0f );
}
/*----------------------------------------------------------------------------*/
public void OnExit()
{
	if( m_SprText != null )
	{
		m_SprText.OnDestroy();
		m_SprText = null;
	}
	if( m_SprBall != null )
	{
		m_SprBall.OnDestroy();
		m_SprBall = null;
	}
	if( m_SprBallShadow != null )
	{
		m_SprBallShadow.OnDestroy();
		m_SprBallShadow = null;
	}

	s_Instance = null;
}
/*----------------------------------------------------------------------------*/
public void OnUpdate()
{
	if( !m_bVisible )
	{
		return;
	}

	// From the reset values, the offset after n updates is -8n + 0.1n(n-1). It bottoms out at -164
	// on updates 40 and 41 and returns to 0 on update 81, when the power has climbed to about 8.
	m_PosOffsetY += m_JumpPower;
	m_JumpPower  += 0.2f;

	// Either limit restarts the jump, so float rounding that leaves the offset just short of zero
	// still ends the cycle once the power passes 8.
	if( m_JumpPower > 8.0f || m_PosOffsetY >= 0.0f )
	{
		m_PosOffsetY = 0.0f;
		m_JumpPower  = -8.0f;
	}

	// Only the ball is offset, so the shadow stays at the shared resting point beneath it.
	m_SprBall.SetPosOffset( 0.0f, m_PosOffsetY );
}
/*----------------------------------------------------------------------------*/
public void OnRender()
{
	if( !m_bVisible )
	{
		return;
	}

	m_SprText.OnRender();
	// The shadow is drawn before the ball so the ball covers it.
	m_SprBallShadow.OnRender();
	m_SprBall.OnRender();
}

/*============================================================================*/

public static CDispNowLoading GetInstance()
{
	return s_Instance;
}

/*============================================================================*/

public void SetVisible( bool bVisible )
{
	// The bounce restarts only when visibility actually changes, so repeating the same value
	// leaves the motion running.
	if( m_bVisible != bVisible )
	{
		m_PosOffsetY = 0.0f;
		m_JumpPower  = -8.0f;
		m_bVisible = bVisible;
	}
}
/*----------------------------------------------------------------------------*/
public bool IsVisible()
{
	return m_bVisible;
}

/*============================================================================*/

}

}	//Telvefen

/*////////////////////////////////////////////////////////////////////////////*/
