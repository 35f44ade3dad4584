using System;
using System.Windows;

namespace Elnevik.HistoryCleaner.Windows
{
	/// <summary>
	/// Interaction logic for HistoryCleaner.xaml
	/// </summary>
	public partial class HistoryCleaner : Window
	{
		#region Constructors

		public HistoryCleaner()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Methods

		private void btnDiskCleaner_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				DiskCleaner diskCleaner = new DiskCleaner();

				// A refused licence closes the Disk Cleaner before it builds its controls, and a
				// closed window cannot be shown.
				if (diskCleaner.Content != null)
				{
					diskCleaner.Owner = this;
					diskCleaner.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				ErrorReporting.ShowErrorMessage("opening disk clean", ex);
			}
		}

		#endregion Methods
	}
}
