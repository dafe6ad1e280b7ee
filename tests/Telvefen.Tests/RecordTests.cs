using System;
using System.IO;
using System.Text;
using Telvefen;
using Telvefen.Lib;
using UnityEngine;
using Xunit;

// The game's managers are process-wide singletons, and the engine stand-in's paths are static:
// these tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telvefen.Tests
{
	/// <summary>
	/// The rules under start-up and the record jobs: database images read by CDatabase, the record
	/// file and the config text written by CSaveData and read back.
	/// </summary>
	public class RecordTests : IDisposable
	{
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "telvefen-tests-" + Guid.NewGuid().ToString("N"));

		public RecordTests()
		{
			Directory.CreateDirectory(m_Dir);
			Application.persistentDataPath = m_Dir;
			Resources.root = m_Dir;
		}

		public void Dispose()
		{
			Directory.Delete(m_Dir, true);
		}

		// A database image: header, (size, count) per table, records back to back, string table.
		private static byte[] Image(params (int size, byte[][] records)[] tables)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			w.Write(0x44420000u); w.Write(1u); w.Write((uint)tables.Length); w.Write(0u);
			foreach (var t in tables) { w.Write((uint)t.size); w.Write((uint)t.records.Length); }
			foreach (var t in tables) foreach (byte[] r in t.records) w.Write(r);
			return ms.ToArray();
		}

		private static byte[] BgmRecord(short define, short file, float volume)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			w.Write(define); w.Write(file); w.Write(volume);
			return ms.ToArray();
		}

		[Fact]
		public void DatabaseImage_IsReadIntoRecordsOfEachTable()
		{
			byte[] strings = Encoding.UTF8.GetBytes("Town\0bgm/town\0Boss\0bgm/boss\0");
			byte[] image = Image(
				(4, new[] { new byte[] { 1, 0, 0, 0 }, new byte[] { 2, 0, 0, 0 }, new byte[] { 3, 0, 0, 0 } }),
				(8, new[] { BgmRecord(0, 5, 0.5f), BgmRecord(14, 19, 1.25f) }));
			var ms = new MemoryStream();
			ms.Write(image); ms.Write(strings);
			File.WriteAllBytes(Path.Combine(m_Dir, "DBTest.bytes"), ms.ToArray());

			var db = new CDatabase();
			db.Open("DBTest");

			Assert.Equal(2, db.GetDatabaseNum());
			Assert.Equal(3, db.GetRecordNum(0));
			// Table 1 starts after the header (16), two table heads (16) and table 0 (3 x 4).
			Assert.Equal(44, db.GetImageOffset(1));
			var second = new CDBBgmData(db, db.GetImage(), db.GetImageOffset(1) + db.GetRecordSize(1));
			Assert.Equal("Boss", second.m_DefineString);
			Assert.Equal("bgm/boss", second.m_FileName);
			Assert.Equal(1.25f, second.m_Volume);
		}

		[Fact]
		public void RecordFile_BrokenOrForeign_IsReportedBroken()
		{
			GameRun run = GameRun.Start(240);
			object sd = run.Instance("Telvefen.CSaveData");
			string path = Path.Combine(run.DataDir, "FileDemo.svb");

			// A size word larger than the file.
			File.WriteAllBytes(path, new byte[] { 0xff, 0x7f, 1, 2, 3 });
			Assert.Equal("Broken", run.Call(sd, "LoadFile").ToString());

			// A well-formed file of another save data version.
			byte[] text = Encoding.UTF8.GetBytes("[System]\nSaveDataVer\t1\n");
			byte[] enc = CEncrypt.Encrypt(text, 0, text.Length, "SAVE_DATA_KEY_PLACEHOLDER");
			var ms = new MemoryStream();
			ms.Write(BitConverter.GetBytes((ushort)enc.Length)); ms.Write(enc);
			File.WriteAllBytes(path, ms.ToArray());
			Assert.Equal("Broken", run.Call(sd, "LoadFile").ToString());
		}

		[Fact]
		public void ConfigText_IsWrittenAndParsedBackAtTheNextStart()
		{
			GameRun first = GameRun.Start(240);
			string path = Path.Combine(first.DataDir, "Config.svt");
			string text = File.ReadAllText(path);
			Assert.Contains("[Sound]\nVolumeBgm\t8\n", text);
			text = text.Replace("VolumeBgm\t8", "VolumeBgm\t3").Replace("FilterMode\tBilinear", "FilterMode\tPoint")
				.Replace("InputConfig\tTypeXB360", "InputConfig\tCustom").Replace("R1\t335", "R1\t339");
			File.WriteAllText(path, text);

			GameRun second = GameRun.Start(240, first.DataDir);
			object cd = second.Instance("Telvefen.CConfigData");
			Assert.Equal(3, second.Call(cd, "GetVolume", SoundType.Bgm));
			Assert.Equal(8, second.Call(cd, "GetVolume", SoundType.Se));
			Assert.Equal("Point", second.Call(cd, "GetFilterMode").ToString());
			Assert.Equal("Custom", second.Call(cd, "GetInputConfig").ToString());
			Assert.Equal(339u, second.Call(cd, "GetInputCodeCustom", BtnEditId.R1));
		}
	}
}
