using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

/// <summary>
/// The app's DockPanelSuite theme, drawn from the DockPanelSkin that MainForm builds: pane tabs,
/// pane captions, the auto-hide strip, the window an auto-hidden pad slides out in and the window
/// splitters. The other parts are those of a fresh DockPanel's default theme.
/// </summary>
internal sealed class AppDockTheme : ThemeBase
{
	internal AppDockTheme(DockPanelSkin skin)
	{
		Skin = skin;
		DockPanelExtender defaults;
		using (DockPanel fresh = new DockPanel())
		{
			defaults = fresh.Theme.Extender;
		}
		Extender.DockWindowFactory = defaults.DockWindowFactory;
		Extender.DockPaneSplitterControlFactory = defaults.DockPaneSplitterControlFactory;
		Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
		Extender.DockOutlineFactory = defaults.DockOutlineFactory;
		Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
		Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
		Extender.FloatWindowFactory = defaults.FloatWindowFactory;
		Extender.DockPaneStripFactory = new Factories();
		Extender.WindowSplitterControlFactory = new Factories();
		Extender.AutoHideWindowFactory = new Factories();
		FactoryRegistry.FillExtender(Extender);
	}

	private sealed class Factories : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IAutoHideWindowFactory
	{
		public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new AutoHideWindow(panel); }

		public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new PaneTabStrip(pane); }

		public SplitterBase CreateSplitterControl(ISplitterHost host) { return new WindowSplitter(host); }
	}

	/// <summary>
	/// Fills a rectangle with a skin gradient.
	/// </summary>
	internal static void Fill(Graphics graphics, Rectangle bounds, Color start, Color end, LinearGradientMode mode)
	{
		if (bounds.Width <= 0 || bounds.Height <= 0)
		{
			return;
		}
		using (LinearGradientBrush brush = new LinearGradientBrush(bounds, start, end, mode))
		{
			graphics.FillRectangle(brush, bounds);
		}
	}

	internal static DockPanelSkin GetSkin(DockPanel panel)
	{
		return panel.Theme.Skin;
	}
}

/// <summary>
/// A pane's tabs: document tabs above the documents, pad tabs below the pads (shown when a pane
/// holds more than one pad).
/// </summary>
internal sealed class PaneTabStrip : DockPaneStripBase
{
	internal PaneTabStrip(DockPane pane)
		: base(pane)
	{
	}

	internal static int MeasureStrip(Font font)
	{
		return font.Height + 8;
	}

	/// <summary>
	/// Tab bounds from left to right, each as wide as its text. Takes the collection type itself: its
	/// Count and indexer hide the base list's, which a pane's DisplayingContents leaves empty.
	/// </summary>
	internal static Rectangle[] LayoutTabs(DockContentCollection contents, Font font)
	{
		Rectangle[] bounds = new Rectangle[contents.Count];
		int x = 2;
		for (int i = 0; i < bounds.Length; i++)
		{
			int width = TextRenderer.MeasureText(contents[i].DockHandler.TabText ?? string.Empty, font).Width + 16;
			bounds[i] = new Rectangle(x, 2, width, MeasureStrip(font) - 2);
			x += width + 1;
		}
		return bounds;
	}

	protected override int MeasureHeight()
	{
		if (Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1)
		{
			return 0;
		}
		return MeasureStrip(Font);
	}

	protected override void EnsureTabVisible(IDockContent content)
	{
		// The tabs do not scroll.
	}

	protected override int HitTest(Point point)
	{
		Rectangle[] bounds = LayoutTabs(DockPane.DisplayingContents, Font);
		for (int i = 0; i < bounds.Length; i++)
		{
			if (bounds[i].Contains(point))
			{
				return i;
			}
		}
		return -1;
	}

	public override GraphicsPath GetOutline(int index)
	{
		GraphicsPath path = new GraphicsPath();
		path.AddRectangle(RectangleToScreen(LayoutTabs(DockPane.DisplayingContents, Font)[index]));
		return path;
	}

	protected override Rectangle GetTabBounds(Tab tab)
	{
		return LayoutTabs(DockPane.DisplayingContents, Font)[Tabs.IndexOf(tab)];
	}

