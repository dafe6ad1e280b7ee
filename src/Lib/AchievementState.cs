/*
 * Lock, Unlock and ReceivedReward implicitly take 0, 1 and 2 after Invalid = -1, so Num is 3.
 */
namespace Telvefen.Lib
{
	public enum AchievementState
	{
		Invalid = -1,

		Lock,
		Unlock,
		ReceivedReward,
		
		Num
	}
}
