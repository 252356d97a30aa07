/*
 * Hosts the main window of a connection manager: a docking workspace with a tree of connection
 * nodes, two side pads and one document tab per open session. Tree clicks, selection and keys pass
 * through handlers that call TreeView_RefreshCommands to enable menu items and buttons, then raise
 * the static node-selected listeners. Session tabs report back through OnConnectionStateChanged
 * and OnLogChanged, which feed the status bar. Settings are read from currentFile by OnReload and
 * applied by ApplySettings; StoreCurrentSettings copies the window back into AppConfig before each
 * save. Power commands walk the tree by level and act on level-2 nodes through state-change
 * requests, wake calls or remote WMI methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Management;
using System.Media;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using DockPosition = WeifenLuo.WinFormsUI.Docking.DockState;

using RdClient;
using RdClient.Networking;

#region Class MainForm

/// <summary>
/// RdClient Main Windows class
/// </summary>
internal sealed partial class MainForm : Form
{
	#region Fields

	/// <summary>
	/// Per-instance multicast delegate that feeds the status bar. It stays null while no one
	/// subscribes, so every raise below checks for null first. It changes only through
	/// AddStatusListener and RemoveStatusListener.
	/// </summary>
	private StatusMessageHandler statusListeners;
	/// <summary>
	/// Static, so it is shared by every MainForm instance. It is raised with this form as sender
	/// after a selection or a connection-state change.
	/// </summary>
	private static NodeSelectedHandler nodeSelectedListeners;
	/// <summary>
	/// Static and argument-less. It is raised on load, on a language change and in ApplySettings;
	/// the constructor subscribes OnCultureChanged, so each raise relabels the menus.
	/// </summary>
	private static CultureChangedHandler cultureListeners;
	private TreePanel treeForm;
	private RightPadsPanel summaryForm;
	private DetailsPanel propertiesForm;
	/// <summary>
	/// Default settings path: the per-user application data folder, then decoded separators and the
	/// product name twice, then a decoded file name. OnLoad replaces it with a command-line path,
	/// and OnOpen and OnSaveAs with the chosen file. The constructor creates its folder.
	/// </summary>
	private string currentFile = String.Concat(new string[] {
		Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
		ResourceKeyDecoder.Decode(-287575988),
		ResourceStrings.blz(),
		ResourceKeyDecoder.Decode(-287575988),
		ResourceStrings.blz(),
		ResourceKeyDecoder.Decode(-287579407) });
	/// <summary>
	/// Becomes true only after a file has loaded or saved successfully. OnSave uses it to decide
	/// whether to ask for a file first, and the registration paths use it to decide whether the
	/// title shows a file name.
	/// </summary>
	private bool finishedStartup;
	/// <summary>
	/// Command-line arguments, kept until OnLoad passes them to ArgumentParser.GetSettingsPath.
	/// </summary>
	private string[] args;
	/// <summary>
	/// Receives progress text during construction and loading. OnLoad closes it in a finally block,
	/// and a failed load in OnReload closes it before showing an error.
	/// </summary>
	private AboutDialog splashForm;
	private IContainer components;
	private WorkspacePanel dockPanel;
	private MenuStrip menuStrip;
	private ToolStripMenuItem mnuFile;
	private ToolStripMenuItem mnuItemOpenSettings;
	private ToolStripSeparator mnuFileSeparator2;
	private ToolStripMenuItem mnuItemExit;
	/// <summary>
	/// Its drop-down is replaced by contextMenuAdmin in the constructor. The menu bar and the
	/// right-click menu therefore show the same items, and LocalizeComponents reaches the context
	/// items through this entry.
	/// </summary>
	private ToolStripMenuItem contextMenuConnect;
	private ToolStripMenuItem mnuView;
	private ToolStripMenuItem mnuItemToolBar;
	private ToolStripMenuItem mnuHelp;
	private ToolStripMenuItem mnuItemAbout;
	private StatusStrip statusStrip;
	private ToolStripMenuItem mnuItemStatusBar;
	private ToolStrip toolStrip;
	private ToolStripButton btnOpen;
	private ToolStripButton btnSave;
	private ToolStripSeparator toolSeparator1;
	private ToolStripButton btnAdd;
	private ToolStripButton btnDelete;
	private ToolStripButton btnDuplicate;
	private ToolStripButton btnMoveUp;
	private ToolStripButton btnMoveDown;
	private ToolStripButton btnConnectRdp;
	private ToolStripButton btnDisconnect;
	private ToolStripStatusLabel lblStatus;
	private ContextMenuStrip contextMenuAdmin;
	private ToolStripMenuItem mnuItemConnect;
	private ToolStripMenuItem mnuItemDisconnect;
	private ToolStripSeparator contextSeparator1;
	private ToolStripSeparator contextSeparator2;
	private ToolStripMenuItem mnuItemAdd;
	private ToolStripMenuItem mnuItemDelete;
	private ToolStripMenuItem mnuItemDuplicate;
	private ToolStripSeparator contextSeparator3;
	private ToolStripMenuItem mnuItemMoveUp;
	private ToolStripMenuItem mnuItemMoveDown;
	private ToolStripSeparator toolSeparator2;
	private ToolStripMenuItem mnuItemSave;
	private ToolStripMenuItem mnuItemSaveSettings;
	private ToolStripMenuItem mnuItemMenuBar;
	private ToolStripMenuItem mnuPower;
	private ToolStripMenuItem mnuItemShutdown;
	private ToolStripMenuItem mnuItemLogOff;
	private ToolStripMenuItem mnuItemRestart;
	private ToolStripMenuItem optionShowPads;
	/// <summary>
	/// Shows the tab text of the active document; OnActiveDocumentChanged keeps it current.
	/// </summary>
	private ToolStripLabel lblActiveDocument;
	private ToolStripSeparator toolSeparator3;
	private ToolStripMenuItem mnuItemEdit;
	private ToolStripButton btnEdit;
	private ToolStripButton btnReload;
	private ToolStripMenuItem mnuItemReload;
	private ToolStripMenuItem mnuItemWake;
	private ToolStripMenuItem mnuItemHelpContents;
	private ToolStripButton btnReportConnected;
	private ToolStripButton btnSpecialKey;
	private ToolStripButton btnResetState;
	private ToolStripSeparator toolSeparator5;
	private ToolStripSeparator mnuFileSeparator1;
	private ToolStripMenuItem mnuItemOptions;
	private ToolStripButton btnOptions;
	private ToolStripSeparator toolSeparator4;
	/// <summary>
	/// Each child item carries a culture name in its Tag. OnLoad enables or disables each one
	/// depending on whether that culture can be resolved.
	/// </summary>
	private ToolStripMenuItem optionLanguage;
	private ToolStripMenuItem optLangEnGB;
	private ToolStripMenuItem optLangPtBR;
	private ToolStripButton btnConnectHyperV;
	private ToolStripButton btnConnectVnc;
	private ToolStripMenuItem mnuItemWebsite;
	private ToolStripSeparator mnuHelpSeparator;
	private ToolStripMenuItem mnuItemRegistration;
	private ToolStripSeparator contextSeparator4;
	private ToolStripMenuItem mnuItemContextHelp;
	/// <summary>
	/// Status-bar icon that OnLogChanged swaps for the kind of the latest message.
	/// </summary>
	private ToolStripStatusLabel imgLogLevel;
	private ToolStripMenuItem mnuItemSuspend;
	private ToolStripMenuItem mnuItemOpenFolder;

	#endregion

	#region Public/Internal Core Interface

	/// <summary>
	/// The order matters: InitializeComponent must run first because every control field is null
	/// until then. Each panel is shown in dockPanel before handlers are attached to its tree view.
	/// The splash messages mark each stage for the user.
	/// </summary>
	internal MainForm(string[] args, AboutDialog splashForm)
	{
		this.args = args;
		this.splashForm = splashForm;

		// The InitializeComponent() call is required for Windows Forms designer support.
		this.InitializeComponent();

		// Sets the Renderer MenuStrip/Status/ToolStrip
		contextMenuConnect.DropDown = contextMenuAdmin;
		// A custom renderer for the status strip; the label starts empty until the first status
		// message arrives.
		this.statusStrip.Renderer = new StatusStripRenderer();
		this.lblStatus.Text = String.Empty;

		splashForm.SetMessage(ResourceStrings.GetSplashCreatingTree());

		this.treeForm = new TreePanel();
		this.treeForm.Show(this.dockPanel);
		// Two overloads of OnTreeNodeSelected are used. AfterSelect goes to the TreeViewEventArgs
		// one, which covers keyboard and programmatic selection. NodeMouseClick goes to the mouse
		// one, which also activates the node's tab and opens the context menu on a right click.
		this.treeForm.GetTreeView().AfterSelect += new TreeViewEventHandler(this.OnTreeNodeSelected);
		this.treeForm.GetTreeView().NodeMouseClick += new TreeNodeMouseClickEventHandler(this.OnTreeNodeSelected);
		this.treeForm.GetTreeView().NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.OnTreeViewDoubleClick);
		// Return in the tree is treated like a double click (see OnKeyDown). Losing focus
		// resynchronises the active-document label and the tree selection.
		this.treeForm.GetTreeView().KeyDown += new KeyEventHandler(this.OnKeyDown);
		this.treeForm.GetTreeView().LostFocus += new EventHandler(this.OnActiveDocumentChanged);

		splashForm.SetMessage(ResourceStrings.GetSplashCreatingPads());

		this.summaryForm = new RightPadsPanel();
		this.summaryForm.Show(this.dockPanel);

		splashForm.SetMessage(ResourceStrings.GetSplashCreatingDetails());

		this.propertiesForm = new DetailsPanel();
		this.propertiesForm.Show(this.dockPanel);

		// Subscribing OnLogChanged means that every raise of statusListeners ends up in the status
		// bar and the log. The culture subscription lets a later raise relabel this form.
		this.AddStatusListener(new StatusMessageHandler(this.OnLogChanged));
		AddCultureListener(new CultureChangedHandler(this.OnCultureChanged));
		this.dockPanel.AddActiveDocumentChanged(new EventHandler(this.OnActiveDocumentChanged));

		splashForm.SetMessage(ResourceStrings.GetSplashFormReady());

		// Directory.CreateDirectory also creates any missing parent folders. As a result, a first
		// save to the default path does not fail on a missing folder.
		if (!Directory.Exists(Path.GetDirectoryName(currentFile)))
			Directory.CreateDirectory(Path.GetDirectoryName(currentFile));
	}


	/// <summary>
	/// Lock-free add. The loop reads the current delegate and builds a combined copy, since
	/// delegates are immutable. CompareExchange stores the copy only if the field still holds what
	/// was read; otherwise it retries. Example: two callers add A and B at once, and both read
	/// null. The first stores A. The second finds A in place of null, loops, and stores A+B, so no
	/// handler is lost.
	/// </summary>
	internal void AddStatusListener(StatusMessageHandler handler)
	{
		StatusMessageHandler current, updated;
		do
		{
			current = statusListeners;
			updated = (StatusMessageHandler)Delegate.Combine(current, handler);
		}
		while (Interlocked.CompareExchange(ref statusListeners, updated, current) != current);
	}


	/// <summary>
	/// Same retry loop, using Delegate.Remove. Removing a handler that is not present leaves the
	/// list unchanged. Removing the only handler sets the field back to null. Delegates compare
	/// equal by target and method, so a freshly built delegate, as OnClosing passes, removes the
	/// one added earlier.
	/// </summary>
	internal void RemoveStatusListener(StatusMessageHandler handler)
	{
		StatusMessageHandler current, updated;
		do
		{
			current = statusListeners;
			updated = (StatusMessageHandler)Delegate.Remove(current, handler);
		}
		while (Interlocked.CompareExchange(ref statusListeners, updated, current) != current);
	}


	/// <summary>
	/// Static counterpart of AddStatusListener, for the node-selected list shared by all instances.
	/// </summary>
	internal static void AddNodeSelectedListener(NodeSelectedHandler handler)
	{
		NodeSelectedHandler current, updated;
		do
		{
			current = nodeSelectedListeners;
			updated = (NodeSelectedHandler)Delegate.Combine(current, handler);
		}
		while (Interlocked.CompareExchange(ref nodeSelectedListeners, updated, current) != current);
	}


	/// <summary>
	/// Static counterpart of RemoveStatusListener; the field becomes null once the last handler is
	/// removed.
	/// </summary>
	internal static void RemoveNodeSelectedListener(NodeSelectedHandler handler)
	{
		NodeSelectedHandler current, updated;
		do
		{
			current = nodeSelectedListeners;
			updated = (NodeSelectedHandler)Delegate.Remove(current, handler);
		}
		while (Interlocked.CompareExchange(ref nodeSelectedListeners, updated, current) != current);
	}


	/// <summary>
	/// Adds to the static culture list with the same compare-and-retry loop.
	/// </summary>
	internal static void AddCultureListener(CultureChangedHandler handler)
	{
		CultureChangedHandler current, updated;
		do
		{
			current = cultureListeners;
			updated = (CultureChangedHandler)Delegate.Combine(current, handler);
		}
		while (Interlocked.CompareExchange(ref cultureListeners, updated, current) != current);
	}


	/// <summary>
	/// Removes from the static culture list; an absent handler leaves the list as it was.
	/// </summary>
	internal static void RemoveCultureListener(CultureChangedHandler handler)
	{
		CultureChangedHandler current, updated;
		do
		{
			current = cultureListeners;
			updated = (CultureChangedHandler)Delegate.Remove(current, handler);
		}
		while (Interlocked.CompareExchange(ref cultureListeners, updated, current) != current);
	}

	#endregion


	#region Private/Internal Core Events

	protected override void Dispose(bool disposing)
	{
		// components holds the context menu created with this.components in InitializeComponent.
		// It is disposed only when called from Dispose(), not from the finalizer.
		if (disposing && (components != null)) { components.Dispose(); }
		base.Dispose(disposing);
	}


	/// <summary>
	/// Startup sequence. It brings the window forward, checks which languages can be used, relabels
	/// the menus, picks the settings file, then reloads it. The splash is closed in the finally
	/// block even when a step throws.
	/// </summary>
	private void OnLoad(object sender, EventArgs e)
	{
		try
		{
			//Moves form to foreground
			this.Activate();
			this.BringToFront();

			//Enables language selection menu depending on available culture resource file
			foreach (ToolStripMenuItem item in this.optionLanguage.DropDownItems)
			{
				// Each item has its own try block, so one failure disables only that item. The
				// culture whose name equals the decoded constant (also optLangEnGB's Tag) is
				// enabled without a check. Any other culture must resolve a satellite assembly,
				// and if none is found FileNotFoundException disables the item.
				try
				{
					CultureInfo culture = new CultureInfo((String)item.Tag);
					if (culture.Name != ResourceKeyDecoder.Decode(-287579452))
						Assembly.GetAssembly(typeof(MainForm)).GetSatelliteAssembly(culture);

					item.Enabled = true;
				}
				catch (FileNotFoundException)
				{
					item.Enabled = false;
				}
				catch (CultureNotFoundException)
				{
					// A culture this system does not know is unavailable as well.
					item.Enabled = false;
				}
			}

			// Raised before the settings load, so the menus already carry localized text when the
			// settings file is read.
			if (cultureListeners != null)
				cultureListeners();

			this.splashForm.SetMessage(ResourceStrings.GetSplashLoadingSettings());

			// A settings path from the command line replaces the default only when it is
			// non-empty.
			string settingPath = ArgumentParser.GetSettingsPath(this.args);
			if (!String.IsNullOrEmpty(settingPath))
			{
				this.currentFile = settingPath;
			}

			// The title carries no file name until a load succeeds.
			this.ApplyTitleText(String.Empty);

			// OnReload closes any tabs, loads currentFile if it exists and applies the result.
			this.OnReload(this, new EventArgs());
			this.splashForm.SetMessage(ResourceStrings.GetSplashApplyingSettings());

			//Startup sequence complete here
			PiSoLib.Windows.Log.Info(ResourceStrings.GetLogFormLoaded());
		}
		finally
		{
			this.splashForm.Close();
		}
	}


	/// <summary>
	/// Routes F1 help requests to the help contents.
	/// </summary>
	private void OnHelpRequested(object sender, HelpEventArgs e)
	{
		this.OnHelpContents(sender, e);
	}


	private void OnClosing(object sender, CancelEventArgs e)
	{
		// Runs only when closing has not been cancelled, so a cancelled close keeps every handler
		// attached. New delegate instances are enough for removal, because they compare equal by
		// target and method.
		if (!e.Cancel)
		{
			//Close events so we dont get sticky sender objects
			this.treeForm.GetTreeView().NodeMouseClick -= new TreeNodeMouseClickEventHandler(this.OnTreeNodeSelected);
			this.treeForm.GetTreeView().NodeMouseDoubleClick -= new TreeNodeMouseClickEventHandler(this.OnTreeViewDoubleClick);
			this.treeForm.GetTreeView().KeyDown -= new KeyEventHandler(this.OnKeyDown);
			this.treeForm.GetTreeView().LostFocus -= new EventHandler(this.OnActiveDocumentChanged);
			this.RemoveStatusListener(new StatusMessageHandler(this.OnLogChanged));

			// The tree's image list is disposed here while the form is closing.
			this.treeForm.GetTreeView().ImageList.Dispose();

			PiSoLib.Windows.Log.Info(ResourceStrings.GetLogFormClosed());
		}
	}


	/// <summary>
	/// Builds the resource key from a decoded prefix followed by the number; for example, reason 5
	/// gives the prefix followed by "5". It looks the key up in the configured culture. A missing
	/// key returns null, and the code then falls back to the unknown-reason text with the number
	/// formatted into it. A new ResourceManager is created on each call.
	/// </summary>
	internal static string GetLocalizedString(int failureReason)
	{
		ResourceManager manager = new ResourceManager(ResourceStrings.GetResourceBaseName(), typeof(MainForm).Assembly);

		//Localise Failure Reasons
		string errorString = manager.GetString(ResourceKeyDecoder.Decode(-287579427) + failureReason, AppConfig.Current.Culture);
		if (errorString == null)
			errorString = String.Format(CultureInfo.InvariantCulture, ResourceStrings.GetUnknownDisconnectReason(), failureReason);

		return errorString;
	}

	#endregion

	#region Support Methods

	/// <summary>
	/// Accessor used by the command handlers, which all read the selected node through the tree
	/// panel.
	/// </summary>
	internal TreePanel GetTreePanel()
	{
		return this.treeForm;
	}


	/// <summary>
	/// Return builds left-button click arguments for the selected node and passes them to the
	/// double-click handler. This activates the node's open tab or starts a connection. Other keys
	/// are ignored.
	/// </summary>
	private void OnKeyDown(object sender, KeyEventArgs e)
	{
		ConnectionNode selectedNode = this.GetTreePanel().GetSelectedNode();

		if (e.KeyCode == Keys.Return)
			this.OnTreeViewDoubleClick(sender, new TreeNodeMouseClickEventArgs(selectedNode, MouseButtons.Left, 0, 0, 0));
	}


	/// <summary>
	/// The cast requires every tree node to be a ConnectionNode. The node is selected explicitly
	/// because a mouse click, a right click in particular, does not always move the tree's
	/// selection before this event. The commands and context menu then refer to the node that was
	/// clicked.
	/// </summary>
	private void OnTreeNodeSelected(object sender, TreeNodeMouseClickEventArgs e)
	{
		ConnectionNode selectedNode = (ConnectionNode)e.Node;

		this.treeForm.GetTreeView().SelectNode(selectedNode);

		//Sets client focus if possible
		foreach (DocumentForm clientForm in this.dockPanel.GetContents())
		{
			// Tabs are matched by reference against the node's own tab, so two nodes with the same
			// text never activate each other's window.
			if (clientForm == selectedNode.GetTab())
			{
				clientForm.GetDockHandler().Activate();
				// Clearing the active auto-hide content slides any open auto-hide pane away, so
				// the activated document is not covered.
				this.dockPanel.SetActiveAutoHideContent(null);
				break;
			}
		}
		// Enabled states are refreshed before the context menu opens, so the menu shows the right
		// commands for this node.
		this.TreeView_RefreshCommands(selectedNode);

		//Show the Client menu on right-click
		if (e.Button == MouseButtons.Right)
		{
			this.contextMenuAdmin.Show(Cursor.Position);
		}
	}


	/// <summary>
	/// Only the left button counts. If the node already has an open tab it is activated; otherwise
	/// OnConnect starts a session with the node's default desktop type.
	/// </summary>
	private void OnTreeViewDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
	{
		if (e.Button == MouseButtons.Left)
		{
			ConnectionNode selectedNode = (ConnectionNode)e.Node;
			this.treeForm.GetTreeView().SelectNode(selectedNode);

			//----Check if Already Visible----
			bool canSetFocus = false;
			foreach (DocumentForm clientForm in this.dockPanel.GetContents())
			{
				if (clientForm == selectedNode.GetTab())
				{
					clientForm.GetDockHandler().Activate();
					canSetFocus = true;
					break;
				}
			}

			//----Create Connection----
			if (!canSetFocus)
				this.OnConnect(sender, e);
		}
	}


	/// <summary>
	/// Hides the context menu and updates the active-document label. It then searches the tree for
	/// nodes whose text matches the active tab's text, and selects the one whose tab is that same
	/// document object. The reference check matters because several nodes can share one text. It
	/// stops at the first match.
	/// </summary>
	private void OnActiveDocumentChanged(object sender, EventArgs e)
	{
		if (contextMenuAdmin.Visible)
		{
			contextMenuAdmin.Visible = false;
		}

		if (this.dockPanel.GetActiveDocument() != null)
		{
			this.lblActiveDocument.Text = this.dockPanel.GetActiveDocument().GetDockHandler().GetTabText();
		}
		else
		{
			this.lblActiveDocument.Text = String.Empty;
		}

		if (this.GetTreePanel().GetDockHandler().GetDockPanel().GetActiveDocument() != null)
		{
			ConnectionNode[] clientWindows = this.GetTreePanel().GetTreeView().GetNodeList().FindNodes(this.GetTreePanel().GetDockHandler().GetDockPanel().GetActiveDocument().GetDockHandler().GetTabText(), true);
			foreach (ConnectionNode childWindow in clientWindows)
			{
				if (childWindow.GetTab() == this.GetTreePanel().GetDockHandler().GetDockPanel().GetActiveDocument())
				{
					this.GetTreePanel().GetTreeView().SelectNode(childWindow);
					return;
				}
			}
		}
	}


	/// <summary>
	/// Sound rules: a handled message that is not an error plays Asterisk first. A handled Warning
	/// then also plays Exclamation, and a handled Error plays only Beep. Unhandled messages are
	/// silent. Example: a handled Warning plays Asterisk, then Exclamation, is written with
	/// Log.Warn and shows icon 47. Any kind other than these three keeps the current icon.
	/// </summary>
	private void OnLogChanged(SelectionEventArgs e)
	{
		if (e.IsHandled() && e.Target() != MessageKind.Error)
		{
			SystemSounds.Asterisk.Play();
		}

		//Notification
		switch (e.Target())
		{
			case MessageKind.Information:
				{
					imgLogLevel.Image = ImageResources.GetBitmap18();
					PiSoLib.Windows.Log.Info(e.Name());
					break;
				}
			case MessageKind.Warning:
				{
					imgLogLevel.Image = ImageResources.GetBitmap47();
					if (e.IsHandled())
					{
						SystemSounds.Exclamation.Play();
					}
					PiSoLib.Windows.Log.Warn(e.Name());
					break;
				}
			case MessageKind.Error:
				{
					imgLogLevel.Image = ImageResources.GetBitmap05();
					if (e.IsHandled())
					{
						SystemSounds.Beep.Play();
					}
					PiSoLib.Windows.Log.Error(e.Name());
					break;
				}
		}

		// Every occurrence of the decoded text is removed before the message reaches the status
		// label.
		string TrimmedLog = e.Name().Replace(ResourceKeyDecoder.Decode(-287579607), String.Empty);
		lblStatus.Text = TrimmedLog;

		// Resets the form cursor, which several callers set to a wait cursor before reporting.
		this.Cursor = Cursors.Default;
	}


	/// <summary>
	/// Records the new state on the node, reports it, refreshes the commands and notifies the node
	/// listeners. On a disconnect the node's selection index chooses both the text and the
	/// severity. -1 gives the unknown-error text; any other value is looked up by
	/// GetLocalizedString. Indexes 1 to 3 are reported as Information, and all others as Error.
	/// </summary>
	internal void OnConnectionStateChanged(ConnectionNode node, RdClient.ConnectionState state)
	{
		node.SetConnectionState(state);

		#region Disconnected
		if (state == RdClient.ConnectionState.Disconnected)
		{
			if (statusListeners != null)
			{
				// Example: an index of 2 gives the text for key prefix+"2", and the message goes
				// out as Information. Connect sets the index to 0 before connecting, so a
				// disconnect that leaves it at 0 takes the default branch and is reported as an
				// Error.
				string reason = (node.GetSelectionIndex() == -1) ?
					ResourceStrings.GetUnknownError() :
					GetLocalizedString(node.GetSelectionIndex());

				int errCode = node.GetSelectionIndex();
				switch (errCode)
				{
					case 1:
					case 2:
					case 3:
						statusListeners(
							new SelectionEventArgs(
								String.Format(
									AppConfig.Current.Culture,
									ResourceStrings.GetConnectionFailed(),
									node.Text,
									reason),
								MessageKind.Information));
						break;
					default:
						statusListeners(
							new SelectionEventArgs(
								String.Format(
									AppConfig.Current.Culture,
									ResourceStrings.GetConnectionFailed(),
									node.Text,
									reason),
								MessageKind.Error));
						break;
				}
			}
		}
		#endregion
		#region Connected
		else if (state == RdClient.ConnectionState.Connected)
		{
			if (statusListeners != null)
				statusListeners(
					new SelectionEventArgs(
						String.Format(
							AppConfig.Current.Culture,
							ResourceStrings.GetConnected(),
							node.Text),
						MessageKind.Information));
		}
		#endregion
		#region Connecting
		else if (state == RdClient.ConnectionState.Connecting)
		{
			if (statusListeners != null)
				statusListeners(
					new SelectionEventArgs(
						String.Format(
							AppConfig.Current.Culture,
							ResourceStrings.GetConnecting(),
							node.Text),
						MessageKind.Information));
		}
		#endregion

		// The refresh runs after SetConnectionState because the enabled rules read the node's
		// state.
		this.TreeView_RefreshCommands(node);

		// Node listeners get this form as sender, so they are notified after the commands already
		// match the new state.
		if (nodeSelectedListeners != null)
			nodeSelectedListeners(this, new NodeEventArgs(node));
	}


	/// <summary>
	/// Handles AfterSelect, which covers keyboard and programmatic selection. It refreshes commands
	/// and notifies listeners, but unlike the mouse overload it neither activates a tab nor opens
	/// the context menu.
	/// </summary>
	private void OnTreeNodeSelected(object sender, TreeViewEventArgs e)
	{
		ConnectionNode node = (ConnectionNode)e.Node;
		this.TreeView_RefreshCommands(node);

		if (nodeSelectedListeners != null)
			nodeSelectedListeners(this, new NodeEventArgs(node));
	}


	/// <summary>
	/// Relabels the menu bar and the toolbar. The context menu items are reached through
	/// contextMenuConnect, whose drop-down is contextMenuAdmin.
	/// </summary>
	private void OnCultureChanged()
	{
		this.LocalizeComponents(this.menuStrip.Items);
		this.LocalizeComponents(this.toolStrip.Items);
	}


	/// <summary>
	/// For each item it looks up three keys: the item Name for its text, Name plus one decoded
	/// suffix for its tooltip, and, on menu items, Name plus another for the shortcut display. A
	/// null result keeps the current value. It recurses into drop-downs, and layout is suspended
	/// around the whole pass.
	/// </summary>
	private void LocalizeComponents(ICollection collection)
	{
		ResourceManager manager = new ResourceManager(ResourceStrings.GetResourceBaseName(), typeof(MainForm).Assembly);
		this.SuspendLayout();

		this.mnuPower.ToolTipText = ResourceStrings.GetPowerMenuToolTip();

		foreach (ToolStripItem item in collection)
		{
			String text = manager.GetString(item.Name, AppConfig.Current.Culture);
			if (text != null)
			{
				item.Text = text;
			}
			String toolTipText = manager.GetString(item.Name + ResourceKeyDecoder.Decode(-287579615), AppConfig.Current.Culture);
			if (toolTipText != null)
			{
				item.ToolTipText = toolTipText;
			}

			// An exact type comparison, so subclasses of ToolStripMenuItem get no shortcut text
			// and are not recursed into.
			if (item.GetType() == typeof(ToolStripMenuItem))
			{
				ToolStripMenuItem menuItem = (ToolStripMenuItem)item;

				String shortcutKeys = manager.GetString(item.Name + ResourceKeyDecoder.Decode(-287579600), AppConfig.Current.Culture);
				if (shortcutKeys != null)
				{
					menuItem.ShortcutKeyDisplayString = shortcutKeys;
				}

				if (menuItem.HasDropDownItems)
				{
					//Handle recursion
					this.LocalizeComponents(menuItem.DropDownItems);
				}
			}
		}
		this.ResumeLayout();
	}

	#endregion

	#region File Serialization Methods

	/// <summary>
	/// The dialog starts on the current file, with a filter built from decoded pieces around the
	/// localized description. currentFile is updated only on OK and before OnReload, because
	/// OnReload reads that field. A cancel changes nothing. The dialog is disposed in every case.
	/// </summary>
	private void OnOpen(object sender, EventArgs e)
	{
		OpenFileDialog fileDialog = new OpenFileDialog();
		try
		{
			fileDialog.Filter = ResourceKeyDecoder.Decode(-287579617) + ResourceStrings.GetSettingsFileDescription() + ResourceKeyDecoder.Decode(-287579630);
			fileDialog.Title = mnuItemOpenSettings.ToolTipText;
			fileDialog.FileName = currentFile;
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				currentFile = fileDialog.FileName;

				this.OnReload(sender, e);

				PiSoLib.Windows.Log.Info(ResourceStrings.GetLogSettingsOpened());
			}
		}
		finally
		{
			fileDialog.Dispose();
		}
	}


	private void OnSave(object sender, EventArgs e)
	{
		// Until a file has been loaded or saved, the Save As dialog is shown first. The save below
		// then writes to currentFile, whether or not the dialog changed it.
		if (!finishedStartup)
			this.OnSaveAs(this, new EventArgs());

		try
		{
			Cursor.Current = Cursors.WaitCursor;

			// Window and layout state are copied into AppConfig before saving, so the file
			// reflects what is on screen.
			this.StoreCurrentSettings();
			AppConfig.Save(currentFile);

			//Applies Changes
			this.ApplyTitleText(currentFile);
			finishedStartup = true;
			// Success is sent as a handled Information message, which plays the Asterisk sound in
			// OnLogChanged.
			if (statusListeners != null)
				statusListeners(new SelectionEventArgs(ResourceStrings.GetSettingsSaved(), MessageKind.Information, true));
		}
		catch (Exception error)
		{
			// A failure goes both to the status listeners, as an Error, and to a modal message box
			// with the exception text appended.
			String errMessage = ResourceStrings.GetSettingsSaveFailed();

			if (statusListeners != null)
				statusListeners(new SelectionEventArgs(errMessage + error.Message, MessageKind.Error));

			MessageBox.Show(errMessage + error.Message,
				ResourceStrings.blz(), MessageBoxButtons.OK,
				MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}


	private void OnSaveAs(object sender, EventArgs e)
	{
		SaveFileDialog fileDialog = new SaveFileDialog();
		try
		{
			// The dialog opens in the current file's folder with the product name as the suggested
			// file name and the same filter as OnOpen.
			fileDialog.InitialDirectory = Path.GetDirectoryName(currentFile);
			fileDialog.FileName = ResourceStrings.blz();
			fileDialog.Filter = ResourceKeyDecoder.Decode(-287579617) + ResourceStrings.GetSettingsFileDescription() + ResourceKeyDecoder.Decode(-287579630);
			fileDialog.Title = this.mnuItemSaveSettings.ToolTipText;
			fileDialog.CheckFileExists = false; //Allows file creation

			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				// The chosen file becomes the current one only once it is written; a failure is
				// reported as Save reports it.
				try
				{
					// Current window state is stored into AppConfig before writing, as in OnSave.
					this.StoreCurrentSettings();
					AppConfig.Save(fileDialog.FileName);

					currentFile = fileDialog.FileName;
					finishedStartup = true;

					//Applies Changes
					this.ApplyTitleText(currentFile);
				}
				catch (Exception error)
				{
					String errMessage = ResourceStrings.GetSettingsSaveFailed();

					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(errMessage + error.Message, MessageKind.Error));

					MessageBox.Show(errMessage + error.Message,
						ResourceStrings.blz(), MessageBoxButtons.OK,
						MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}
		}
		finally
		{
			fileDialog.Dispose();
		}
	}


	/// <summary>
	/// Closes every session before loading, so no open tab refers to a node from the old tree. A
	/// missing file leaves the current settings in place and the title without a file name. A file
	/// that cannot be read or applied shows a message box. Other failures are swallowed, and the
	/// cursor is still reset.
	/// </summary>
	private void OnReload(object sender, EventArgs e)
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;

			// All session tabs are closed first, so no tab remains for a node from the tree being
			// replaced.
			this.ClientCloseAll();
			// The title drops the file name here; it gets it back only after a successful load.
			this.ApplyTitleText(String.Empty);

			if (File.Exists(currentFile))
			{
				try
				{
					// Order inside a load: load, set title, set finishedStartup, then
					// ApplySettings. If ApplySettings throws, the catch below still shows the
					// error, but the title and the flag have already been set.
					AppConfig.Load(currentFile);
					//Applies Changes
					this.ApplyTitleText(currentFile);
					finishedStartup = true;

					this.ApplySettings();
					PiSoLib.Windows.Log.Info(ResourceStrings.GetLogSettingsLoaded());
				}
				catch (FileNotFoundException)
				{
				}
				catch (Exception err)
				{
					// The splash is closed first so it does not stay on screen while the modal
					// error box waits. The message text is the exception's message, and the
					// caption carries the product name.
					this.splashForm.Close();

					string message = err.Message;

					String errText = ResourceStrings.GetSettingsLoadFailed();

					MessageBox.Show(message,
						String.Format(AppConfig.Current.Culture, errText, ResourceStrings.blz()),
						MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1);

					PiSoLib.Windows.Log.Warn(ResourceStrings.GetSettingsLoadFailed());
				}
			}
		}
		catch
		{
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}

	#endregion

	#region Session Management Methods

	/// <summary>
	/// Shows the same dialog as the About menu, modally over this form, and disposes it afterwards.
	/// </summary>
	private void OnOptions(object sender, EventArgs e)
	{
		AboutDialog formOptions = new AboutDialog(true);
		try
		{
			formOptions.ShowDialog(this);
		}
		finally
		{
			formOptions.Dispose();
		}
	}


	private void OnExit(object sender, EventArgs e)
	{
		// Closes every session tab before closing the form, which then raises the Closing handler.
		this.ClientCloseAll();
		this.Close();
	}


	/// <summary>
	/// Uses the node's default desktop type. A node without a desktop does nothing.
	/// </summary>
	private void OnConnect(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		if (node.GetDesktop() != null)
			this.Connect(node, node.GetDesktop().GetDefaultDesktop());
	}


	/// <summary>
	/// Connects the selected node with its RDP desktop settings; the Hyper-V and VNC handlers below
	/// differ only in the desktop they pass.
	/// </summary>
	private void OnConnectRdp(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		if (node.GetDesktop() != null)
			this.Connect(node, node.GetDesktop().GetRdpDesktop());
	}


	private void OnConnectHyperV(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		if (node.GetDesktop() != null)
			this.Connect(node, node.GetDesktop().GetHyperVDesktop());
	}


	private void OnConnectVnc(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		if (node.GetDesktop() != null)
			this.Connect(node, node.GetDesktop().GetVncDesktop());
	}


	/// <summary>
	/// Connection steps, in order: non-desktop nodes return at once; registration must have days
	/// left; local addresses are refused; an already open tab is activated. Then a tab is built for
	/// the desktop type, shown, wired to this form and connected. Any exception is reported through
	/// OnLogChanged, and a tab that was created is closed.
	/// </summary>
	private void Connect(ConnectionNode node, RdClient.DesktopType type)
	{
		try
		{
			//Sanity Check
			if (node.GetNodeType() != RdClient.RdTreeView.NodeType.Desktop)
				return;

			//Requires registration before connecting
			if (RdClient.Registration.RegManager.GetInstance().GetDaysRemaining() <= 0)
			{
				RegistrationForm regDialog = new RegistrationForm();
				try
				{
					regDialog.ShowDialog(this);
				}
				finally
				{
					regDialog.Dispose();
				}

				// After the registration dialog the title is rebuilt, with the file name only if a
				// file has loaded or saved. No connection is made; the user has to start it again.
				this.ApplyTitleText(finishedStartup ? currentFile : String.Empty);
				return;
			}

			// A local address is refused with an Error sent straight to OnLogChanged, so other
			// status listeners do not see it.
			if (ArgumentParser.IsLocalAddress(node.GetDesktop().GetServer()))
			{
				String Message = String.Format(
					AppConfig.Current.Culture,
					ResourceStrings.GetLocalHostRefused(),
					node.Text);

				//Critical
				this.OnLogChanged(new SelectionEventArgs(Message, MessageKind.Error));
				return;
			}
			// The wait cursor is set only after the early returns; the finally block resets it on
			// every path.
			Cursor.Current = Cursors.WaitCursor;

			//---Check if Already Visible---
			foreach (DocumentForm clientForm in this.dockPanel.GetContents())
			{
				if (clientForm == node.GetTab())
				{
					clientForm.GetDockHandler().Activate();
					return;
				}
			}

			//----Determine Desktop Connection----
			if (type == null || type.GetDefaultType() == DefaultType.NoSelection)
				throw new ConnectionException(ResourceStrings.GetNoDesktopType());

			// The tab type follows the desktop's default type, and the HyperV case creates an
			// RdpClientForm. An unknown value throws, and the catch below reports it.
			switch (type.GetDefaultType())
			{
				case DefaultType.RDP:
					node.SetTab(new RdpConnection(node));
					break;
				case DefaultType.HyperV:
					node.SetTab(new RdpClientForm(node));
					break;
				case DefaultType.VNC:
					node.SetTab(new VncConnection(node));
					break;
				default:
					throw new ArgumentException(ResourceStrings.GetUnknownDesktopType());
			}

			//---Create Client View---
			node.GetTab().TabText = node.Text;
			// The index is reset to 0 before each connect. OnConnectionStateChanged reads it on
			// disconnect, and 0 falls into the Error branch.
			node.SetSelectionIndex(0);

			// A maximized window mode shows the tab on its own, outside the dock panel; any other
			// mode docks it in the workspace.
			if (type.GetWindowMode() == WindowMode.Maximized)
				node.GetTab().Show();
			else
				node.GetTab().Show(this.dockPanel);

			//---Register Events---
			node.GetTab().AddConnectionStateHandler(new ConnectionStateChangedHandler(this.OnConnectionStateChanged));
			node.GetTab().AddStatusMessageHandler(new StatusMessageHandler(this.OnLogChanged));

			node.GetTab().ConfigureAndConnect();
		}
		catch (Exception err)
		{
			// The error text is the localized prefix, a decoded separator and the exception
			// message.
			this.OnLogChanged(new SelectionEventArgs(ResourceStrings.GetCreateConnectionFailed() + ResourceKeyDecoder.Decode(-287579521) + err.Message, MessageKind.Error));

			if (node.GetTab() != null)
				node.GetTab().CloseTab();
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}


	private void OnDisconnect(object sender, EventArgs e)
	{
		this.Disconnect(this.GetTreePanel().GetSelectedNode());
	}


	/// <summary>
	/// Level 0 recurses into each child group. Level 1 disconnects only children that are
	/// Connected. Deeper nodes disconnect their own tab, which must exist; TreeView_RefreshCommands
	/// enables this command for a leaf only while it is Connected. Example: the root calls each
	/// group, and each group disconnects just its connected leaves.
	/// </summary>
	private void Disconnect(ConnectionNode node)
	{
		if (node.Level == 0)
		{
			foreach (ConnectionNode treeNode in node.GetChildNodes())
				this.Disconnect(treeNode);
		}
		else if (node.Level == 1)
		{
			foreach (ConnectionNode childNode in node.GetChildNodes())
			{
				if (childNode.GetConnectionState() == RdClient.ConnectionState.Connected)
					this.Disconnect(childNode);
			}
		}
		else
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				node.GetTab().DisconnectAndStartTimer();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
	}


	private void OnAddNode(object sender, EventArgs e)
	{
		// editForm starts as null so the finally block can tell whether construction threw before
		// disposing. The wait cursor covers the dialog's construction.
		NodeEditForm editForm = null;
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			editForm = new NodeEditForm(this.treeForm, EditMode.Add);
			editForm.ShowDialog(this);
		}
		finally
		{
			if (editForm != null)
				editForm.Dispose();
			Cursor.Current = Cursors.Default;
		}
	}


	private void OnEditNode(object sender, EventArgs e)
	{
		NodeEditForm editForm = null;
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			editForm = new NodeEditForm(this.treeForm, EditMode.Edit);
			editForm.ShowDialog(this);
		}
		finally
		{
			if (editForm != null)
				editForm.Dispose();
			Cursor.Current = Cursors.Default;
		}
	}


	/// <summary>
	/// The tree panel removes the node; the command is enabled only for disconnected level-2 nodes.
	/// </summary>
	private void OnDeleteNode(object sender, EventArgs e)
	{
		ConnectionNode node = this.treeForm.GetSelectedNode();
		this.treeForm.RemoveNode(node);
	}


	private void OnDuplicateNode(object sender, EventArgs e)
	{
		NodeEditForm editForm = null;
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			editForm = new NodeEditForm(this.treeForm, EditMode.Duplicate);
			editForm.ShowDialog(this);
		}
		finally
		{
			if (editForm != null)
				editForm.Dispose();
			Cursor.Current = Cursors.Default;
		}
	}


	/// <summary>
	/// Moves the node one place within its parent. The index is read before RemoveAt, since a
	/// removed node's Index need not keep its old position. The top node, with index 0, cannot
	/// move up.
	/// </summary>
	private void OnMoveUp(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		if (node.Level > 0 && node.Index > 0)
		{
			ConnectionNode parent = node.GetParentNode();
			int index = node.Index;
			parent.GetChildNodes().RemoveAt(index);
			parent.GetChildNodes().Insert(index - 1, node);
			// Removing a node from the collection can move the tree's selection, so the moved node
			// is selected again.
			this.treeForm.GetTreeView().SelectNode(node);
		}
	}


	private void OnMoveDown(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		// The bound keeps the node off the last slot. Example with 3 siblings: index 1 passes (2 <
		// 3) and is reinserted at 2; index 2 fails (3 < 3). After RemoveAt, index + 1 is still a
		// valid insert point in the shorter list.
		if (node.Level > 0 && node.Index + 1 < node.GetParentNode().GetNodeCount(false))
		{
			ConnectionNode parent = node.GetParentNode();
			int index = node.Index;
			parent.GetChildNodes().RemoveAt(index);
			parent.GetChildNodes().Insert(index + 1, node);
			this.treeForm.GetTreeView().SelectNode(node);
		}
	}


	/// <summary>
	/// Runs from the last document to the first, because closing removes the document and shifts
	/// later indexes. Only content in the Document dock state is closed, so the docked tree and
	/// pads stay open. Example: with 3 documents it closes indexes 2, 1, then 0.
	/// </summary>
	private void ClientCloseAll()
	{
		//Closes all open client connections
		for (int count = this.dockPanel.GetDocuments().GetCount() - 1; count >= 0; count--)
		{
			if (this.dockPanel.GetDocuments().GetItem(count) != null && this.dockPanel.GetDocuments().GetItem(count).GetDockHandler().GetDockState() == DockPosition.Document)
			{
				DocumentForm clientForm = this.dockPanel.GetDocuments().GetItem(count);
				clientForm.GetDockHandler().Close();
			}
		}
	}

	#endregion

	#region Power Methods

	private void OnWake(object sender, EventArgs e)
	{
		this.Wake(this.GetTreePanel().GetSelectedNode());
	}


	/// <summary>
	/// Same level walk as Disconnect, but groups wake only children whose session is not active. A
	/// leaf with an active session gets an error box. An inactive leaf uses a state-change request
	/// when its desktop names a host. Otherwise it calls SendWakeOnLan for each MAC address.
	/// </summary>
	private void Wake(ConnectionNode node)
	{
		if (node.Level == 0)
		{
			foreach (ConnectionNode treeNode in node.GetChildNodes())
				this.Wake(treeNode);
		}
		else if (node.Level == 1)
		{
			foreach (ConnectionNode childNode in node.GetChildNodes())
			{
				if (!childNode.IsSessionActive())
					this.Wake(childNode);
			}
		}
		else if (!node.IsSessionActive())
		{
			// An empty host name selects the MAC-address path; a non-empty one selects the
			// state-change path.
			if (!String.IsNullOrEmpty(node.GetDesktop().GetHyperVDesktop().GetHost().GetName()))
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;

					node.GetConnectionInfo().RequestStateChange(SessionFlags.Enabled);
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetVmStarting(), node.GetDesktop().GetServer(), node.Text);
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
				}
				catch (ArgumentException err)
				{
					// Only ArgumentException also shows a modal box; it is reported as an
					// unhandled Error, so OnLogChanged plays Beep only for messages marked
					// handled.
					MessageBox.Show(err.Message, ResourceStrings.blz(), MessageBoxButtons.OK,
						MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetVmStartFailed(), node.GetDesktop().GetServer(), node.GetDesktop().GetServer(), node.Text) + err.Message;
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Error, false));
				}
				catch (Exception err)
				{
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetVmStartFailed(), node.GetDesktop().GetServer(), node.GetDesktop().GetServer(), node.Text) + err.Message;
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Error));
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
			else
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;

					// Addresses are handled in order; an exception stops the loop, so the
					// remaining addresses get no call.
					foreach (MACAddress macAddress in node.GetDesktop().GetMacAddresses())
						MacAddressLookup.SendWakeOnLan(macAddress);

					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetWakeOnLanSent(), node.GetDesktop().GetServer(), node.Text);
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
				}
				catch (Exception err)
				{
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetWakeOnLanFailed(), node.GetDesktop().GetServer(), node.GetDesktop().GetServer(), node.Text) + err.Message;
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Error));
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}
		else
		{
			// Reached for a leaf whose session is already active, and names the server in the
			// message.
			MessageBox.Show(String.Format(AppConfig.Current.Culture, ResourceStrings.GetHostStateInvalid(), node.GetDesktop().GetServer()),
				ResourceStrings.blz(), MessageBoxButtons.OK,
				MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
	}


	private void OnLogOff(object sender, EventArgs e)
	{
		this.LogOff(this.GetTreePanel().GetSelectedNode());
	}


	/// <summary>
	/// Walks the tree like Disconnect, but acts only on leaves whose session is active. The call
	/// uses the credential found from the node's RDP settings, and any exception from it is turned
	/// into an Error status message.
	/// </summary>
	private void LogOff(ConnectionNode node)
	{
		if (node.Level == 0)
		{
			foreach (ConnectionNode treeNode in node.GetChildNodes())
				this.LogOff(treeNode);
		}
		else if (node.Level == 1)
		{
			foreach (ConnectionNode childNode in node.GetChildNodes())
			{
				if (childNode.IsSessionActive())
					this.LogOff(childNode);
			}
		}
		else if (node.IsSessionActive())
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;

				RunShutdownAction(node.GetDesktop().GetServer(), node.GetDesktop().GetRdpDesktop().GetCredential().FindMatch(), ActionKind.LogOff);
				string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetLogOffSent(), node.GetDesktop().GetServer(), node.Text);
				if (statusListeners != null)
					statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
			}
			catch (Exception err)
			{
				string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetLogOffFailed(), node.GetDesktop().GetServer(), node.Text) + err.Message;
				if (statusListeners != null)
					statusListeners(new SelectionEventArgs(message, MessageKind.Error));
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}
		else
		{
			MessageBox.Show(String.Format(AppConfig.Current.Culture, ResourceStrings.GetHostStateInvalid(), node.GetDesktop().GetServer()),
				ResourceStrings.blz(), MessageBoxButtons.OK,
				MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
	}


	private void OnRestart(object sender, EventArgs e)
	{
		this.Restart(this.GetTreePanel().GetSelectedNode());
	}


	/// <summary>
	/// Same walk and reporting as LogOff, passing ActionKind.Restart to RunShutdownAction.
	/// </summary>
	private void Restart(ConnectionNode node)
	{
		if (node.Level == 0)
		{
			foreach (ConnectionNode treeNode in node.GetChildNodes())
				this.Restart(treeNode);
		}
		else if (node.Level == 1)
		{
			foreach (ConnectionNode childNode in node.GetChildNodes())
			{
				if (childNode.IsSessionActive())
					this.Restart(childNode);
			}
		}
		else if (node.IsSessionActive())
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;

				RunShutdownAction(node.GetDesktop().GetServer(), node.GetDesktop().GetRdpDesktop().GetCredential().FindMatch(), ActionKind.Restart);
				string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetRestartSent(), node.GetDesktop().GetServer(), node.Text);
				if (statusListeners != null)
					statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
			}
			catch (Exception err)
			{
				string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetRestartFailed(), node.GetDesktop().GetServer(), node.Text) + err.Message;
				if (statusListeners != null)
					statusListeners(new SelectionEventArgs(message, MessageKind.Error));
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}
		else
		{
			MessageBox.Show(String.Format(AppConfig.Current.Culture, ResourceStrings.GetHostStateInvalid(), node.GetDesktop().GetServer()),
				ResourceStrings.blz(), MessageBoxButtons.OK,
				MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
	}


	private void OnSuspend(object sender, EventArgs e)
	{
		this.Suspend(this.GetTreePanel().GetSelectedNode());
	}


	/// <summary>
	/// Same walk as LogOff. An active leaf whose desktop names a host gets a Saved state request;
	/// any other active leaf goes through SuspendRemoteHost with its RDP credential.
	/// </summary>
	private void Suspend(ConnectionNode node)
	{
		if (node.Level == 0)
		{
			foreach (ConnectionNode treeNode in node.GetChildNodes())
				this.Suspend(treeNode);
		}
		else if (node.Level == 1)
		{
			foreach (ConnectionNode childNode in node.GetChildNodes())
			{
				if (childNode.IsSessionActive())
					this.Suspend(childNode);
			}
		}
		else if (node.IsSessionActive())
		{
			if (!String.IsNullOrEmpty(node.GetDesktop().GetHyperVDesktop().GetHost().GetName()))
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;

					node.GetConnectionInfo().RequestStateChange(SessionFlags.Saved);
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetVmSaveSent(), node.GetDesktop().GetServer(), node.Text);
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
				}
				catch (Exception err)
				{
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetVmSaveFailed(), node.GetDesktop().GetServer(), node.Text) + err.Message;
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Error));
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
			else
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;

					SuspendRemoteHost(node.GetDesktop().GetServer(), node.GetDesktop().GetRdpDesktop().GetCredential().FindMatch());
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetSuspendSent(), node.GetDesktop().GetServer(), node.Text);
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
				}
				catch (Exception err)
				{
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetSuspendFailed(), node.GetDesktop().GetServer(), node.Text) + err.Message;
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Error));
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}
		else
		{
			MessageBox.Show(String.Format(AppConfig.Current.Culture, ResourceStrings.GetHostStateInvalid(), node.GetDesktop().GetServer()),
				ResourceStrings.blz(), MessageBoxButtons.OK,
				MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
	}


	private void OnShutdown(object sender, EventArgs e)
	{
		this.Shutdown(this.GetTreePanel().GetSelectedNode());
	}


	/// <summary>
	/// Same walk as Suspend. A named host gets a SHUT_DOWN state request; any other active leaf
	/// goes through RunShutdownAction with ActionKind.Shutdown.
	/// </summary>
	private void Shutdown(ConnectionNode node)
	{
		if (node.Level == 0)
		{
			foreach (ConnectionNode treeNode in node.GetChildNodes())
				this.Shutdown(treeNode);
		}
		else if (node.Level == 1)
		{
			foreach (ConnectionNode childNode in node.GetChildNodes())
			{
				if (childNode.IsSessionActive())
					this.Shutdown(childNode);
			}
		}
		else if (node.IsSessionActive())
		{
			if (!String.IsNullOrEmpty(node.GetDesktop().GetHyperVDesktop().GetHost().GetName()))
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;

					node.GetConnectionInfo().RequestStateChange(SessionFlags.SHUT_DOWN);
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetVmShutdownSent(), node.GetDesktop().GetServer(), node.Text);
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
				}
				catch (Exception err)
				{
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetVmShutdownFailed(), node.GetDesktop().GetServer(), node.Text) + err.Message;
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Error));
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
			else
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;

					RunShutdownAction(node.GetDesktop().GetServer(), node.GetDesktop().GetRdpDesktop().GetCredential().FindMatch(), ActionKind.Shutdown);
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetShutdownSent(), node.GetDesktop().GetServer(), node.Text);
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Warning, true));
				}
				catch (Exception err)
				{
					string message = String.Format(AppConfig.Current.Culture, ResourceStrings.GetShutdownFailed(), node.GetDesktop().GetServer(), node.Text) + err.Message;
					if (statusListeners != null)
						statusListeners(new SelectionEventArgs(message, MessageKind.Error));
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}
		else
		{
			MessageBox.Show(String.Format(AppConfig.Current.Culture, ResourceStrings.GetHostStateInvalid(), node.GetDesktop().GetServer()),
				ResourceStrings.blz(), MessageBoxButtons.OK,
				MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
	}


	/// <summary>
	/// Connects to the host through WMI. The scope path is a decoded prefix, the host and a decoded
	/// suffix. The stored password is decrypted only here. An Authority is added only when the
	/// credential has a domain; otherwise the scope keeps its default. The class's method is
	/// invoked twice in order, first with one value for the same parameter and then another.
	/// Exceptions reach Suspend, which reports them.
	/// </summary>
	private static void SuspendRemoteHost(string host, Credential credential)
	{
		ManagementScope scope = new ManagementScope(ResourceKeyDecoder.Decode(-287576627) + host + ResourceKeyDecoder.Decode(-287576638));
		scope.Options.EnablePrivileges = true;
		scope.Options.Username = credential.GetUsername();
		scope.Options.Password = StringCipher.Decrypt(credential.GetPassword());
		if (!String.IsNullOrEmpty(credential.GetDomain()))
		{
			scope.Options.Authority = ResourceKeyDecoder.Decode(-287580077) + credential.GetDomain();
		}

		ManagementClass processClass = null;
		try
		{
			processClass = new ManagementClass(scope, new ManagementPath(ResourceKeyDecoder.Decode(-287576624)), new ObjectGetOptions());
			ManagementBaseObject parameters = processClass.GetMethodParameters(ResourceKeyDecoder.Decode(-287576772));
			parameters[ResourceKeyDecoder.Decode(-287576783)] = ResourceKeyDecoder.Decode(-287576801);
			processClass.InvokeMethod(ResourceKeyDecoder.Decode(-287576772), parameters, null);
			parameters[ResourceKeyDecoder.Decode(-287576783)] = ResourceKeyDecoder.Decode(-287576728);
			processClass.InvokeMethod(ResourceKeyDecoder.Decode(-287576772), parameters, null);
		}
		finally
		{
			// Dispose runs even when an invoke throws; the scope connects on first use and needs
			// no separate close.
			if (processClass != null)
				processClass.Dispose();
		}
	}


	/// <summary>
	/// Builds the WMI scope as SuspendRemoteHost does, then works on the first instance of the
	/// decoded class. For LogOff the filled parameters are passed to the same method. Restart and
	/// Shutdown set their own code on the parameters, then call their own method names through the
	/// overload that takes no arguments. Exceptions propagate to the caller.
	/// </summary>
	private static void RunShutdownAction(string host, Credential credential, ActionKind action)
	{
		ManagementScope scope = new ManagementScope(ResourceKeyDecoder.Decode(-287576627) + host + ResourceKeyDecoder.Decode(-287576638));
		scope.Options.EnablePrivileges = true;
		scope.Options.Username = credential.GetUsername();
		scope.Options.Password = StringCipher.Decrypt(credential.GetPassword());
		if (!String.IsNullOrEmpty(credential.GetDomain()))
		{
			scope.Options.Authority = ResourceKeyDecoder.Decode(-287580077) + credential.GetDomain();
		}

		ManagementClass systemClass = null;
		ManagementObjectCollection instances = null;
		ManagementObject system = null;
		try
		{
			systemClass = new ManagementClass(scope, new ManagementPath(ResourceKeyDecoder.Decode(-287576744)), new ObjectGetOptions());
			instances = systemClass.GetInstances();
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator();
			// Only the first instance from the enumerator is used.
			enumerator.MoveNext();
			system = (ManagementObject)enumerator.Current;
			ManagementBaseObject parameters = system.GetMethodParameters(ResourceKeyDecoder.Decode(-287576900));
			parameters[ResourceKeyDecoder.Decode(-287576952)] = ResourceKeyDecoder.Decode(-287576933);

			if (action == ActionKind.LogOff)
			{
				parameters[ResourceKeyDecoder.Decode(-287576941)] = 4;
				system.InvokeMethod(ResourceKeyDecoder.Decode(-287576900), parameters, null);
			}
			else if (action == ActionKind.Restart)
			{
				parameters[ResourceKeyDecoder.Decode(-287576941)] = 6;
				system.InvokeMethod(ResourceKeyDecoder.Decode(-287576857), null);
			}
			else if (action == ActionKind.Shutdown)
			{
				parameters[ResourceKeyDecoder.Decode(-287576941)] = 5;
				system.InvokeMethod(ResourceKeyDecoder.Decode(-287576840), null);
			}
		}
		finally
		{
			// Disposal runs in reverse order of creation: the object, then the collection, then
			// the class.
			if (system != null)
				system.Dispose();
			if (instances != null)
				instances.Dispose();
			if (systemClass != null)
				systemClass.Dispose();
		}
	}

	#endregion

	#region View Methods

	private void OnToggleMenuBar(object sender, EventArgs e)
	{
		// Chained assignment runs right to left. The new value comes from the menu strip's current
		// visibility, and the same value is written to the menu check, the strip and AppConfig.
		AppConfig.Current.ShowMenuStrip = this.menuStrip.Visible = this.mnuItemMenuBar.Checked = !this.menuStrip.Visible;
	}


	private void OnToggleToolBar(object sender, EventArgs e)
	{
		// The new value comes from the check mark. Example: checked true gives false, so the item
		// is unchecked, the toolbar is hidden and AppConfig records false.
		AppConfig.Current.ShowToolStrip = this.toolStrip.Visible = this.mnuItemToolBar.Checked = !this.mnuItemToolBar.Checked;
	}


	private void OnToggleStatusBar(object sender, EventArgs e)
	{
		AppConfig.Current.ShowStatusStrip = this.statusStrip.Visible = this.mnuItemStatusBar.Checked = !this.mnuItemStatusBar.Checked;
	}


	private void OnTogglePads(object sender, EventArgs e)
	{
		// One check controls both right-hand pads, and the result is recorded in AppConfig.
		bool visible = this.optionShowPads.Checked = !this.optionShowPads.Checked;
		this.propertiesForm.SetVisible(visible);
		this.summaryForm.SetVisible(visible);
		AppConfig.Current.ShowRightPads = visible;
	}


	private void OnLanguageChanged(object sender, EventArgs e)
	{
		// Sets the configured culture and raises the culture listeners at once. The choice is
		// stored in AppConfig and reaches the file only on the next save.
		AppConfig.Current.Culture = new CultureInfo(ResourceKeyDecoder.Decode(-287579231));
		if (cultureListeners != null)
			cultureListeners();
	}


	private void OnLanguageChangedEx(object sender, EventArgs e)
	{
		// Same as OnLanguageChanged, with a second decoded culture name.
		AppConfig.Current.Culture = new CultureInfo(ResourceKeyDecoder.Decode(-287579562));
		if (cultureListeners != null)
			cultureListeners();
	}

	#endregion

	#region Help Menu

	private void OnContextHelp(object sender, EventArgs e)
	{
		string languageFolder = String.Empty;

		// A language subfolder is added only when the UI culture's two-letter name equals the
		// decoded constant that optLangPtBR also uses as its Tag; otherwise the folder stays
		// empty.
		if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == ResourceKeyDecoder.Decode(-287574183))
		{
			languageFolder = ResourceKeyDecoder.Decode(-287575988) + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		try
		{
			Cursor.Current = Cursors.WaitCursor;

			// A decoded program is started with an argument joined from a decoded prefix, the
			// startup folder, the optional language folder, the product name and a decoded topic.
			// Only the cursor reset is guarded, so a start failure propagates.
			String process = ResourceKeyDecoder.Decode(-287575996);
			Process.Start(process, String.Concat(new string[] {
				ResourceKeyDecoder.Decode(-287575975),
				Application.StartupPath,
				languageFolder,
				ResourceKeyDecoder.Decode(-287575988),
				ResourceStrings.blz(),
				ResourceKeyDecoder.Decode(-287579529) }));
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}


	/// <summary>
	/// Same launch as OnContextHelp with a different topic; F1 requests also land here through
	/// OnHelpRequested.
	/// </summary>
	private void OnHelpContents(object sender, EventArgs e)
	{
		string languageFolder = String.Empty;

		if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == ResourceKeyDecoder.Decode(-287574183))
		{
			languageFolder = ResourceKeyDecoder.Decode(-287575988) + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		try
		{
			Cursor.Current = Cursors.WaitCursor;

			String process = ResourceKeyDecoder.Decode(-287575996);
			Process.Start(process, String.Concat(new string[] {
				ResourceKeyDecoder.Decode(-287575975),
				Application.StartupPath,
				languageFolder,
				ResourceKeyDecoder.Decode(-287575988),
				ResourceStrings.blz(),
				ResourceKeyDecoder.Decode(-287576662) }));
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}


	private void OnWikiClick(object sender, EventArgs e)
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;

			// Opens the system default browser on a decoded address followed by the UI culture's
			// two-letter language name.
			String process = PiSoLib.Windows.WinOS.SystemDefaultBrowser;
			Process.Start(process, ResourceKeyDecoder.Decode(-287576671) +
				CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}


	private void AboutMenu_Click(object sender, EventArgs e)
	{
		AboutDialog aboutForm = new AboutDialog(true);
		try
		{
			aboutForm.ShowDialog(this);
		}
		finally
		{
			aboutForm.Dispose();
		}
	}


	private void RegistrationMenu_Click(object sender, EventArgs e)
	{
		RegistrationForm regDialog = new RegistrationForm();
		try
		{
			regDialog.ShowDialog(this);
		}
		finally
		{
			regDialog.Dispose();
		}

		// The title is rebuilt after the dialog closes, with a file name only if a file has loaded
		// or saved.
		this.ApplyTitleText(finishedStartup ? currentFile : String.Empty);
	}


	/// <summary>
	/// Starts a process on a path made of the executable's folder and a decoded suffix. Any
	/// exception is absorbed with a beep.
	/// </summary>
	private void ExeDirectoryViaGui(object sender, EventArgs e)
	{
		try
		{
			String appPath = Path.GetDirectoryName(Application.ExecutablePath);
			Process.Start(appPath + ResourceKeyDecoder.Decode(-287576596));
		}
		catch (Exception)
		{
			SystemSounds.Beep.Play();
		}
	}


	private void OnReportConnected(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		// Only level-2 nodes are used; the button is enabled only while the node is Connected, so
		// its tab exists then.
		if (node != null && node.Level == 2)
			node.GetTab().ReportConnected();
	}


	private void OnReportSpecialKey(object sender, EventArgs e)
	{
		ConnectionNode node = this.GetTreePanel().GetSelectedNode();
		if (node != null && node.Level == 2)
			node.GetTab().ReportSpecialKeyPressed();
	}


	private void OnResetState(object sender, EventArgs e)
	{
		// Reports success as a handled Information message, which plays Asterisk.
		NativeMethods.ResetState();
		if (statusListeners != null)
			statusListeners(new SelectionEventArgs(ResourceStrings.GetResetDone(), MessageKind.Information, true));
	}

	#endregion


	#region Startup Methods

	/// <summary>
	/// The title is the product name, a decoded separator and the assembly version. A non-empty
	/// file name is appended after a second decoded separator; null or empty adds nothing.
	/// </summary>
	private void ApplyTitleText(string fileName)
	{
		this.Text = ResourceStrings.blz() + ResourceKeyDecoder.Decode(-287579521) + PiSoLib.Windows.Utilities.GetVersion(typeof(MainForm), true);
		if (!String.IsNullOrEmpty(fileName))
		{
			this.Text = this.Text + ResourceKeyDecoder.Decode(-287576585) + fileName;
		}
	}


	/// <summary>
	/// Enables commands by node level (0 root, 1 group, 2 desktop) and state. Example: a
	/// disconnected desktop gets connect, edit, duplicate and delete, but not disconnect. A group
	/// gets disconnect, meaning every connected child, but no connect. Short-circuiting matters
	/// below: the root never calls GetParentNode, and groups never call GetDesktop.
	/// </summary>
	private void TreeView_RefreshCommands(ConnectionNode node)
	{
		this.mnuItemConnect.Enabled = this.btnConnectRdp.Enabled = this.btnConnectHyperV.Enabled = this.btnConnectVnc.Enabled =
			node.GetConnectionState() != RdClient.ConnectionState.Connected && node.Level == 2;
		this.mnuItemDisconnect.Enabled = this.btnDisconnect.Enabled =
			node.Level < 2 || node.GetConnectionState() == RdClient.ConnectionState.Connected;
		this.mnuItemDisconnect.ToolTipText = node.Level == 2 ? ResourceStrings.GetDisconnectToolTip() : ResourceStrings.GetDisconnectAllToolTip();

		this.mnuPower.Enabled = true;

		// && binds tighter than ||. Groups and the root are always enabled; a leaf needs an
		// inactive session and either at least one MAC address or a host name.
		this.mnuItemWake.Enabled = node.Level < 2 || !node.IsSessionActive() &&
			(node.GetDesktop().GetMacAddresses() != null && node.GetDesktop().GetMacAddresses().Length > 0 ||
			!String.IsNullOrEmpty(node.GetDesktop().GetHyperVDesktop().GetHost().GetName()));
		// An enabled group shows the group tooltip, while the root and an enabled leaf show none.
		// A disabled leaf explains why.
		this.mnuItemWake.ToolTipText = this.mnuItemWake.Enabled ?
			(node.Level == 1 ? ResourceStrings.GetWakeGroupToolTip() : String.Empty) :
			ResourceStrings.GetWakeUnavailableToolTip();

		this.mnuItemLogOff.Enabled = this.mnuItemRestart.Enabled = node.Level < 2 || node.IsSessionActive();
		// Enabled already equals Level < 2 || active, so the offline tooltip appears only on a
		// leaf without an active session.
		this.mnuItemLogOff.ToolTipText = (node.Level < 2 || this.mnuItemLogOff.Enabled) ? String.Empty : ResourceStrings.GetHostOfflineToolTip();
		this.mnuItemRestart.ToolTipText = (node.Level < 2 || this.mnuItemRestart.Enabled) ? String.Empty : ResourceStrings.GetHostOfflineToolTip();

		this.mnuItemSuspend.Enabled = node.Level < 2 || node.IsSessionActive();
		this.mnuItemSuspend.ToolTipText = this.mnuItemSuspend.Enabled ?
			(node.Level == 1 ? ResourceStrings.GetGroupActionToolTip() : String.Empty) :
			ResourceStrings.GetHostOfflineToolTip();

		this.mnuItemShutdown.Enabled = node.Level < 2 || node.IsSessionActive();
		this.mnuItemShutdown.ToolTipText = this.mnuItemShutdown.Enabled ?
			(node.Level == 1 ? ResourceStrings.GetGroupActionToolTip() : String.Empty) :
			ResourceStrings.GetHostOfflineToolTip();

		// Edit, duplicate and delete require a leaf in the Disconnected state, so Connecting and
		// Connected sessions are excluded.
		this.mnuItemEdit.Enabled = this.btnEdit.Enabled = node.Level == 2 && node.GetConnectionState() == RdClient.ConnectionState.Disconnected;
		this.mnuItemDuplicate.Enabled = this.btnDuplicate.Enabled = node.Level == 2 && node.GetConnectionState() == RdClient.ConnectionState.Disconnected;
		this.mnuItemDelete.Enabled = this.btnDelete.Enabled = node.Level == 2 && node.GetConnectionState() == RdClient.ConnectionState.Disconnected;
		this.mnuItemMoveUp.Enabled = this.btnMoveUp.Enabled = node.Level > 0 && node.Level <= 2 && node.Index > 0;
		this.mnuItemMoveDown.Enabled = this.btnMoveDown.Enabled = node.Level > 0 && node.Level <= 2 && node.Index + 1 < node.GetParentNode().GetNodeCount(false);

		// Both session buttons follow the Connected state alone, which is what their handlers rely
		// on before calling the tab.
		this.btnReportConnected.Enabled = node.GetConnectionState() == RdClient.ConnectionState.Connected;
		this.btnSpecialKey.Enabled = node.GetConnectionState() == RdClient.ConnectionState.Connected;
	}


	/// <summary>
	/// Raises the culture listeners first, so the culture read from the file relabels the menus. It
	/// then restores window geometry, bar visibility, each panel's docked width, dock state and
	/// auto-hide width, and pad visibility. It ends by refreshing the tree. OnReload calls it only
	/// after AppConfig.Load.
	/// </summary>
	private void ApplySettings()
	{
		if (cultureListeners != null)
			cultureListeners();

		//Applies defaults
		this.WindowState = AppConfig.Current.WindowState;
		this.Top = AppConfig.Current.Top;
		this.Left = AppConfig.Current.Left;
		this.Width = AppConfig.Current.Width;
		this.Height = AppConfig.Current.Height;

		// The menu check and the control's visibility are set from one config value, so they
		// cannot disagree after a load.
		this.mnuItemMenuBar.Checked = this.menuStrip.Visible = AppConfig.Current.ShowMenuStrip;
		this.mnuItemToolBar.Checked = this.toolStrip.Visible = AppConfig.Current.ShowToolStrip;
		this.mnuItemStatusBar.Checked = this.statusStrip.Visible = AppConfig.Current.ShowStatusStrip;

		this.treeForm.DockPanel.SetDockLeftPortion(AppConfig.TreeLayout.Width);
		// The auto-hide flag selects between the auto-hide and docked state for the left side; the
		// pads use the right side.
		this.treeForm.GetPane().SetDockState(AppConfig.TreeLayout.AutoHide ? DockPosition.DockLeftAutoHide : DockPosition.DockLeft);
		this.treeForm.GetDockHandler().SetAutoHidePortion(AppConfig.TreeLayout.HideWidth);

		this.summaryForm.DockPanel.SetDockRightPortion(AppConfig.PadsLayout.Width);
		this.summaryForm.GetPane().SetDockState(AppConfig.PadsLayout.AutoHide ? DockPosition.DockRightAutoHide : DockPosition.DockRight);
		this.summaryForm.GetDockHandler().SetAutoHidePortion(AppConfig.PadsLayout.HideWidth);

		this.propertiesForm.DockPanel.SetDockRightPortion(AppConfig.DetailsLayout.Width);
		this.propertiesForm.GetPane().SetDockState(AppConfig.DetailsLayout.AutoHide ? DockPosition.DockRightAutoHide : DockPosition.DockRight);
		this.propertiesForm.GetDockHandler().SetAutoHidePortion(AppConfig.DetailsLayout.HideWidth);

		// One setting drives both pads and the View menu check.
		bool visible = AppConfig.Current.ShowRightPads;
		this.propertiesForm.SetVisible(visible);
		this.summaryForm.SetVisible(visible);
		this.optionShowPads.Checked = visible;
		this.treeForm.RefreshTree();
	}


	/// <summary>
	/// Mirrors ApplySettings in reverse, before each AppConfig.Save. Bar visibility is read from
	/// the menu checks. Each auto-hide flag is true only when the panel's current dock state is the
	/// auto-hide state for its side. The tree panel saves its own layout first.
	/// </summary>
	private void StoreCurrentSettings()
	{
		this.treeForm.SaveLayout(); //Save TreeView width etc

		AppConfig.Current.WindowState = this.WindowState;
		AppConfig.Current.Top = this.Top;
		AppConfig.Current.Left = this.Left;
		AppConfig.Current.Width = this.Width;
		AppConfig.Current.Height = this.Height;
		AppConfig.Current.ShowMenuStrip = this.mnuItemMenuBar.Checked;
		AppConfig.Current.ShowToolStrip = this.mnuItemToolBar.Checked;
		AppConfig.Current.ShowStatusStrip = this.mnuItemStatusBar.Checked;
		AppConfig.Current.ShowRightPads = this.optionShowPads.Checked;

		AppConfig.TreeLayout.Width = this.treeForm.DockPanel.GetDockLeftPortion();
		AppConfig.TreeLayout.AutoHide = this.treeForm.GetDockHandler().GetDockState() == DockPosition.DockLeftAutoHide;
		AppConfig.TreeLayout.HideWidth = this.treeForm.GetDockHandler().GetAutoHidePortion();
		AppConfig.PadsLayout.Width = this.summaryForm.DockPanel.GetDockRightPortion();
		AppConfig.PadsLayout.AutoHide = this.summaryForm.GetDockHandler().GetDockState() == DockPosition.DockRightAutoHide;
		AppConfig.PadsLayout.HideWidth = this.summaryForm.GetDockHandler().GetAutoHidePortion();
		AppConfig.DetailsLayout.Width = this.propertiesForm.DockPanel.GetDockRightPortion();
		AppConfig.DetailsLayout.AutoHide = this.propertiesForm.GetDockHandler().GetDockState() == DockPosition.DockRightAutoHide;
		AppConfig.DetailsLayout.HideWidth = this.propertiesForm.GetDockHandler().GetAutoHidePortion();
	}
	#endregion

	#region Windows Form Designer generated code

	/// <summary>
	/// Designer setup. Each control's Name and resource key come from decoded strings;
	/// LocalizeComponents later uses those Names as resource keys. The method also wires every
	/// Click handler and builds the dock panel skin from system colors. The form is set up as a
	/// maximized MDI container with Closing, Load and HelpRequested handlers.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
		DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
		AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
		DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
		TabGradient tabGradient1 = new TabGradient();
		DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
		DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
		TabGradient tabGradient2 = new TabGradient();
		DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
		TabGradient tabGradient3 = new TabGradient();
		DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
		TabGradient tabGradient4 = new TabGradient();
		TabGradient tabGradient5 = new TabGradient();
		DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
		TabGradient tabGradient6 = new TabGradient();
		TabGradient tabGradient7 = new TabGradient();
		this.menuStrip = new MenuStrip();
		this.mnuFile = new ToolStripMenuItem();
		this.mnuItemOpenSettings = new ToolStripMenuItem();
		this.mnuItemSave = new ToolStripMenuItem();
		this.mnuItemSaveSettings = new ToolStripMenuItem();
		this.mnuItemReload = new ToolStripMenuItem();
		this.mnuFileSeparator1 = new ToolStripSeparator();
		this.mnuItemOptions = new ToolStripMenuItem();
		this.mnuFileSeparator2 = new ToolStripSeparator();
		this.mnuItemExit = new ToolStripMenuItem();
		this.contextMenuConnect = new ToolStripMenuItem();
		this.mnuView = new ToolStripMenuItem();
		this.mnuItemMenuBar = new ToolStripMenuItem();
		this.mnuItemToolBar = new ToolStripMenuItem();
		this.mnuItemStatusBar = new ToolStripMenuItem();
		this.optionShowPads = new ToolStripMenuItem();
		this.optionLanguage = new ToolStripMenuItem();
		this.optLangEnGB = new ToolStripMenuItem();
		this.optLangPtBR = new ToolStripMenuItem();
		this.mnuHelp = new ToolStripMenuItem();
		this.mnuItemHelpContents = new ToolStripMenuItem();
		this.mnuItemWebsite = new ToolStripMenuItem();
		this.mnuItemOpenFolder = new ToolStripMenuItem();
		this.mnuItemAbout = new ToolStripMenuItem();
		this.mnuHelpSeparator = new ToolStripSeparator();
		this.mnuItemRegistration = new ToolStripMenuItem();
		this.contextMenuAdmin = new ContextMenuStrip(this.components);
		this.mnuItemConnect = new ToolStripMenuItem();
		this.mnuItemDisconnect = new ToolStripMenuItem();
		this.contextSeparator1 = new ToolStripSeparator();
		this.mnuPower = new ToolStripMenuItem();
		this.mnuItemWake = new ToolStripMenuItem();
		this.mnuItemRestart = new ToolStripMenuItem();
		this.mnuItemLogOff = new ToolStripMenuItem();
		this.mnuItemSuspend = new ToolStripMenuItem();
		this.mnuItemShutdown = new ToolStripMenuItem();
		this.contextSeparator2 = new ToolStripSeparator();
		this.mnuItemAdd = new ToolStripMenuItem();
		this.mnuItemEdit = new ToolStripMenuItem();
		this.mnuItemDelete = new ToolStripMenuItem();
		this.mnuItemDuplicate = new ToolStripMenuItem();
		this.contextSeparator3 = new ToolStripSeparator();
		this.mnuItemMoveUp = new ToolStripMenuItem();
		this.mnuItemMoveDown = new ToolStripMenuItem();
		this.contextSeparator4 = new ToolStripSeparator();
		this.mnuItemContextHelp = new ToolStripMenuItem();
		this.statusStrip = new StatusStrip();
		this.imgLogLevel = new ToolStripStatusLabel();
		this.lblStatus = new ToolStripStatusLabel();
		this.toolStrip = new ToolStrip();
		this.btnOpen = new ToolStripButton();
		this.btnSave = new ToolStripButton();
		this.btnReload = new ToolStripButton();
		this.toolSeparator1 = new ToolStripSeparator();
		this.btnConnectRdp = new ToolStripButton();
		this.btnConnectHyperV = new ToolStripButton();
		this.btnConnectVnc = new ToolStripButton();
		this.btnDisconnect = new ToolStripButton();
		this.toolSeparator2 = new ToolStripSeparator();
		this.btnAdd = new ToolStripButton();
		this.btnEdit = new ToolStripButton();
		this.btnDelete = new ToolStripButton();
		this.btnDuplicate = new ToolStripButton();
		this.btnMoveUp = new ToolStripButton();
		this.btnMoveDown = new ToolStripButton();
		this.toolSeparator3 = new ToolStripSeparator();
		this.lblActiveDocument = new ToolStripLabel();
		this.btnOptions = new ToolStripButton();
		this.toolSeparator4 = new ToolStripSeparator();
		this.btnReportConnected = new ToolStripButton();
		this.btnSpecialKey = new ToolStripButton();
		this.toolSeparator5 = new ToolStripSeparator();
		this.btnResetState = new ToolStripButton();
		this.dockPanel = new WorkspacePanel();
		this.menuStrip.SuspendLayout();
		this.contextMenuAdmin.SuspendLayout();
		this.statusStrip.SuspendLayout();
		this.toolStrip.SuspendLayout();
		this.SuspendLayout();
		// 
		// menuStrip
		// 
		this.menuStrip.Items.AddRange(new ToolStripItem[] {
			this.mnuFile,
			this.contextMenuConnect,
			this.mnuView,
			this.optionLanguage,
			this.mnuHelp});
		this.menuStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
		resources.ApplyResources(this.menuStrip, ResourceKeyDecoder.Decode(-287576885));
		this.menuStrip.MdiWindowListItem = this.mnuView;
		this.menuStrip.Name = ResourceKeyDecoder.Decode(-287576885);
		// 
		// mnuFile
		// 
		this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuItemOpenSettings,
			this.mnuItemSave,
			this.mnuItemSaveSettings,
			this.mnuItemReload,
			this.mnuFileSeparator1,
			this.mnuItemOptions,
			this.mnuFileSeparator2,
			this.mnuItemExit});
		resources.ApplyResources(this.mnuFile, ResourceKeyDecoder.Decode(-287576869));
		this.mnuFile.Name = ResourceKeyDecoder.Decode(-287576869);
		// 
		// mnuItemOpenSettings
		// 
		this.mnuItemOpenSettings.Image = ImageResources.GetBitmap07();
		resources.ApplyResources(this.mnuItemOpenSettings, ResourceKeyDecoder.Decode(-287577049));
		this.mnuItemOpenSettings.Name = ResourceKeyDecoder.Decode(-287577049);
		this.mnuItemOpenSettings.Click += new EventHandler(this.OnOpen);
		// 
		// mnuItemSave
		// 
		this.mnuItemSave.Image = ImageResources.GetBitmap09();
		resources.ApplyResources(this.mnuItemSave, ResourceKeyDecoder.Decode(-287577038));
		this.mnuItemSave.Name = ResourceKeyDecoder.Decode(-287577038);
		this.mnuItemSave.Click += new EventHandler(this.OnSave);
		// 
		// mnuItemSaveSettings
		// 
		resources.ApplyResources(this.mnuItemSaveSettings, ResourceKeyDecoder.Decode(-287577087));
		this.mnuItemSaveSettings.Name = ResourceKeyDecoder.Decode(-287577087);
		this.mnuItemSaveSettings.Click += new EventHandler(this.OnSaveAs);
		// 
		// mnuItemReload
		// 
		this.mnuItemReload.Image = ImageResources.GetBitmap08();
		resources.ApplyResources(this.mnuItemReload, ResourceKeyDecoder.Decode(-287576982));
		this.mnuItemReload.Name = ResourceKeyDecoder.Decode(-287576982);
		this.mnuItemReload.Click += new EventHandler(this.OnReload);
		// 
		// mnuFileSeparator1
		// 
		this.mnuFileSeparator1.Name = ResourceKeyDecoder.Decode(-287576972);
		resources.ApplyResources(this.mnuFileSeparator1, ResourceKeyDecoder.Decode(-287576972));
		// 
		// mnuItemOptions
		// 
		this.mnuItemOptions.Image = ImageResources.GetBitmap28();
		this.mnuItemOptions.Name = ResourceKeyDecoder.Decode(-287576998);
		resources.ApplyResources(this.mnuItemOptions, ResourceKeyDecoder.Decode(-287576998));
		this.mnuItemOptions.Click += new EventHandler(this.OnOptions);
		// 
		// mnuFileSeparator2
		// 
		this.mnuFileSeparator2.Name = ResourceKeyDecoder.Decode(-287576156);
		resources.ApplyResources(this.mnuFileSeparator2, ResourceKeyDecoder.Decode(-287576156));
		// 
		// mnuItemExit
		// 
		this.mnuItemExit.Image = ImageResources.GetBitmap06();
		resources.ApplyResources(this.mnuItemExit, ResourceKeyDecoder.Decode(-287576140));
		this.mnuItemExit.Name = ResourceKeyDecoder.Decode(-287576140);
		this.mnuItemExit.Click += new EventHandler(this.OnExit);
		// 
		// contextMenuConnect
		// 
		resources.ApplyResources(this.contextMenuConnect, ResourceKeyDecoder.Decode(-287576189));
		this.contextMenuConnect.MergeIndex = 1;
		this.contextMenuConnect.Name = ResourceKeyDecoder.Decode(-287576189);
		// 
		// mnuView
		// 
		this.mnuView.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuItemMenuBar,
			this.mnuItemToolBar,
			this.mnuItemStatusBar,
			this.optionShowPads});
		resources.ApplyResources(this.mnuView, ResourceKeyDecoder.Decode(-287576087));
		this.mnuView.MergeIndex = 2;
		this.mnuView.Name = ResourceKeyDecoder.Decode(-287576087);
		// 
		// mnuItemMenuBar
		// 
		this.mnuItemMenuBar.Checked = true;
		this.mnuItemMenuBar.CheckState = CheckState.Checked;
		this.mnuItemMenuBar.Name = ResourceKeyDecoder.Decode(-287576075);
		resources.ApplyResources(this.mnuItemMenuBar, ResourceKeyDecoder.Decode(-287576075));
		this.mnuItemMenuBar.Click += new EventHandler(this.OnToggleMenuBar);
		// 
		// mnuItemToolBar
		// 
		this.mnuItemToolBar.Checked = true;
		this.mnuItemToolBar.CheckState = CheckState.Checked;
		this.mnuItemToolBar.Name = ResourceKeyDecoder.Decode(-287576103);
		resources.ApplyResources(this.mnuItemToolBar, ResourceKeyDecoder.Decode(-287576103));
		this.mnuItemToolBar.Click += new EventHandler(this.OnToggleToolBar);
		// 
		// mnuItemStatusBar
		// 
		this.mnuItemStatusBar.Checked = true;
		this.mnuItemStatusBar.CheckState = CheckState.Checked;
		this.mnuItemStatusBar.Name = ResourceKeyDecoder.Decode(-287576259);
		resources.ApplyResources(this.mnuItemStatusBar, ResourceKeyDecoder.Decode(-287576259));
		this.mnuItemStatusBar.Click += new EventHandler(this.OnToggleStatusBar);
		// 
		// optionShowPads
		// 
		this.optionShowPads.Checked = true;
		this.optionShowPads.CheckState = CheckState.Checked;
		this.optionShowPads.Name = ResourceKeyDecoder.Decode(-287576289);
		resources.ApplyResources(this.optionShowPads, ResourceKeyDecoder.Decode(-287576289));
		this.optionShowPads.Click += new EventHandler(this.OnTogglePads);
		// 
		// optionLanguage
		// 
		this.optionLanguage.DropDownItems.AddRange(new ToolStripItem[] {
			this.optLangEnGB,
			this.optLangPtBR});
		this.optionLanguage.Name = ResourceKeyDecoder.Decode(-287576221);
		resources.ApplyResources(this.optionLanguage, ResourceKeyDecoder.Decode(-287576221));
		// 
		// optLangEnGB
		// 
		resources.ApplyResources(this.optLangEnGB, ResourceKeyDecoder.Decode(-287576241));
		this.optLangEnGB.Name = ResourceKeyDecoder.Decode(-287576241);
		this.optLangEnGB.Tag = ResourceKeyDecoder.Decode(-287579452);
		this.optLangEnGB.Click += new EventHandler(this.OnLanguageChanged);
		// 
		// optLangPtBR
		// 
		resources.ApplyResources(this.optLangPtBR, ResourceKeyDecoder.Decode(-287576228));
		this.optLangPtBR.Name = ResourceKeyDecoder.Decode(-287576228);
		this.optLangPtBR.Tag = ResourceKeyDecoder.Decode(-287574183);
		this.optLangPtBR.Click += new EventHandler(this.OnLanguageChangedEx);
		// 
		// mnuHelp
		// 
		this.mnuHelp.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuItemHelpContents,
			this.mnuItemOpenFolder,
			this.mnuItemWebsite,
			this.mnuItemAbout,
			this.mnuHelpSeparator,
			this.mnuItemRegistration});
		resources.ApplyResources(this.mnuHelp, ResourceKeyDecoder.Decode(-287576403));
		this.mnuHelp.MergeIndex = 3;
		this.mnuHelp.Name = ResourceKeyDecoder.Decode(-287576403);
		// 
		// mnuItemHelpContents
		// 
		this.mnuItemHelpContents.Image = ImageResources.GetBitmap23();
		this.mnuItemHelpContents.Name = ResourceKeyDecoder.Decode(-287576391);
		resources.ApplyResources(this.mnuItemHelpContents, ResourceKeyDecoder.Decode(-287576391));
		this.mnuItemHelpContents.Click += new EventHandler(this.OnHelpContents);
		// 
		// mnuItemWebsite
		// 
		this.mnuItemWebsite.Image = ImageResources.GetBitmap11();
		this.mnuItemWebsite.Name = ResourceKeyDecoder.Decode(-287576446);
		resources.ApplyResources(this.mnuItemWebsite, ResourceKeyDecoder.Decode(-287576446));
		this.mnuItemWebsite.Click += new EventHandler(this.OnWikiClick);
		// 
		// mnuItemOpenFolder
		// 
		this.mnuItemOpenFolder.Image = ImageResources.GetBitmap45();
		this.mnuItemOpenFolder.Name = ResourceKeyDecoder.Decode(-287576339);
		resources.ApplyResources(this.mnuItemOpenFolder, ResourceKeyDecoder.Decode(-287576339));
		this.mnuItemOpenFolder.Click += new EventHandler(this.ExeDirectoryViaGui);
		// 
		// mnuItemAbout
		// 
		this.mnuItemAbout.Image = ImageResources.GetBitmap18();
		resources.ApplyResources(this.mnuItemAbout, ResourceKeyDecoder.Decode(-287576333));
		this.mnuItemAbout.Name = ResourceKeyDecoder.Decode(-287576333);
		this.mnuItemAbout.Click += new EventHandler(this.AboutMenu_Click);
		// 
		// mnuHelpSeparator
		// 
		this.mnuHelpSeparator.Name = ResourceKeyDecoder.Decode(-287576353);
		resources.ApplyResources(this.mnuHelpSeparator, ResourceKeyDecoder.Decode(-287576353));
		// 
		// mnuItemRegistration
		// 
		this.mnuItemRegistration.Image = ImageResources.GetBitmap31();
		this.mnuItemRegistration.Name = ResourceKeyDecoder.Decode(-287576542);
		resources.ApplyResources(this.mnuItemRegistration, ResourceKeyDecoder.Decode(-287576542));
		this.mnuItemRegistration.Click += new EventHandler(this.RegistrationMenu_Click);
		// 
		// contextMenuAdmin
		// 
		this.contextMenuAdmin.Items.AddRange(new ToolStripItem[] {
			this.mnuItemConnect,
			this.mnuItemDisconnect,
			this.contextSeparator1,
			this.mnuPower,
			this.contextSeparator2,
			this.mnuItemAdd,
			this.mnuItemEdit,
			this.mnuItemDelete,
			this.mnuItemDuplicate,
			this.contextSeparator3,
			this.mnuItemMoveUp,
			this.mnuItemMoveDown,
			this.contextSeparator4,
			this.mnuItemContextHelp});
		this.contextMenuAdmin.Name = ResourceKeyDecoder.Decode(-287576567);
		resources.ApplyResources(this.contextMenuAdmin, ResourceKeyDecoder.Decode(-287576557));
		// 
		// mnuItemConnect
		// 
		resources.ApplyResources(this.mnuItemConnect, ResourceKeyDecoder.Decode(-287576449));
		this.mnuItemConnect.Image = ImageResources.GetBitmap33();
		this.mnuItemConnect.Name = ResourceKeyDecoder.Decode(-287576449);
		this.mnuItemConnect.Click += new EventHandler(this.OnConnect);
		// 
		// mnuItemDisconnect
		// 
		resources.ApplyResources(this.mnuItemDisconnect, ResourceKeyDecoder.Decode(-287576509));
		this.mnuItemDisconnect.Image = ImageResources.GetBitmap39();
		this.mnuItemDisconnect.Name = ResourceKeyDecoder.Decode(-287576509);
		this.mnuItemDisconnect.Click += new EventHandler(this.OnDisconnect);
		// 
		// contextSeparator1
		// 
		this.contextSeparator1.Name = ResourceKeyDecoder.Decode(-287577694);
		resources.ApplyResources(this.contextSeparator1, ResourceKeyDecoder.Decode(-287577694));
		// 
		// mnuPower
		// 
		this.mnuPower.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuItemWake,
			this.mnuItemRestart,
			this.mnuItemLogOff,
			this.mnuItemSuspend,
			this.mnuItemShutdown});
		resources.ApplyResources(this.mnuPower, ResourceKeyDecoder.Decode(-287577720));
		this.mnuPower.Name = ResourceKeyDecoder.Decode(-287577720);
		// 
		// mnuItemWake
		// 
		this.mnuItemWake.Image = ImageResources.GetBitmap17();
		resources.ApplyResources(this.mnuItemWake, ResourceKeyDecoder.Decode(-287577617));
		this.mnuItemWake.Name = ResourceKeyDecoder.Decode(-287577617);
		this.mnuItemWake.Click += new EventHandler(this.OnWake);
		// 
		// mnuItemRestart
		// 
		this.mnuItemRestart.Image = ImageResources.GetBitmap15();
		resources.ApplyResources(this.mnuItemRestart, ResourceKeyDecoder.Decode(-287577616));
		this.mnuItemRestart.Name = ResourceKeyDecoder.Decode(-287577616);
		this.mnuItemRestart.Click += new EventHandler(this.OnRestart);
		// 
		// mnuItemLogOff
		// 
		this.mnuItemLogOff.Image = ImageResources.GetBitmap13();
		resources.ApplyResources(this.mnuItemLogOff, ResourceKeyDecoder.Decode(-287577644));
		this.mnuItemLogOff.Name = ResourceKeyDecoder.Decode(-287577644);
		this.mnuItemLogOff.Click += new EventHandler(this.OnLogOff);
		// 
		// mnuItemSuspend
		// 
		this.mnuItemSuspend.Image = ImageResources.GetBitmap12();
		this.mnuItemSuspend.Name = ResourceKeyDecoder.Decode(-287577800);
		resources.ApplyResources(this.mnuItemSuspend, ResourceKeyDecoder.Decode(-287577800));
		this.mnuItemSuspend.Click += new EventHandler(this.OnSuspend);
		// 
		// mnuItemShutdown
		// 
		this.mnuItemShutdown.Image = ImageResources.GetBitmap16();
		resources.ApplyResources(this.mnuItemShutdown, ResourceKeyDecoder.Decode(-287577829));
		this.mnuItemShutdown.Name = ResourceKeyDecoder.Decode(-287577829);
		this.mnuItemShutdown.Click += new EventHandler(this.OnShutdown);
		// 
		// contextSeparator2
		// 
		this.contextSeparator2.Name = ResourceKeyDecoder.Decode(-287577731);
		resources.ApplyResources(this.contextSeparator2, ResourceKeyDecoder.Decode(-287577731));
		// 
		// mnuItemAdd
		// 
		this.mnuItemAdd.Image = ImageResources.GetBitmap32();
		resources.ApplyResources(this.mnuItemAdd, ResourceKeyDecoder.Decode(-287577789));
		this.mnuItemAdd.Name = ResourceKeyDecoder.Decode(-287577789);
		this.mnuItemAdd.Click += new EventHandler(this.OnAddNode);
		// 
		// mnuItemEdit
		// 
		resources.ApplyResources(this.mnuItemEdit, ResourceKeyDecoder.Decode(-287577941));
		this.mnuItemEdit.Image = ImageResources.GetBitmap38();
		this.mnuItemEdit.Name = ResourceKeyDecoder.Decode(-287577941);
		this.mnuItemEdit.Click += new EventHandler(this.OnEditNode);
		// 
		// mnuItemDelete
		// 
		resources.ApplyResources(this.mnuItemDelete, ResourceKeyDecoder.Decode(-287577936));
		this.mnuItemDelete.Image = ImageResources.GetBitmap43();
		this.mnuItemDelete.Name = ResourceKeyDecoder.Decode(-287577936);
		this.mnuItemDelete.Click += new EventHandler(this.OnDeleteNode);
		// 
		// mnuItemDuplicate
		// 
		resources.ApplyResources(this.mnuItemDuplicate, ResourceKeyDecoder.Decode(-287577961));
		this.mnuItemDuplicate.Image = ImageResources.GetBitmap40();
		this.mnuItemDuplicate.Name = ResourceKeyDecoder.Decode(-287577961);
		this.mnuItemDuplicate.Click += new EventHandler(this.OnDuplicateNode);
		// 
		// contextSeparator3
		// 
		this.contextSeparator3.Name = ResourceKeyDecoder.Decode(-287577860);
		resources.ApplyResources(this.contextSeparator3, ResourceKeyDecoder.Decode(-287577860));
		// 
		// mnuItemMoveUp
		// 
		resources.ApplyResources(this.mnuItemMoveUp, ResourceKeyDecoder.Decode(-287577918));
		this.mnuItemMoveUp.Image = ImageResources.GetBitmap42();
		this.mnuItemMoveUp.Name = ResourceKeyDecoder.Decode(-287577918);
		this.mnuItemMoveUp.Click += new EventHandler(this.OnMoveUp);
		// 
		// mnuItemMoveDown
		// 
		resources.ApplyResources(this.mnuItemMoveDown, ResourceKeyDecoder.Decode(-287578071));
		this.mnuItemMoveDown.Image = ImageResources.GetBitmap41();
		this.mnuItemMoveDown.Name = ResourceKeyDecoder.Decode(-287578071);
		this.mnuItemMoveDown.Click += new EventHandler(this.OnMoveDown);
		// 
		// contextSeparator4
		// 
		this.contextSeparator4.Name = ResourceKeyDecoder.Decode(-287578102);
		resources.ApplyResources(this.contextSeparator4, ResourceKeyDecoder.Decode(-287578102));
		// 
		// mnuItemContextHelp
		// 
		this.mnuItemContextHelp.Image = ImageResources.GetBitmap23();
		this.mnuItemContextHelp.Name = ResourceKeyDecoder.Decode(-287578095);
		resources.ApplyResources(this.mnuItemContextHelp, ResourceKeyDecoder.Decode(-287578095));
		this.mnuItemContextHelp.Click += new EventHandler(this.OnContextHelp);
		// 
		// statusStrip
		// 
		this.statusStrip.Items.AddRange(new ToolStripItem[] {
			this.imgLogLevel,
			this.lblStatus});
		resources.ApplyResources(this.statusStrip, ResourceKeyDecoder.Decode(-287577994));
		this.statusStrip.Name = ResourceKeyDecoder.Decode(-287577994);
		// 
		// imgLogLevel
		// 
		resources.ApplyResources(this.imgLogLevel, ResourceKeyDecoder.Decode(-287578044));
		this.imgLogLevel.Margin = new Padding(3, 3, 0, 2);
		this.imgLogLevel.Name = ResourceKeyDecoder.Decode(-287578044);
		// 
		// lblStatus
		// 
		resources.ApplyResources(this.lblStatus, ResourceKeyDecoder.Decode(-287578027));
		this.lblStatus.Margin = new Padding(3, 3, 3, 2);
		this.lblStatus.Name = ResourceKeyDecoder.Decode(-287578027);
		this.lblStatus.Spring = true;
		// 
		// toolStrip
		// 
		this.toolStrip.ImageScalingSize = new Size(20, 20);
		this.toolStrip.Items.AddRange(new ToolStripItem[] {
			this.btnOpen,
			this.btnSave,
			this.btnReload,
			this.toolSeparator1,
			this.btnConnectRdp,
			this.btnConnectHyperV,
			this.btnConnectVnc,
			this.btnDisconnect,
			this.toolSeparator2,
			this.btnAdd,
			this.btnEdit,
			this.btnDelete,
			this.btnDuplicate,
			this.btnMoveUp,
			this.btnMoveDown,
			this.toolSeparator3,
			this.lblActiveDocument,
			this.btnOptions,
			this.toolSeparator4,
			this.btnReportConnected,
			this.btnSpecialKey,
			this.toolSeparator5,
			this.btnResetState});
		this.toolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
		resources.ApplyResources(this.toolStrip, ResourceKeyDecoder.Decode(-287577183));
		this.toolStrip.Name = ResourceKeyDecoder.Decode(-287577183);
		// 
		// btnOpen
		// 
		this.btnOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnOpen.Image = ImageResources.GetBitmap07();
		resources.ApplyResources(this.btnOpen, ResourceKeyDecoder.Decode(-287577167));
		this.btnOpen.Name = ResourceKeyDecoder.Decode(-287577167);
		this.btnOpen.Click += new EventHandler(this.OnOpen);
		// 
		// btnSave
		// 
		this.btnSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnSave.Image = ImageResources.GetBitmap09();
		resources.ApplyResources(this.btnSave, ResourceKeyDecoder.Decode(-287577187));
		this.btnSave.Name = ResourceKeyDecoder.Decode(-287577187);
		this.btnSave.Click += new EventHandler(this.OnSave);
		// 
		// btnReload
		// 
		this.btnReload.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnReload.Image = ImageResources.GetBitmap08();
		resources.ApplyResources(this.btnReload, ResourceKeyDecoder.Decode(-287577111));
		this.btnReload.Name = ResourceKeyDecoder.Decode(-287577111);
		this.btnReload.Click += new EventHandler(this.OnReload);
		// 
		// toolSeparator1
		// 
		this.toolSeparator1.Name = ResourceKeyDecoder.Decode(-287577104);
		resources.ApplyResources(this.toolSeparator1, ResourceKeyDecoder.Decode(-287577104));
		// 
		// btnConnectRdp
		// 
		this.btnConnectRdp.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnConnectRdp, ResourceKeyDecoder.Decode(-287577130));
		this.btnConnectRdp.Image = ImageResources.GetBitmap35();
		this.btnConnectRdp.Name = ResourceKeyDecoder.Decode(-287577130);
		this.btnConnectRdp.Click += new EventHandler(this.OnConnectRdp);
		// 
		// btnConnectHyperV
		// 
		this.btnConnectHyperV.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnConnectHyperV, ResourceKeyDecoder.Decode(-287577284));
		this.btnConnectHyperV.Image = ImageResources.GetBitmap34();
		this.btnConnectHyperV.Name = ResourceKeyDecoder.Decode(-287577284);
		this.btnConnectHyperV.Click += new EventHandler(this.OnConnectHyperV);
		// 
		// btnConnectVnc
		// 
		this.btnConnectVnc.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnConnectVnc, ResourceKeyDecoder.Decode(-287577343));
		this.btnConnectVnc.Image = ImageResources.GetBitmap36();
		this.btnConnectVnc.Name = ResourceKeyDecoder.Decode(-287577343);
		this.btnConnectVnc.Click += new EventHandler(this.OnConnectVnc);
		// 
		// btnDisconnect
		// 
		this.btnDisconnect.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnDisconnect, ResourceKeyDecoder.Decode(-287577241));
		this.btnDisconnect.Image = ImageResources.GetBitmap39();
		this.btnDisconnect.Name = ResourceKeyDecoder.Decode(-287577241);
		this.btnDisconnect.Click += new EventHandler(this.OnDisconnect);
		// 
		// toolSeparator2
		// 
		this.toolSeparator2.Name = ResourceKeyDecoder.Decode(-287577267);
		resources.ApplyResources(this.toolSeparator2, ResourceKeyDecoder.Decode(-287577267));
		// 
		// btnAdd
		// 
		this.btnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnAdd.Image = ImageResources.GetBitmap32();
		resources.ApplyResources(this.btnAdd, ResourceKeyDecoder.Decode(-287577261));
		this.btnAdd.Name = ResourceKeyDecoder.Decode(-287577261);
		this.btnAdd.Click += new EventHandler(this.OnAddNode);
		// 
		// btnEdit
		// 
		this.btnEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnEdit, ResourceKeyDecoder.Decode(-287577410));
		this.btnEdit.Image = ImageResources.GetBitmap38();
		this.btnEdit.Name = ResourceKeyDecoder.Decode(-287577410);
		this.btnEdit.Click += new EventHandler(this.OnEditNode);
		// 
		// btnDelete
		// 
		this.btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnDelete, ResourceKeyDecoder.Decode(-287577462));
		this.btnDelete.Image = ImageResources.GetBitmap43();
		this.btnDelete.Name = ResourceKeyDecoder.Decode(-287577462);
		this.btnDelete.Click += new EventHandler(this.OnDeleteNode);
		// 
		// btnDuplicate
		// 
		this.btnDuplicate.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnDuplicate, ResourceKeyDecoder.Decode(-287577452));
		this.btnDuplicate.Image = ImageResources.GetBitmap40();
		this.btnDuplicate.Name = ResourceKeyDecoder.Decode(-287577452);
		this.btnDuplicate.Click += new EventHandler(this.OnDuplicateNode);
		// 
		// btnMoveUp
		// 
		this.btnMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnMoveUp, ResourceKeyDecoder.Decode(-287577376));
		this.btnMoveUp.Image = ImageResources.GetBitmap42();
		this.btnMoveUp.Name = ResourceKeyDecoder.Decode(-287577376);
		this.btnMoveUp.Click += new EventHandler(this.OnMoveUp);
		// 
		// btnMoveDown
		// 
		this.btnMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
		resources.ApplyResources(this.btnMoveDown, ResourceKeyDecoder.Decode(-287577398));
		this.btnMoveDown.Image = ImageResources.GetBitmap41();
		this.btnMoveDown.Name = ResourceKeyDecoder.Decode(-287577398);
		this.btnMoveDown.Click += new EventHandler(this.OnMoveDown);
		// 
		// toolSeparator3
		// 
		this.toolSeparator3.Name = ResourceKeyDecoder.Decode(-287577390);
		resources.ApplyResources(this.toolSeparator3, ResourceKeyDecoder.Decode(-287577390));
		// 
		// lblActiveDocument
		// 
		this.lblActiveDocument.Alignment = ToolStripItemAlignment.Right;
		this.lblActiveDocument.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.lblActiveDocument.Name = ResourceKeyDecoder.Decode(-287577544);
		resources.ApplyResources(this.lblActiveDocument, ResourceKeyDecoder.Decode(-287577544));
		// 
		// btnOptions
		// 
		this.btnOptions.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnOptions.Image = ImageResources.GetBitmap28();
		resources.ApplyResources(this.btnOptions, ResourceKeyDecoder.Decode(-287577574));
		this.btnOptions.Name = ResourceKeyDecoder.Decode(-287577574);
		this.btnOptions.Click += new EventHandler(this.OnOptions);
		// 
		// toolSeparator4
		// 
		this.toolSeparator4.Name = ResourceKeyDecoder.Decode(-287577499);
		resources.ApplyResources(this.toolSeparator4, ResourceKeyDecoder.Decode(-287577499));
		// 
		// btnReportConnected
		// 
		this.btnReportConnected.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnReportConnected.Image = ImageResources.GetBitmap03();
		resources.ApplyResources(this.btnReportConnected, ResourceKeyDecoder.Decode(-287577525));
		this.btnReportConnected.Name = ResourceKeyDecoder.Decode(-287577525);
		this.btnReportConnected.Click += new EventHandler(this.OnReportConnected);
		// 
		// btnSpecialKey
		// 
		this.btnSpecialKey.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnSpecialKey.Image = ImageResources.GetBitmap02();
		resources.ApplyResources(this.btnSpecialKey, ResourceKeyDecoder.Decode(-287577519));
		this.btnSpecialKey.Name = ResourceKeyDecoder.Decode(-287577519);
		this.btnSpecialKey.Click += new EventHandler(this.OnReportSpecialKey);
		// 
		// toolSeparator5
		// 
		this.toolSeparator5.Name = ResourceKeyDecoder.Decode(-287582793);
		resources.ApplyResources(this.toolSeparator5, ResourceKeyDecoder.Decode(-287582793));
		// 
		// btnResetState
		// 
		this.btnResetState.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnResetState.Image = ImageResources.GetBitmap01();
		resources.ApplyResources(this.btnResetState, ResourceKeyDecoder.Decode(-287582819));
		this.btnResetState.Name = ResourceKeyDecoder.Decode(-287582819);
		this.btnResetState.Click += new EventHandler(this.OnResetState);
		// 
		// dockPanel
		// 
		this.dockPanel.SetActiveAutoHideContent(null);
		this.dockPanel.SetAllowEndUserDocking(false);
		this.dockPanel.SetAllowEndUserNestedDocking(false);
		resources.ApplyResources(this.dockPanel, ResourceKeyDecoder.Decode(-287582747));
		this.dockPanel.SetDockBackColor(SystemColors.AppWorkspace);
		this.dockPanel.SetDockBottomPortion(150d);
		this.dockPanel.SetDockLeftPortion(200d);
		this.dockPanel.SetDockRightPortion(250d);
		this.dockPanel.SetDockTopPortion(150d);
		this.dockPanel.Name = ResourceKeyDecoder.Decode(-287582747);
		this.dockPanel.SetRightToLeftLayout(true);
		this.dockPanel.SetShowDocumentIcon(false);
		dockPanelGradient1.EndColor = SystemColors.ControlLight;
		dockPanelGradient1.StartColor = SystemColors.ControlLight;
		autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
		tabGradient1.EndColor = SystemColors.Control;
		tabGradient1.StartColor = SystemColors.Control;
		tabGradient1.TextColor = SystemColors.ControlDarkDark;
		autoHideStripSkin1.TabGradient = tabGradient1;
		autoHideStripSkin1.TextFont = new Font(ResourceKeyDecoder.Decode(-287582731), 9f);
		dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
		tabGradient2.EndColor = SystemColors.ControlLightLight;
		tabGradient2.StartColor = SystemColors.ControlLightLight;
		tabGradient2.TextColor = SystemColors.ControlText;
		dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
		dockPanelGradient2.EndColor = SystemColors.Control;
		dockPanelGradient2.StartColor = SystemColors.Control;
		dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
		tabGradient3.EndColor = SystemColors.ControlLight;
		tabGradient3.StartColor = SystemColors.ControlLight;
		tabGradient3.TextColor = SystemColors.ControlText;
		dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
		dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
		dockPaneStripSkin1.TextFont = new Font(ResourceKeyDecoder.Decode(-287582731), 9f);
		tabGradient4.EndColor = SystemColors.ActiveCaption;
		tabGradient4.LinearGradientMode = LinearGradientMode.Vertical;
		tabGradient4.StartColor = SystemColors.GradientActiveCaption;
		tabGradient4.TextColor = SystemColors.ActiveCaptionText;
		dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
		tabGradient5.EndColor = SystemColors.Control;
		tabGradient5.StartColor = SystemColors.Control;
		tabGradient5.TextColor = SystemColors.ControlText;
		dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
		dockPanelGradient3.EndColor = SystemColors.ControlLight;
		dockPanelGradient3.StartColor = SystemColors.ControlLight;
		dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
		tabGradient6.EndColor = SystemColors.GradientInactiveCaption;
		tabGradient6.LinearGradientMode = LinearGradientMode.Vertical;
		tabGradient6.StartColor = SystemColors.GradientInactiveCaption;
		tabGradient6.TextColor = SystemColors.ControlText;
		dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
		tabGradient7.EndColor = Color.Transparent;
		tabGradient7.StartColor = Color.Transparent;
		tabGradient7.TextColor = SystemColors.ControlDarkDark;
		dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
		dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
		dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
		this.dockPanel.SetSkin(dockPanelSkin1);
		this.dockPanel.AddActiveDocumentChanged(new EventHandler(this.OnActiveDocumentChanged));
		// 
		// MainForm
		// 
		resources.ApplyResources(this, ResourceKeyDecoder.Decode(-287579110));
		this.Controls.Add(this.dockPanel);
		this.Controls.Add(this.toolStrip);
		this.Controls.Add(this.menuStrip);
		this.Controls.Add(this.statusStrip);
		this.IsMdiContainer = true;
		this.MainMenuStrip = this.menuStrip;
		this.Name = ResourceKeyDecoder.Decode(-287582780);
		this.WindowState = FormWindowState.Maximized;
		this.Closing += new CancelEventHandler(this.OnClosing);
		this.Load += new EventHandler(this.OnLoad);
		this.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
		this.menuStrip.ResumeLayout(false);
		this.menuStrip.PerformLayout();
		this.contextMenuAdmin.ResumeLayout(false);
		this.statusStrip.ResumeLayout(false);
		this.statusStrip.PerformLayout();
		this.toolStrip.ResumeLayout(false);
		this.toolStrip.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	/// <summary>
	/// Nested public delegate for handlers that take an array of connection nodes with a count.
	/// Outside code names it as MainForm.NodeBatchHandler.
	/// </summary>
	public delegate void NodeBatchHandler(ConnectionNode[] nodes, int count);
}
#endregion
