using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Telvefen.Lib;
using Xunit;

namespace Telvefen.Tests
{
	/// <summary>
	/// The record file across starts and the system alert, the focus pause, and sound: each job a
	/// run of the host over a data folder laid out here, judged by what the run leaves.
	/// </summary>
	public class SystemTests
	{
		// A record file as CSaveData writes it: u16 length, then the encrypted text.
		private static string RecordFile(string text)
		{
			string dir = GameRun.NewDataDir();
			byte[] plain = Encoding.ASCII.GetBytes(text);
			byte[] enc = CEncrypt.Encrypt(plain, 0, plain.Length, "SAVE_DATA_KEY_PLACEHOLDER");
			var ms = new MemoryStream();
			ms.Write(BitConverter.GetBytes((ushort)enc.Length));
			ms.Write(enc);
			File.WriteAllBytes(Path.Combine(dir, "FileDemo.svb"), ms.ToArray());
			return dir;
		}

		// What the menu shows for stage n (1..3): the time text and the sprite of the rank.
		private static (string time, SpriteDataId rank) MenuRecord(GameRun run, int n)
		{
			object task = GameRun.Field(run.Instance("Telvefen.CSequenceMan"), "m_Task");
			Array disp = (Array)GameRun.Field(task, "m_DispObj");
			Type ids = run.Type("Telvefen.CTask_EventSelect+DispObjId");
			object font = run.Call(disp.GetValue((int)Enum.Parse(ids, "Font_Time_Item" + n)), "GetFont");
			object sprite = run.Call(disp.GetValue((int)Enum.Parse(ids, "Spr_Rank_Itemd" + n)), "GetSprite");
			object shown = run.Call(sprite, "GetDBSpriteData");
			SpriteDataId rank = SpriteDataId.Invalid;
			foreach (SpriteDataId id in new[] { SpriteDataId.Result_Rank_S, SpriteDataId.Result_Rank_A, SpriteDataId.Result_Rank_B, SpriteDataId.Result_Rank_C, SpriteDataId.Result_No_Bnonus })
			{
				if (ReferenceEquals(shown, run.Static("Telvefen.CDBParam", "GetSpriteData", id)))
				{
					rank = id;
				}
			}
			return ((string)run.Call(font, "GetText"), rank);
		}

		// The sound players in use, in pool order: (SE or BGM id, AudioSource volume, resource
		// volume, playing, loop).
		private static List<(string id, float volume, float resVolume, bool playing, bool loop)> Players(GameRun run)
		{
			var list = new List<(string, float, float, bool, bool)>();
			foreach (object p in (Array)GameRun.Field(run.Static("Telvefen.Lib.CSoundMan", "GetInstance"), "m_SndPly"))
			{
				object res = GameRun.Field(p, "m_SndRes");
				if (res == null)
				{
					continue;
				}
				object src = GameRun.Field(p, "m_AudioSource");
				bool bgm = run.Call(res, "GetSoundType").ToString() == "Bgm";
				Assert.NotNull(GameRun.Field(src, "clip"));
				list.Add((run.Call(res, bgm ? "GetBgmId" : "GetSeId").ToString(), (float)GameRun.Field(src, "volume"), (float)run.Call(res, "GetVolume"),
					(bool)src.GetType().GetProperty("isPlaying").GetValue(src), (bool)GameRun.Field(src, "loop")));
			}
			return list;
		}

		[Fact]
		public void RecordFile_AtStart_TheMenuShowsEachStagesBestTimeAndRank()
		{
			string dir = RecordFile("[System]\nSaveDataVer\t369430529\nPlayTime\t100\n\n[StageData]\nS1A4_Normal\t125\tRankA\nS2A4_Normal\t300\tRankC\n\n");

			GameRun run = GameRun.Start(400, dir);

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("EventSelect", run.Call(run.Instance("Telvefen.CSequenceMan"), "GgetSequenceId").ToString());
			// A cleared stage shows its time as m:ss; a stage not cleared (rank C, or none) "--:--".
			Assert.Equal((" 2:05", SpriteDataId.Result_Rank_A), MenuRecord(run, 1));
			Assert.Equal(("--:--", SpriteDataId.Result_Rank_C), MenuRecord(run, 2));
			Assert.Equal(("--:--", SpriteDataId.Result_No_Bnonus), MenuRecord(run, 3));
			// The file read at boot is let go, so the next record can be written over it.
			object sd = run.Instance("Telvefen.CSaveData");
			run.Call(sd, "SaveFile", true);
			Assert.Equal("Success", run.Call(sd, "GetResult").ToString());
		}

