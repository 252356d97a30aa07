using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

/// <summary>
/// A pane of the WorkspacePanel (the package's DockPane), under the names the app calls. The
/// theme's pane factory (FactoryRegistry's DefaultViewFactory) makes every pane one of these.
/// </summary>
internal class CollectionItem : DockPane
{
	/// <summary>
	/// How the pane shows its contents: ToolWindow as pads, Tabs as document tabs (AppearanceStyle).
	/// </summary>
	public enum HostMode
	{
		ToolWindow = AppearanceStyle.ToolWindow,
		Tabs = AppearanceStyle.Document
	}

	#region Construction
	internal CollectionItem(DocumentForm content, DockState visibleState, bool show)
		: base(content, visibleState, show)
	{
	}

	internal CollectionItem(DocumentForm content, FloatWindow floatWindow, bool show)
		: base(content, floatWindow, show)
	{
	}

	internal CollectionItem(DocumentForm content, DockPane previousPane, DockAlignment alignment, double proportion, bool show)
		: base(content, previousPane, alignment, proportion, show)
	{
	}

	internal CollectionItem(DocumentForm content, Rectangle floatWindowBounds, bool show)
		: base(content, floatWindowBounds, show)
	{
	}
	#endregion

	#region Accessors
	public HostMode GetMode() { return (HostMode)Appearance; }

	public DocumentForm GetActiveDocument() { return (DocumentForm)ActiveContent; }

	public void SetActiveDocument(DocumentForm document) { ActiveContent = document; }

	public WorkspacePanel GetPanel() { return (WorkspacePanel)DockPanel; }

	public bool IsStripEnabled() { return AllowDockDragAndDrop; }
	#endregion

	#region Package members made internal in 3.1.1
	internal bool AllowsDrag() { return (bool)WorkspacePanel.CallInternal(this, "get_HasTabPageContextMenu"); }

	internal void ShowContextMenu(Control control, Point position) { WorkspacePanel.CallInternal(this, "ShowTabPageContextMenu", control, position); }

	internal void CloseDocument(DocumentForm document) { WorkspacePanel.CallInternal(this, "CloseContent", document); }

	internal void Release() { WorkspacePanel.CallInternal(this, "Close"); }
	#endregion
}

/// <summary>
/// A floating window of the WorkspacePanel (the package's FloatWindow).
/// </summary>
internal sealed class co : FloatWindow
{
	internal co(WorkspacePanel workspace, CollectionItem item)
		: base(workspace, item)
	{
	}

	internal co(WorkspacePanel workspace, CollectionItem item, Rectangle bounds)
		: base(workspace, item, bounds)
	{
	}
}

/// <summary>
/// The item handles of a pane's displayed documents, in tab order.
/// </summary>
internal sealed class ItemLayoutHelper
{
	private readonly CollectionItem host;

	internal ItemLayoutHelper(CollectionItem host)
	{
		this.host = host;
	}

	public int GetCount() { return host.DisplayingContents.Count; }

	public DraggableItemControl.ItemHandle GetItem(int index)
	{
		return new DraggableItemControl.ItemHandle((DocumentForm)host.DisplayingContents[index]);
	}
}

internal abstract partial class DraggableItemControl
{
	/// <summary>
	/// Created by GetLayout on first use.
	/// </summary>
	private ItemLayoutHelper layoutHelper;

	protected internal partial class ItemHandle
	{
		public DocumentForm GetDocument() { return document; }

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

/// <summary>
/// FactoryRegistry's default item strip: the tabs laid out as AppDockTheme's pane strip lays them out.
/// </summary>
internal sealed class hm : DraggableItemControl
{
	internal hm(CollectionItem host)
		: base(host)
	{
	}

	/// <summary>
	/// The strip's height (the pre-3.0 MeasureHeight).
	/// </summary>
	protected internal override int GetItemCount() { return PaneTabStrip.MeasureStrip(Font); }

	protected internal override void EnsureVisible(DocumentForm document)
	{
		// The tabs do not scroll.
	}

