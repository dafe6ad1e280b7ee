using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Telvefen;
using Xunit;

namespace Telvefen.Tests
{
	/// <summary>
	/// The three stages of the menu, played through the host program from a fresh data folder:
	/// playing, clearing with the record saved and the boss event scripts.
	/// Maps (src/Resources): the generator is two chips below the start, in
	/// the line of fire, and dies in three hits before it spawns anything; the portal is three
	/// chips left of the start (on warp maps, right of the warp exit; on boss maps, next to the
	/// start). Loading and appearing take a fixed time, so each map's Action state begins at a
	/// fixed frame; the boss fight alone varies (the game's random numbers are not seeded).
	/// </summary>
	public class StageTests
	{
		// Per map: shots down at the generator and the walk to the portal.
		// a = the frame the map's Action begins.
		private static IEnumerable<string> Plain(int a)
		{
			foreach (string s in Keys.Shots(a + 12, 4)) yield return s;
			yield return (a + 132) + " hold LeftArrow 80";
		}

		// Shots, then right onto the warp point, and from its exit right to the portal.
		private static IEnumerable<string> Warp(int a)
		{
			foreach (string s in Keys.Shots(a + 12, 4)) yield return s;
			yield return (a + 132) + " hold RightArrow 84";
			yield return (a + 326) + " hold RightArrow 80";
		}

		// W skips the boss script; then shots at the generator and the boss behind it.
		private static IEnumerable<string> Boss(int a)
		{
			yield return (a - 43) + " key W";
			foreach (string s in Keys.Shots(a + 12, 10)) yield return s;
		}

		private static string[] Script(List<string> menu, params IEnumerable<string>[] maps)
		{
			var lines = new List<string>(menu);
			foreach (IEnumerable<string> m in maps)
			{
				lines.AddRange(m);
			}
			return lines.ToArray();
		}

		private static readonly string[] Stage1 = Script(Keys.Menu(1), Plain(418), Plain(1012), Boss(1707));
		private static readonly string[] Stage2 = Script(Keys.Menu(2), Plain(418), Plain(1012), Boss(1707));
		private static readonly string[] Stage3 = Script(Keys.Menu(3), Warp(418), Plain(1205), Warp(1799), Boss(2686));

		private static float X(object vector3)
		{
			return (float)GameRun.Field(vector3, "x");
		}

		// The ids of the bullets in flight.
		private static List<string> Bullets(GameRun run)
		{
			object om = run.Instance("Telvefen.CObjectMan");
			var ids = new List<string>();
			int n = (int)run.Call(om, "GetObjectNum", ObjectType.Bullet);
			for (int i = 0; i < n; i++)
			{
				object b = run.Call(om, "GetObjectFromIndex", ObjectType.Bullet, i);
				if (b != null)
				{
					ids.Add(run.Call(b, "GetObjectId").ToString());
				}
			}
			return ids;
		}

		// Whether the inventory holds the item: globes and stones in their lists, consumables
		// above the count the menu's loadout starts with (2 herbs, 5 of each other one).
		private static bool Holds(GameRun run, object item)
		{
			object pd = run.Instance("Telvefen.CPlayData");
			object id = run.Call(item, "GetItemId");
			object type = GameRun.Field(run.Call(item, "GetDB"), "m_ItemType");
			if (type.ToString() == "EXPEND")
			{
				return (int)run.Call(pd, "GetItemHaveNum", id) > (id.ToString() == "Expend_Herb" ? 2 : 5);
			}
			object list = run.Call(pd, "GetItemList", type);
			for (int i = 0; i < (int)run.Call(list, "GetItemKindNumMax"); i++)
			{
				object held = run.Call(list, "GetItemDataFromIndex", i);
				if (held != null && run.Call(held, "GetItemId").Equals(id))
				{
					return true;
				}
			}
			return false;
		}

