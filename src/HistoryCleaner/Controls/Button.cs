namespace Elnevik.HistoryCleaner.Controls
{
	/// <summary>
	/// A button whose caption is set through Text, as the windows set it.
	/// </summary>
	public class Button : System.Windows.Controls.Button
	{
		#region Properties

		public string Text
		{
			get { return Content as string; }
			set { Content = value; }
		}

		#endregion Properties
	}
}
