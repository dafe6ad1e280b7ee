/*
 * Detects which key, joystick button or joystick axis direction is active this frame and packs the
 * result into one uint code. Key codes sit in the low 16 bits, and axis codes are shifted into the
 * upper bits. The Get*FromInputCode methods unpack such a code, and the name methods turn it into
 * display text. Axes 3 to 8 are polled before keys, so a deflected axis hides any key pressed in
 * the same frame.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	/*
	========================================
	入力ユーティリティクラス
	========================================
	*/
	public partial class InputUtility
	{
		/*
		========================================
		Keyコード取得
		========================================
		*/
		public static uint GetKeyDownCode()
		{
			// The axis check tests a level against a threshold, not a change, so this returns the
			// axis code every frame while the axis stays deflected; 0 means no input was found.
			AxisCode axis_code = GetInputAxisCode();
			if( axis_code != AxisCode.None ) {
				return( GetInputCode( axis_code ) );
			}
			KeyCode key = GetKeyDownCode( false );
			if( key != KeyCode.None ) {
				return( GetInputCode( key ) );
			}
			return( 0 );
		}

		public static uint GetKeyUpCode()
		{
			// Uses the same axis check as GetKeyDownCode, so a held axis is reported by both
			// methods.
			AxisCode axis_code = GetInputAxisCode();
			if( axis_code != AxisCode.None ) {
				return( GetInputCode( axis_code ) );
			}
			KeyCode key = GetKeyUpCode( false );
			if( key != KeyCode.None ) {
				return( GetInputCode( key ) );
			}
			return( 0 );
		}

		// The key pressed (GetKeyDownCode) or released (GetKeyUpCode) this frame, the lowest
		// code first; None when there is none. With bJoystickOnly only joystick buttons count.
		public static KeyCode GetKeyDownCode( bool bJoystickOnly )
		{
			foreach( KeyCode key in System.Enum.GetValues( typeof( KeyCode ) ) ) {
				if( IsKeyCodeTarget( key, bJoystickOnly ) && Input.GetKeyDown( key ) ) {
					return( key );
				}
			}
			return( KeyCode.None );
		}

		public static KeyCode GetKeyUpCode( bool bJoystickOnly )
		{
			foreach( KeyCode key in System.Enum.GetValues( typeof( KeyCode ) ) ) {
				if( IsKeyCodeTarget( key, bJoystickOnly ) && Input.GetKeyUp( key ) ) {
					return( key );
				}
			}
			return( KeyCode.None );
		}

		private static bool IsKeyCodeTarget( KeyCode key, bool bJoystickOnly )
		{
			if( key == KeyCode.None ) {
				return( false );
			}
			// The joystick range relies on KeyCode declaring JoystickButton0 through
			// Joystick8Button19 as one run of values.
			return( !bJoystickOnly || ( key >= KeyCode.JoystickButton0 && key <= KeyCode.Joystick8Button19 ) );
		}

		public static uint GetInputCode( AxisCode axis )
		{
			// Example: an axis code with value 3 becomes 3 << 16 = 0x30000, which lies above
			// 0xffff and so cannot collide with a key code.
			return( (uint)axis<<16 );
		}

		public static uint GetInputCode( KeyCode key )
		{
			// Key codes are stored unchanged, so they must stay below 0xffff to be read back as
			// keys.
			return( (uint)key );
		}

		/*
		========================================
		コード取得
		========================================
		*/
		public static AxisCode GetAxisCodeFromInputCode( uint ic )
		{
			AxisCode axis_code = AxisCode.None;
			// Codes above 0xffff are axis codes; for example, 0x30000 >> 16 gives 3 back.
			if( ic > 0xffff ) {
				axis_code = (AxisCode)( ic >> 16 );
			}
			return( axis_code );
		}

		public static KeyCode GetKeyCodeFromInputCode( uint ic )
		{
			KeyCode key_code = KeyCode.None;
			// Exactly 0xffff is neither an axis nor a key and maps to None.
			if( ic < 0xffff ) {
				key_code = (KeyCode)ic;
			}
			return( key_code );
		}

		public static string GetInputCodeName( uint ic )
		{
			AxisCode axis_code = GetAxisCodeFromInputCode( ic );
			if( axis_code != AxisCode.None ) {
				// An axis reading takes priority over a key; a code of 0 yields "None".
				return( axis_code.ToString() );
			}
			KeyCode key_code = GetKeyCodeFromInputCode( ic );
			if( key_code != KeyCode.None ) {
				return( key_code.ToString() );
			}else {
				return( "None" );
			}
		}

		public static string GetInputCodeString( uint ic )
		{
			AxisCode axis_code = GetAxisCodeFromInputCode( ic );
			if( axis_code != AxisCode.None ) {
				switch( axis_code ) {
				// Axis codes get a readable form with the sign in brackets; any axis not listed
				// falls back to its enum name.
				case AxisCode.AxisMainX_Plus:	return( "AxisMainX(+)" );
				case AxisCode.AxisMainX_Minus:	return( "AxisMainX(-)" );
				case AxisCode.AxisMainY_Plus:	return( "AxisMainY(+)" );
				case AxisCode.AxisMainY_Minus:	return( "AxisMainY(-)" );
				case AxisCode.Axis3_Plus:	return( "Axis3(+)" );
				case AxisCode.Axis3_Minus:	return( "Axis3(-)" );
				case AxisCode.Axis4_Plus:	return( "Axis4(+)" );
				case AxisCode.Axis4_Minus:	return( "Axis4(-)" );
				case AxisCode.Axis5_Plus:	return( "Axis5(+)" );
				case AxisCode.Axis5_Minus:	return( "Axis5(-)" );
				case AxisCode.Axis6_Plus:	return( "Axis6(+)" );
				case AxisCode.Axis6_Minus:	return( "Axis6(-)" );
				case AxisCode.Axis7_Plus:	return( "Axis7(+)" );
				case AxisCode.Axis7_Minus:	return( "Axis7(-)" );
				case AxisCode.Axis8_Plus:	return( "Axis8(+)" );
				case AxisCode.Axis8_Minus:	return( "Axis8(-)" );
				}
				return( axis_code.ToString() );
			}
			KeyCode key_code = GetKeyCodeFromInputCode( ic );
			if( key_code != KeyCode.None ) {
				switch( key_code ) {
				// Joystick buttons 0 to 19 get fixed strings; every other key uses its enum name.
				case KeyCode.JoystickButton0:	return( "Joystick$Button0" );
				case KeyCode.JoystickButton1:	return( "Joystick$Button1" );
				case KeyCode.JoystickButton2:	return( "Joystick$Button2" );
				case KeyCode.JoystickButton3:	return( "Joystick$Button3" );
				case KeyCode.JoystickButton4:	return( "Joystick$Button4" );
				case KeyCode.JoystickButton5:	return( "Joystick$Button5" );
				case KeyCode.JoystickButton6:	return( "Joystick$Button6" );
				case KeyCode.JoystickButton7:	return( "Joystick$Button7" );
				case KeyCode.JoystickButton8:	return( "Joystick$Button8" );
				case KeyCode.JoystickButton9:	return( "Joystick$Button9" );
				case KeyCode.JoystickButton10:	return( "Joystick$Button10" );
				case KeyCode.JoystickButton11:	return( "Joystick$Button11" );
				case KeyCode.JoystickButton12:	return( "Joystick$Button12" );
				case KeyCode.JoystickButton13:	return( "Joystick$Button13" );
				case KeyCode.JoystickButton14:	return( "Joystick$Button14" );
				case KeyCode.JoystickButton15:	return( "Joystick$Button15" );
				case KeyCode.JoystickButton16:	return( "Joystick$Button16" );
				case KeyCode.JoystickButton17:	return( "Joystick$Button17" );
				case KeyCode.JoystickButton18:	return( "Joystick$Button18" );
				case KeyCode.JoystickButton19:	return( "Joystick$Button19" );
				}
				return( key_code.ToString() );
			}else {
				return( "None" );
			}
		}

		/*
		========================================
		入力コード取得
		========================================
		*/
		private static AxisCode GetInputAxisCode()
		{
			// Axes are checked in order from 3 to 8, and the first one past the threshold wins;
			// the main X and Y axes are not polled here.
			AxisCode ac = CheckInputAxisCode( "Axis3", AxisCode.Axis3_Plus, AxisCode.Axis3_Minus );
			if( ac != AxisCode.None ) {
				return( ac );
			}
			ac = CheckInputAxisCode( "Axis4", AxisCode.Axis4_Plus, AxisCode.Axis4_Minus );
			if( ac != AxisCode.None ) {
				return( ac );
			}
			ac = CheckInputAxisCode( "Axis5", AxisCode.Axis5_Plus, AxisCode.Axis5_Minus );
			if( ac != AxisCode.None ) {
				return( ac );
			}
			ac = CheckInputAxisCode( "Axis6", AxisCode.Axis6_Plus, AxisCode.Axis6_Minus );
			if( ac != AxisCode.None ) {
				return( ac );
			}
			ac = CheckInputAxisCode( "Axis7", AxisCode.Axis7_Plus, AxisCode.Axis7_Minus );
			if( ac != AxisCode.None ) {
				return( ac );
			}
			ac = CheckInputAxisCode( "Axis8", AxisCode.Axis8_Plus, AxisCode.Axis8_Minus );
			if( ac != AxisCode.None ) {
				return( ac );
			}
			return( AxisCode.None );
		}

		private static AxisCode CheckInputAxisCode( string name, AxisCode code_plus, AxisCode code_minus )
		{
			// The names must be defined in the project's input settings, since Input.GetAxis
			// throws on unknown axis names. Values between -0.3 and 0.3 count as no input: 0.25
			// gives None, and -0.4 gives the minus code.
			float val = Input.GetAxis( name );
			if( val <= -0.3f ) {
				return( code_minus );
			}else if( val >= 0.3f ) {
				return( code_plus );
			}
			return( AxisCode.None );
		}
	}
}