	protected internal override int GetItemIndexAt(Point point)
	{
		Rectangle[] bounds = PaneTabStrip.LayoutTabs(GetHost().DisplayingContents, Font);
		for (int i = 0; i < bounds.Length; i++)
		{
			if (bounds[i].Contains(point))
			{
				return i;
			}
		}
		return -1;
	}

	protected internal override GraphicsPath GetItemPath(int index)
	{
		GraphicsPath path = new GraphicsPath();
		path.AddRectangle(RectangleToScreen(PaneTabStrip.LayoutTabs(GetHost().DisplayingContents, Font)[index]));
		return path;
	}
}

/// <summary>
/// The other halves of the default factories: the theme's pane, caption and auto-hide strip.
/// </summary>
internal sealed partial class FactoryRegistry
{
	/// <summary>
	/// Puts the default pane, caption and auto-hide strip factories into a theme's extender.
	/// </summary>
	internal static void FillExtender(DockPanelExtender extender)
	{
		extender.DockPaneFactory = new DefaultViewFactory();
		extender.DockPaneCaptionFactory = new DefaultPanelFactory();
		extender.AutoHideStripFactory = new DefaultProviderFactory();
	}

	private sealed partial class DefaultProviderFactory : DockPanelExtender.IAutoHideStripFactory
	{
		public AutoHideStripBase CreateProvider(WorkspacePanel workspace) { return new AutoHideTabStrip(workspace); }

		AutoHideStripBase DockPanelExtender.IAutoHideStripFactory.CreateAutoHideStrip(DockPanel panel) { return CreateProvider((WorkspacePanel)panel); }
	}

	private sealed partial class DefaultPanelFactory : DockPanelExtender.IDockPaneCaptionFactory
	{
		public DockPaneCaptionBase CreatePanel(CollectionItem item) { return new PaneCaption(item); }

		DockPaneCaptionBase DockPanelExtender.IDockPaneCaptionFactory.CreateDockPaneCaption(DockPane pane) { return CreatePanel((CollectionItem)pane); }
	}

	private sealed partial class DefaultViewFactory : DockPanelExtender.IDockPaneFactory
	{
		public CollectionItem CreateView(DocumentForm owner, DockState position, bool animate) { return new CollectionItem(owner, position, animate); }

		public CollectionItem CreateView(DocumentForm owner, co source, bool animate) { return new CollectionItem(owner, source, animate); }

		public CollectionItem CreateView(DocumentForm owner, CollectionItem source, DockAlignment width, double ratio, bool animate) { return new CollectionItem(owner, source, width, ratio, animate); }

		public CollectionItem CreateView(DocumentForm owner, Rectangle bounds, bool animate) { return new CollectionItem(owner, bounds, animate); }

		DockPane DockPanelExtender.IDockPaneFactory.CreateDockPane(IDockContent content, DockState visibleState, bool show) { return new CollectionItem((DocumentForm)content, visibleState, show); }

		DockPane DockPanelExtender.IDockPaneFactory.CreateDockPane(IDockContent content, FloatWindow floatWindow, bool show) { return new CollectionItem((DocumentForm)content, floatWindow, show); }

		DockPane DockPanelExtender.IDockPaneFactory.CreateDockPane(IDockContent content, DockPane previousPane, DockAlignment alignment, double proportion, bool show) { return new CollectionItem((DocumentForm)content, previousPane, alignment, proportion, show); }

		DockPane DockPanelExtender.IDockPaneFactory.CreateDockPane(IDockContent content, Rectangle floatWindowBounds, bool show) { return new CollectionItem((DocumentForm)content, floatWindowBounds, show); }
	}
}

/// <summary>
/// Images of the docking buttons.
/// </summary>
internal static class IconResources
{
	private static Bitmap closeIcon;

	/// <summary>
	/// The close button's image: a blank 16x16 placeholder, made on first use.
	/// </summary>
	public static Bitmap GetCloseIcon()
	{
		if (closeIcon == null)
		{
			closeIcon = new Bitmap(16, 16);
		}
		return closeIcon;
	}
}