	protected override void OnRefreshChanges()
	{
		Invalidate();
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		DockPaneStripSkin skin = AppDockTheme.GetSkin(DockPane.DockPanel).DockPaneStripSkin;
		DockPanelGradient strip;
		TabGradient active;
		TabGradient inactive;
		if (Appearance == DockPane.AppearanceStyle.Document)
		{
			strip = skin.DocumentGradient.DockStripGradient;
			active = skin.DocumentGradient.ActiveTabGradient;
			inactive = skin.DocumentGradient.InactiveTabGradient;
		}
		else
		{
			strip = skin.ToolWindowGradient.DockStripGradient;
			active = skin.ToolWindowGradient.ActiveTabGradient;
			inactive = skin.ToolWindowGradient.InactiveTabGradient;
		}
		AppDockTheme.Fill(e.Graphics, ClientRectangle, strip.StartColor, strip.EndColor, strip.LinearGradientMode);
		Rectangle[] bounds = LayoutTabs(DockPane.DisplayingContents, Font);
		for (int i = 0; i < bounds.Length; i++)
		{
			IDockContent content = DockPane.DisplayingContents[i];
			TabGradient gradient = content == DockPane.ActiveContent ? active : inactive;
			AppDockTheme.Fill(e.Graphics, bounds[i], gradient.StartColor, gradient.EndColor, gradient.LinearGradientMode);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds[i]);
			TextRenderer.DrawText(e.Graphics, content.DockHandler.TabText, Font, bounds[i], gradient.TextColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
		}
	}
}

/// <summary>
/// A pad pane's caption: its title, a button that switches the pane between docked and auto-hidden,
/// and a close button when the active pad has one.
/// </summary>
internal sealed class PaneCaption : DockPaneCaptionBase
{
	internal PaneCaption(DockPane pane)
		: base(pane)
	{
	}

	protected override int MeasureHeight()
	{
		return Font.Height + 6;
	}

	private Rectangle GetAutoHideButtonBounds()
	{
		int size = Height - 6;
		return new Rectangle(Width - 2 * (size + 3), 3, size, size);
	}

	private Rectangle GetCloseButtonBounds()
	{
		int size = Height - 6;
		return new Rectangle(Width - (size + 3), 3, size, size);
	}

	private bool HasCloseButton()
	{
		return DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton;
	}

	protected override void OnRefreshChanges()
	{
		Invalidate();
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		DockPaneStripToolWindowGradient skin = AppDockTheme.GetSkin(DockPane.DockPanel).DockPaneStripSkin.ToolWindowGradient;
		TabGradient gradient = DockPane.IsActivated ? skin.ActiveCaptionGradient : skin.InactiveCaptionGradient;
		AppDockTheme.Fill(e.Graphics, ClientRectangle, gradient.StartColor, gradient.EndColor, gradient.LinearGradientMode);
		Rectangle text = new Rectangle(4, 0, GetAutoHideButtonBounds().Left - 4, Height);
		TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text, gradient.TextColor,
			TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
		// The auto-hide button is an outline while docked and filled while auto-hidden.
		using (Pen pen = new Pen(gradient.TextColor))
		{
			Rectangle button = GetAutoHideButtonBounds();
			e.Graphics.DrawRectangle(pen, button);
			if (DockPane.IsAutoHide)
			{
				using (Brush brush = new SolidBrush(gradient.TextColor))
				{
					e.Graphics.FillRectangle(brush, Rectangle.Inflate(button, -3, -3));
				}
			}
		}
		if (HasCloseButton())
		{
			e.Graphics.DrawImage(IconResources.GetCloseIcon(), GetCloseButtonBounds());
		}
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		if (e.Button != MouseButtons.Left)
		{
			return;
		}
		if (GetAutoHideButtonBounds().Contains(e.Location))
		{
			DockPane.DockState = DockHelper.ToggleAutoHideState(DockPane.DockState);
		}
		else if (HasCloseButton() && GetCloseButtonBounds().Contains(e.Location))
		{
			DockPane.CloseActiveContent();
		}
	}
}

/// <summary>
/// The strips along the panel's edges that hold the tabs of auto-hidden pads; clicking or hovering
/// a tab slides its pad out (done by the base).
/// </summary>
internal sealed class AutoHideTabStrip : AutoHideStripBase
{
	private static readonly DockState[] States = { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };

	internal AutoHideTabStrip(DockPanel panel)
		: base(panel)
	{
	}

	protected override int MeasureHeight()
	{
		return Font.Height + 8;
	}

