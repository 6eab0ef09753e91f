/*
 * Declares the members an item must offer: a ShowMe action plus settable IconTitle, Index and
 * IconName.
 */
namespace SelbeRix.Common
{
	public interface IDeskTopItem
	{
		void ShowMe();

		string IconTitle { get; set; }

		int Index { get; set; }

		string IconName { get; set; }
	}
}
