/*
 * Drives a MainForm loaded from a settings file in a per-test temp folder and judges its handlers
 * by two outputs: the status messages it raises and the calls.log that WmiStore appends for each
 * WMI method invoked. Host files written into the same folder decide which hosts answer, to which
 * credentials and with what return values. TakeCalls empties the log after reading it, so each
 * assertion sees only the last action's calls. Modal boxes are closed by a timer and counted, and
 * Dispose removes the folder, the variable and the window's static culture listener, so nothing
 * carries into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using RdClient;
using RdClient.Networking;
using Xunit;

/// <summary>
/// The window's jobs through MainForm as the program builds it (Main: the splash, the command
/// line), its private menu handlers invoked by name as a click would, with the tree's selection.
/// </summary>
public class MainFormTests : IDisposable
{
	private readonly string store = Path.Combine(Path.GetTempPath(), "rdmain-" + Guid.NewGuid().ToString("N"));
	private readonly List<SelectionEventArgs> messages = new List<SelectionEventArgs>();
	private readonly List<string> boxes = new List<string>();
	private readonly Timer boxCloser = new Timer { Interval = 100 };
	private MainForm form;

	public MainFormTests()
	{
		Directory.CreateDirectory(store);
		// RDCLIENT_WMI_STORE points WmiStore at this empty folder, so every host file and log a
		// test relies on is one it wrote itself.
		Environment.SetEnvironmentVariable("RDCLIENT_WMI_STORE", store);
		// A message box (a modal form) would wait for a user: it is noted and closed.
		boxCloser.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => { boxes.Add(f.Text); f.Close(); });
		boxCloser.Start();
	}

	public void Dispose()
	{
		boxCloser.Dispose();
		if (form != null)
		{
			form.Close();
			form.Dispose();
			// The panes take their node listeners away when disposed; the window's own culture listener stays.
			MainForm.RemoveCultureListener((CultureChangedHandler)Delegate.CreateDelegate(typeof(CultureChangedHandler), form, "OnCultureChanged"));
		}
		Environment.SetEnvironmentVariable("RDCLIENT_WMI_STORE", null);
		Directory.Delete(store, true);
	}

	/// <summary>Saves a settings file with one folder of these desktops and starts the window on it</summary>
	private ConnectionNode Start(params RemoteDesktop[] desktops)
	{
		AppConfig.GetFolders().Clear();
		AppConfig.GetFolders().Add(new Folder("Office"));
		AppConfig.GetFolders()[0].GetNodes().AddRange(desktops);
		AppConfig.Current = new AppSettings { WindowState = FormWindowState.Normal, Width = 800, Height = 600 };
		string file = Path.Combine(store, "settings.rdc");
		AppConfig.Save(file);
		// The folders are cleared after saving, so the tree can only come from the file MainForm
		// is given on its command line.
		AppConfig.GetFolders().Clear();

		AboutDialog splash = new AboutDialog();
		splash.Show();
		form = new MainForm(new[] { file }, splash);
		form.AddStatusListener(messages.Add);
		form.Show();
		Application.DoEvents();
		return form.GetTreePanel().GetTreeView().GetRootNode().GetChildNodes()[0];
	}

	private static RemoteDesktop Desktop(string name, string server, params byte[][] macs)
	{
		RemoteDesktop desktop = new RemoteDesktop();
		desktop.SetDisplayName(name);
		desktop.SetServer(server);
		// The password is stored through StringCipher.Encrypt. A host file expecting "pw"
		// therefore accepts the call only if the program decrypts it first.
		desktop.GetRdpDesktop().SetCredential(new Credential("admin", StringCipher.Encrypt("pw"), "CORP"));
		desktop.SetMacAddresses(macs.Select(m => new MACAddress(m)).ToArray());
		return desktop;
	}

	/// <summary>The desktop "Sleeper" (192.0.2.9), a virtual machine on the Hyper-V host 192.0.2.5</summary>
	private static RemoteDesktop VirtualMachine()
	{
		RemoteDesktop desktop = Desktop("Sleeper", "192.0.2.9");
		desktop.GetHyperVDesktop().GetHost().SetName("192.0.2.5");
		desktop.GetHyperVDesktop().SetCredential(new Credential("admin", StringCipher.Encrypt("pw"), "CORP"));
		return desktop;
	}

	/// <summary>Selects the node and runs the handler as its menu item or button would; it shows that many message boxes (none unless told)</summary>
	private void Click(string handler, ConnectionNode node, int boxCount = 0)
	{
		form.GetTreePanel().GetTreeView().SelectNode(node);
		typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
		Application.DoEvents();
		// boxes is never cleared, so boxCount is the total since the test began. In the Hyper-V
		// wake test the third click still passes 1, because only the second click showed a box.
		Assert.Equal(boxCount, boxes.Count);
	}


	private string[] TakeCalls()
	{
		string log = Path.Combine(store, "calls.log");
		string[] calls = File.Exists(log) ? File.ReadAllLines(log) : new string[0];
		// Deleting a log that does not exist does nothing, so a take after an action that invoked
		// nothing returns an empty array.
		File.Delete(log);
		return calls;
	}

	[Fact]
	public void SaveFromTheWindowWritesTheOrderAndViewThatReloadReadsBack()
	{
		ConnectionNode folder = Start(Desktop("Alpha", "192.0.2.10"), Desktop("Beta", "192.0.2.11"));
		Assert.Equal(new[] { "Alpha", "Beta" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));

		Click("OnMoveDown", folder.GetChildNodes()[0]);
		Click("OnToggleToolBar", folder);
		Click("OnSave", folder);
		Assert.Equal(MessageKind.Information, messages.Last().Target());

		// Emptying the folders and settings first ensures the asserts below see what OnReload read
		// from the file, not what stayed in memory.
		AppConfig.GetFolders().Clear();
		AppConfig.Current = new AppSettings();
		Click("OnReload", folder);
		Assert.Equal(new[] { "Beta", "Alpha" }, AppConfig.GetFolders()[0].GetNodes().ConvertAll(d => d.GetDisplayName()));
		folder = form.GetTreePanel().GetTreeView().GetRootNode().GetChildNodes()[0];
		Assert.Equal(new[] { "Beta", "Alpha" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
		Assert.False(AppConfig.Current.ShowToolStrip);
		// Besides the setting, the toolbar control itself must be hidden; it is read through the
		// private toolStrip field.
		Assert.False(((ToolStrip)typeof(MainForm).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Visible);
	}

	[Fact]
	public void PowerActionsOnAGroupReachItsOnlineHostOnlyWithTheDecryptedCredential()
	{
		string scope = "-287576627127.0.0.1-287576638";
		// The host file admits only user admin with password pw, so each logged call shows that
		// the credential reached WMI decrypted.
		File.WriteAllText(Path.Combine(store, "localhost.xml"), "<host user='admin' password='pw'><instance namespace='" + scope + "' class='-287576744'/></host>");
		ConnectionNode folder = Start(Desktop("Here", "127.0.0.1"), Desktop("Nowhere", "192.0.2.1"));
		Assert.True(VncViewerTests.WaitFor(() => folder.GetChildNodes()[0].IsSessionActive()));
		Assert.False(folder.GetChildNodes()[1].IsSessionActive());

		// WmiStore writes host, namespace, class, method, user, password and authority,
		// tab-separated, then one name=value field per parameter; only the class and method vary
		// per action.
		string call = "localhost\t" + scope + "\t{0}\t{1}\tadmin\tpw\t-287580077CORP";
		Click("OnLogOff", folder);
		Assert.Equal(new[] { String.Format(call, "-287576744", "-287576900") + "\t-287576952=-287576933\t-287576941=4" }, TakeCalls());
		Click("OnRestart", folder);
		Assert.Equal(new[] { String.Format(call, "-287576744", "-287576857") }, TakeCalls());
		Click("OnShutdown", folder);
		Assert.Equal(new[] { String.Format(call, "-287576744", "-287576840") }, TakeCalls());
		Click("OnSuspend", folder);
		Assert.Equal(new[] { "-287576801", "-287576728" }.Select(p => String.Format(call, "-287576624", "-287576772") + "\t-287576783=" + p), TakeCalls());
		Assert.All(messages, m => Assert.Equal(MessageKind.Warning, m.Target()));

		// With another password WmiStore.Connect throws access denied before Invoke appends to
		// calls.log, so no call is logged and the window reports that text as an error.
		File.WriteAllText(Path.Combine(store, "localhost.xml"), "<host user='admin' password='other'/>");
		Click("OnLogOff", folder);
		Assert.Empty(TakeCalls());
		Assert.Equal(MessageKind.Error, messages.Last().Target());
		Assert.Contains("Access is denied", messages.Last().Name());
	}

	[Fact]
	public void WakeSendsAMagicPacketToEachMacOfTheOfflineHost()
	{
		byte[][] macs = { new byte[] { 2, 0, 0x5e, 0x10, 0x20, 0x30 }, new byte[] { 2, 0, 0x5e, 0x10, 0x20, 0x31 } };
		ConnectionNode folder = Start(Desktop("Nowhere", "192.0.2.1", macs));
		using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Parse("127.255.255.255"), 12287)))
		{
			// Receive throws after five seconds instead of hanging the test if a packet never
			// comes.
			receiver.Client.ReceiveTimeout = 5000;
			Click("OnWake", folder.GetChildNodes()[0]);
			IPEndPoint sender = null;
			byte[][] packets = { receiver.Receive(ref sender), receiver.Receive(ref sender) };
			Assert.Equal(0, receiver.Available);
			Assert.All(packets, p => Assert.True(p.Take(6).All(b => b == 0xFF)));
			// A magic packet is six 0xFF bytes followed by the MAC sixteen times. Skipping 6 + 15
			// * 6 = 96 bytes reads the last repetition, which must be each packet's MAC in order.
			Assert.Equal(macs, packets.Select(p => p.Skip(6 + 15 * 6).Take(6).ToArray()));
		}
		Assert.Equal(MessageKind.Warning, messages.Last().Target());
	}

	[Fact]
	public void WakeOfAnOfflineHostWithAHyperVHostRequestsTheEnabledStateOfItsVirtualMachine()
	{
		RemoteDesktop desktop = VirtualMachine();
		string instance = "<instance class='Win32_OperatingSystem'><p name='Name'>vm-192.0.2.9</p></instance>";
		File.WriteAllText(Path.Combine(store, "192.0.2.5.xml"), "<host>" + instance + "</host>");
		ConnectionNode host = Start(desktop).GetChildNodes()[0];

		// The host file defines no RequestStateChange method, so WmiStore answers ReturnValue 0,
		// which the window reports as the machine starting.
		Click("OnWake", host);
		Assert.Equal(new[] { "192.0.2.5\troot\\cimv2\tWin32_OperatingSystem\tRequestStateChange\tadmin\tpw\tntlmdomain:CORP\tRequestedState=2" }, TakeCalls());
		Assert.Equal(String.Format(ResourceStrings.GetVmStarting(), "192.0.2.9", "Sleeper"), messages.Last().Name());

		File.WriteAllText(Path.Combine(store, "192.0.2.5.xml"), "<host>" + instance
			+ "<method class='Win32_OperatingSystem' name='RequestStateChange'><p name='ReturnValue' type='UInt32'>32775</p></method></host>");
		// The method now returns 32775, which the window shows as an error box, the first of this
		// test.
		Click("OnWake", host, 1);
		Assert.Single(TakeCalls());
		Assert.Equal(MessageKind.Error, messages.Last().Target());
		Assert.Equal(String.Format(ResourceStrings.GetVmStartFailed(), "192.0.2.9", "192.0.2.9", "Sleeper")
			+ String.Format(ResourceStrings.MSG_INVALID_SHUTDOWN_ERROR_CODE, 32775), messages.Last().Name());

		// 0x1000 hands on the job (its path in Job), which is waited for until it is completed (7).
		File.WriteAllText(Path.Combine(store, "192.0.2.5.xml"), "<host>" + instance + "<instance class='Msvm_ConcreteJob' path='Msvm_ConcreteJob.InstanceID=\"1\"'>"
			+ "<p name='JobState' type='UInt16'>7</p></instance><method class='Win32_OperatingSystem' name='RequestStateChange'>"
			+ "<p name='ReturnValue' type='UInt32'>4096</p><p name='Job'>Msvm_ConcreteJob.InstanceID=\"1\"</p></method></host>");
		// The count stays at 1: the completed job shows no new box, and the one counted is from
		// the failure above.
		Click("OnWake", host, 1);
		Assert.Single(TakeCalls());
		Assert.Equal(String.Format(ResourceStrings.GetVmStarting(), "192.0.2.9", "Sleeper"), messages.Last().Name());
	}

	[Fact]
	public void LogOffOfAllSessionsReachesEachSessionOfTheServer()
	{
		RemoteDesktop desktop = VirtualMachine();
		// The explicit path is what the Antecedent references below must equal. Without it
		// WmiStore would name this instance Win32_OperatingSystem.Index=1.
		string server = "<instance class='Win32_OperatingSystem' path='Win32_OperatingSystem.Name=\"vm-192.0.2.9\"'><p name='Name'>vm-192.0.2.9</p></instance>";
		File.WriteAllText(Path.Combine(store, "192.0.2.5.xml"), "<host>" + server + "</host>");
		new ConnectionInfo("192.0.2.9", desktop.GetHyperVDesktop()).RequestStateChange(SessionFlags.LOG_OFF_ALL_SESSIONS);
		Assert.Empty(TakeCalls());

		foreach (string id in new[] { "1", "2" })
		{
			server += "<instance class='Win32_LoggedOnUser' path='Win32_LoggedOnUser.Id=" + id + "'/><instance class='Win32_SessionLink'>"
				+ "<p name='Antecedent' type='Reference'>Win32_OperatingSystem.Name=\"vm-192.0.2.9\"</p><p name='Dependent' type='Reference'>Win32_LoggedOnUser.Id=" + id + "</p></instance>";
		}
		File.WriteAllText(Path.Combine(store, "192.0.2.5.xml"), "<host>" + server + "</host>");
		new ConnectionInfo("192.0.2.9", desktop.GetHyperVDesktop()).RequestStateChange(SessionFlags.LOG_OFF_ALL_SESSIONS);
		// Each Win32_SessionLink pairs the server with one Win32_LoggedOnUser, so two links must
		// give two Win32LogOff calls on that class.
		Assert.Equal(2, TakeCalls().Count(call => call.Contains("Win32_LoggedOnUser\tWin32LogOff")));
	}

	[Fact]
	public void UnknownDisconnectReasonGivesTheGenericTextWithItsNumber()
	{
		string text = MainForm.GetLocalizedString(98765);
		Assert.Equal(String.Format(ResourceStrings.GetUnknownDisconnectReason(), 98765), text);
		Assert.Contains("98765", text);
	}
}
