namespace Telvefen.Lib
{
	//!< lpÌ`ğ\·ìÌ`
	public class CRect
	{
		//!< ¶ã_W
		public float left; 

		//!< ãã_Wx
		public float top;

		//!< ğ_W
		public float right;

		//!< º_W
		public float bottom;
	}
}
