using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Windows.Forms;
using RdClient;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

/// <summary>
/// VncConnection as MainForm drives it (through ConnectionBase, shown in a WorkspacePanel) against
/// the 24-bit Xvnc of VncServers; the viewer's events are pumped on the test's thread.
/// </summary>
public sealed class VncSessionTests : IClassFixture<VncServers>, IDisposable
{
	[DllImport("libX11.so.6")] static extern int XSelectInput(IntPtr display, IntPtr window, IntPtr mask);
	[DllImport("libX11.so.6")] static extern int XPending(IntPtr display);
	[DllImport("libX11.so.6")] static extern int XNextEvent(IntPtr display, byte[] e);
	[DllImport("libX11.so.6")] static extern IntPtr XLookupKeysym(byte[] keyEvent, int index);

	readonly VncServers servers;
	readonly Form form = new Form();
	readonly WorkspacePanel panel = new WorkspacePanel { Dock = DockStyle.Fill };
	readonly List<RdClient.ConnectionState> states = new List<RdClient.ConnectionState>();
	readonly List<SelectionEventArgs> messages = new List<SelectionEventArgs>();
	readonly List<ConnectionNode> nodes = new List<ConnectionNode>();

	public VncSessionTests(VncServers servers)
	{
		this.servers = servers;
		panel.SetSkin(new DockPanelSkin());
		form.Controls.Add(panel);
		form.Show();
	}

	public void Dispose()
	{
		nodes.ForEach(node => node.Dispose());
		form.Dispose();
	}

	/// <summary>A desktop node for the Xvnc with the password stored encrypted, its tab opened as MainForm.Connect opens it.</summary>
	ConnectionBase Open(string password)
	{
		RemoteDesktop desktop = new RemoteDesktop();
		desktop.SetDisplayName("xvnc");
		desktop.SetServer("127.0.0.1");
		desktop.SetDefaultType(DefaultType.VNC);
		desktop.GetVncDesktop().GetHost().SetPort(servers.Deep.Port);
		desktop.GetVncDesktop().SetCredential(new Credential("user", StringCipher.Encrypt(password), ""));
		ConnectionNode node = new ConnectionNode(desktop);
		nodes.Add(node);
		node.SetTab(new VncConnection(node));
		node.GetTab().TabText = node.Text;
		node.GetTab().Show(panel);
		node.GetTab().AddConnectionStateHandler((sender, state) => states.Add(state));
		node.GetTab().AddStatusMessageHandler(e => messages.Add(e));
		return node.GetTab();
	}

	[Fact]
	public void WrongPasswordFailsRightOneConnectsWithTheServersSizeUntilDisconnected()
	{
		ConnectionBase session = Open("wrong");
		Assert.NotEmpty(Assert.Throws<AuthenticationException>(() => session.ConfigureAndConnect()).Message);
		Assert.Empty(states);
		session.CloseTab();

		session = Open(VncServers.Password);
		session.ConfigureAndConnect();
		ConnectionNode node = nodes[1];
		Assert.Equal(RdClient.ConnectionState.Connected, Assert.Single(states));
		Assert.Equal(new[] { 128, 96, 32, -1 }, new[] { node.GetOrdinal(), node.GetDisplayOrder(), node.GetIconSize(), node.GetSelectionIndex() });
		session.DisconnectAndStartTimer();
		Assert.True(VncViewerTests.WaitFor(() => states.Count == 2));
		Assert.Equal(RdClient.ConnectionState.Disconnected, states[1]);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { node.GetOrdinal(), node.GetDisplayOrder(), node.GetSelectionIndex() });
		Assert.Empty(panel.GetContents());
	}

	/// <summary>
	/// The key-down the viewer (which has the focus) gets for End with Ctrl and Alt held (no key is
	/// held on the test's display, so the modifiers come in the message) is handed on to the
	/// session's window and reaches the Xvnc as Ctrl+Alt+Del.
	/// </summary>
	[Fact]
	public void CtrlAltEndSendsCtrlAltDel()
	{
		var session = (VncConnection)Open(VncServers.Password);
		((ConnectionBase)session).ConfigureAndConnect();
		IntPtr display = VncServer.XOpenDisplay(":" + servers.Deep.number);
		// KeyPressMask | KeyReleaseMask on the root window: the keys reach it (no window under the pointer takes them).
		XSelectInput(display, VncServer.XDefaultRootWindow(display), (IntPtr)3);
		VncServer.XSync(display, false);
		Control viewer = session.Controls[0];
		Message message = Message.Create(viewer.Handle, 0x100, (IntPtr)(Keys.End | Keys.Control | Keys.Alt), IntPtr.Zero);
		viewer.WindowTarget.OnMessage(ref message);
		var keys = new List<string>();
		byte[] e = new byte[192];
		VncViewerTests.WaitFor(() => {
			for (; XPending(display) > 0; keys.Add(BitConverter.ToInt32(e, 0) + " " + XLookupKeysym(e, 0).ToString("x")))
				XNextEvent(display, e);
			return keys.Count >= 6;
		});
		VncServer.XCloseDisplay(display);
		((ConnectionBase)session).DisconnectAndStartTimer();
		Assert.True(VncViewerTests.WaitFor(() => states.Count == 2));
		Assert.Equal(new[] { "2 ffe3", "2 ffe9", "2 ffff", "3 ffff", "3 ffe9", "3 ffe3" }, keys);
		Assert.Equal(MessageKind.Information, Assert.Single(messages).Target());
	}
}
