using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RdClient;

/// <summary>
/// Implements a tree node collection to add some extra functionality.
/// </summary>
internal sealed class TreeNodeList : IEnumerator<ConnectionNode>, IList<ConnectionNode>
{
    #region Fields

    private TreeNodeCollection _nodes;
    /// <summary>
    /// Cursor of the list's own enumerator; -1 means before the first item.
    /// </summary>
    private int _iI = -1;
    #endregion Fields

    #region Construction
    internal TreeNodeList(TreeNodeCollection c)
    {
        _nodes = c;

        // The nodes the collection holds are already the list's items: each is taken as an RD
        // tree node, and the cursor is set as Add sets it, without adding the node again.
        foreach (TreeNode current in c)
        {
            ConnectionNode node = (ConnectionNode)current;

            if (node == null)
            {
                continue;
            }

            _iI = 0;
        }
    }
    #endregion Construction

    #region IDisposable
    /// <summary>
    /// Only suppresses finalization; the nodes are not disposed here.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
    #endregion IDisposable

    #region IList<ConnectionNode> Members

    /// <summary>
    /// Gets or sets an RD tree node at the provided index.
    /// </summary>
    /// <param name="index">Index of the RD tree node.</param>
    /// <returns>RD tree node on success; null on failure.</returns>
    public ConnectionNode this[int index]
    {
        // Out of range, the getter returns null while the setter throws.
        get
        {
            if (index < 0 || index >= _nodes.Count)
            {
                return null;
            }

            return (ConnectionNode)_nodes[index];
        }

        set
        {
            if (index < 0 || index >= _nodes.Count)
            {
                throw new ArgumentOutOfRangeException("Index must be within allowed indices.");
            }

            _nodes[index] = value;
        }
    }

    /// <summary>
    /// Gets an RD tree node located with the provided key.
    /// </summary>
    /// <param name="key">Key of the RD tree node to locate.</param>
    /// <returns>RD tree node on success; null otherwise.</returns>
    public ConnectionNode GetByKey(string key)
    {
        int index = IndexOfKey(key);
        // IndexOfKey returns -1 when no node has that key, so this yields null.
        if (index < 0 || index >= _nodes.Count)
        {
            return null;
        }
        return (ConnectionNode)_nodes[index];
    }

    /// <summary>
    /// Replaces the RD tree node located with the provided key.
    /// </summary>
    /// <param name="key">Key of the RD tree node to replace.</param>
    /// <param name="value">New RD tree node.</param>
    public void SetByKey(string key, ConnectionNode value)
    {
        int index = IndexOfKey(key);
        // Throws when the key is absent; otherwise replaces the first match.
        if (index < 0 || index >= _nodes.Count)
        {
            throw new ArgumentException("Key must represent one of the tree nodes: " + key);
        }

        _nodes[index] = value;
    }

    /// <summary>
    /// Adds an RD tree node.
    /// </summary>
    /// <param name="node"></param>
    public void Add(ConnectionNode node)
    {
        _nodes.Add(node);

        // The cursor of an empty list moves from -1 to 0 on the first add; otherwise it is left
        // alone.
        if (_iI == -1)
        {
            _iI = 0;
        }
    }

    /// <summary>
    /// Adds a bunch of RD tree nodes.
    /// </summary>
    /// <param name="nodes">RD tree node collection to add.</param>
    public void AddRange(ConnectionNode[] nodes)
    {
        _nodes.AddRange(nodes);

        if (_iI == -1)
        {
            _iI = 0;
        }
    }

    /// <summary>
    /// Clears all nodes.
    /// </summary>
    public void Clear()
    {
        // Disposes each subtree bottom-up before removing it, which also stops each desktop node's
        // monitor thread. Loops over the underlying collection, so the list's own cursor is not
        // used.
        foreach (ConnectionNode current in _nodes)
        {
            // Dispose all child nodes
            current.GetChildNodes().Clear();

            // Dispose this child
            current.Dispose();
        }

        _nodes.Clear();

        // Back to "before first" once the list is empty.
        _iI = -1;
    }

