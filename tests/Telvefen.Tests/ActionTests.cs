using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Telvefen;
using Xunit;

namespace Telvefen.Tests
{
	/// <summary>
	/// What the player does in a stage, failing a stage and the pause menu,
	/// each a run of the host program from the menu with an input script, from a fresh data folder.
	/// Maps (src/Resources): the player starts facing down with the generator
	/// two chips below; on S2A4P1 and P2 a chest is two chips above the start and a pot and 17
	/// barrels fill the start's row and the row below, from the chip right of it to the wall.
	/// Each map's Action begins at a fixed frame (418 on the first map); the generator dies to
	/// three hits before it makes its first enemy.
	/// </summary>
	public class ActionTests
	{
		private const int A = 418;

		private static object Player(GameRun run)
		{
			return run.Call(run.Instance("Telvefen.CObjectMan"), "GetPlayer");
		}

		private static float PlayerX(GameRun run)
		{
			return (float)GameRun.Field(run.Call(Player(run), "GetPos"), "x");
		}

		private static object Status(GameRun run)
		{
			return run.Call(run.Instance("Telvefen.CPlayData"), "GetPlayerStatusData");
		}

		private static int Mp(GameRun run)
		{
			return (int)(float)GameRun.Field(Status(run), "m_Mp");
		}

		// The ids of the live objects of a type (SubID for effects: their EffectId).
		private static List<string> Objects(GameRun run, ObjectType type)
		{
			object om = run.Instance("Telvefen.CObjectMan");
			var ids = new List<string>();
			int n = (int)run.Call(om, "GetObjectNum", type);
			for (int i = 0; i < n; i++)
			{
				object o = run.Call(om, "GetObjectFromIndex", type, i);
				if (o != null && !(bool)run.Call(o, "IsEnd"))
				{
					ids.Add(type == ObjectType.Effect ? ((EffectId)(int)run.Call(o, "GetSubID")).ToString() : run.Call(o, "GetObjectId").ToString());
				}
			}
			return ids;
		}

		private static string Sequence(GameRun run)
		{
			return run.Call(run.Instance("Telvefen.CSequenceMan"), "GgetSequenceId").ToString();
		}

		private static object SpriteData(GameRun run, SpriteDataId id)
		{
			return run.Static("Telvefen.CDBParam", "GetSpriteData", id);
		}

		// The record of the sprite the guidance shows in its slot.
		private static object Guidance(GameRun run, string slot)
		{
			object gui = run.Instance("Telvefen.CGuidance");
			Type ids = run.Type("Telvefen.CGuidance+SprId");
			object spr = ((Array)GameRun.Field(gui, "m_Spr")).GetValue((int)Enum.Parse(ids, slot));
			return run.Call(spr, "GetDBSpriteData");
		}

		[Fact]
		public void Dash_StartsAfterOneSecondOfMovement()
		{
			// Walking left from x 304: one unit a frame; after 60 frames the dash adds half.
			string[] input = Keys.Menu(1).Concat("430 hold LeftArrow 100");
			GameRun walking = GameRun.Start(485, null, input);
			Assert.False((bool)GameRun.Field(Player(walking), "m_bDash"));
			Assert.InRange(PlayerX(walking), 304f - 56f, 304f - 54f);

			GameRun dashing = GameRun.Start(525, null, input);
			Assert.DoesNotContain("exception", dashing.Output);
			Assert.True((bool)GameRun.Field(Player(dashing), "m_bDash"));
			Assert.InRange(PlayerX(dashing), 304f - 60f - 1.5f * 36f, 304f - 60f - 1.5f * 34f);
			Assert.Contains("DashSmoke_01", Objects(dashing, ObjectType.Effect));
		}

