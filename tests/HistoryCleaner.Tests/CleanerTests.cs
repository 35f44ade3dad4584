/*
 * Runs Cleaner against a small tmpfs that each test mounts at its own temporary folder and
 * unmounts afterwards. The tests see the clean only through the progress event. Cancel and the
 * event are static, so Dispose clears both before the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Elnevik.HistoryCleaner.Tests
{
	/// <summary>
	/// Each test cleans its own small tmpfs, which takes root to mount.
	/// </summary>
	public class CleanerTests : IDisposable
	{
		readonly string _drive = Path.Combine(Path.GetTempPath(), "cleaner-" + Guid.NewGuid().ToString("N"));
		Cleaner.DiskCleanProgressDelegate _handler;

		public CleanerTests()
		{
			Directory.CreateDirectory(_drive);
			// The size is three and a half files' worth, so a clean writes several full files and
			// a shorter last one.
			Run("mount", "-t tmpfs -o size=" + (3 * Cleaner.FileSize + Cleaner.FileSize / 2) + " tmpfs " + _drive);
		}

		public void Dispose()
		{
			// Static state outlives the test, so a Cancel left set would stop the next clean
			// before its first file.
			Cleaner.DiskCleanProgress -= _handler;
			Cleaner.Cancel = false;
			Run("umount", _drive);
			Directory.Delete(_drive);
		}

		static void Run(string command, string arguments)
		{
			using (Process process = Process.Start(command, arguments))
			{
				process.WaitForExit();
				Assert.Equal(0, process.ExitCode);
			}
		}

		long FreeSpace()
		{
			return new DriveInfo(_drive).AvailableFreeSpace;
		}

		[Fact]
		public void CleanFillsFreeSpaceWithRandomDataAndGivesItBack()
		{
			string userFile = Path.Combine(_drive, "letter.txt");
			File.WriteAllText(userFile, "Dear diary");
			long freeBefore = FreeSpace();
			List<int> indexes = new List<int>();
			int total = 0;
			long freeAtLast = -1;
			bool allRandom = false;
			_handler = (i, t) =>
			{
				indexes.Add(i);
				total = t;
				freeAtLast = FreeSpace();
				// Each call overwrites the result, so the assert judges the files that exist at
				// the last call, when the disk is nearly full.
				allRandom = Directory.GetFiles(_drive, "*", SearchOption.AllDirectories).Where(f => f != userFile).All(f => File.ReadAllBytes(f).Any(b => b != 0));
			};
			Cleaner.DiskCleanProgress += _handler;

			Cleaner.CleanFreeDiskSpace(_drive);

			Assert.True(total >= 3);
			Assert.Equal(Enumerable.Range(1, total), indexes);
			Assert.True(freeAtLast < Cleaner.FileSize);
			Assert.True(allRandom);
			Assert.Equal(freeBefore, FreeSpace());
			Assert.Equal("Dear diary", File.ReadAllText(userFile));
			Assert.Equal(new[] { userFile }, Directory.GetFileSystemEntries(_drive));
		}

		[Fact]
		public void CancelInsideProgressStopsAndDeletesTempFiles()
		{
			int calls = 0;
			_handler = (i, t) =>
			{
				// As the window's Cancel button does it, while the clean is still running.
				calls++;
				Cleaner.Cancel = true;
				// The clean's own final delete then finds no folder and skips it.
				Cleaner.QuickDeleteTempFiles(_drive);
			};
			Cleaner.DiskCleanProgress += _handler;

			Cleaner.CleanFreeDiskSpace(_drive);

			// One call shows that Cancel is checked before each file is written.
			Assert.Equal(1, calls);
			Assert.Empty(Directory.GetFileSystemEntries(_drive));
		}
	}
}
