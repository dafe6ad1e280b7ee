/*
 * Wraps one display element, which is a sprite, an animation, text, a panel or an extended panel,
 * behind one interface. An OnInit_* call records the kind in m_Type and creates the matching
 * object. Each setter then switches on m_Type and forwards to that object, skipping kinds that
 * have no such feature. OnExit releases whichever objects exist and sets m_Type back to Invalid,
 * after which update, render and the setters do nothing.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	public class CDispObject
	{
		public	enum	Type
		{
			Invalid		= -1,
			Sprite		= 0,
			Animation,
			Font,
			Panel,
			PanelEx,

			Num
		}

		private	CSpriteSimple		m_Spr				= null;

		private	CAnimation			m_Anim				= null;

		private	CFontObject			m_Font				= null;

		private	CPanel				m_Panel				= null;

		private	CPanelEx			m_PanelEx			= null;

		/// <summary>
		/// Chooses which one of the five object fields is in use; only that field is read by the
		/// switches below.
		/// </summary>
		private	Type				m_Type				= Type.Invalid;

		public CDispObject()
		{
		}




		//画像の初期化
		public void OnInit_Sprite( SpriteListId slId, SpriteDataId sdId, float offset_x, float offset_y )
		{
			m_Type = Type.Sprite;

			//リスト指定がない場合は、スプライトデータ内の値を使う
			if( slId == SpriteListId.Invalid )
			{
				// Resolving the list this way needs sprite data to exist for sdId.
				CDBSpriteData		spr_data = CDBParam.GetSpriteData( sdId );
				slId = spr_data.m_SprListId;
			}

			m_Spr		= CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId( slId );
			// With a valid sdId the image is set at once; with Invalid the sprite is only offset
			// and made visible.
			m_Spr.SetPos( 0, 0 );
			
			//設定
			SetupSprite( sdId, offset_x, offset_y );
		}
		public void OnInit_Sprite( SpriteListId slId, SpriteDataId sd_id )
		{
			OnInit_Sprite( slId, sd_id, 0, 0 );
		}

		//アニメの初期化
		public void OnInit_Animation( SpriteListId slId, AnimDataId ad_id, float offset_x, float offset_y )
		{
			m_Type = Type.Animation;

			// The list ID goes to CAnimation, where Invalid means the list is taken from the first
			// cell's sprite data.
			m_Anim		= new CAnimation();
			m_Anim.OnInit( slId );
			m_Anim.SetPos( 0, 0 );

			//設定
			SetupAnimation( ad_id, offset_x, offset_y );
		}
		public void OnInit_Animation( SpriteListId slId, AnimDataId ad_id )
		{
			OnInit_Animation( slId, ad_id, 0, 0 );
		}

		//テキストの初期化
		public void OnInit_Font( SpriteListId slId, FontType fontType, bool bProportional, float offset_x, float offset_y, bool bCenterW = false, bool bCenterH = false, bool bCollectCenter = false )
		{
			m_Type = Type.Font;

			// Text stays unset here, because SetupFont is called with null and only applies the
			// offset and shows the object; SetText fills the text in later.
			m_Font		= new CFontObject();
			m_Font.OnInit( fontType );
			m_Font.SetPos( 0, 0 );
			m_Font.SetNewLineAddY( 0.0f );
			m_Font.SetSpriteListId( slId );
			m_Font.SetProportionalFlag( bProportional );
			m_Font.SetCenteringW( bCenterW );
			m_Font.SetCenteringH( bCenterH );
			m_Font.SetCollectCenter( bCollectCenter );

			//設定
			SetupFont( null, offset_x, offset_y );
		}
		public void OnInit_Font( FontType fontType, bool bProportional )
		{
			OnInit_Font( SpriteListId.Invalid, fontType, bProportional, 0, 0 );
		}

		//パネルの初期化
		public void OnInit_Panel( SpriteListId slId, PanelType panelType, float x, float y, float offset_x, float offset_y, float size_w, float size_h, float alpha = 1.0f )
		{
			// This overload places the panel at (x, y) and sets its alpha; the next one places it
			// at the origin and leaves alpha as created.
			m_Type = Type.Panel;

			m_Panel		= GraphicsUtility.CreatePanel( panelType, slId );
			m_Panel.SetPos( x, y );
			m_Panel.SetPosOffset( offset_x, offset_y );
			m_Panel.SetSize( size_w, size_h );
			m_Panel.SetAlpha( alpha );
			m_Panel.SetVisible( true );
		}
		public void OnInit_Panel( SpriteListId slId, PanelType panelType, float offset_x, float offset_y, float size_w = 0.0f, float size_h = 0.0f )
		{
			m_Type = Type.Panel;

			m_Panel		= GraphicsUtility.CreatePanel( panelType, slId );
			m_Panel.SetPos( 0, 0 );
			m_Panel.SetPosOffset( offset_x, offset_y );
			m_Panel.SetSize( size_w, size_h );
			m_Panel.SetVisible( true );
		}
		public void OnInit_Panel( SpriteListId slId, PanelType panelType )
		{
			OnInit_Panel( slId, panelType, 0, 0, 0, 0 );
		}

		//パネル（拡張）の初期化
		public void OnInit_PanelEx( SpriteListId slId, PanelType panelType, float offset_x, float offset_y, float size_w, float size_h, float min_size_w, float min_size_h )
		{
			// The extended panel gets a minimum size besides its size, and is created here
			// directly rather than by GraphicsUtility.
			m_Type = Type.PanelEx;

			m_PanelEx = new CPanelEx();
			m_PanelEx.OnInit( panelType, slId, CPanelEx.ActionType.TwoStep );
			m_PanelEx.SetPos( 0, 0 );
			m_PanelEx.SetSize( size_w, size_h );
			m_PanelEx.SetMinSize( min_size_w, min_size_h );
			m_PanelEx.SetVisible( true );
		}

		//終了処理
		public void OnExit()
		{
			// Every field is checked for null, so calling OnExit twice, or before any OnInit_*,
			// only resets m_Type.
			if( m_Spr		!= null ) { m_Spr.OnDestroy(); m_Spr = null; }
			if( m_Anim		!= null ) { m_Anim.OnExit(); m_Anim = null; }
			if( m_Font		!= null ) { m_Font.OnExit(); m_Font = null; }
			if( m_Panel		!= null ) { m_Panel.OnExit(); m_Panel = null; }
			if( m_PanelEx	!= null ) { m_PanelEx.OnExit(); m_PanelEx = null; }

			m_Type = Type.Invalid;
		}

		//更新
		public void OnUpdate()
		{
			if( m_Type == Type.Invalid ) return;

			// Font and Panel get no per-tick update here; only Sprite, Animation and PanelEx are
			// advanced.
			switch( m_Type )
			{
				case Type.Sprite	: m_Spr.OnUpdate(); break;
				case Type.Animation	: m_Anim.OnUpdate(); break;
				case Type.PanelEx	: m_PanelEx.OnUpdate(); break;
			}
		}

		//描画
		public void OnRender()
		{
			if( m_Type == Type.Invalid ) return;

			switch( m_Type )
			{
				case Type.Sprite	: m_Spr.OnRender(); break;
				case Type.Animation	: m_Anim.OnRender(); break;
				case Type.Font		: m_Font.OnRender( -1 ); break;
				case Type.Panel		: m_Panel.OnRender(); break;
				case Type.PanelEx	: m_PanelEx.OnRender(); break;
			}
		}

		//各要素のインスタンス
		public Type GetType()
		{
			return m_Type;
		}
		public CSpriteSimple GetSprite()
		{
			return m_Spr;
		}
		public CAnimation GetAnimation()
		{
			return m_Anim;
		}
		public CFontObject GetFont()
		{
			return m_Font;
		}
		public CPanel GetPanel()
		{
			return m_Panel;
		}
		public CPanelEx GetPanelEx()
		{
			return m_PanelEx;
		}

		//機能設定

		public void SetPos( float x, float y )
		{
			if( m_Type == Type.Invalid ) return;

			switch( m_Type )
			{
				case Type.Sprite:		m_Spr.SetPos( x, y ); break;
				case Type.Animation:	m_Anim.SetPos( x, y ); break;
				case Type.Font:			m_Font.SetPos( x, y ); break;
				case Type.Panel:		m_Panel.SetPos( x, y ); break;
				case Type.PanelEx:		m_PanelEx.SetPos( x, y ); break;
			}
		}
		public Vector3 GetPos()
		{
			// Font has no case, so its position reads as zero, as does an uninitialised object.
			Vector3		pos = Work.Vector3.GetZero();

			switch( m_Type )
			{
				case Type.Sprite:		pos = m_Spr.GetPos(); break;
				case Type.Animation:	pos = m_Anim.GetPos(); break;
				case Type.Panel:		pos = m_Panel.GetPos(); break;
				case Type.PanelEx:		pos = m_PanelEx.GetPos(); break;
			}

			return pos;
		}

		public void SetPosOffset( float x, float y )
		{
			if( m_Type == Type.Invalid ) return;

			// PanelEx has no case here, and the three-argument overload below serves only Sprite
			// and Animation.
			switch( m_Type )
			{
				case Type.Sprite:		m_Spr.SetPosOffset( x, y ); break;
				case Type.Animation:	m_Anim.SetPosOffset( x, y ); break;
				case Type.Font:			m_Font.SetPosOffset( x, y ); break;
				case Type.Panel:		m_Panel.SetPosOffset( x, y ); break;
			}
		}

		public void SetPosOffset( float x, float y, float z )
		{
			if( m_Type == Type.Invalid ) return;

			switch( m_Type )
			{
				case Type.Sprite:		m_Spr.SetPosOffset( x, y, z ); break;
				case Type.Animation:	m_Anim.SetPosOffset( x, y, z ); break;
			}
		}

		public Vector3 GetPosOffset()
		{
			Vector3		pos = Work.Vector3.GetZero();

			switch( m_Type )
			{
				case Type.Sprite:		pos = m_Spr.GetPosOffset(); break;
				case Type.Animation:	pos = m_Anim.GetPosOffset(); break;
				case Type.Panel:		pos = m_Panel.GetPosOffset(); break;
			}

			return pos;
		}

		public void SetRotate( float rot )
		{
			if( m_Type == Type.Invalid ) return;

			// Rotation applies only to Sprite and Animation; other kinds ignore it.
			switch( m_Type )
			{
				case Type.Sprite:	m_Spr.SetRotate( rot ); break;
				case Type.Animation:	m_Anim.SetRotate( rot ); break;
			}
		}

		public void SetScale( float scale )
		{
			if( m_Type == Type.Invalid ) return;

			switch( m_Type )
			{
				case Type.Sprite:		m_Spr.SetScale( scale ); break;
				case Type.Animation:	m_Anim.SetScale( scale ); break;
				case Type.Font:			m_Font.SetScale( scale ); break;
			}
		}

		public void SetSize( float w, float h )
		{
			if( m_Type == Type.Invalid ) return;

			// Only Sprite and Panel take a size here; a PanelEx gets its size in OnInit_PanelEx.
			switch( m_Type )
			{
				case Type.Sprite:		m_Spr.SetSize( w, h ); break;
				case Type.Panel:		m_Panel.SetSize( w, h ); break;
			}
		}

		public void SetBaseAlpha( float alpha )
		{
			if( m_Type == Type.Invalid ) return;

			// Base alpha exists only for Sprite.
			switch( m_Type )
			{
				case Type.Sprite:	m_Spr.SetBaseAlpha( alpha ); break;
			}
		}

		public void SetAlpha( float alpha )
		{
			if( m_Type == Type.Invalid ) return;

			switch( m_Type )
			{
				case Type.Sprite:	m_Spr.SetAlpha( alpha ); break;
				case Type.Animation:	m_Anim.SetAlpha( alpha ); break;
				case Type.Font:		m_Font.SetAlpha( alpha ); break;
				case Type.Panel:	m_Panel.SetAlpha( alpha ); break;
				case Type.PanelEx:	m_PanelEx.SetAlpha( alpha ); break;
			}
		}

		public void SetColor( Vector4 color )
		{
			if( m_Type == Type.Invalid ) return;

			switch( m_Type )
			{
				case Type.Sprite:	m_Spr.SetColor( color ); break;
				case Type.Animation:	m_Anim.SetColor( color ); break;
				case Type.Font:		m_Font.SetColor( color ); break;
				case Type.Panel:	m_Panel.SetColor( color ); break;
				case Type.PanelEx:	m_PanelEx.SetColor( color ); break;
			}
		}
		public void SetVisible( bool bVisible )
		{
			if( m_Type == Type.Invalid ) return;

			switch( m_Type )
			{
				case Type.Sprite:	m_Spr.SetVisible( bVisible ); break;
				case Type.Animation:	m_Anim.SetVisible( bVisible ); break;
				case Type.Font:		m_Font.SetVisible( bVisible ); break;
				case Type.Panel:	m_Panel.SetVisible( bVisible ); break;
				case Type.PanelEx:	m_PanelEx.SetVisible( bVisible ); break;
			}
		}

		public bool IsVisible()
		{
			// An uninitialised object reports not visible.
			if( m_Type == Type.Invalid ) return false;

			switch( m_Type )
			{
				case Type.Sprite:	return m_Spr.IsVisible();
				case Type.Animation:return m_Anim.IsVisible();
				case Type.Font:		return m_Font.IsVisible();
				case Type.Panel:	return m_Panel.IsVisible();
				case Type.PanelEx:	return m_PanelEx.IsVisible();
			}

			return false;
		}


		//***************************************************
		//表示物の設定
		//***************************************************
		//スプライトの設定
		public void SetupSprite( SpriteDataId sdId, float offsetX, float offsetY )
		{
			// With Invalid the current image is kept, and only the offset and visibility are
			// applied.
			if( sdId != SpriteDataId.Invalid )
			{
				m_Spr.SetFromSpriteDataId( sdId );
			}
			m_Spr.SetPosOffset( offsetX, offsetY );

			m_Spr.SetVisible( true );
		}

		//スプライトのIDの設定
		public void SetSpriteDataId( SpriteDataId sd_id )
		{
			// Uses m_Spr without checking m_Type, so it needs an earlier OnInit_Sprite;
			// SetAnimationDataID, SetText and SetNewLineAddY have the same need for their objects.
			m_Spr.SetFromSpriteDataId( sd_id );
		}

		//アニメの設定
		public void SetupAnimation( AnimDataId ad_id, float offset_x, float offset_y )
		{
			// ChangeAnim restarts the frame counters and shows the first cell; Invalid leaves the
			// current animation running.
			if( ad_id != AnimDataId.Invalid )
			{
				m_Anim.ChangeAnim( ad_id );
			}
			m_Anim.SetPosOffset( offset_x, offset_y );

			m_Anim.SetVisible( true );
		}

		//アニメのIDの設定
		public void SetAnimationDataID( AnimDataId ad_id )
		{
			m_Anim.ChangeAnim( ad_id );
		}

		//テキストの設定
		public void SetupFont( string text, float offset_x, float offset_y )
		{
			// Null keeps the current text.
			if( text != null )
			{
				m_Font.SetText( text );
			}
			m_Font.SetPosOffset( offset_x, offset_y );

			m_Font.SetVisible( true );
		}

		//テキストの設定
		public void SetText( string text )
		{
			m_Font.SetText( text );
		}

		//改行時の行間調整
		public	void	SetNewLineAddY( float val )
		{
			// Extra vertical spacing between lines; OnInit_Font starts it at 0.
			m_Font.SetNewLineAddY( val );
		}

	}//end class
}//end namespace