		// S2A4P1 and P2: four shots kill the generator; the player walks down past it, left and
		// right there and back up, over its drops (a drop slides up to 87 units); on P2 also
		// 40 up from the start, 50 right, 125 left and back down, over the bonus mana dropped
		// there.
		// It breaks the start's row and the row below (nine each) shooting right, and walks right
		// along them picking up what they drop. With full, it then walks back, shoots the chest
		// above the start, steps up to its item and walks on to the portal.
		private static IEnumerable<string> Breakables(int a, bool full, bool square = false)
		{
			foreach (string s in Keys.Shots(a + 12, 4)) yield return s;
			yield return (a + 130) + " hold DownArrow 80";
			yield return (a + 215) + " hold LeftArrow 50";
			yield return (a + 270) + " hold RightArrow 100";
			yield return (a + 375) + " hold LeftArrow 70";
			yield return (a + 450) + " hold UpArrow 80";
			a += 200;
			if (square)
			{
				yield return (a + 350) + " hold UpArrow 40";
				yield return (a + 395) + " hold RightArrow 50";
				yield return (a + 450) + " hold LeftArrow 100";
				yield return (a + 555) + " hold RightArrow 70";
				yield return (a + 630) + " hold DownArrow 40";
				a += 330;
			}
			yield return (a + 350) + " key RightArrow";
			foreach (string s in Keys.Shots(a + 370, 9)) yield return s;
			yield return (a + 640) + " hold DownArrow 32";
			yield return (a + 680) + " key RightArrow";
			foreach (string s in Keys.Shots(a + 700, 9)) yield return s;
			yield return (a + 970) + " hold RightArrow 240";
			if (full)
			{
				yield return (a + 1220) + " hold LeftArrow 216";
				yield return (a + 1450) + " key UpArrow";
				yield return (a + 1470) + " key Z";
				yield return (a + 1510) + " hold UpArrow 40";
				yield return (a + 1560) + " hold LeftArrow 96";
			}
		}

		[Fact]
		public void Pickups_CoinMoneyManaGradeAndItemWindow_FromBreakablesAndTheGenerator()
		{
			// S2A4P1: the generator drops a 1G coin and a mana piece; the pot and barrels break
			// to one hit and drop a small mana each (100, times the globe's mana rate), which
			// raises the grade; the chest drops an item of the map's drop table, which goes into
			// the inventory while the item-get window shows its name.
			var input = Keys.Menu(2);
			input.AddRange(Breakables(A, true));
			GameRun run = GameRun.Start(A + 200 + 1600, null, input.ToArray());

			Assert.DoesNotContain("exception", run.Output);
			object pd = run.Instance("Telvefen.CPlayData");
			Assert.Equal(1, (int)run.Call(pd, "GetMoney"));
			Assert.Empty(Objects(run, ObjectType.MapObject));
			Assert.Empty(Objects(run, ObjectType.Item));
			object psd = Status(run);
			Assert.Equal("G2", run.Call(psd, "GetGrade").ToString());
			Assert.Equal(250, (int)GameRun.Field(psd, "m_MpMax"));

			// The chest's item (a globe or a stone) is held (the loadout's are equipped, not held;
			// the generator drops one more item once in 25).
			var held = new List<string>();
			foreach (ItemType type in new[] { ItemType.GLOBE, ItemType.STONE })
			{
				object list = run.Call(pd, "GetItemList", type);
				for (int i = 0; i < (int)run.Call(list, "GetItemKindNumMax"); i++)
				{
					object item = run.Call(list, "GetItemDataFromIndex", i);
					if (item != null && (bool)run.Call(item, "IsValid"))
					{
						held.Add((string)run.Call(item, "GetItemName"));
					}
				}
			}
			object windows = run.Instance("Telvefen.CItemGetWindowMan");
			Assert.False((bool)run.Call(windows, "IsEnd"));
			object top = ((Array)GameRun.Field(windows, "m_List_Render")).GetValue(0);
			Assert.Contains((string)run.Call(GameRun.Field(top, "m_Font"), "GetText"), held);
		}

