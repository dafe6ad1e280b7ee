/*
 * Declares the integer-backed enumerations that the rest of the game uses for items, stages, map
 * tiles, objects, script commands, sprite lists and menus. Most enums reserve Invalid = -1 for "no
 * value", number their real members from 0 without gaps, and end with Num, which then equals the
 * count of real members. Some enums line up numerically with others: ItemRank packs an
 * ItemRankGroup and an ItemRarity into one value, and the grade-suffixed ObjectSubType members
 * step with ActionGrade. ResourceCategory and DropItemLevel_Stone have no Invalid member, and
 * ObjectSubType's Num is not a member count.
 */
namespace Telvefen
{
	public enum AbnormalStatusType
	{
		Invalid = -1,

		Slow = 0,
		Paralysis = 1,
		Poison = 2,
		Burn = 3,
		Freeze = 4,
		Shock = 5,

		Num
	}

	public enum ActionGrade
	{
		Invalid = -1,

		/// <summary>
		/// Each grade's value is its number minus one (G1 = 0, G4 = 3). The GravityField and
		/// BurstBomb members of ObjectSubType add this value to their G1 base.
		/// </summary>
		G1 = 0,
		G2 = 1,
		G3 = 2,
		G4 = 3,

		Num
	}

	public enum ActionType
	{
		Invalid = -1,

		Square = 0,
		Cross = 1,
		Triangle = 2,
		Circle = 3,

		Num
	}

	public enum AnimState
	{
		Invalid = -1,

		Wait = 0,
		Walk = 1,
		Attack = 2,
		Surprise = 3,
		FinishPause = 4,

		Num
	}

	public enum CameraId
	{
		Invalid = -1,

		Application = 0,
		Device = 1,

		Num
	}

	public enum CharaDir
	{
		Invalid = -1,

		/// <summary>
		/// This order (Down, Left, Right, Up) differs from MapColDir (U, D, L, R), so a direction
		/// cannot be cast from one enum to the other by number; CharaDir.Down is 0 while
		/// MapColDir.D is 1.
		/// </summary>
		Down = 0,
		Left = 1,
		Right = 2,
		Up = 3,

		Num
	}

	public enum ChargeLevel
	{
		Invalid = -1,

		/// <summary>
		/// Each value equals its level number, with None = 0 for no charge, so Num = 4 counts None
		/// as well as the three levels.
		/// </summary>
		None = 0,
		Lv1 = 1,
		Lv2 = 2,
		Lv3 = 3,

		Num
	}

	public enum DifficultyType
	{
		Invalid = -1,

		Normal = 0,
		Hard = 1,

		Num
	}

	public enum DropItemLv
	{
		Invalid = -1,

		Normal = 0,
		TreasureBox1 = 1,
		TreasureBox2 = 2,
		RankB = 3,
		RankA = 4,
		RankS = 5,
		Congratulations = 6,

		Num
	}

	/// <summary>
	/// Resource categories that textures and sprite lists are created and deleted by; elsewhere
	/// the code passes the numbers themselves (0 resident, 1 the map, 3 a how-to-play page).
	/// </summary>
	public enum ResourceCategory
	{
		Sequence = 2,
		Script = 3,
	}

	public enum DropItemLevel_Stone
	{
		/// <summary>
		/// There is no Invalid member here; D1_0 to D2_1 take 0 to 3, so Num is 4.
		/// </summary>
		D1_0 = 0,
		D1_1 = 1,
		D2_0 = 2,
		D2_1 = 3,

		Num
	}

	public enum ElementType
	{
		Invalid = -1,

		None = 0,
		Fire = 1,
		Ice = 2,
		Thunder = 3,
		/// <summary>
		/// The number for poison is 4 here but 2 in AbnormalStatusType, so the two enums cannot be
		/// converted by casting.
		/// </summary>
		Poison = 4,

		Num
	}

	public enum EventVariableId
	{
		Invalid = -1,

		Prologue = 0,
		S1A1_First = 1,
		S2A1_Begin = 2,
		S2A1_First = 3,
		S3A1_Begin = 4,
		S3A1_First = 5,
		S3A7_Boss4a = 6,
		S3A7_ClearNormal = 7,
		S3A8_First = 8,
		S3A8_ClearHard = 9,

