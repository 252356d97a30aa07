/*
 * Holds CollectionItem objects in a read-only view over a private list. Only these internal
 * methods change that list, and GetOrAdd and InsertUnique never add an item that is already
 * present.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class ItemCollection : ReadOnlyCollection<CollectionItem>
{
	internal ItemCollection()
		: base(new List<CollectionItem>())
	{

	}
	/// <summary>
	/// Returns the existing index when the item is present. Otherwise it appends the item and
	/// returns its new index, for example 3 after three items.
	/// </summary>
	internal int GetOrAdd(CollectionItem item)
	{
		if (base.Items.Contains(item))
		{
			return base.Items.IndexOf(item);
		}
		base.Items.Add(item);
		return base.Count - 1;
	}
	internal void InsertUnique(CollectionItem item, int index)
	{
		// Only an index that points at an existing slot is accepted. An index equal to Count is
		// ignored, so this method never appends and does nothing on an empty list.
		if (index < 0 || index > (base.Items.Count - 1))
		{
			return;
		}
		if (base.Contains(item))
		{
			return;
		}
		base.Items.Insert(index, item);
	}
	internal void ReleaseAll()
	{
		int i;
		for (i = base.Count - 1; i >= 0; i--)
		{
			base[i].Release();
		}
	}
	internal void Remove(CollectionItem item)
	{
		base.Items.Remove(item);
	}
}