		[Fact]
		public void StagePlay_MovesCastsByGradeAndDefeatsEnemies()
		{
			// S3A6: Z (G1) kills the generators of P1-P3; the player walks and warps to the
			// portals. The three phase bonuses (rank S: two large mana each) raise the grade to
			// G2 on P4, where the player walks left and casts X (G2) and Z (G1); C and V (G3,
			// G4) are refused at grade G2.
			var input = new List<string>(Script(Keys.Menu(3), Warp(418), Plain(1205), Warp(1799)));
			input.AddRange(new[] { "2643 key W", "2755 hold LeftArrow 10", "2770 key X", "2785 key Z", "2790 key C", "2795 key V" });
			GameRun run = GameRun.Start(2800, null, input.ToArray());

			Assert.DoesNotContain("exception", run.Output);
			object pd = run.Instance("Telvefen.CPlayData");
			Assert.Equal("S3A6P4", run.Call(pd, "GetMapId").ToString());
			Assert.True((int)run.Call(pd, "GetTotalEnemyDestroyCount") >= 3);
			object psd = run.Call(pd, "GetPlayerStatusData");
			Assert.Equal("G2", run.Call(psd, "GetGrade").ToString());
			object player = run.Call(run.Instance("Telvefen.CObjectMan"), "GetPlayer");
			Assert.InRange(X(run.Call(player, "GetPos")), 284f, 300f);

			List<string> bullets = Bullets(run);
			bullets.Sort();
			Assert.Equal(new[] { "BULLET_FIRE_BALL_2", "BULLET_THUNDER_BLADE_2_CN" }, bullets.ToArray());
			// 10 MP per cast, from the maximum of G2 (recovery waits while a gauge reloads).
			Assert.Equal(230, (int)(float)GameRun.Field(psd, "m_Mp"));

			// S1A4P3: the boss dies to the shots (by frame 1875) and fades for 2.5 s, swaying on
			// y by up to 5 times its base scale a side (its x power is 0), not on z.
			GameRun dying = GameRun.Start(1950, null, Stage1);
			object boss = dying.Call(dying.Instance("Telvefen.CObjectMan"), "GetObjectFromIndex", ObjectType.Enemy, 0);
			Assert.Equal("Die", GameRun.Field(boss, "m_State").ToString());
			object shake = GameRun.Field(boss, "m_PosOffsetShake");
			Assert.NotEqual(0.5f, (float)GameRun.Field(shake, "y"));
			Assert.Equal(0f, (float)GameRun.Field(shake, "z"));
		}

		[Fact]
		public void LockOn_TakesTheGeneratorStraightAhead()
		{
			// On S1A4P1 the player faces down at the start and the generator is two chips below:
			// exactly ahead, inside the lock-on cone (CObject_Player.UpdateTargetLock). The angle
			// between two parallel vectors is 0, not "no angle" (Lib/Math.cs GetVectorAngleRad).
			GameRun run = GameRun.Start(425, null, Keys.Menu(1).ToArray());

			object player = run.Call(run.Instance("Telvefen.CObjectMan"), "GetPlayer");
			object target = GameRun.Field(player, "m_Target");
			Assert.NotNull(target);
			Assert.Equal("ENEMY_GENERATOR_S1A4", run.Call(target, "GetObjectId").ToString());
		}

		[Theory]
		[InlineData(1, "S1A4", 4000)]
		[InlineData(2, "S2A4", 4000)]
		[InlineData(3, "S3A6", 5000)]
		public void StageClear_SavesTheRecord_WhichTheMenuShows(int stage, string stageId, int frames)
		{
			string[] input = stage == 1 ? Stage1 : stage == 2 ? Stage2 : Stage3;
			GameRun first = GameRun.Start(frames, null, input);

			Assert.DoesNotContain("exception", first.Output);
			Assert.Equal("EventSelect", first.Call(first.Instance("Telvefen.CSequenceMan"), "GgetSequenceId").ToString());
			StageId id = (StageId)Enum.Parse(typeof(StageId), stageId);
			object pd = first.Instance("Telvefen.CPlayData");
			ushort time = (ushort)first.Call(pd, "GetRecordTime", id, DifficultyType.Normal);
			string rank = first.Call(pd, "GetResultRank", id, DifficultyType.Normal).ToString();
			Assert.InRange(time, (ushort)1, (ushort)60);
			Assert.Contains(rank, new[] { "RankS", "RankA", "RankB" });
			// The stage result showed that time and rank, and its reward went into the inventory.
			object result = first.Instance("Telvefen.CDispResult");
			int[] digits = { time / 600, time / 60 % 10, time % 60 / 10, time % 10 };
			for (int i = 0; i < 4; i++)
			{
				Assert.Same(SpriteData(first, (int)SpriteDataId.LimitTime_0 + digits[i]), Shown(first, result, "Spr_ClearTime_Value" + (i + 1)));
			}
			Assert.Same(SpriteData(first, (int)SpriteDataId.Result_Rank_S + (int)Enum.Parse(typeof(ResultRank), rank)), Shown(first, result, "Spr_Rank_Rank"));
			Assert.True((bool)GameRun.Field(result, "m_bAddItem"));
			Assert.True(Holds(first, GameRun.Field(result, "m_RewardItemData")));
			Assert.Equal(MenuTime(time), MenuText(first, stage));
			byte[] file = File.ReadAllBytes(Path.Combine(first.DataDir, "FileDemo.svb"));
			Assert.DoesNotContain("StageData", Encoding.UTF8.GetString(file));

			// A later start reads the record back from the file, and its menu shows it.
			GameRun second = GameRun.Start(240, first.DataDir);
			pd = second.Instance("Telvefen.CPlayData");
			Assert.Equal(time, second.Call(pd, "GetRecordTime", id, DifficultyType.Normal));
			Assert.Equal(rank, second.Call(pd, "GetResultRank", id, DifficultyType.Normal).ToString());
			Assert.Equal(MenuTime(time), MenuText(second, stage));
		}