		Num
	}

	public enum EventVariableValue
	{
		Invalid = -1,

		None = 0,
		EnableBoot = 1,
		Booted = 2,

		Num
	}

	public enum ExpendItemId
	{
		Invalid = -1,

		Herb = 0,
		Apple = 1,
		Potion = 2,
		Ether = 3,
		Carrot = 4,
		Panacea = 5,
		Elixir = 6,

		Num
	}

	public enum FontType
	{
		Invalid = -1,

		S16 = 0,
		S22 = 1,

		Num
	}

	public enum GameProgress
	{
		Invalid = -1,

		NewGame = 0,
		S1 = 1,
		S2 = 2,
		S3A = 3,
		S3B = 4,
		S3A5 = 5,
		S3A6 = 6,
		S3A7 = 7,
		S3A8 = 8,

		Num
	}

	public enum ItemDropType
	{
		Invalid = -1,

		WeaponOnly = 0,
		StoneOnly = 1,
		PotionOnly = 2,
		TreasureBox = 3,
		Reward = 4,
		All = 5,

		Num
	}

	public enum ItemLevel
	{
		Invalid = -1,

		/// <summary>
		/// None = 0 sits below P1, so each Pn member's value equals n.
		/// </summary>
		None = 0,
		P1 = 1,
		P2 = 2,
		P3 = 3,
		P4 = 4,
		P5 = 5,

		Num,
		/// <summary>
		/// Min and Max are aliases with explicit values, so they do not shift Num, which stays 6
		/// after P5 = 5; Min equals None and Max equals P5.
		/// </summary>
		Min = 0,
		Max = 5
	}

	public enum ItemListId
	{
		Invalid = -1,

		Globe = 0,
		Stone = 1,

		Num
	}

	public enum ItemRank
	{
		Invalid = -1,

		/// <summary>
		/// Each value is group * 3 + rarity, with ItemRankGroup R1..R6 as 0..5 and ItemRarity C,
		/// UC, R as 0..2; for example, R3UC = 2 * 3 + 1 = 7.
		/// </summary>
		R1C = 0,
		R1UC = 1,
		R1R = 2,
		R2C = 3,
		R2UC = 4,
		R2R = 5,
		R3C = 6,
		R3UC = 7,
		R3R = 8,
		R4C = 9,
		R4UC = 10,
		R4R = 11,
		R5C = 12,
		R5UC = 13,
		R5R = 14,
		R6C = 15,
		R6UC = 16,
		R6R = 17,

		/// <summary>
		/// Num = 18 = 6 groups * 3 rarities, one past R6R = 17.
		/// </summary>
		Num
	}

	public enum ItemRankGroup
	{
		Invalid = -1,

		R1 = 0,
		R2 = 1,
		R3 = 2,
		R4 = 3,
		R5 = 4,
		R6 = 5,

		Num
	}

	public enum ItemRarity
	{
		Invalid = -1,

		C = 0,
		UC = 1,
		R = 2,

		Num
	}

	public enum ItemType
	{
		INVALID = -1,

		GLOBE = 0,
		BRACELET = 1,
		STONE = 2,
		EXPEND = 3,
		GRIMOIRE = 4,

		NUM
	}

	public enum MapColDir
	{
		Invalid = -1,

		/// <summary>
		/// Collision-side order U, D, L, R, which is also the letter order used in the MapTileType
		/// collision names.
		/// </summary>
		U = 0,
		D = 1,
		L = 2,
		R = 3,

		Num
	}

	public enum MapLayerGroupType
	{
		Invalid = -1,

		Low1 = 0,
		Low2 = 1,
		High1 = 2,
		High2 = 3,
		/// <summary>
		/// Collision is 4 here and 7 in MapLayerType; the two enums number their layers
		/// differently.
		/// </summary>
		Collision = 4,

		Num
	}

	public enum MapLayerType
	{
		Invalid = -1,

		Layer_1 = 0,
		Layer_2 = 1,
		Layer_3 = 2,
		Layer_4 = 3,
		Layer_5 = 4,
		Layer_6 = 5,
		MapObject = 6,
		Collision = 7,
		EventPoint = 8,

		Num
	}

	public enum MapTileType
	{
		Invalid = -1,

