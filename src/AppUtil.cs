/*
 * Maps a string to the SequenceId whose enum name matches it exactly, else SequenceId.Invalid.
 */
namespace Telvefen
{
	public class AppUtil
	{
		public static SequenceId GetSequenceIdFromString( string str )
		{
			for ( int i = 0; i < (int)SequenceId.Num; ++i )
			{
				SequenceId seq_id = (SequenceId)i;
				if ( str == seq_id.ToString() ) 
				{ 
					return seq_id; 
				}
			}
			return SequenceId.Invalid;
		}
	}
}
