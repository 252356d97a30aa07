using System;
using WeifenLuo.WinFormsUI.Docking;

/// <summary>
/// A session tab (RDP, Hyper-V or VNC) as MainForm drives it. Calling through this interface
/// runs a session class's own 'new' ConfigureAndConnect.
/// </summary>
internal interface ConnectionBase
{
	string TabText { get; set; }

	void Show();

	void Show(DockPanel dockPanel);

	void AddConnectionStateHandler(ConnectionStateChangedHandler handler);

	void AddStatusMessageHandler(StatusMessageHandler handler);

	void ConfigureAndConnect();

	void DisconnectAndStartTimer();

	void ReportConnected();

	void ReportSpecialKeyPressed();

	/// <summary>
	/// Closes the session's form.
	/// </summary>
	void CloseTab();
}

internal delegate void ConnectionStateChangedHandler(ConnectionNode node, RdClient.ConnectionState state);

internal delegate void NodeSelectedHandler(object sender, NodeEventArgs e);

/// <summary>
/// Names the node whose selection or state changed.
/// </summary>
internal sealed class NodeEventArgs : EventArgs
{
	private ConnectionNode node;

	internal NodeEventArgs(ConnectionNode selected)
	{
		node = selected;
	}

	internal ConnectionNode GetNode()
	{
		return node;
	}
}