		/// <summary>
		/// Tiles 0 to 14 are the Col_All collision tiles, one for each combination of blocked sides
		/// named by the letters U, D, L and R.
		/// </summary>
		Col_All_UDLR = 0,
		Col_All_U = 1,
		Col_All_D = 2,
		Col_All_L = 3,
		Col_All_R = 4,
		Col_All_UL = 5,
		Col_All_UR = 6,
		Col_All_DL = 7,
		Col_All_DR = 8,
		Col_All_ULR = 9,
		Col_All_DLR = 10,
		Col_All_UDL = 11,
		Col_All_UDR = 12,
		Col_All_UD = 13,
		Col_All_LR = 14,
		/// <summary>
		/// The BLANK entries hold unused tile numbers, so that every later tile keeps its fixed
		/// value.
		/// </summary>
		BLANK_15 = 15,
		/// <summary>
		/// Each Col_Grand tile is the Col_All tile with the same sides plus 16; for example,
		/// Col_Grand_UL = 5 + 16 = 21.
		/// </summary>
		Col_Grand_UDLR = 16,
		Col_Grand_U = 17,
		Col_Grand_D = 18,
		Col_Grand_L = 19,
		Col_Grand_R = 20,
		Col_Grand_UL = 21,
		Col_Grand_UR = 22,
		Col_Grand_DL = 23,
		Col_Grand_DR = 24,
		Col_Grand_ULR = 25,
		Col_Grand_DLR = 26,
		Col_Grand_UDL = 27,
		Col_Grand_UDR = 28,
		Col_Grand_UD = 29,
		Col_Grand_LR = 30,
		BLANK_31 = 31,
		MapObj_Barrel = 32,
		MapObj_Pot = 33,
		MapObj_WoodenBox = 34,
		BLANK_35 = 35,
		MapObj_Sapphire_01 = 36,
		MapObj_Sapphire_02 = 37,
		BLANK_37 = 38,
		BLANK_38 = 39,
		MapObj_Ruby_01 = 40,
		MapObj_Ruby_02 = 41,
		BLANK_42 = 42,
		BLANK_43 = 43,
		MapObj_TreasureBox_S1 = 44,
		MapObj_TreasureBox_S2 = 45,
		MapObj_TreasureBox_S3 = 46,
		MapObj_TreasureBox_EX2 = 47,
		BLANK_48 = 48,
		BLANK_49 = 49,
		MapObj_Lava_01 = 50,
		BLANK_51 = 51,
		Event5 = 52,
		Event6 = 53,
		PlayerStart = 54,
		PlayerEnd = 55,
		Event7 = 56,
		Event8 = 57,
		Enemy1 = 58,
		Enemy2 = 59,
		Event1 = 60,
		Event2 = 61,
		Event3 = 62,
		Event4 = 63,

		/// <summary>
		/// The tile values run without gaps from 0 to 63, so Num is 64.
		/// </summary>
		Num
	}

	public enum ObjectEventId
	{
		Invalid = -1,

		Hide = 0,
		Init = 1,
		Start = 2,
		Goal = 3,
		StageClear = 4,
		GameOver = 5,
		GradeUp = 6,
		EventStart = 7,
		ChangeAnimState = 8,
		ReturnIdle = 9,
		Warp = 10,
		ShowAppear = 11,
		HideAppear = 12,
		RoarLink = 13,
		ForceLink = 14,
		AppearSlimeChild = 15,
		FallGolem = 16,
		AppearDemon = 17,
		DisappearDemon = 18,
		StartDemonAura = 19,
		AppearDemonTeleport = 20,
		CrystalAppear = 21,
		CrystalDisappear = 22,

		Num
	}

	public enum ObjectForce
	{
		Invalid = -1,

		None = 0,
		Player = 1,
		Enemy = 2,

		Num
	}

	public enum ObjectSubType
	{
		Invalid = -1,

