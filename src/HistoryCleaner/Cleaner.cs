using System;
using System.IO;

namespace Elnevik.HistoryCleaner
{
	/// <summary>
	/// Cleans a disk's free space by filling it with files of random data and deleting them again.
	/// </summary>
	public static class Cleaner
	{
		#region Fields

		/// <summary>
		/// The size of each temporary file; the last one takes what is left.
		/// </summary>
		internal const int FileSize = 1024 * 1024;

		const string TempFolderName = "Elnevik.HistoryCleaner.tmp";

		#endregion Fields

		#region Events

		public delegate void DiskCleanProgressDelegate(int currentFileIndex, int totalFileCount);

		/// <summary>
		/// Raised after each temporary file is written, counting from 1 to the total.
		/// </summary>
		public static event DiskCleanProgressDelegate DiskCleanProgress;

		#endregion Events

		#region Properties

		/// <summary>
		/// Stops a running clean before its next file; the caller clears it once the clean returns.
		/// </summary>
		public static bool Cancel { get; set; }

		#endregion Properties

		#region Methods

		private static string GetTempFolder(string drive)
		{
			return Path.Combine(new DriveInfo(drive).RootDirectory.FullName, TempFolderName);
		}

		public static void CleanFreeDiskSpace(string drive)
		{
			string folder = GetTempFolder(drive);
			Directory.CreateDirectory(folder);

			try
			{
				long freeSpace = new DriveInfo(drive).AvailableFreeSpace;
				int totalFileCount = (int)((freeSpace + FileSize - 1) / FileSize);
				byte[] buffer = new byte[FileSize];
				Random random = new Random();

				for (int i = 1; i <= totalFileCount && !Cancel; i++)
				{
					random.NextBytes(buffer);
					int length = (int)Math.Min(FileSize, freeSpace - (long)(i - 1) * FileSize);

					try
					{
						using (FileStream stream = new FileStream(Path.Combine(folder, i + ".tmp"), FileMode.Create, FileAccess.Write))
						{
							stream.Write(buffer, 0, length);
						}
					}
					catch (IOException)
					{
						// The last file may still run the disk full, which ends the fill.
						if (i < totalFileCount)
						{
							throw;
						}
					}

					if (DiskCleanProgress != null)
					{
						DiskCleanProgress(i, totalFileCount);
					}
				}
			}
			finally
			{
				QuickDeleteTempFiles(drive);
			}
		}

		/// <summary>
		/// Deletes the temporary files without overwriting them.
		/// </summary>
		public static void QuickDeleteTempFiles(string drive)
		{
			string folder = GetTempFolder(drive);

			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
		}

		#endregion Methods
	}
}
