/*
 * Wraps a CEffect in an object. The sub ID picks the effect at init, and post-update drives it and
 * ends the object once playback finishes. A non-abort End first asks the effect to finish, and the
 * object ends later through OnUpdatePost. Abort stops both at once. Position, scale and alpha are
 * forwarded to the effect.
 */
using Telvefen.Lib;
using UnityEngine;

namespace Telvefen{
	// エフェクトオブジェクト基底
	public class CObject_Effect : CObject
	{
		// エフェクト.
		private CEffect m_Effect;
		// エフェクトID.
		private EffectId m_EffectId = EffectId.Invalid;


		public CObject_Effect() : base(ObjectType.Effect)
		{
			m_Effect = new CEffect();
		}

		public override void OnInit()
		{
			base.OnInit();
			// The sub ID is read as the effect id.
			m_EffectId = (EffectId)GetSubID();
			m_Effect.OnInit( m_EffectId );
		}

		public override void OnExit()
		{
			m_EffectId = EffectId.Invalid;
			m_Effect.OnExit();
			base.OnExit();
		}

		public override void OnStart()
		{
			m_Effect.Start();
			base.OnStart();
		}

		public override void OnUpdatePre()
		{
			if( IsEnd() ){
				return;
			}

			base.OnUpdatePre();
		}

		public override void OnUpdatePost()
		{
			if( IsEnd() ){
				return;
			}

			base.OnUpdatePost();
			m_Effect.OnUpdate();

			// エフェクト再生終了で終了.
			if( m_Effect.IsEnd() ){
				// This is the second stage of a non-abort End: the object ends only after the
				// effect itself has finished.
				End( EndType.None );
			}
		}

		public override void OnRender()
		{
			if( IsEnd() ){
				return;
			}
			if( !m_bVisible ){
				return;
			}
			if( !m_ObjData.m_bDisp ){
				return;
			}

			base.OnRender();
			// The effect is placed at the position plus offset each render.
			m_Effect.SetPos( m_Pos.x + m_PosOffset.x, m_Pos.y + m_PosOffset.y, m_Pos.z + m_PosOffset.z );
			m_Effect.OnRender();
		}

		public override void End( EndType type, CObject obj = null )
		{
			if( type == EndType.Abort ){
				if( m_Effect.IsPlay() ){
					m_Effect.Abort();
				}
				base.End( type, obj );
			}else{
				// オブジェクトの終了要求時はエフェクトを消滅させる.
				if( m_Effect.IsEnd() ){
					// エフェクトが終了状態だったらオブジェクトを終了する.
					base.End( type, obj );
				}else{
					m_Effect.End();
				}
			}
		}

		public void EndEffect()
		{
			m_Effect.End();
		}

		public void AbortEffect()
		{
			m_Effect.Abort();
		}

		// アニメーション初期化.
		protected override void InitAnim()
		{
		}

		//　スケール設定.
		public override void SetScale( float x, float y )
		{
			base.SetScale( x, y );
			m_Effect.SetScale( m_Scale.x, m_Scale.y );
		}

		// 不透明度を設定.
		public override void SetAlpha( float alpha )
		{
			base.SetAlpha( alpha );
			m_Effect.SetAlpha( alpha );
		}
	}
}
