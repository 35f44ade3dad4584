/*
 * A window that lets the user pick a fixed drive and overwrite its free space through
 * Cleaner.CleanFreeDiskSpace, with progress shown in a bar and in the title. Licensing.Validate
 * must pass before the window is built. The clean is called on the UI thread, so clicks such as
 * Cancel can run during it only through the Application.DoEvents call in the progress handler.
 * While a clean runs, _cleaning turns the Close button into Cancel, which sets the shared
 * Cleaner.Cancel flag. The finally block in btnClean_Click restores the idle state and detaches
 * the progress handler.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elnevik.HistoryCleaner.Controls;
using Application = System.Windows.Forms.Application;

namespace Elnevik.HistoryCleaner.Windows
{
	/// <summary>
	/// Interaction logic for DiskCleaner.xaml
	/// </summary>
	public partial class DiskCleaner : Window
	{
		#region Fields

		/// <summary>
		/// True from the start of a clean until its finally block. It decides whether btnClose
		/// closes or cancels, and it stops btnClean from starting a second clean.
		/// </summary>
		bool _cleaning;

		#endregion Fields

		#region Constructors

		public DiskCleaner()
		{
			//check licence before continueing
			if (!Licensing.Validate(Constants.ProductNameShort))
			{
				MessageBox.Show("You must purchase a licence to use the Disk Cleaner.", "Licence Required", MessageBoxButton.OK, MessageBoxImage.Information);
				// Returning here skips InitializeComponent, so no controls are built when the
				// licence check fails.
				Close();
				return;
			}
			InitializeComponent();
		}

		#endregion Constructors

		#region Methods

		private void SetTooltips()
		{
			btnClean.ToolTip = "Securely clean free space on the selected disk by overwriting it with random data.";
			btnClose.ToolTip = "Exit disk clean.";
		}

		/// <summary>
		/// Progress callback: for example, 250 of 1000 gives pct 0.25 and the title "Clean Disk
		/// [25%]". Exceptions are swallowed so a failed update does not reach the cleaner.
		/// </summary>
		private void Deleter_DiskCleanProgress(int currentFileIndex, int totalFileCount)
		{
			try
			{
				progressBar1.Maximum = totalFileCount;
				progressBar1.Value = currentFileIndex;
				float pct = (float)currentFileIndex / totalFileCount;
				int ipct = (int)(pct * 100.0F);
				this.Title = "Clean Disk [" + ipct.ToString() + "%]";
				Application.DoEvents();
			}
			catch
			{
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				cboDrives.Items.Clear();

				DriveInfo[] diskDrives = DriveInfo.GetDrives();

				foreach (DriveInfo drive in diskDrives)
				{
					if (drive.DriveType == DriveType.Fixed)
					{
						// Only fixed drives are listed. A drive that is not ready is added without
						// a label, because reading VolumeLabel on such a drive throws.
						if (drive.IsReady)
						{
							cboDrives.Items.Add(drive.Name + " [" + drive.VolumeLabel + "]");
						}
						else
						{
							cboDrives.Items.Add(drive.Name);
						}
					}
				}

				// With no fixed drives nothing is selected, and SelectedItem stays null.
				if (cboDrives.Items.Count > 0)
				{
					cboDrives.SelectedIndex = 0;
				}

				SetTooltips();
			}
			catch (Exception ex)
			{
				ErrorReporting.ShowErrorMessage("loading disk drives", ex);
			}
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!_cleaning)
				{
					Close();
				}
				else
				{
					if (MessageBox.Show("Are you sure you wish to cancel the disk clean?", "Disk Clean", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						// Sets the shared flag. After CleanFreeDiskSpace returns, btnClean_Click
						// reports the cancellation from this flag and then clears it.
						Cleaner.Cancel = true;

						// The first character of the entry is the drive letter, so "C:\ [System]"
						// gives "C".
						string drive = cboDrives.SelectedItem.ToString().Substring(0, 1);
						Cleaner.QuickDeleteTempFiles(drive);

						btnClose.Text = "Close";
					}
				}
			}
			catch (Exception ex)
			{
				ErrorReporting.ShowErrorMessage("closing disk clean", ex);
			}
		}

		private void btnClean_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!_cleaning)
				{
					try
					{
						//change window mode
						_cleaning = true;
						cboDrives.IsEnabled = false;
						btnClean.IsEnabled = false;
						btnClose.Text = "Cancel";

						//process windows messages while changing controls
						Application.DoEvents();

						//get the selected drive
						string drive = cboDrives.SelectedItem.ToString().Substring(0, 1);

						//register delete progress event
						Cleaner.DiskCleanProgress += new Cleaner.DiskCleanProgressDelegate(Deleter_DiskCleanProgress);

						//do disk cleaning
						this.Cursor = Cursors.Wait;
						// Blocks until the clean returns. Meanwhile the window responds only
						// through DoEvents in the progress handler.
						Cleaner.CleanFreeDiskSpace(drive);
						this.Cursor = Cursors.Arrow;

						if (Cleaner.Cancel)
						{
							MessageBox.Show("Disk clean cancelled on '" + drive + "'.",
											"Cancelled",
											MessageBoxButton.OK,
											MessageBoxImage.Information);
						}
						else
						{
							//disk clean complete dialog
							MessageBox.Show("Disk clean completed on '" + drive + "'.",
											"Complete",
											MessageBoxButton.OK,
											MessageBoxImage.Information);
						}

						// Cleared so the next clean does not start already cancelled.
						Cleaner.Cancel = false;
					}
					finally
					{
						//reset window mode
						this.Cursor = Cursors.Arrow;
						//unregister delete progress event
						Cleaner.DiskCleanProgress -= new Cleaner.DiskCleanProgressDelegate(Deleter_DiskCleanProgress);
						// Runs after success, cancellation or an exception. Detaching the handler
						// keeps a later clean from subscribing it twice.
						cboDrives.IsEnabled = true;
						btnClean.IsEnabled = true;
						btnClose.Text = "Close";
						_cleaning = false;
						progressBar1.Value = 0;
						this.Title = "Clean Disk";
					}
				}
			}
			catch (Exception ex)
			{
				ErrorReporting.ShowErrorMessage("cleaning disks", ex);
			}
		}

		#endregion Methods

		private void cboDrives_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clears a leftover percentage from the title when another drive is chosen.
			this.Title = "Clean Disk";
		}
	}
}