		[Fact]
		public void RecordFile_OfAnotherVersion_RaisesTheSystemAlert_AndBootGoesOnWhenItIsClosed()
		{
			string dir = RecordFile("[System]\nSaveDataVer\t1\nPlayTime\t100\n\n[StageData]\nS1A4_Normal\t125\tRankA\n\n");
			byte[] file = File.ReadAllBytes(Path.Combine(dir, "FileDemo.svb"));

			// Left alone, boot halts under the alert.
			GameRun held = GameRun.Start(120, dir);
			object sm = held.Instance("Telvefen.CSequenceMan");
			Assert.Equal("Boot", held.Call(sm, "GgetSequenceId").ToString());
			Assert.True((bool)held.Call(sm, "IsSystemAlert"));
			Array disp = (Array)GameRun.Field(held.Static("Telvefen.CMessageWindow", "GetInstance"), "m_DispObj");
			object font = held.Call(disp.GetValue((int)CMessageWindow.DispObjId.Font_Alert), "GetFont");
			string text = (string)held.Static("Telvefen.CDBParam", "GetText", TextId.LoadError_);
			Assert.Equal(string.Format(text, "Broken"), held.Call(font, "GetText"));

			// Each of the three slots reads the one file and raises it again; Return closes each.
			GameRun run = GameRun.Start(600, dir, "100 key Return", "200 key Return", "300 key Return");

			Assert.DoesNotContain("exception", run.Output);
			sm = run.Instance("Telvefen.CSequenceMan");
			Assert.Equal("EventSelect", run.Call(sm, "GgetSequenceId").ToString());
			Assert.False((bool)run.Call(sm, "IsSystemAlert"));
			Assert.Equal(("--:--", SpriteDataId.Result_No_Bnonus), MenuRecord(run, 1));
			Assert.Equal(file, File.ReadAllBytes(Path.Combine(dir, "FileDemo.svb")));
		}

		[Fact]
		public void FocusLost_PausesUntilDecideCancelOrTouch_AndTheResumingPressGoesNoFurther()
		{
			// Return while the focus is away and Down after it is back do nothing; Escape resumes
			// (had it reached the menu, the quit window would be open); then Down moves the cursor.
			GameRun run = GameRun.Start(390, null, "300 focus off", "315 key Return", "330 focus on", "345 key DownArrow", "360 key Escape", "375 key DownArrow");

			Assert.DoesNotContain("exception", run.Output);
			object sys = run.Static("Telvefen.Lib.CSystem", "GetInstance");
			Assert.False((bool)run.Call(sys, "IsApplicationPause"));
			Assert.False((bool)run.Call(sys, "IsGamePause"));
			object task = GameRun.Field(run.Instance("Telvefen.CSequenceMan"), "m_Task");
			Assert.Equal("CTask_EventSelect", task.GetType().Name);
			Assert.Equal("Menu", GameRun.Field(task, "m_State").ToString());
			Assert.Equal("Item2", GameRun.Field(task, "m_Cursor").ToString());
		}

		[Fact]
		public void Sound_ScreensPlayTheirBgm_ActionsTheirSe_AtTheVolumesOfTheConfig()
		{
			// Menu: Up Return to Config; BGM one step down (Left Return), SE one step down (Down
			// Left Return); Escape back to the menu, where Left plays the cursor SE two frames before
			// the end (the placeholder clip lasts 0.1 s).
			GameRun run = GameRun.Start(702, null, "300 key UpArrow", "320 key Return", "420 key LeftArrow", "440 key Return",
				"460 key DownArrow", "480 key LeftArrow", "500 key Return", "540 key Escape", "700 key LeftArrow");

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("EventSelect", run.Call(run.Instance("Telvefen.CSequenceMan"), "GgetSequenceId").ToString());
			Assert.Equal("Config", run.Call(run.Instance("Telvefen.CSequenceMan"), "GetSequenceId_Prev").ToString());
			object cd = run.Instance("Telvefen.CConfigData");
			Assert.Equal(6, run.Call(cd, "GetVolume", SoundType.Bgm));
			Assert.Equal(6, run.Call(cd, "GetVolume", SoundType.Se));
			Assert.Contains("[Sound]\nVolumeBgm\t6\nVolumeSe\t6\n", File.ReadAllText(Path.Combine(run.DataDir, "Config.svt")));

			// Config's BGM has stopped and the menu's loops again; of the SEs only the last one is
			// still playing.
			var players = Players(run);
			var bgm = players.FindAll(p => p.loop);
			Assert.Single(bgm);
			Assert.Equal("Town_3", bgm[0].id);
			Assert.True(bgm[0].playing);
			Assert.Equal(0.6f * bgm[0].resVolume, bgm[0].volume, 4);
			var se = players.FindAll(p => !p.loop);
			Assert.Equal(new[] { "Cursor_1" }, se.ConvertAll(p => p.id).ToArray());
			foreach (var p in se)
			{
				Assert.Equal(0.6f * p.resVolume, p.volume, 4);
			}
		}
	}
}