		/// <summary>
		/// The values are grouped by thousands and hundreds rather than counted from 0, so they
		/// cannot be used as array indexes.
		/// </summary>
		Player = 1000,
		Boss = 1001,
		Crystal = 1002,
		Fizz = 1100,
		/// <summary>
		/// GravityField_Gn = 2000 + ActionGrade.Gn; for example, G3 gives 2000 + 2 = 2002.
		/// </summary>
		GravityField_G1 = 2000,
		GravityField_G2 = 2001,
		GravityField_G3 = 2002,
		GravityField_G4 = 2003,
		/// <summary>
		/// BurstBomb_Gn = 2004 + ActionGrade.Gn; for example, G3 gives 2004 + 2 = 2006.
		/// </summary>
		BurstBomb_G1 = 2004,
		BurstBomb_G2 = 2005,
		BurstBomb_G3 = 2006,
		BurstBomb_G4 = 2007,
		FreezeMist = 2008,
		ThunderBlade = 2009,
		MapEffect = 3000,
		EventEffect = 3001,

		/// <summary>
		/// Not a subtype: the map check mask that target searches pass, so that only walls, which
		/// shield from shots, hide a target.
		/// </summary>
		Attr_Shield = (int)MapCheckBit.Both,

		/// <summary>
		/// Num implicitly takes the value one past Attr_Shield, so unlike the other enums it is not
		/// a count of members.
		/// </summary>
		Num
	}

	public enum ObjectType
	{
		Invalid = -1,

		Player = 0,
		Npc = 1,
		Enemy = 2,
		Generator = 3,
		MapObject = 4,
		Bullet = 5,
		Item = 6,
		Effect = 7,

		Num
	}

	public enum PanelType
	{
		Invalid = -1,

		CommonPanelA = 0,
		CommonPanelB = 1,
		MessageWindow = 2,
		CommonButtonA = 3,
		CommonButtonB = 4,
		CursorFrame = 5,
		CommonItemPanel = 6,
		CategoryPanel_Weapon = 7,
		CategoryPanel_Stone = 8,
		CategoryPanel_Expend = 9,
		CategoryPanel_Skill = 10,
		ItemGetWindow = 11,
		TitleBgLine = 12,

		Num
	}

	public enum PlayerId
	{
		Invalid = -1,

		P1 = 0,

		Num
	}

	public enum PlayerInputType
	{
		Invalid = -1,

		/// <summary>
		/// One gets 0 implicitly as the member after Invalid = -1, and Repeat, Charge and Hold get
		/// 1, 2 and 3, so Num is 4.
		/// </summary>
		One,
		Repeat,
		Charge,
		Hold,

		Num
	}

	public enum ResultRank
	{
		Invalid = -1,

		RankS = 0,
		RankA = 1,
		RankB = 2,
		RankC = 3,
		RankD = 4,

		Num
	}

	public enum ScriptCommand
	{
		Invalid = -1,

		SetResult = 0,
		WaitTime = 1,
		GamePause = 2,
		SetEventValue = 3,
		Sound_BgmLoad = 4,
		Sound_BgmLoadWait = 5,
		Sound_BgmStop = 6,
		Sound_BgmPlay = 7,
		Sound_BgmWaitStop = 8,
		Sprite_Load = 9,
		Sprite_LoadWait = 10,
		Sprite_Unload = 11,
		Sprite_Init = 12,
		Sprite_Exit = 13,
		Sprite_FadeIn = 14,
		Sprite_FadeOut = 15,
		Sprite_FadeWait = 16,
		ScreenFilter_Wait = 17,
		ScreenFilter_FadeIn = 18,
		ScreenFilter_FadeOut = 19,
		ScreenFilter_WhiteIn = 20,
		ScreenFilter_WhiteOut = 21,
		MessageWindow_Wait = 22,
		MessageWindow_Open = 23,
		MessageWindow_Close = 24,
		MessageWindow_ChangeText = 25,
		Camera_Wait = 26,
		Camera_MovePos = 27,
		Camera_MovePosPlayer = 28,
		Camera_FocusObject = 29,
		Camera_ReleaseFocus = 30,
		Camera_Shake = 31,
		Object_SetPos = 32,
		Object_SetDir = 33,
		Object_MovePos = 34,
		Object_WaitMove = 35,
		Object_AddNpc = 36,
		Object_AddEnemy = 37,
		Object_AddEffect = 38,
		Object_RemoveAll = 39,
		Object_SendEvent = 40,
		Guidance_FadeIn = 41,
		Guidance_FadeOut = 42,

		Num
	}

	public enum ScriptResult
	{
		Invalid = -1,