    /// <summary>
    /// Determines whether the RD tree node collection contains a specific value.
    /// </summary>
    /// <param name="item">Item to locate.</param>
    /// <returns>True on success; false on failure.</returns>
    public bool Contains(ConnectionNode item)
    {
        return _nodes.Contains(item);
    }

    /// <summary>
    /// Returns a value indicating whether the collection contains a TreeNode with the specified key.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <returns>True if the collection contains an element with the specified key; otherwise, false.</returns>
    public bool ContainsKey(string key)
    {
        return _nodes.ContainsKey(key);
    }
    /// <summary>
    /// Searches for RD tree nodes whose Name property matches the specified key. If the second argument is true,
    /// the node's children are searched recursively.
    /// </summary>
    /// <param name="key">Name.</param>
    /// <param name="value">Search recursively.</param>
    /// <returns>Array of RD tree nodes that match the specified criteria, and is empty if none is found.</returns>
    public ConnectionNode[] FindNodes(string key, bool value)
    {
        TreeNode[] find = _nodes.Find(key, value);

        ConnectionNode[] collection = new ConnectionNode[find.Length];
        for (int i = 0; i < find.Length; i++)
        {
            // Each match is cast, so a node of another type in the tree throws
            // InvalidCastException. No matches give an empty array.
            collection[i] = (ConnectionNode)find[i];
        }

        return collection;
    }

    /// <summary>
    /// Copies the elements of the RD tree node collection to an array, starting at a particular array index.
    /// </summary>
    /// <param name="array">Array destination.</param>
    /// <param name="arrayIndex">Array index.</param>
    public void CopyTo(ConnectionNode[] array, int arrayIndex)
    {
        _nodes.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Gets the number of nodes in the collection.
    /// </summary>
    public int Count
    {
        get
        {
            return _nodes.Count;
        }
    }

    /// <summary>
    /// Determines whether the RD tree node collection is read-only.
    /// </summary>
    public bool IsReadOnly
    {
        get
        {
            return _nodes.IsReadOnly;
        }
    }

    /// <summary>
    /// Removes the first instance of an RD tree node from the node collection.
    /// </summary>
    /// <param name="item">Item to remove.</param>
    /// <returns>Always true.</returns>
    public bool Remove(ConnectionNode item)
    {
        _nodes.Remove(item);

        // Keeps the cursor on a valid index after removal, or -1 once the list is empty. Returns
        // true even when the item was not present.
        if (_iI >= _nodes.Count)
        {
            _iI = _nodes.Count - 1;
        }

        return true;
    }

    /// <summary>
    /// Removes an RD tree node at the provided index.
    /// </summary>
    /// <param name="index">Index of the RD tree node to remove.</param>
    public void RemoveAt(int index)
    {
        _nodes.RemoveAt(index);

        if (_iI >= _nodes.Count)
        {
            _iI = _nodes.Count - 1;
        }
    }

    /// <summary>
    /// Returns the index of the specified tree node.
    /// </summary>
    /// <param name="node">Node to find.</param>
    /// <returns>Index.</returns>
    public int IndexOf(ConnectionNode node)
    {
        return _nodes.IndexOf(node);
    }
    /// <summary>
    /// Returns the index of the first occurrence of a tree node with the specified key.
    /// </summary>
    /// <param name="key">Key to find.</param>
    /// <returns>Index.</returns>
    public int IndexOfKey(string key)
    {
        return _nodes.IndexOfKey(key);
    }

    /// <summary>
    /// Creates a tree node using specified text and adds it to the tree node collection at the specified index.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="text">Text.</param>
    /// <returns>Tree node.</returns>
    public ConnectionNode InsertKeyed(int index, string text)
    {
        ConnectionNode node = new ConnectionNode(RdTreeView.NodeType.Root);
        node.Text = text;
        _nodes.Insert(index, node);
        return node;
    }

    /// <summary>
    /// Insert a tree node at a given position.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="node">Tree node.</param>
    public void Insert(int index, ConnectionNode node)
    {
        _nodes.Insert(index, node);
    }
    #endregion IList<ConnectionNode> Members

    #region IEnumerable<ConnectionNode> Members
    /// <summary>
    /// Returns an enumerator of its own over the nodes, so two loops over the same list at once
    /// do not share a cursor; the list's own cursor is left untouched.
    /// </summary>
    public IEnumerator<ConnectionNode> GetEnumerator()
    {
        return _nodes.Cast<ConnectionNode>().GetEnumerator();
    }
    #endregion IEnumerable<ConnectionNode> Members

    #region IEnumerable Members
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        // The non-generic path uses the collection's own enumerator and leaves _iI untouched.
        return _nodes.GetEnumerator();
    }
    #endregion IEnumerable Members

