using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Telvefen.Tests
{
	/// <summary>
	/// The screens that the menu opens (Config's two tabs, Credit, How to play), the quit window and
	/// the FPS display, each driven from the start through the host program.
	/// </summary>
	public class MenuTests
	{
		// From the menu (open by frame 300): Config is Up, Credit Up Left, How to play Up Right.
		private static readonly string[] OpenConfig = { "300 key UpArrow", "330 key Return" };
		private static readonly string[] OpenCredit = { "300 key UpArrow", "310 key LeftArrow", "330 key Return" };
		private static readonly string[] OpenHowToPlay = { "300 key UpArrow", "310 key RightArrow", "330 key Return" };

		private static string[] Script(string[] open, params string[] lines)
		{
			return open.Concat(lines).ToArray();
		}

		private static object Sequencer(GameRun run)
		{
			return run.Instance("Telvefen.CSequenceMan");
		}

		// The running screen (CTask_...) of the run.
		private static object Screen(GameRun run)
		{
			return GameRun.Field(Sequencer(run), "m_Task");
		}

		private static string Sequence(GameRun run)
		{
			return run.Call(Sequencer(run), "GgetSequenceId").ToString();
		}

		private static string PrevSequence(GameRun run)
		{
			return run.Call(Sequencer(run), "GetSequenceId_Prev").ToString();
		}

		private static string Config(GameRun run)
		{
			return File.ReadAllText(Path.Combine(run.DataDir, "Config.svt"));
		}

		[Fact]
		public void ConfigFirstTab_EveryRowIsSavedAndShownAtTheNextStart()
		{
			// S and A switch to the bindings and back; then each row: Left/Right picks, Return sets.
			GameRun first = GameRun.Start(900, null, Script(OpenConfig,
				"420 key S", "440 key A",
				"460 key LeftArrow", "470 key Return",                                          // BGM 8 -> 6
				"480 key DownArrow", "490 key LeftArrow", "500 key LeftArrow", "510 key Return", // SE 8 -> 4
				"520 key UpArrow", "530 key UpArrow", "540 key RightArrow", "550 key Return",    // Up wraps to Circle/Cross
				"560 key UpArrow", "570 key RightArrow", "580 key Return",                       // input preset
				"590 key UpArrow", "600 key RightArrow", "610 key Return",                       // operate type
				"620 key UpArrow", "630 key RightArrow", "640 key Return",                       // screen filter
				"700 key Escape"));

			Assert.DoesNotContain("exception", first.Output);
			Assert.Equal("EventSelect", Sequence(first));
			string text = Config(first);
			foreach (string line in new[] { "FilterMode\tPoint", "VolumeBgm\t6", "VolumeSe\t4", "OperateType\tTouchPanel", "InputConfig\tTypePS4", "ButtonConfig\tCross" })
			{
				Assert.Contains(line + "\n", text);
			}

			GameRun second = GameRun.Start(480, first.DataDir, OpenConfig);
			Assert.DoesNotContain("exception", second.Output);
			Assert.Equal("Config", Sequence(second));
			// The screen marks each row's value in light blue.
			object screen = Screen(second);
			Array disp = (Array)GameRun.Field(screen, "m_DispObj");
			Type ids = second.Type("Telvefen.CTask_Config+DispObjId");
			object lightBlue = second.Type("Telvefen.Lib.LibDef").GetField("COLOR_LIGHT_BLUE").GetValue(null);
			List<string> marked = new List<string>();
			foreach (string name in Enum.GetNames(ids).Where(n => n.StartsWith("Font_Value_") && !n.StartsWith("Font_Value_Btn_")))
			{
				object font = second.Call(disp.GetValue((int)Enum.Parse(ids, name)), "GetFont");
				if (GameRun.Field(font, "m_Color").Equals(lightBlue))
				{
					marked.Add(name.Substring("Font_Value_".Length));
				}
			}
			Assert.Equal(new[] { "VolumeBgm_3", "VolumeSe_2", "ScreenFilter_2", "DispOperate_2", "InputConfig_2", "ButtonConfig_2" }, marked);
		}

		[Fact]
		public void ConfigSecondTab_PresetBindingRaisesTheAlertAndAnyKeyClosesIt()
		{
			string[] script = Script(OpenConfig, "420 key S", "450 key Return");
			GameRun open = GameRun.Start(500, null, script);

			Assert.DoesNotContain("exception", open.Output);
			Assert.Equal("Wait", GameRun.Field(Screen(open), "m_InputWaitState").ToString());
			Assert.True((bool)open.Call(open.Instance("Telvefen.CMessageWindow"), "IsWait"));

			// A pad key closes it; Escape then leaves the screen (it would only close a window still open).
			GameRun closed = GameRun.Start(700, null, script.Concat(new[] { "520 key JoystickButton3", "600 key Escape" }).ToArray());
			Assert.DoesNotContain("exception", closed.Output);
			Assert.Equal("EventSelect", Sequence(closed));
			Assert.Equal("Config", PrevSequence(closed));
			Assert.Contains("InputConfig\tTypeXB360\n", Config(closed));
		}

		[Fact]
		public void ConfigSecondTab_CustomBindsThePadKeyOrAxisAndSavesIt()
		{
			GameRun run = GameRun.Start(1000, null, Script(OpenConfig,
				"420 key DownArrow", "425 key DownArrow", "430 key DownArrow", "435 key DownArrow",
				"440 key RightArrow", "445 key RightArrow", "450 key Return",           // preset Custom
				"460 key S", "480 key Return", "530 key JoystickButton5",              // Decide <- button 5
				"600 key DownArrow", "605 key LeftArrow", "620 key Return",            // stick left row:
				"670 key JoystickButton2", "680 axis Axis4 1", "690 axis Axis4 0",     // a button is ignored, the axis bound
				"760 key RightArrow", "780 key Return", "830 key Escape",              // Escape cancels the wait
				"900 key Escape"));

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("EventSelect", Sequence(run));
			string text = Config(run);
			Assert.Contains("InputConfig\tCustom\n", text);
			Assert.Contains("Decide\t335\n", text);           // KeyCode.JoystickButton5
			Assert.Contains("LL\t" + (7 << 16) + "\n", text); // AxisCode.Axis4_Plus
			Assert.Contains("RL\t332\n", text);               // unchanged: JoystickButton2
		}

		[Fact]
		public void ConfigSecondTab_BindingAloneIsSaved()
		{
			// Custom already in the config: the first row is bound without moving the cursor.
			string dir = GameRun.NewDataDir();
			File.WriteAllText(Path.Combine(dir, "Config.svt"), "[Input]\nInputConfig\tCustom\n");
			GameRun run = GameRun.Start(700, dir, Script(OpenConfig, "420 key S", "450 key Return", "500 key JoystickButton9", "600 key Escape"));

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("EventSelect", Sequence(run));
			Assert.Contains("Decide\t339\n", Config(run));
		}

		[Fact]
		public void Credit_ReturnsOnDecideAndOnCancel()
		{
			GameRun run = GameRun.Start(800, null, Script(OpenCredit,
				"450 key Return",
				"550 key Return", "700 key Escape")); // the cursor is back on Credit

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("ended: frames at frame 800", run.Ending);
			// Back on the menu twice over: Return or Escape on the menu would have gone on elsewhere.
			Assert.Equal("EventSelect", Sequence(run));
			Assert.Equal("Credit", PrevSequence(run));
			Assert.Equal("Menu", GameRun.Field(Screen(run), "m_State").ToString());
			Assert.Equal("Credit", GameRun.Field(Screen(run), "m_Cursor").ToString());
		}

		[Fact]
		public void HowToPlay_TurnsItsPagesAndReturns()
		{
			// Right, R1 and the tapped ">" turn on, a further Right stops at the last page; Left, L1 turn back.
			string[] script = Script(OpenHowToPlay,
				"450 key RightArrow", "500 key S", "550 click 888 72", "600 key RightArrow",
				"650 key LeftArrow", "700 key A");
			GameRun pages = GameRun.Start(740, null, script);

			Assert.DoesNotContain("exception", pages.Output);
			Assert.Equal("HowToPlay", Sequence(pages));
			object screen = Screen(pages);
			Assert.Equal(1, GameRun.Field(screen, "m_Page"));
			Assert.Equal("Graphics/HowToPlay/HowToPlay_002_en", GameRun.Field(screen, "m_TexFileName2"));

			GameRun back = GameRun.Start(900, null, script.Concat(new[] { "750 click 72 72", "800 key Escape" }).ToArray());
			Assert.DoesNotContain("exception", back.Output);
			Assert.Equal("EventSelect", Sequence(back));
			Assert.Equal("HowToPlay", PrevSequence(back));
			Assert.Equal("Menu", GameRun.Field(Screen(back), "m_State").ToString());
		}

		[Fact]
		public void MenuQuit_NoReturnsToTheMenu()
		{
			// No (the cursor starts there), then the menu takes keys again and Yes quits.
			GameRun run = GameRun.Start(900, null, "300 key Escape", "360 key Return", "420 key Escape", "450 key LeftArrow", "480 key Return");

			Assert.DoesNotContain("exception", run.Output);
			Assert.Matches("^ended: quit at frame [0-9]+$", run.Ending);
			Assert.True(int.Parse(run.Ending.Substring("ended: quit at frame ".Length)) > 480);
		}

		[Fact]
		public void FpsDisplay_HoldingSelectOverTenSeconds()
		{
			GameRun run = GameRun.Start(950, null, "300 hold Q 610");

			Assert.DoesNotContain("exception", run.Output);
			Assert.True((bool)run.Call(run.Instance("Telvefen.CConfigData"), "IsDispFps"));
		}

		[Fact]
		public void FpsDisplay_TenTapsInTheCorner()
		{
			// The corner box is (8, 8, 64, 64) from the top left; (16, 16) is outside the stage panel.
			// The mouse's y counts from the bottom of the 540-high screen.
			string[] taps = Enumerable.Range(0, 10).Select(i => (300 + i * 6) + " click 16 524").ToArray();
			GameRun run = GameRun.Start(400, null, taps);

			Assert.DoesNotContain("exception", run.Output);
			Assert.Equal("EventSelect", Sequence(run));
			Assert.True((bool)run.Call(run.Instance("Telvefen.CConfigData"), "IsDispFps"));
		}
	}
}