		private static string MenuTime(int t)
		{
			return string.Format("{0,2}:{1:D2}", t / 60, t % 60);
		}

		// The i-th element of a screen's private m_DispObj array, by its DispObjId name.
		private static object DispObj(object screen, string name)
		{
			Type ids = screen.GetType().GetNestedType("DispObjId", BindingFlags.NonPublic);
			return ((Array)GameRun.Field(screen, "m_DispObj")).GetValue((int)Enum.Parse(ids, name));
		}

		// The record time the menu shows for the stage.
		private static object MenuText(GameRun run, int stage)
		{
			object menu = GameRun.Field(run.Instance("Telvefen.CSequenceMan"), "m_Task");
			return GameRun.Field(GameRun.Field(DispObj(menu, "Font_Time_Item" + stage), "m_Font"), "m_Str");
		}

		// The sprite record a display object shows, and the record of a sprite id.
		private static object Shown(GameRun run, object screen, string name)
		{
			return run.Call(run.Call(DispObj(screen, name), "GetSprite"), "GetDBSpriteData");
		}

		private static object SpriteData(GameRun run, int spriteId)
		{
			return run.Static("Telvefen.CDBParam", "GetSpriteData", (SpriteDataId)spriteId);
		}

		[Fact]
		public void BossEvent_RunsInTheMessageWindow_AndWSkipsIt()
		{
			// S1A4P3: the boss script adds the boss and waits in the message window for Decide.
			string[] toBoss = Script(Keys.Menu(1), Plain(418), Plain(1012));
			GameRun waiting = GameRun.Start(1700, null, toBoss);

			Assert.DoesNotContain("exception", waiting.Output);
			Assert.False((bool)waiting.Call(waiting.Instance("Telvefen.CScriptEngine"), "IsEnd"));
			object mw = waiting.Instance("Telvefen.CMessageWindow");
			Assert.True((bool)waiting.Call(mw, "IsWait"));
			var texts = new List<object>();
			foreach (object d in (Array)GameRun.Field(mw, "m_DispObj"))
			{
				object font = d == null ? null : GameRun.Field(d, "m_Font");
				texts.Add(font == null ? null : GameRun.Field(font, "m_Str"));
			}
			Assert.Contains("Event_S1A4_001_Emil", texts);
			object om = waiting.Instance("Telvefen.CObjectMan");
			Assert.Equal(1, waiting.Call(om, "GetObjectNumFromObjectSubType", ObjectType.Enemy, ObjectSubType.Boss));
			Assert.True((bool)waiting.Call(waiting.Instance("Telvefen.CPlayData"), "IsGamePause"));

			// W skips the rest: the window closes, the boss stays and play goes on.
			var input = new List<string>(toBoss) { "1664 key W" };
			GameRun skipped = GameRun.Start(1720, null, input.ToArray());
			Assert.True((bool)skipped.Call(skipped.Instance("Telvefen.CScriptEngine"), "IsEnd"));
			Assert.True((bool)skipped.Call(skipped.Instance("Telvefen.CMessageWindow"), "IsEnd"));
			om = skipped.Instance("Telvefen.CObjectMan");
			Assert.Equal(1, skipped.Call(om, "GetObjectNumFromObjectSubType", ObjectType.Enemy, ObjectSubType.Boss));
			Assert.False((bool)skipped.Call(skipped.Instance("Telvefen.CPlayData"), "IsGamePause"));
		}
	}
}
