/*
 * Shared input constants: the touch ID that means no touch, and the bit flags that combine into a
 * button's input state.
 */
namespace Telvefen.Lib
{
	public class InputDef
	{
		public const int INVALID_TOUCH_ID = -1;

		//--------------------------------------.
			public const int INPUT_STATE_NONE		= 0;
			public const int INPUT_STATE_TRIGGER	= 1;
			public const int INPUT_STATE_ON			= 2;
			public const int INPUT_STATE_ONREPEAT	= 4;
			public const int INPUT_STATE_CONTINUOUS	= 8;
			public const int INPUT_STATE_RELEASE	= 16;

		//--------------------------------------.
			public const float STICK_VALID_RANGE = 0.3f;
	}
}