		[Fact]
		public void Spells_FourInputStyles_CastAtGradeG4()
		{
			// The stage-2 loadout: Z IceNeedle (One), X DiamondDust (Charge), C Explode (Repeat),
			// V GravityField (Hold). The breakables of P1 and P2 and the bonus of P1 take the grade
			// from G1 to G4. Then, facing left: C held 45 frames fires twice, V held 90 frames casts
			// on each refill of its gauge (twice), Z once, X held 40 frames fires at charge level 1.
			// Ten MP a cast, from the full MP of G4.
			const int A2 = 2653;
			var input = Keys.Menu(2);
			input.AddRange(Breakables(A, true));
			input.AddRange(Breakables(A2, false, true));
			const int C = A2 + 530 + 1230;
			input.AddRange(new[] { C + " key LeftArrow", (C + 30) + " hold C 45", (C + 76) + " hold V 90", (C + 168) + " key Z", (C + 180) + " hold X 40" });
			GameRun run = GameRun.Start(C + 225, null, input.ToArray());

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("S2A4P2", run.Call(run.Instance("Telvefen.CPlayData"), "GetMapId").ToString());
			object psd = Status(run);
			Assert.Equal("G4", run.Call(psd, "GetGrade").ToString());
			Assert.Equal((int)GameRun.Field(psd, "m_MpMax") - 6 * 10, Mp(run));
			List<string> bullets = Objects(run, ObjectType.Bullet);
			Assert.Contains("BULLET_ICE_NEEDLE_2", bullets);
			Assert.Contains("BULLET_DIAMOND_DUST_2_C1", bullets);
			Assert.Equal("Idle", GameRun.Field(Player(run), "m_ActionState").ToString());
		}

		// The sprite records of the digits the number popups show now.
		private static List<object> Numbers(GameRun run)
		{
			object active = GameRun.Field(run.Instance("Telvefen.CNumberObjectMan"), "m_List_Active");
			var shown = new List<object>();
			object end = run.Call(active, "End");
			for (object n = run.Call(active, "Begin"); n != end; n = GameRun.Field(n, "m_Next"))
			{
				shown.Add(run.Call(run.Call(GameRun.Field(n, "m_Spr"), "GetSprite"), "GetDBSpriteData"));
			}
			return shown;
		}

		[Fact]
		public void Consumable_S_UsesTheEquippedItem()
		{
			// S1A4: three G1 casts take MP to 170; S uses one of the five herbs (three of a new
			// game, two of the loadout; HP and MP 50): MP back to full at once (regeneration waits
			// for the gauges), a blue 50, the herb's effect, and the guidance counts four left.
			GameRun run = GameRun.Start(505, null, Keys.Menu(1).Concat("430 key Z", "460 key Z", "490 key Z", "500 key S"));

			Assert.DoesNotContain("exception", run.Output);
			object pd = run.Instance("Telvefen.CPlayData");
			Assert.Equal(4, (int)run.Call(pd, "GetExpendItemHaveNum", ExpendItemId.Herb));
			Assert.Equal(200, Mp(run));
			Assert.Contains(SpriteData(run, SpriteDataId.Value_L_Blue_0 + 5), Numbers(run));
			Assert.Contains(SpriteData(run, SpriteDataId.Value_L_Blue_0), Numbers(run));
			Assert.Contains("RecoveryHp_S", Objects(run, ObjectType.Effect));
			Assert.Same(SpriteData(run, SpriteDataId.Value_S_White_0 + 4), Guidance(run, "Btn_ExpendItem_Value"));
		}

		[Fact]
		public void LockOn_A_TurnsItOffAndOn()
		{
			// S1A4: the player starts locked on the generator straight ahead (StageTests); A drops
			// the target and turns lock-on off, as the guidance shows; A again takes it back.
			GameRun off = GameRun.Start(440, null, Keys.Menu(1).Concat("430 key A"));
			Assert.DoesNotContain("exception", off.Output);
			Assert.False((bool)GameRun.Field(off.Instance("Telvefen.CPlayData"), "m_bEnableAutoLockOn"));
			Assert.Null(GameRun.Field(Player(off), "m_Target"));
			Assert.Same(SpriteData(off, SpriteDataId.Btn_AutoLockOn_Text_Off), Guidance(off, "Btn_AutoLockOn_Text"));

			GameRun on = GameRun.Start(470, null, Keys.Menu(1).Concat("430 key A", "460 key A"));
			Assert.True((bool)GameRun.Field(on.Instance("Telvefen.CPlayData"), "m_bEnableAutoLockOn"));
			Assert.Equal("ENEMY_GENERATOR_S1A4", on.Call(GameRun.Field(Player(on), "m_Target"), "GetObjectId").ToString());
			Assert.Same(SpriteData(on, SpriteDataId.Btn_AutoLockOn_Text_On), Guidance(on, "Btn_AutoLockOn_Text"));
		}

