// Stand-in for the maker's licence check, which cannot be had here. It refuses every product, so
// the Disk Cleaner shows its licence message and closes itself.
namespace Elnevik
{
	public static class Licensing
	{
		#region Methods

		public static bool Validate(string productName)
		{
			return false;
		}

		#endregion Methods
	}
}
