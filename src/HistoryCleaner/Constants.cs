namespace Elnevik.HistoryCleaner
{
	public static class Constants
	{
		#region Fields

		/// <summary>
		/// The product's short name, as the licence check knows it.
		/// </summary>
		public const string ProductNameShort = "HistoryCleaner";

		#endregion Fields
	}
}
