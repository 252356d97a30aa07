/*
 * Runs one VNC session as a dockable document form that wraps an ItemHost viewer and keeps a
 * ConnectionNode in step with it. Connect reads the desktop's credential and server settings and
 * hands them to the viewer. The viewer's callbacks write values into the node and raise
 * ConnectionStateChanged. WndProc can trigger screenshot copies and the hotkey action from
 * keyboard messages, and both report through StatusMessage. A disconnect resets the node and
 * disposes the form, so each session needs a new instance.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using DockPosition = WeifenLuo.WinFormsUI.Docking.DockState;
using System.Drawing;

internal sealed class VncConnection : BaseForm, ConnectionBase
{
	private StatusMessageHandler statusMessage;
	private ConnectionStateChangedHandler connectionStateChanged;
	private ItemHost viewer;
	private ConnectionNode node;
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// All viewer callbacks are registered before the viewer is added to Controls, and the viewer
	/// fills the whole client area.
	/// </summary>
	internal VncConnection(ConnectionNode connectionNode)
	{
		InitializeComponent();
		Icon = Icon = ImageResources.GetIcon10();
		node = connectionNode;
		Text = connectionNode.Text;
		viewer = new ItemHost();
		viewer.Dock = DockStyle.Fill;
		viewer.Invalidate();
		viewer.bew(new ConnectedHandler(OnViewerConnected));
		viewer.bey(new EventHandler(OnViewerDisconnected));
		viewer.bew(new EventHandler(HandleViewerLoaded));
		Controls.Add(viewer);
	}

	public event StatusMessageHandler StatusMessage
	{
		// The add accessor subscribes without a lock: it combines with a snapshot and retries
		// whenever CompareExchange finds that another thread changed the field in between, so
		// concurrent subscriptions are not lost.
		add {
			var current = statusMessage;
			StatusMessageHandler previous;
			do {
				previous = current;
				var combined = (StatusMessageHandler)Delegate.Combine(previous, value);
				current = Interlocked.CompareExchange(ref statusMessage, combined, previous);
			} while ((object)current != (object)previous);
		}
		remove {
			var current = statusMessage;
			StatusMessageHandler previous;
			do {
				previous = current;
				var combined = (StatusMessageHandler)Delegate.Remove(previous, value);
				current = Interlocked.CompareExchange(ref statusMessage, combined, previous);
			} while ((object)current != (object)previous);
		}
	}

	public event ConnectionStateChangedHandler ConnectionStateChanged
	{
		add {
			var current = connectionStateChanged;
			ConnectionStateChangedHandler previous;
			do {
				previous = current;
				var combined = (ConnectionStateChangedHandler)Delegate.Combine(previous, value);
				current = Interlocked.CompareExchange(ref connectionStateChanged, combined, previous);
			} while ((object)current != (object)previous);
		}
		remove {
			var current = connectionStateChanged;
			ConnectionStateChangedHandler previous;
			do {
				previous = current;
				var combined = (ConnectionStateChangedHandler)Delegate.Remove(previous, value);
				current = Interlocked.CompareExchange(ref connectionStateChanged, combined, previous);
			} while ((object)current != (object)previous);
		}
	}

	public void Connect()
	{
		// Each connect attempt forces a collection and sets selection index -1 on the node;
		// OnViewerDisconnected later sets it to 1.
		GC.Collect();
		node.SetSelectionIndex(-1);
		string host, user;
		var credential = node.GetDesktop().GetVncDesktop().GetCredential().FindMatch();
		// A missing credential, or one whose user name is empty, throws ConnectionException before
		// the viewer is started.
		if (credential == null || string.IsNullOrEmpty(credential.GetUsername()))
			throw new ConnectionException(string.Format(AppConfig.Current.Culture, ResourceStrings.bir(), RdClient.DefaultType.VNC.ToString()));
		host = credential.GetUsername();
		user = credential.GetDomain();
		// When GetDomain is empty the URL is GetUsername alone; otherwise it is GetDomain, a
		// separator string and GetUsername, joined in that order.
		string url = (string.IsNullOrEmpty(user)) ? host : user + ResourceKeyDecoder.ath(-287575988) + host;
		// The stored password is decrypted only at this call, and the port comes from the VNC
		// desktop's host settings.
		viewer.bew(node.GetDesktop().GetServer(), url, StringCipher.Decrypt(credential.GetPassword()), node.GetDesktop().GetVncDesktop().GetHost().GetPort());
	}

	public void NotifyHotkeyPressed()
	{
		viewer.bew(ViewerFlags.None, true);
		viewer.bew(ViewerFlags.None, false);
		// The message names the node and is raised only if a handler is subscribed.
		if (statusMessage != null)
		{
			statusMessage(new SelectionEventArgs(string.Format(AppConfig.Current.Culture, ResourceStrings.bhk(), node.Text), MessageKind.Information, true));
		}
	}

	public void CopyScreenshot()
	{
		// Any exception from capturing the image or setting the clipboard is caught and reported
		// as an Error status message instead of propagating.
		try {
			Clipboard.SetImage(viewer.dai());
			if (statusMessage != null)
			{
				statusMessage(new SelectionEventArgs(string.Format(AppConfig.Current.Culture, ResourceStrings.bru(), node.Text), MessageKind.Information, true));
			}
		} catch {
			if (statusMessage != null)
			{
				statusMessage(new SelectionEventArgs(string.Format(AppConfig.Current.Culture, ResourceStrings.brv(), node.Text), MessageKind.Error));
			}
		}
	}

	public void Disconnect()
	{
		viewer.daj();
	}

	internal void OnViewerConnected(object sender, ResourceEventArgs e)
	{
		// The three values from daf are copied into the node before Connected is raised, so
		// handlers see them already set.
		node.SetOrdinal(viewer.daf().bfi);
		node.SetDisplayOrder(viewer.daf().bfj);
		node.SetIconSize(viewer.daf().bfk);
		if (connectionStateChanged != null)
		{
			connectionStateChanged(node, RdClient.ConnectionState.Connected);
		}
	}

	internal void OnViewerDisconnected(object sender, EventArgs e)
	{
		__n0e28cbecb0ba769607c95f3f().dgt();
		// Clears the values that OnViewerConnected set.
		node.SetOrdinal(0);
		node.SetDisplayOrder(0);
		node.SetSelectionIndex(1);
		if (connectionStateChanged != null)
		{
			connectionStateChanged(node, RdClient.ConnectionState.Disconnected);
		}
		// Dispose runs last so state handlers still receive a live form.
		Dispose();
	}

	internal void HandleViewerLoaded(object sender, EventArgs e)
	{
	}

	protected override void WndProc(ref Message message)
	{
		// The key code from WParam is ORed with the held modifier flags, so PrintScreen pressed
		// while Shift is held no longer equals Keys.Snapshot.
		var keys = (Keys)((int)(long)message.WParam | (int)ModifierKeys);
		// 0x101 is WM_KEYUP: releasing PrintScreen with no modifier held copies a screenshot.
		if (message.Msg == 0x101 && keys == Keys.Snapshot)
			CopyScreenshot();
		// 0x100 is WM_KEYDOWN; LButton|RButton|Space is 0x23, which is Keys.End, so this matches
		// Ctrl+Alt+End.
		if (message.Msg == 0x100 && keys == (Keys.LButton | Keys.RButton | Keys.Space | Keys.Control | Keys.Alt))
			NotifyHotkeyPressed();
		base.WndProc(ref message);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		SuspendLayout();
		ajs(false);
		AutoScroll = true;
		ClientSize = new Size(221, 365);
		aju(false);
		ajs(DockAreas.Document);
		Font = new Font(ResourceKeyDecoder.ath(-287576049), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		ajx(true);
		Name = ResourceKeyDecoder.ath(-287589921);
		aju(DockPosition.Document);
		ShowInTaskbar = false;
		TabText = ResourceKeyDecoder.ath(-287590101);
		ResumeLayout(false);
	}

	void ConnectionBase.CloseTab()
	{
		Close();
	}

	// ConnectionBase's names, through which MainForm drives the session, for the members above.
	void ConnectionBase.AddConnectionStateHandler(ConnectionStateChangedHandler handler)
	{
		ConnectionStateChanged += handler;
	}

	void ConnectionBase.AddStatusMessageHandler(StatusMessageHandler handler)
	{
		StatusMessage += handler;
	}

	void ConnectionBase.ConfigureAndConnect()
	{
		Connect();
	}

	void ConnectionBase.DisconnectAndStartTimer()
	{
		Disconnect();
	}

	/// <summary>
	/// ReportConnected runs the hotkey action and ReportSpecialKeyPressed runs the screenshot copy.
	/// </summary>
	void ConnectionBase.ReportConnected()
	{
		NotifyHotkeyPressed();
	}

	void ConnectionBase.ReportSpecialKeyPressed()
	{
		CopyScreenshot();
	}
}
