/*
 * Keeps the player's settings in one singleton and pushes each change into the engine objects that
 * use it. Filter mode goes to the main camera's render texture, volume steps become a 0–1 master
 * rate in CSoundMan, and the input and button configs become CVirtualPad bindings through
 * SetupInputConfig, taken either from a fixed pad preset or from the stored custom table.
 * CreateInstance must run before GetInstance, and OnInit then calls Reset, which reaches into
 * CCameraMan, CSoundMan and CVirtualPad, so those singletons need to be reachable first. Language
 * is held twice: the value in use and the value to save.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	public class CConfigData
	{
		//==================================================
		// func
		//==================================================
		public void OnInit()
		{
			// The constructor does not call this, so until OnInit runs the fields keep their
			// initializers: Bilinear, both volumes 0 and jp language.
			Reset();
		}

		public void OnExit()
		{
		}

		public void Reset()
		{
			// Applied to the main camera at once when it has a render texture, so CCameraMan must
			// already have an instance here.
			SetFilterMode( FilterMode.Bilinear );
			// The default of 8 becomes a master rate of 0.8 for each sound type.
			SetVolume( SoundType.Bgm, AppDef.DEFAULT_VOLUME );
			SetVolume( SoundType.Se, AppDef.DEFAULT_VOLUME );

			// SetInputConfig rebuilds the pad mapping immediately using whatever m_ButtonConfig
			// already holds, because Reset never changes m_ButtonConfig.
			SetOperateType( OperateType.Pad );
			SetInputConfig( InputConfig.TypeXB360 );

			// カスタム
			m_InputCodeCustom[ (int)BtnEditId.LL ] = InputUtility.GetInputCode( AxisCode.Axis6_Minus );
			// These only seed the Custom table. The XB360 preset applied above does not read it,
			// so filling it after that call does not change the current pad.
			m_InputCodeCustom[ (int)BtnEditId.LR ] = InputUtility.GetInputCode( AxisCode.Axis6_Plus );
			m_InputCodeCustom[ (int)BtnEditId.LU ] = InputUtility.GetInputCode( AxisCode.Axis7_Plus );
			m_InputCodeCustom[ (int)BtnEditId.LD ] = InputUtility.GetInputCode( AxisCode.Axis7_Minus );

			m_InputCodeCustom[ (int)BtnEditId.RL ] = InputUtility.GetInputCode( KeyCode.JoystickButton2 );
			m_InputCodeCustom[ (int)BtnEditId.RD ] = InputUtility.GetInputCode( KeyCode.JoystickButton1 );
			m_InputCodeCustom[ (int)BtnEditId.RU ] = InputUtility.GetInputCode( KeyCode.JoystickButton0 );
			m_InputCodeCustom[ (int)BtnEditId.RR ] = InputUtility.GetInputCode( KeyCode.JoystickButton3 );

			m_InputCodeCustom[ (int)BtnEditId.SL ] = InputUtility.GetInputCode( KeyCode.JoystickButton7 );
			m_InputCodeCustom[ (int)BtnEditId.ST ] = InputUtility.GetInputCode( KeyCode.JoystickButton6 );
			m_InputCodeCustom[ (int)BtnEditId.L1 ] = InputUtility.GetInputCode( KeyCode.JoystickButton4 );
			m_InputCodeCustom[ (int)BtnEditId.R1 ] = InputUtility.GetInputCode( KeyCode.JoystickButton5 );

			// Decide and Cancel copy the RR and RD codes by value. A later SetInputCodeCustom on
			// RR or RD leaves these two unchanged. With these defaults, Decide gets
			// JoystickButton3 and Cancel gets JoystickButton1.
			m_InputCodeCustom[ (int)BtnEditId.Decide ] = m_InputCodeCustom[ (int)BtnEditId.RR ];
			m_InputCodeCustom[ (int)BtnEditId.Cancel ] = m_InputCodeCustom[ (int)BtnEditId.RD ];

			m_TouchOperateType = TouchOperateType.Tablet;
			m_MouseOperateRate = 2.0F;

			// A Japanese system language selects jp, and every other language falls back to en.
			if ( Application.systemLanguage == SystemLanguage.Japanese )
			{
				m_LanguageId = LanguageId.jp;
			}
			else
			{
				m_LanguageId = LanguageId.en;
			}
			// Live and saved language start equal, so SetLanguageIdSave reports a change only
			// after a different language is picked.
			m_LanguageId_Save = m_LanguageId;
			m_bDispFps			= false;
		}

		//==================================================
		// フィルターモード
		//==================================================
		public void		SetFilterMode( FilterMode mode )
		{
			// Stored even when there is no camera or render texture. In that case nothing is
			// applied, and another call is needed later to push the mode to the texture.
			m_FilterMode = mode;

			Camera camera = CCameraMan.GetInstance().GetCamera( CCameraMan.Type.Main );
			if ( camera != null && camera.targetTexture != null )
			{
				camera.targetTexture.filterMode = m_FilterMode;
			}
		}

		/// <summary>
		/// フィルターモード取得
		/// </summary>
		/// <returns></returns>
		public FilterMode	GetFilterMode()
		{
			return m_FilterMode;
		}

		/// <summary>
		/// 画面フィルタを有効にするか
		/// </summary>
		/// <returns></returns>
		public bool IsEnableScreenFilter()
		{
			// True for every mode except Point. For example, Bilinear after Reset gives true.
			return ( m_FilterMode == FilterMode.Point ) ? false : true;
		}

		/// <summary>
		/// ボリューム設定
		/// </summary>
		/// <param name="type"></param>
		/// <param name="vol"></param>
		public void 	SetVolume( SoundType type, int vol )
		{
			// No range check here. The raw step is stored and only the rate sent to the sound
			// manager is clamped. m_Volume has two entries, so (int)type must be 0 or 1.
			m_Volume[ (int)type ] = vol;

			CSoundMan.GetInstance().SetMasterVolume( type, SetVolumeRate( type ) );
		}
		/// <summary>
		/// ボリューム取得
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public int		GetVolume( SoundType type )
		{
			return m_Volume[ (int)type ];
		}
		/// <summary>
		/// ボリュームレート設定
		/// </summary>
		/// <param name="type"></param>
		public float	SetVolumeRate( SoundType type )
		{
			// Computes the rate without storing anything: 8 gives 0.8, 12 gives 1.2 clamped to
			// 1.0, and −3 gives 0.
			return Mathf.Clamp( m_Volume[ (int)type ] * 0.1f, AppDef.VOLUME_RATE_MIN, AppDef.VOLUME_RATE_MAX );
		}

		//==================================================
		// 操作タイプ
		//==================================================
		public void	SetOperateType( OperateType type )
		{
			m_OperateType = type;
		}
		public OperateType GetOperateType()
		{
			return m_OperateType;
		}
		//==================================================
		// 入力設定
		//==================================================
		/// <summary>
		/// 入力設定をセッティング
		/// </summary>
		public void SetupInputConfig()
		{
			// Rewrites the pad bindings from the current m_InputConfig and m_ButtonConfig. An
			// InputConfig outside the three cases leaves the virtual pad untouched.
			CVirtualPad vpad = CVirtualPad.GetInstance();

			// Circle makes RR the decide button and RD the cancel button. Any other button config
			// swaps them.
			bool bCircle = ( m_ButtonConfig == ButtonConfig.Circle );

			switch ( m_InputConfig )
			{
			case InputConfig.TypeXB360:
				vpad.SetInputCode_Pad( BtnEditId.LL, InputUtility.GetInputCode( AxisCode.Axis6_Minus ) );
				vpad.SetInputCode_Pad( BtnEditId.LR, InputUtility.GetInputCode( AxisCode.Axis6_Plus ) );
				vpad.SetInputCode_Pad( BtnEditId.LU, InputUtility.GetInputCode( AxisCode.Axis7_Plus ) );
				vpad.SetInputCode_Pad( BtnEditId.LD, InputUtility.GetInputCode( AxisCode.Axis7_Minus ) );

				vpad.SetInputCode_Pad( BtnEditId.RL, InputUtility.GetInputCode( KeyCode.JoystickButton2 ) );
				vpad.SetInputCode_Pad( BtnEditId.RD, InputUtility.GetInputCode( KeyCode.JoystickButton0 ) );
				vpad.SetInputCode_Pad( BtnEditId.RU, InputUtility.GetInputCode( KeyCode.JoystickButton3 ) );
				vpad.SetInputCode_Pad( BtnEditId.RR, InputUtility.GetInputCode( KeyCode.JoystickButton1 ) );

				vpad.SetInputCode_Pad( BtnEditId.SL, InputUtility.GetInputCode( KeyCode.JoystickButton6 ) );
				vpad.SetInputCode_Pad( BtnEditId.ST, InputUtility.GetInputCode( KeyCode.JoystickButton7 ) );
				vpad.SetInputCode_Pad( BtnEditId.L1, InputUtility.GetInputCode( KeyCode.JoystickButton4 ) );
				vpad.SetInputCode_Pad( BtnEditId.R1, InputUtility.GetInputCode( KeyCode.JoystickButton5 ) );

				// Decide and Cancel are read back from the pad, so these lines must come after RR
				// and RD are set in this case.
				vpad.SetInputCode_Pad( BtnEditId.Decide	, vpad.GetInputCode_Pad( ( bCircle ) ? BtnEditId.RR : BtnEditId.RD ) );
				vpad.SetInputCode_Pad( BtnEditId.Cancel	, vpad.GetInputCode_Pad( ( bCircle ) ? BtnEditId.RD : BtnEditId.RR ) );

				break;
			case InputConfig.TypePS4:
				// The PS4 layout reads the left directions from axes 7 and 8 instead of 6 and 7,
				// and uses buttons 8 and 9 for select and start.
				vpad.SetInputCode_Pad( BtnEditId.LL, InputUtility.GetInputCode( AxisCode.Axis7_Minus ) );
				vpad.SetInputCode_Pad( BtnEditId.LR, InputUtility.GetInputCode( AxisCode.Axis7_Plus ) );
				vpad.SetInputCode_Pad( BtnEditId.LU, InputUtility.GetInputCode( AxisCode.Axis8_Plus ) );
				vpad.SetInputCode_Pad( BtnEditId.LD, InputUtility.GetInputCode( AxisCode.Axis8_Minus ) );

				vpad.SetInputCode_Pad( BtnEditId.RL, InputUtility.GetInputCode( KeyCode.JoystickButton0 ) );
				vpad.SetInputCode_Pad( BtnEditId.RD, InputUtility.GetInputCode( KeyCode.JoystickButton1 ) );
				vpad.SetInputCode_Pad( BtnEditId.RU, InputUtility.GetInputCode( KeyCode.JoystickButton3 ) );
				vpad.SetInputCode_Pad( BtnEditId.RR, InputUtility.GetInputCode( KeyCode.JoystickButton2 ) );

				vpad.SetInputCode_Pad( BtnEditId.SL, InputUtility.GetInputCode( KeyCode.JoystickButton8 ) );
				vpad.SetInputCode_Pad( BtnEditId.ST, InputUtility.GetInputCode( KeyCode.JoystickButton9 ) );
				vpad.SetInputCode_Pad( BtnEditId.L1, InputUtility.GetInputCode( KeyCode.JoystickButton4 ) );
				vpad.SetInputCode_Pad( BtnEditId.R1, InputUtility.GetInputCode( KeyCode.JoystickButton5 ) );

				vpad.SetInputCode_Pad( BtnEditId.Decide	, vpad.GetInputCode_Pad( ( bCircle ) ? BtnEditId.RR : BtnEditId.RD ) );
				vpad.SetInputCode_Pad( BtnEditId.Cancel	, vpad.GetInputCode_Pad( ( bCircle ) ? BtnEditId.RD : BtnEditId.RR ) );

				break;
			case InputConfig.Custom:
				vpad.SetInputCode_Pad( BtnEditId.LL , m_InputCodeCustom[ (int)BtnEditId.LL ] );
				vpad.SetInputCode_Pad( BtnEditId.LR , m_InputCodeCustom[ (int)BtnEditId.LR ] );
				vpad.SetInputCode_Pad( BtnEditId.LU , m_InputCodeCustom[ (int)BtnEditId.LU ] );
				vpad.SetInputCode_Pad( BtnEditId.LD , m_InputCodeCustom[ (int)BtnEditId.LD ] );
				vpad.SetInputCode_Pad( BtnEditId.RL , m_InputCodeCustom[ (int)BtnEditId.RL ] );
				vpad.SetInputCode_Pad( BtnEditId.RD , m_InputCodeCustom[ (int)BtnEditId.RD ] );
				vpad.SetInputCode_Pad( BtnEditId.RU , m_InputCodeCustom[ (int)BtnEditId.RU ] );
				vpad.SetInputCode_Pad( BtnEditId.RR , m_InputCodeCustom[ (int)BtnEditId.RR ] );
				vpad.SetInputCode_Pad( BtnEditId.ST , m_InputCodeCustom[ (int)BtnEditId.ST ] );
				vpad.SetInputCode_Pad( BtnEditId.SL , m_InputCodeCustom[ (int)BtnEditId.SL ] );
				vpad.SetInputCode_Pad( BtnEditId.L1 , m_InputCodeCustom[ (int)BtnEditId.L1 ] );
				vpad.SetInputCode_Pad( BtnEditId.R1 , m_InputCodeCustom[ (int)BtnEditId.R1 ] );

				// Custom ignores m_ButtonConfig. Decide and Cancel come straight from the stored
				// table, not from RR or RD.
				vpad.SetInputCode_Pad( BtnEditId.Decide , m_InputCodeCustom[ (int)BtnEditId.Decide ] ); 
				vpad.SetInputCode_Pad( BtnEditId.Cancel , m_InputCodeCustom[ (int)BtnEditId.Cancel ] ); 
				break;
			}
		}
		/// <summary>
		/// 入力設定を設定
		/// </summary>
		/// <param name="ic"></param>
		public void SetInputConfig( InputConfig ic )
		{
			m_InputConfig = ic;

			// The mapping is rebuilt at once, so selecting Custom applies the stored table
			// immediately.
			SetupInputConfig();
		}

		/// <summary>
		/// 入力設定を取得
		/// </summary>
		/// <returns></returns>
		public InputConfig GetInputConfig()
		{
			return m_InputConfig;
		}

		public void SetButtonConfig( ButtonConfig bc )
		{
			m_ButtonConfig = bc;


			// Rebuilding right away swaps Decide and Cancel on the pad for the two presets. Under
			// Custom the call changes nothing.
			SetupInputConfig();
		}

		public ButtonConfig GetButtonConfig()
		{
			return m_ButtonConfig;
		}

		/// <summary>
		/// 入力コード設定(カスタム)
		/// </summary>
		/// <param name="key"></param>
		/// <param name="code"></param>
		public void SetInputCodeCustom( BtnEditId be_id, uint code )
		{
			// Only the table changes. The virtual pad sees the new code after the next
			// SetupInputConfig with Custom selected, for example through SetInputConfig or
			// SetButtonConfig.
			m_InputCodeCustom[ (int)be_id ] = code;
		}
		/// <summary>
		/// 入力コード取得(カスタム)
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public uint GetInputCodeCustom( BtnEditId be_id )
		{
			return m_InputCodeCustom[ (int)be_id ];
		}

		//==================================================
		// タッチ操作タイプ
		//==================================================
		public void SetTouchOperateType( TouchOperateType type )
		{
			m_TouchOperateType = type;
		}
		public TouchOperateType GetTouchOperateType()
		{
			return m_TouchOperateType;
		}

		//==================================================
		// マウス操作レート
		//==================================================
		public void SetMouseOperateRate( float rate )
		{
			// No range check on the rate. Reset restores 2.0.
			m_MouseOperateRate = rate;
		}
		public float GetMouseOperateRate()
		{
			return m_MouseOperateRate;
		}

		//==================================================
		// 言語設定
		//==================================================
		public LanguageId	GetLanguageId()
		{
			return m_LanguageId;
		}

		public LanguageId	GetLanguageIdSave()
		{
			return m_LanguageId_Save;
		}

		public bool	SetLanguageIdSave( LanguageId lang )
		{
			// True only when the saved language actually changes. m_LanguageId stays as it is, so
			// GetLanguageId returns the old value until InitLanguageId runs.
			bool bRet = m_LanguageId_Save != lang;
			m_LanguageId_Save = lang;

			return bRet;
		}

		public void InitLanguageId( LanguageId lang )
		{
			// Sets the live and saved language together, which makes them equal again.
			m_LanguageId = lang;
			m_LanguageId_Save = lang;
		}


		//==================================================
		// fps
		//==================================================
		public void					SetDispFpsFlag( bool bFlag )	{ m_bDispFps = bFlag; }
		public bool 				IsDispFps()						{ return m_bDispFps; }

		//==================================================
		// singleton
		//==================================================
		private static CConfigData				s_Instance;

		public static void CreateInstance()
		{
			// Replaces any existing instance without calling OnExit on it, and does not call
			// OnInit on the new one.
			s_Instance = new CConfigData();
		}

		public static bool IsCreatedInstance()
		{
			return s_Instance != null;
		}

		public static CConfigData GetInstance()
		{
			// Null until CreateInstance has run.
			return s_Instance;
		}
		//==================================================
		// val
		//==================================================
		private FilterMode					m_FilterMode = FilterMode.Bilinear;

		/// <summary>
		/// One volume step per SoundType, indexed by (int)type. Both start at 0 until Reset sets
		/// them to 8.
		/// </summary>
		private int[]						m_Volume	= new int[2];

		private OperateType					m_OperateType;
		private InputConfig					m_InputConfig;
		private ButtonConfig				m_ButtonConfig;
		/// <summary>
		/// One input code per BtnEditId, Decide and Cancel included. SetupInputConfig reads it only
		/// in the Custom case.
		/// </summary>
		private uint[]						m_InputCodeCustom = new uint[ (int)BtnEditId.Num ];
		private TouchOperateType			m_TouchOperateType;
        private float                       m_MouseOperateRate = 2.0F;

        /// <summary>
        /// jp until Reset chooses from the system language.
        /// </summary>
        private LanguageId					m_LanguageId		= LanguageId.jp;
		private LanguageId					m_LanguageId_Save	= LanguageId.jp;

		//==================================================
		// 各種
		//==================================================
		private	bool						m_bDispFps;
	}
}