    #region IEnumerator<ConnectionNode> Members
    public ConnectionNode Current
    {
        // Valid only after MoveNext has returned true; at -1 the indexer throws.
        get { return (ConnectionNode)_nodes[_iI]; }
    }
    #endregion

    #region IEnumerator Members
    object System.Collections.IEnumerator.Current
    {
        get { return (ConnectionNode)_nodes[_iI]; }
    }

    public bool MoveNext()
    {
        // Keeps incrementing past the end; only Reset brings it back.
        _iI++;
        return _iI < _nodes.Count;
    }

    public void Reset()
    {
        _iI = -1;
    }
    #endregion IEnumerator Members
}

/// <summary>
/// Custom TreeView without cross-line drawing artifacts.
/// </summary>
public sealed class ConnectionTreeView : TreeView
{
    #region Fields
    private TreeNodeList _nodes;
    #endregion Fields

    #region Construction
    public ConnectionTreeView()
    {
        _nodes = new TreeNodeList(Nodes);

        // Initialize root node
        ConnectionNode root = new ConnectionNode(RdTreeView.NodeType.Root, true);
        GetNodeList().Add(root);

        SelectNode(root);
        // Draw selected nodes manually
        DrawMode = TreeViewDrawMode.OwnerDrawText;
        this.DrawNode += HandleDrawNode;
    }
    #endregion Construction

    #region Operations
    public ConnectionNode GetNodeAt2(Point pt)
    {
        // Null when no node lies at the point.
        return (ConnectionNode)GetNodeAt(pt);
    }

    internal ConnectionNode GetRootNode()
    {
        ConnectionNode rootNode = null;
        if (_nodes.Count > 0)
        {
            rootNode = _nodes[0];
        }
        return rootNode;
    }

    public ConnectionNode GetSelected()
    {
        return (ConnectionNode)SelectedNode;
    }

    public void SelectNode(ConnectionNode node)
    {
        SelectedNode = node;
    }
    #endregion Operations

    #region Helpers

    internal TreeNodeList GetNodeList()
    {
        return _nodes;
    }

    private void HandleDrawNode(object sender, DrawTreeNodeEventArgs e)
    {
        if ((e.State & TreeNodeStates.Selected) != 0)
        {
            System.Drawing.Brush RootColor = SystemBrushes.FromSystemColor(SystemColors.Highlight);
            e.Graphics.FillRectangle(RootColor, e.Bounds);
            System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, this.ForeColor, SystemColors.Highlight);
            System.Drawing.Rectangle rect = e.Bounds;
            // Text is drawn one pixel lower and one pixel taller than the bounds. Example: Y=20,
            // Height=16 gives Y=21, Height=17.
            rect.Y = rect.Y + 1;
            rect.Height = rect.Height + 1;
            System.Windows.Forms.TextRenderer.DrawText(e.Graphics, e.Node.Text, this.Font, rect, SystemColors.HighlightText, System.Windows.Forms.TextFormatFlags.Default);
        }
        else
        {
            e.DrawDefault = true;
        }
    }
    #endregion
}