		End = 0,
		GoMainMenu = 1,
		GoTutorial = 2,
		GoS1A1 = 3,
		GoS3A8 = 4,
		GoHome = 5,
		GoCongratulations = 6,
		UnlockS2 = 7,
		UnlockS3 = 8,
		UnlockS3A4HardMode = 9,
		UnlockS3A5 = 10,
		UnlockS3A7HardMode = 11,

		Num
	}

	public enum SequenceId
	{
		Invalid = -1,

		Boot = 0,
		Signature = 1,
		Title = 2,
		MainMenu = 3,
		MainGame = 4,
		StageSelect = 5,
		Setup = 6,
		Shop = 7,
		Gallery = 8,
		Achievement = 9,
		Config = 10,
		Credit = 11,
		Congratulations = 12,
		Tutorial = 13,
		UnlockAlert = 14,
		HowToPlay = 15,
		EventSelect = 16,

		Num
	}

	public enum ShopLineupItemId
	{
		Invalid = -1,

		Globe_1 = 0,
		Globe_2 = 1,
		Stone_1 = 2,
		Stone_2 = 3,
		Stone_3 = 4,
		Stone_4 = 5,
		Expend = 6,
		Grimoire_1 = 7,
		Grimoire_2 = 8,
		Grimoire_3 = 9,
		Grimoire_4 = 10,

		Num
	}

	public enum SpriteListId
	{
		Invalid = -1,

		/// <summary>
		/// The sprite lists are numbered 0 to 47 without gaps, so Num is 48.
		/// </summary>
		SystemBg = 0,
		Sub_Map_Low_1 = 1,
		Main_ObjectBg = 2,
		Sub_Map_Low_2 = 3,
		Main_Shadow = 4,
		Main_ObjectLow = 5,
		Main_ObjectLowAdd = 6,
		Main_Object = 7,
		Main_ObjectAdd = 8,
		Main_ObjectHigh = 9,
		Main_ObjectHighAdd = 10,
		Sub_Map_High_1 = 11,
		Sub_Map_High_2 = 12,
		Main_ObjectHigh2 = 13,
		Main_ObjectHigh2Add = 14,
		Sub_Map_Collision = 15,
		Main_Title_Low = 16,
		Main_Interface_1 = 17,
		Main_Font24_1 = 18,
		Main_Interface_2 = 19,
		Main_Font24_2 = 20,
		Main_Interface_3 = 21,
		Main_Font24_3 = 22,
		Main_Publisher = 23,
		Main_Title = 24,
		Main_ScriptEngine = 25,
		System_Interface_Low_1 = 26,
		System_Interface_Low_2 = 27,
		System_Interface_Low_3 = 28,
		System_Font24_Low = 29,
		System_Congratulations_1 = 30,
		System_ScreenFilter_Low = 31,
		System_Congratulations_2 = 32,
		System_Interface_High_1 = 33,
		System_Font24_High_1 = 34,
		System_ObjectAdd_High_2 = 35,
		System_Interface_High_2 = 36,
		System_Font24_High_2 = 37,
		System_ScreenFilter_All = 38,
		System_NowLoading = 39,
		System_SystemAlert_Bg = 40,
		System_SystemAlert_Spr_1 = 41,
		System_SystemAlert_Font24 = 42,
		System_SystemAlert_Spr_2 = 43,
		System_SystemPause = 44,
		Etc_MapBuilder = 45,
		Etc_MainRender = 46,
		System_Font16 = 47,

		Num
	}

	public enum SpriteSetId
	{
		Invalid = -1,

		Prologue = 0,
		Tutorial = 1,

		Num
	}

	public enum StageId
	{
		Invalid = -1,

		S1A1 = 0,
		S1A2 = 1,
		S1A3 = 2,
		S1A4 = 3,
		S2A1 = 4,
		S2A2 = 5,
		S2A3 = 6,
		S2A4 = 7,
		S3A1 = 8,
		S3A2 = 9,
		S3A3 = 10,
		S3A4 = 11,
		S3A5 = 12,
		S3A6 = 13,
		S3A7 = 14,
		S3A8 = 15,

		Num
	}

	public enum UnlockId
	{
		Invalid = -1,

		GalleryMode = 0,
		Gallery_Splash = 1,
		Gallery_Cng = 2,
		Gallery_Ex = 3,

		Num
	}
}
