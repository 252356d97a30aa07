/*
 * Base control that shows a host's documents as items and reacts to the mouse; subclasses supply
 * the item count, hit testing by point and item outlines, and the layout helper maps an index back
 * to its document. Pressing on or dragging over an item makes its document the host's active one.
 * Right-click opens the host's context menu, middle-click closes a document in tab mode, and
 * double-click toggles floating.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DragItem = WeifenLuo.WinFormsUI.Docking.IDockDragSource;

/// <summary>
/// Base implementation for controls that show the documents of a host as selectable and draggable items.
/// </summary>
internal abstract partial class DraggableItemControl : Control
{
    #region Fields

    private CollectionItem _host;

    #endregion

    #region Abstract Members

    protected internal abstract int GetItemCount();

    protected internal abstract void EnsureVisible(DocumentForm document);

    protected internal abstract int GetItemIndexAt(Point point);

    protected internal abstract GraphicsPath GetItemPath(int index);

    #endregion

    #region Construction
    protected DraggableItemControl(CollectionItem host)
    {
        _host = host;
        // Double buffering avoids flicker on repaint; making the control not selectable keeps
        // clicks from moving focus to it.
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.Selectable, false);
        // Required for OnDragOver to be raised at all.
        AllowDrop = true;
    }
    #endregion

    #region Accessors
    protected CollectionItem GetHost()
    {
        return _host;
    }

    protected CollectionItem.HostMode GetHostMode()
    {
        return GetHost().GetMode();
    }

    /// <summary>
    /// Created on first use and reused afterward.
    /// </summary>
    protected ItemLayoutHelper GetLayout()
    {
        if (layoutHelper == null)
        {
            layoutHelper = new ItemLayoutHelper(GetHost());
        }
        return layoutHelper;
    }
    #endregion

    #region Redraw

    /// <summary>
    /// Does nothing once the control is disposed; otherwise it hands off to OnRedraw, which is
    /// empty here.
    /// </summary>
    internal void RequestRedraw()
    {
        if (this.IsDisposed) return;
        OnRedraw();
    }

    protected virtual void OnRedraw()
    {
    }
    #endregion

    #region Mouse-based Operations

    /// <summary>
    /// Uses the current cursor position converted to client coordinates rather than the event
    /// coordinates; -1 means no item lies there.
    /// </summary>
    protected int GetItemIndexAtCursor()
    {
        return GetItemIndexAt(PointToClient(Control.MousePosition));
    }

    protected internal virtual ItemHandle CreateItemHandle(DocumentForm document)
    {
        return new ItemHandle(document);
    }

    /// <summary>
    /// Raises the MouseDown event.
    /// </summary>
    /// <param name="e">A MouseEventArgs that contains the event data.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        int index = GetItemIndexAtCursor();
        if (index != -1)
        {
            DocumentForm document = GetLayout().GetItem(index).GetDocument();
            // Sets the active document only when it changes.
            if (GetHost().GetActiveDocument() != document)
            {
                GetHost().SetActiveDocument(document);
            }
        }

        // A left press with auto-hide enabled, the strip enabled and end-user docking allowed on
        // the active document also calls ShowItem with that document's dock handler.
        if (e.Button == MouseButtons.Left &&
            GetHost().GetPanel().IsAutoHideEnabled() &&
                GetHost().IsStripEnabled() && GetHost().GetActiveDocument().GetDockHandler().AllowEndUserDocking)
        {
            GetHost().GetPanel().ShowItem((DragItem)GetHost().GetActiveDocument().GetDockHandler());
        }
    }

    protected bool IsDragEnabled()
    {
        return GetHost().AllowsDrag();
    }

    protected void ShowContextMenu(Point pos)
    {
        GetHost().ShowContextMenu(this, pos);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (e.Button == MouseButtons.Right)
        {
            ShowContextMenu(new Point(e.X, e.Y));
        }
        else if (e.Button == MouseButtons.Middle &&
            GetHost().GetMode() == CollectionItem.HostMode.Tabs)
        {
            int index = GetItemIndexAtCursor();
            if (index != -1)
            {
                DocumentForm document = GetLayout().GetItem(index).GetDocument();
                GetHost().CloseDocument(document);
            }
        }
    }

    [System.Security.Permissions.SecurityPermission(
        System.Security.Permissions.SecurityAction.LinkDemand,
            Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
        // On a double-click the base handler runs first; the clicked document's floating state is
        // then toggled only when CheckDockState accepts the opposite state.
        if (m.Msg == 0x203)
        {
            // WM_LBUTTONDBLCLK
            base.WndProc(ref m);
            int index = GetItemIndexAtCursor();
            if (GetHost().GetPanel().IsAutoHideEnabled() && index != -1)
            {
                DocumentForm document = GetLayout().GetItem(index).GetDocument();
                if (document.GetDockHandler().CheckDockState(!document.GetDockHandler().IsFloat) != 0)
                {
                    document.GetDockHandler().IsFloat = !document.GetDockHandler().IsFloat;
                }
            }
            // Returns so that the base handler does not run a second time.
            return;
        }
        base.WndProc(ref m);
    }

    protected override void OnDragOver(DragEventArgs e)
    {
        base.OnDragOver(e);

        int index = GetItemIndexAtCursor();
        if (index != -1)
        {
            DocumentForm document = GetLayout().GetItem(index).GetDocument();
            if (GetHost().GetActiveDocument() != document)
            {
                GetHost().SetActiveDocument(document);
            }
        }
    }
    #endregion

    protected internal partial class ItemHandle : IDisposable
    {
        private DocumentForm document;

        public ItemHandle(DocumentForm document)
        {
            this.document = document;
        }

        ~ItemHandle()
        {
            Dispose(false);
        }
        #region IDisposable Members
        /// <summary>
        /// Runs the Dispose(true) path, then suppresses the finalizer, which would otherwise call
        /// Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
