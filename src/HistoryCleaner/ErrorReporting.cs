using System;
using System.Windows;

namespace Elnevik.HistoryCleaner
{
	public static class ErrorReporting
	{
		#region Methods

		/// <summary>
		/// Tells the user what failed, e.g. "loading disk drives", and why.
		/// </summary>
		public static void ShowErrorMessage(string action, Exception ex)
		{
			MessageBox.Show("An error occurred while " + action + ":\n" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
		}

		#endregion Methods
	}
}