		[Fact]
		public void Layout_Q_MovesTheSpellButtons()
		{
			// S1A4: a click at (864, 444) of the 960x540 screen (mouse y counts from the bottom)
			// is the G1 button of the touch layout (a circle of 74 there), but falls on the G2 and
			// G4 buttons of the pad layout, refused at G1. Q switches to touch: the click casts;
			// Q again switches back to pad: the same click casts nothing.
			GameRun run = GameRun.Start(510, null, Keys.Menu(1).Concat("430 key Q", "460 click 864 96", "480 key Q", "500 click 864 96"));

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("Pad", run.Call(run.Instance("Telvefen.CConfigData"), "GetOperateType").ToString());
			Assert.Equal(190, Mp(run));
			Assert.Equal(new[] { "BULLET_MAGIC_RAY_1" }, Objects(run, ObjectType.Bullet).ToArray());
		}

		[Fact]
		public void Hit_ShowsDamageNumberAndEffect_WithTheGuidance()
		{
			// S1A4: one G1 hit on the generator (the damage varies): that number in white and
			// the hit effect; the guidance shows the time left of the stage's
			// 60 s in whole seconds (01:00) and the money (0).
			GameRun run = GameRun.Start(460, null, Keys.Menu(1).Concat("430 key Z"));

			Assert.DoesNotContain("exception", run.Output);
			object generator = run.Call(run.Instance("Telvefen.CObjectMan"), "GetObjectFromIndex", ObjectType.Generator, 0);
			int damage = 6 - (int)(float)GameRun.Field(run.Call(generator, "GetBaseStatusData"), "m_Hp");
			Assert.InRange(damage, 1, 5);
			Assert.Equal(new[] { SpriteData(run, SpriteDataId.Value_L_White_0 + damage) }, Numbers(run).ToArray());
			Assert.Contains("DamageNone_Burst", Objects(run, ObjectType.Effect));
			Assert.Equal(1f, (float)run.Call(run.Instance("Telvefen.CGuidance"), "GetAlpha"));
			string[] slots = { "LimitTime_1_1", "LimitTime_1_2", "LimitTime_2_1", "LimitTime_2_2" };
			int[] digits = { 0, 1, 0, 0 };
			for (int i = 0; i < 4; i++)
			{
				Assert.Same(SpriteData(run, SpriteDataId.LimitTime_0 + digits[i]), Guidance(run, slots[i]));
			}
			object money = ((Array)GameRun.Field(run.Instance("Telvefen.CGuidance"), "m_Font")).GetValue(0);
			Assert.Equal("0＄", run.Call(money, "GetText"));
		}

		[Fact]
		public void Fail_HpZero_RecordsRankC_AndOpensTheMenu()
		{
			// S3A6P1: the generator lives and makes a slime that hunts the player and hits for
			// about 100; at 0 HP the failed result shows for 9 s, rank C goes into the record file
			// and the menu opens (which restores the player's HP). The slime's path is random: it
			// has killed within 3100 frames in every trial, the run leaves more than twice that;
			// the stage's 960 s are far from run out.
			GameRun run = GameRun.Start(7200, null, Keys.Menu(3).ToArray());

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("EventSelect", Sequence(run));
			Assert.True((float)run.Call(run.Instance("Telvefen.CPlayData"), "GetRestTime") > 0f);

			GameRun next = GameRun.Start(240, run.DataDir);
			Assert.Equal("RankC", next.Call(next.Instance("Telvefen.CPlayData"), "GetResultRank", StageId.S3A6, DifficultyType.Normal).ToString());
		}

