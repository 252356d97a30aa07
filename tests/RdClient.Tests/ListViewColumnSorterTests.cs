/*
 * Checks ListViewColumnSorter on column 1: "apple" comes before "Banana" ascending, which no
 * ordinal compare gives since 'B' is lower than 'a'. The order reverses descending, and
 * SortOrder.None makes Compare return 0.
 */
using System.Windows.Forms;
using Xunit;

public class ListViewColumnSorterTests
{
	[Fact]
	public void ComparesTheSortColumnInTheChosenOrder()
	{
		ListViewItem a = new ListViewItem(new[] { "z", "apple" });
		ListViewItem b = new ListViewItem(new[] { "a", "Banana" });
		ListViewColumnSorter sorter = new ListViewColumnSorter();
		sorter.SetSortColumn(1);
		sorter.SetSortOrder(SortOrder.Ascending);
		Assert.True(sorter.Compare(a, b) < 0);
		sorter.SetSortOrder(SortOrder.Descending);
		Assert.True(sorter.Compare(a, b) > 0);
		sorter.SetSortOrder(SortOrder.None);
		Assert.Equal(0, sorter.Compare(a, b));
	}
}
