/*
 * Keeps a summary of each of three save slots, plus the index of the slot in use, in a single
 * instance made by CreateInstance and read through GetInstance. OnInit must run before any slot is
 * read or written, since the array starts with null entries. After that, the active slot can be
 * refreshed from the current play data, or any slot can be set from given values.
 */
namespace Telvefen
{
public class CGameData
{
	public class CSaveDataInfo
	{
		public GameProgress	m_GameProgress;
		public int			m_ItemNum_Globe;
		public int			m_ItemNum_Stone;
		public int			m_Money;
		public uint			m_TotalPlayTime;
	}

	private static CGameData	s_Instance;
	private int m_SaveDataIndex = -1;
	private CSaveDataInfo[] m_SaveDataInfo = new CSaveDataInfo[3];

	public void OnInit()
	{
		for( int i = 0; i < m_SaveDataInfo.Length; i++ ) {
			m_SaveDataInfo[i] = new CSaveDataInfo();
		}
	}

	public void OnExit()
	{
	}

	public void SetSaveDataIndex( int idx )
	{
		m_SaveDataIndex = idx;
	}

	public int GetSaveDataIndex()
	{
		return m_SaveDataIndex;
	}

	public void SetSaveDataInfoFromPlayData()
	{
		// With no slot chosen (-1), nothing is copied.
		if( m_SaveDataIndex == -1) {
			return;
		}
		CSaveDataInfo sd = m_SaveDataInfo[m_SaveDataIndex];
		CPlayData pd = CPlayData.GetInstance();
		sd.m_GameProgress = pd.GetGameProgress();
		sd.m_ItemNum_Globe = pd.GetItemKindNum( ItemType.GLOBE );
		sd.m_ItemNum_Stone = pd.GetItemKindNum( ItemType.STONE );
		sd.m_Money = pd.GetMoney();
		sd.m_TotalPlayTime = (uint)pd.GetPlayTime_Total();
	}

	public void SetSaveDataInfo( int idx, GameProgress prog, int itemNumGlobe, int itemNumStone, int money, uint totalPlayTime )
	{
		// idx must be 0 to 2; any other value throws IndexOutOfRangeException.
		CSaveDataInfo sd = m_SaveDataInfo[idx];
		sd.m_GameProgress = prog;
		sd.m_ItemNum_Globe = itemNumGlobe;
		sd.m_ItemNum_Stone = itemNumStone;
		sd.m_Money = money;
		sd.m_TotalPlayTime = totalPlayTime;
	}

	public CSaveDataInfo GetSaveDataInfo( int idx )
	{
		return m_SaveDataInfo[idx];
	}

	public static void CreateInstance()
	{
		// Replaces any existing instance and drops its slot data.
		s_Instance = new CGameData();
	}

	public static bool IsCreatedInstance()
	{
		return (s_Instance != null);
	}

	public static CGameData GetInstance()
	{
		return s_Instance;
	}
}
}
