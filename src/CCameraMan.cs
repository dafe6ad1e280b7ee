/*
 * Keeps one shared holder of three scene cameras, indexed by Type. CreateInstance must run first,
 * because GetInstance only returns the stored instance and can return null. Setup then looks up
 * the objects named Camera_Map, Camera_Main and Camera_Device, and stores each one's Camera, or
 * null when that object is absent.
 */
using System;
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	//カメラを管理するシングルトンクラス
	public	class	CCameraMan
	{
		public	enum	Type
		{
			Invalid	= -1,
			Map,
			Main,
			Device,

			Num
		}

		public	Camera[]				m_Camera;

		private	static	CCameraMan		s_Instance		= null;



		private	CCameraMan()
		{
			// Sized by Num, so Map, Main and Device use slots 0 to 2; passing Invalid to GetCamera
			// would index -1.
			m_Camera				= new Camera[(int)Type.Num];
		}
		
		//初期化
		public	void	Setup()
		{
			GameObject		obj = null;
			CEntryPointBase	ep = CSystem.GetInstance().GetEntryPoint();

			obj = GameObject.Find( "Camera_Map" );
			if( obj != null )
			{
				m_Camera[(int)CCameraMan.Type.Map] = obj.GetComponent<Camera>();
			}
			else
			{
				m_Camera[(int)CCameraMan.Type.Map] = null;
			}

			obj = GameObject.Find( "Camera_Main" );
			if( obj != null )
			{
				m_Camera[(int)CCameraMan.Type.Main] = obj.GetComponent<Camera>();
			}
			else
			{
				m_Camera[(int)CCameraMan.Type.Main] = null;
			}

			obj = GameObject.Find( "Camera_Device" );
			if( obj != null )
			{
				m_Camera[(int)CCameraMan.Type.Device] = obj.GetComponent<Camera>();
			}
			else
			{
				m_Camera[(int)CCameraMan.Type.Device] = null;
			}
		}

		//カメラを取得
		public	Camera	GetCamera( Type type )
		{
			return m_Camera[(int)type];
		}



		//インスタンス強制生成
		public static void CreateInstance()
		{
			s_Instance =  new CCameraMan();
		}

		//インスタンスの生成チェック
		public	static	bool	IsExistInstance()
		{
			if( s_Instance != null ) return true;
			return false;
		}

		//インスタンスを返す
		public	static	CCameraMan	GetInstance()
		{
			return s_Instance;
		}

	}
}
