/*
 * Runs the host for 600 frames over a fresh data folder, then checks that start-up reached the
 * menu without exceptions and wrote the button assignments into the config.
 */
using System.IO;
using Xunit;

namespace Telvefen.Tests
{
	/// <summary>Start-up: Boot, the publisher logo, then the menu.</summary>
	public class StartTests
	{
		[Fact]
		public void FreshStart_ReachesTheMenuAndWritesTheConfig()
		{
			GameRun run = GameRun.Start(600);

			Assert.DoesNotContain("exception", run.Output);
			// The run must end by reaching its frame limit, not by stopping earlier.
			Assert.Equal("ended: frames at frame 600", run.Ending);
			Assert.Equal("EventSelect", run.Call(run.Instance("Telvefen.CSequenceMan"), "GgetSequenceId").ToString());
			Assert.Contains("[ButtonAssign]", File.ReadAllText(Path.Combine(run.DataDir, "Config.svt")));
		}
	}
}
