/*
 * Opens RDP and Hyper-V sessions in an MDI form's WorkspacePanel against a loopback TcpListener,
 * then checks the connection states, control settings and key sequences they report. Each test
 * builds one ConnectionNode with Node, wraps it in a session and passes the session to Open, which
 * docks it and records every state change and status message in the fixture's lists. The listener
 * only needs to receive the connection attempt, and Pending shows whether a session tried to
 * connect. Dispose stops the listener and disposes the node and the form after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using AxMSTSCLib;
using MSTSCLib;
using RdClient;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

/// <summary>
/// RDP and Hyper-V sessions over the RDP control stand-in, driven through ConnectionBase as
/// MainForm drives them once the licence check has passed.
/// </summary>
public class RdpTests : IDisposable
{
	private readonly Form form = new Form { IsMdiContainer = true, Width = 800, Height = 600 };
	private readonly WorkspacePanel panel = new WorkspacePanel { Dock = DockStyle.Fill };
	/// <summary>
	/// Port 0 lets the OS pick a free port, which Port reads back after Start.
	/// </summary>
	private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	/// <summary>
	/// Every state reported by the open session, in order; the tests wait on its count.
	/// </summary>
	private readonly List<ConnectionState> states = new List<ConnectionState>();
	private readonly List<SelectionEventArgs> messages = new List<SelectionEventArgs>();
	/// <summary>
	/// Kept so that Dispose can dispose it. Node overwrites this field, so a test should build only
	/// one node.
	/// </summary>
	private ConnectionNode node;

	public RdpTests()
	{
		panel.SetSkin(new DockPanelSkin());
		form.Controls.Add(panel);
		form.Show();
		listener.Start();
	}

	public void Dispose()
	{
		listener.Stop();
		if (node != null)
		{
			node.Dispose();
		}
		form.Dispose();
	}

	private int Port
	{
		get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
	}

	/// <summary>A desktop node as the tree builds it, its RDP and Hyper-V desktops on the given port, in a tab</summary>
	private ConnectionNode Node(int port, string user)
	{
		RemoteDesktop desktop = new RemoteDesktop();
		desktop.SetDisplayName("pc1");
		desktop.SetServer("127.0.0.1");
		foreach (DesktopType type in new[] { desktop.GetRdpDesktop(), desktop.GetHyperVDesktop() })
		{
			type.GetHost().SetName("127.0.0.1");
			type.GetHost().SetPort(port);
			type.SetWindowMode(WindowMode.Embedded);
			// The password is stored encrypted with StringCipher.
			type.SetCredential(new Credential(user, StringCipher.Encrypt("pw"), "CORP"));
		}
		node = new ConnectionNode(desktop);
		return node;
	}

	/// <summary>Shows the session and registers handlers as MainForm.Connect does</summary>
	private ConnectionBase Open(ConnectionBase session)
	{
		session.TabText = node.Text;
		session.Show(panel);
		// The handler sets the state on the node first and records it afterwards, so the node is
		// already updated when a test sees the new count.
		session.AddConnectionStateHandler((changed, state) => { changed.SetConnectionState(state); states.Add(state); });
		session.AddStatusMessageHandler(messages.Add);
		return session;
	}


	private static RdpClientControl Control(ConnectionBase session)
	{
		// Reads the private rdpClient field declared on RdpClientFormBase, so the session must
		// derive from that type.
		return (RdpClientControl)typeof(RdpClientFormBase).GetField("rdpClient", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(session);
	}

	[Fact]
	public void RdpSessionConnectsWithTheDesktopSizeSendsKeysAndDisconnects()
	{
		ConnectionBase session = Open(new RdpConnection(Node(Port, "bob")));
		session.ConfigureAndConnect();
		Assert.True(VncViewerTests.WaitFor(() => states.Count == 1));
		RdpClientControl control = Control(session);

		Assert.Equal(ConnectionState.Connected, states[0]);
		// Pending is true once the session has opened a connection to the listener.
		Assert.True(listener.Pending());
		Assert.Equal("bob", control.UserName);
		// The node reports the session's client width and height through GetOrdinal and
		// GetDisplayOrder.
		Assert.Equal(((Form)session).ClientSize.Width, node.GetOrdinal());
		Assert.Equal(((Form)session).ClientSize.Height, node.GetDisplayOrder());
		Assert.Equal((uint)AuthenticationLevel.WarnIfServerAuthenticationFails, control.AdvancedSettings7.AuthenticationLevel);
		Assert.Equal(16, node.GetIconSize());

		session.ReportConnected();
		session.ReportSpecialKeyPressed();
		// Three keys are pressed in order and released in reverse order, then a fourth key is
		// pressed and released.
		int[] codes = { 29, 56, 83, 83, 56, 29, 84, 84 };
		bool[] ups = { false, false, false, true, true, true, false, true };
		Assert.Equal(codes, new List<KeyValuePair<int, bool>>(control.GetSentKeys()).ConvertAll(k => k.Key).ToArray());
		Assert.Equal(ups, new List<KeyValuePair<int, bool>>(control.GetSentKeys()).ConvertAll(k => k.Value).ToArray());
		Assert.Equal(2, messages.Count);

		session.DisconnectAndStartTimer();
		Assert.True(VncViewerTests.WaitFor(() => states.Count == 2));
		Assert.Equal(ConnectionState.Disconnected, states[1]);
		Assert.Equal(1, node.GetSelectionIndex());
		// After disconnecting, GetOrdinal is back to 0 and the control has been disposed.
		Assert.Equal(0, node.GetOrdinal());
		Assert.True(control.IsDisposed);
	}

	[Fact]
	public void RdpSessionWithNothingListeningReportsDisconnectedWithTheFailure()
	{
		// The port is read before stopping the listener, so the session targets a port on which
		// nothing is listening.
		int port = Port;
		listener.Stop();
		ConnectionBase session = Open(new RdpConnection(Node(port, "bob")));
		session.ConfigureAndConnect();
		Assert.True(VncViewerTests.WaitFor(() => states.Count == 1));

		Assert.Equal(ConnectionState.Disconnected, states[0]);
		// 516 is the value this failure leaves in GetSelectionIndex.
		Assert.Equal(516, node.GetSelectionIndex());
	}

	[Fact]
	public void SessionWithoutAUserNameGivesConnectionException()
	{
		ConnectionBase session = Open(new RdpConnection(Node(Port, string.Empty)));

		// An empty user name is rejected before any connection is tried, so the listener has
		// nothing pending.
		Assert.Throws<ConnectionException>(() => session.ConfigureAndConnect());
		Assert.False(listener.Pending());
	}

	[Fact]
	public void HyperVSessionConnectsToTheConsoleOfTheVmFoundOverWmi()
	{
		string store = Path.Combine(Path.GetTempPath(), "rdwmi-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(store);
		// The environment variable stays set after the test; only the store directory is removed
		// in the finally block.
		Environment.SetEnvironmentVariable("RDCLIENT_WMI_STORE", store);
		try
		{
			// The host file takes user bob with password pw, which matches the credential Node
			// gives the desktops, and holds a single Win32_OperatingSystem instance.
			File.WriteAllText(Path.Combine(store, "127.0.0.1.xml"), "<host user='bob' password='pw'><instance class='Win32_OperatingSystem'>"
				+ "<p name='Name'>vm-127.0.0.1</p><p name='-287579270'>5A1E-VM</p></instance></host>");
			ConnectionBase session = Open(new RdpClientForm(Node(Port, "bob")));
			// The reachability monitor finds the VM's management object while it polls the host.
			node.GetConnectionInfo().GetRemoteState();
			session.ConfigureAndConnect();
			Assert.True(VncViewerTests.WaitFor(() => states.Count == 1));

			Assert.Equal(ConnectionState.Connected, states[0]);
			Assert.True(listener.Pending());
			// The value read from the WMI instance becomes the control's PCB setting, and
			// security-layer negotiation is turned off.
			Assert.Equal("5A1E-VM", Control(session).AdvancedSettings7.PCB);
			Assert.False(((IMsRdpClientNonScriptable5)((AxHost)Control(session)).GetOcx()).NegotiateSecurityLayer);
		}
		finally
		{
			Directory.Delete(store, true);
		}
	}
}