	/// <summary>
	/// Each tab with its bounds: along the strip, as long as its text.
	/// </summary>
	private List<KeyValuePair<Tab, Rectangle>> LayoutTabs()
	{
		List<KeyValuePair<Tab, Rectangle>> tabs = new List<KeyValuePair<Tab, Rectangle>>();
		foreach (DockState state in States)
		{
			Rectangle strip = GetTabStripRectangle(state);
			bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
			int offset = 0;
			foreach (Pane pane in GetPanes(state))
			{
				foreach (Tab tab in pane.AutoHideTabs)
				{
					int length = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? string.Empty, Font).Width + 16;
					Rectangle bounds = vertical
						? new Rectangle(strip.X, strip.Y + offset, strip.Width, length)
						: new Rectangle(strip.X + offset, strip.Y, length, strip.Height);
					tabs.Add(new KeyValuePair<Tab, Rectangle>(tab, bounds));
					offset += length + 2;
				}
				offset += 6;
			}
		}
		return tabs;
	}

	protected override IDockContent HitTest(Point point)
	{
		foreach (KeyValuePair<Tab, Rectangle> tab in LayoutTabs())
		{
			if (tab.Value.Contains(point))
			{
				return tab.Key.Content;
			}
		}
		return null;
	}

	protected override Rectangle GetTabBounds(Tab tab)
	{
		foreach (KeyValuePair<Tab, Rectangle> item in LayoutTabs())
		{
			if (item.Key.Content == tab.Content)
			{
				return item.Value;
			}
		}
		return Rectangle.Empty;
	}

	/// <summary>
	/// Keeps the strip behind the dock windows: it spans the whole panel, and under Mono its Region
	/// (the edges only) does not keep it from covering them.
	/// </summary>
	protected override void OnLayout(LayoutEventArgs levent)
	{
		base.OnLayout(levent);
		if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1)
		{
			SendToBack();
		}
		Invalidate();
	}

	protected override void OnRefreshChanges()
	{
		Invalidate();
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		AutoHideStripSkin skin = AppDockTheme.GetSkin(DockPanel).AutoHideStripSkin;
		DockPanelGradient strip = skin.DockStripGradient;
		using (Brush back = new SolidBrush(DockPanel.DockBackColor))
		{
			e.Graphics.FillRectangle(back, ClientRectangle);
		}
		foreach (DockState state in States)
		{
			AppDockTheme.Fill(e.Graphics, GetTabStripRectangle(state), strip.StartColor, strip.EndColor, strip.LinearGradientMode);
		}
		TabGradient gradient = skin.TabGradient;
		using (Brush text = new SolidBrush(gradient.TextColor))
		using (StringFormat centered = new StringFormat())
		{
			centered.Alignment = StringAlignment.Center;
			centered.LineAlignment = StringAlignment.Center;
			foreach (KeyValuePair<Tab, Rectangle> tab in LayoutTabs())
			{
				AppDockTheme.Fill(e.Graphics, tab.Value, gradient.StartColor, gradient.EndColor, gradient.LinearGradientMode);
				e.Graphics.DrawRectangle(SystemPens.ControlDark, tab.Value);
				string caption = tab.Key.Content.DockHandler.TabText;
				if (tab.Value.Height > tab.Value.Width)
				{
					// Vertical text, drawn turned by 90 degrees about the tab's top-left corner.
					GraphicsState state = e.Graphics.Save();
					e.Graphics.TranslateTransform(tab.Value.Right, tab.Value.Top);
					e.Graphics.RotateTransform(90);
					e.Graphics.DrawString(caption, Font, text, new RectangleF(0, 0, tab.Value.Height, tab.Value.Width), centered);
					e.Graphics.Restore(state);
				}
				else
				{
					TextRenderer.DrawText(e.Graphics, caption, Font, tab.Value, gradient.TextColor,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				}
			}
		}
	}
}

/// <summary>
/// The bar between a dock area (or a slid-out pad) and the rest of the panel; dragging it resizes
/// the area.
/// </summary>
internal sealed class WindowSplitter : SplitterBase
{
	private readonly ISplitterHost host;

	internal WindowSplitter(ISplitterHost host)
	{
		this.host = host;
		BackColor = SystemColors.Control;
	}

	protected override int SplitterSize
	{
		get { return 4; }
	}

	protected override void StartDrag()
	{
		host.DockPanel.BeginDrag(host, host.DragControl.RectangleToScreen(Bounds));
	}
}

/// <summary>
/// The window an auto-hidden pad slides out in: the pad's pane with a splitter on its inner edge
/// (the package's base lays out neither).
/// </summary>
internal sealed class AutoHideWindow : DockPanel.AutoHideWindowControl
{
	internal AutoHideWindow(DockPanel panel)
		: base(panel)
	{
	}

	protected override void OnLayout(LayoutEventArgs levent)
	{
		if (DockState == DockState.DockLeftAutoHide)
		{
			m_splitter.Dock = DockStyle.Right;
		}
		else if (DockState == DockState.DockRightAutoHide)
		{
			m_splitter.Dock = DockStyle.Left;
		}
		else if (DockState == DockState.DockTopAutoHide)
		{
			m_splitter.Dock = DockStyle.Bottom;
		}
		else if (DockState == DockState.DockBottomAutoHide)
		{
			m_splitter.Dock = DockStyle.Top;
		}
		// Only the active pane is shown; the others wait outside the window.
		Rectangle shown = DisplayingRectangle;
		foreach (Control control in Controls)
		{
			DockPane pane = control as DockPane;
			if (pane != null)
			{
				pane.Bounds = pane == ActivePane ? shown : new Rectangle(-shown.Width, shown.Y, shown.Width, shown.Height);
			}
		}
		base.OnLayout(levent);
	}
}