		[Fact]
		public void Fail_TimeLimit_ReturnSkipsTheResultAfterTwoSeconds()
		{
			// S1A4 (20 s a map, 60 s in all): the generator is shot, the player waits. Play time
			// runs out at frame 4018; the failed result is up at 4333, its jingle played once.
			// Return 1.1 s later does nothing; Return after 2 s ends it and the menu opens.
			string[] shots = { "430 key Z", "460 key Z", "490 key Z", "520 key Z" };
			GameRun early = GameRun.Start(4450, null, Keys.Menu(1).Concat(shots).Concat("4400 key Return"));
			Assert.DoesNotContain("exception", early.Output);
			Assert.Equal("MainGame", Sequence(early));
			Assert.False((bool)early.Call(early.Instance("Telvefen.CDispResult"), "IsEnd"));
			Assert.Equal(0f, (float)early.Call(early.Instance("Telvefen.CPlayData"), "GetRestTime"));
			Assert.Equal(200f, (float)GameRun.Field(Status(early), "m_Hp"));
			Assert.False((bool)early.Call(early.Static("Telvefen.Lib.CSoundMan", "GetInstance"), "IsPlayingBgmAll"));

			GameRun skipped = GameRun.Start(4560, null, Keys.Menu(1).Concat(shots).Concat("4400 key Return", "4460 key Return"));
			Assert.Equal("EventSelect", Sequence(skipped));
			Assert.Equal("RankC", skipped.Call(skipped.Instance("Telvefen.CPlayData"), "GetResultRank", StageId.S1A4, DifficultyType.Normal).ToString());
		}

		[Fact]
		public void Pause_WOrEscapeOpens_ResumeGoesBack_AbortSavesAndOpensTheMenu()
		{
			// S1A4: W opens the pause menu; LeftArrow held meanwhile moves nothing; W closes it;
			// Escape opens it again and Return (the cursor starts on Resume) closes it. Play time
			// counts only while the menu is closed: 74 of the 231 frames.
			GameRun resumed = GameRun.Start(650, null, Keys.Menu(1).Concat("450 key W", "460 hold LeftArrow 60", "540 key W", "580 key Escape", "620 key Return"));
			Assert.DoesNotContain("exception", resumed.Output);
			object menu = GameRun.Field(FindTask(resumed), "m_PauseMenu");
			Assert.True((bool)resumed.Call(menu, "IsEnd"));
			Assert.Equal("Return", resumed.Call(menu, "GetResult").ToString());
			Assert.Equal(304f, PlayerX(resumed));
			Assert.InRange((float)resumed.Call(resumed.Instance("Telvefen.CPlayData"), "GetPlayTime_Phase"), 73 / 60f, 75 / 60f);

			// Down, Return: Abort fades out, saves the record file (on a worker thread, which the
			// test waits for) and opens the menu. The stage's textures are freed: as many are in
			// use as in the menu of a fresh start.
			GameRun aborted = GameRun.Start(600, null, Keys.Menu(1).Concat("450 key W", "480 key DownArrow", "500 key Return"));
			Assert.Equal("EventSelect", Sequence(aborted));
			aborted.Call(aborted.Instance("Telvefen.CSaveData"), "Wait");
			Assert.True(new FileInfo(Path.Combine(aborted.DataDir, "FileDemo.svb")).Length > 0);
			Assert.Equal(UsedTextures(GameRun.Start(240)), UsedTextures(aborted));
		}

		private static int UsedTextures(GameRun run)
		{
			int used = 0;
			foreach (object texture in (Array)GameRun.Field(run.Static("Telvefen.Lib.CTextureMan", "GetInstance"), "m_TexList"))
			{
				used += (bool)run.Call(texture, "IsUsed") ? 1 : 0;
			}
			return used;
		}

		private static object FindTask(GameRun run)
		{
			return GameRun.Field(run.Instance("Telvefen.CSequenceMan"), "m_Task");
		}
	}

	internal static class Lines
	{
		public static string[] Concat(this List<string> head, params string[] tail)
		{
			var all = new List<string>(head);
			all.AddRange(tail);
			return all.ToArray();
		}

		public static string[] Concat(this string[] head, params string[] tail)
		{
			return Concat(new List<string>(head), tail);
		}
	}
}
