/*
 * Orders ListView rows by the text of one column, compared case-insensitively under the installed
 * UI culture; the owner sets the column and the order, then assigns the sorter and starts a sort.
 */
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

internal sealed class ListViewColumnSorter : IComparer
{
   private int sortColumn;

   private SortOrder sortOrder;

   private CaseInsensitiveComparer comparer;

   public ListViewColumnSorter()
   {
      sortColumn = 0;
      sortOrder = SortOrder.None;
      comparer = new CaseInsensitiveComparer(CultureInfo.InstalledUICulture);
   }

   public int Compare(object x, object y)
   {
      ListViewItem firstItem = (ListViewItem)x;
      ListViewItem secondItem = (ListViewItem)y;
      // Each item must have a subitem at sortColumn, or the indexer throws; column 0 is the item's
      // own text.
      int result = comparer.Compare(firstItem.SubItems[sortColumn].Text, secondItem.SubItems[sortColumn].Text);
      if (sortOrder == SortOrder.Ascending)
      {
         return result;
      }
      if (sortOrder == SortOrder.Descending)
      {
         return -result;
      }
      // With SortOrder.None every pair compares equal, so a sort leaves the rows in their current
      // order.
      return 0;
   }

   internal void SetSortColumn(int value)
   {
      sortColumn = value;
   }

   internal int GetSortColumn()
   {
      return sortColumn;
   }

   internal void SetSortOrder(SortOrder value)
   {
      sortOrder = value;
   }

   internal SortOrder GetSortOrder()
   {
      return sortOrder;
   }
}
