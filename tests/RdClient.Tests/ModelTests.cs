/*
 * Round-trips the static AppConfig state through a settings file and checks the model types it
 * holds: folders with their desktops, named credentials, window settings and the tree pad layout.
 * The tests share the same static AppConfig lists, so those that depend on them clear them before
 * filling them. The file also covers Load's failure paths, TreeNodeList over an existing node
 * collection, ArgumentParser's helpers, Credential.FindMatch and RemoteDesktop.Clone.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RdClient;
using Xunit;

public class ModelTests
{
	[Fact]
	public void SettingsFileSavedAndLoadedGivesTheSameTreeCredentialsWindowAndPads()
	{
		// GetTempFileName creates an empty file, so Save writes over an existing path; the finally
		// block deletes it even when an assertion fails.
		string file = Path.GetTempFileName();
		try
		{
			Folder folder = new Folder("Office", false);
			folder.SetDescription("first floor");
			RemoteDesktop desktop = new RemoteDesktop();
			desktop.SetDisplayName("pc1");
			desktop.SetServer("10.0.0.5");
			// Choosing VNC as the default type is what makes GetDefaultDesktop return the VNC
			// desktop, which is checked after loading.
			desktop.SetDefaultType(DefaultType.VNC);
			desktop.GetVncDesktop().GetHost().SetPort(5901);
			// This credential holds only a name, which is resolved by name once the settings are
			// loaded.
			desktop.GetVncDesktop().SetCredential(new Credential("admins"));
			folder.GetNodes().Add(desktop);
			RemoteDesktop second = new RemoteDesktop();
			second.SetDisplayName("pc2");
			folder.GetNodes().Add(second);
			AppConfig.GetFolders().Clear();
			AppConfig.GetFolders().Add(folder);
			AppConfig.GetFolders().Add(new Folder("Lab"));
			AppConfig.we.Clear();
			AppConfig.we.Add(new Credential("bob", "secret", "CORP"));
			AppConfig.we[0].SetName("admins");
			AppConfig.Current.WindowState = FormWindowState.Normal;
			AppConfig.Current.Width = 640;
			AppConfig.Current.ShowToolStrip = false;
			AppConfig.TreeLayout = new PadSettings(200, true, 150);
			AppConfig.Save(file);

			// Every saved value is overwritten or cleared before Load, so each assertion below can
			// only pass if Load restored it. For example, the pad layout goes from 200, true, 150
			// to 0.25, false, 0.25 and must come back as 200, true, 150.
			AppConfig.GetFolders().Clear();
			AppConfig.we.Clear();
			AppConfig.Current = new AppSettings();
			AppConfig.TreeLayout = new PadSettings(0.25, false, 0.25);
			AppConfig.Load(file);

			Assert.Equal(new[] { "Office", "Lab" }, AppConfig.GetFolders().ConvertAll(f => f.GetName()));
			Folder office = AppConfig.GetFolders()[0];
			Assert.False(office.GetExpanded());
			Assert.Equal("first floor", office.GetDescription());
			Assert.Equal(new[] { "pc1", "pc2" }, office.GetNodes().ConvertAll(d => d.GetDisplayName()));
			RemoteDesktop loaded = office.GetNodes()[0];
			Assert.Equal("10.0.0.5", loaded.GetServer());
			// Same instance, not just an equal one: after loading, the default desktop must be the
			// node's own VNC desktop.
			Assert.Same(loaded.GetVncDesktop(), loaded.GetDefaultDesktop());
			Assert.Equal(5901, loaded.GetVncDesktop().GetHost().GetPort());
			// The loaded credential still holds only the name "admins"; FindMatch resolves it to
			// the saved credential of that name, which gives user bob and domain CORP.
			Credential found = loaded.GetVncDesktop().GetCredential().FindMatch();
			Assert.Equal("bob", found.GetUsername());
			Assert.Equal("CORP", found.GetDomain());
			Assert.Equal(FormWindowState.Normal, AppConfig.Current.WindowState);
			Assert.Equal(640, AppConfig.Current.Width);
			Assert.False(AppConfig.Current.ShowToolStrip);
			// This test never set ShowMenuStrip, and it is expected to be true after the round
			// trip.
			Assert.True(AppConfig.Current.ShowMenuStrip);
			Assert.Equal(200, AppConfig.TreeLayout.Width);
			Assert.True(AppConfig.TreeLayout.AutoHide);
			Assert.Equal(150, AppConfig.TreeLayout.HideWidth);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void DamagedSettingsFileGivesConnectionExceptionAndKeepsTheCurrentValues()
	{
		string file = Path.GetTempFileName();
		try
		{
			AppConfig.Save(file);
			byte[] saved = File.ReadAllBytes(file);
			// Keeps the first half of the saved bytes, so the file is cut off mid-content. For
			// example, 1000 bytes become the first 500.
			File.WriteAllBytes(file, new List<byte>(saved).GetRange(0, saved.Length / 2).ToArray());
			AppSettings current = AppConfig.Current;

			Assert.Throws<ConnectionException>(() => AppConfig.Load(file));
			// Load must not replace Current when it fails, so the same instance is still there.
			Assert.Same(current, AppConfig.Current);
		}
		finally
		{
			File.Delete(file);
		}
		// Once the file is deleted, a missing file surfaces as FileNotFoundException rather than
		// ConnectionException.
		Assert.Throws<FileNotFoundException>(() => AppConfig.Load(file));
	}

	[Fact]
	public void TreeNodeListOverAFilledCollectionKeepsItsNodesOnceEachLoopSeesAllAndInsertKeyedMakesANode()
	{
		ConnectionNode folder = new ConnectionNode(new Folder("Office"));
		folder.GetChildNodes().Add(new ConnectionNode(new Folder("A")));
		folder.GetChildNodes().Add(new ConnectionNode(new Folder("B")));
		// Wrapping the already filled Nodes collection must not add the two children again, so the
		// count stays 2.
		TreeNodeList list = new TreeNodeList(folder.Nodes);
		Assert.Equal(2, folder.Nodes.Count);

		int pairs = 0;
		// Two nested loops run over the same list. With 2 nodes, each loop sees both, giving 2 × 2
		// = 4 pairs, so one enumeration doesn't disturb the other.
		foreach (ConnectionNode outer in list)
			foreach (ConnectionNode inner in list)
				pairs++;
		Assert.Equal(4, pairs);

		// InsertKeyed returns the node it created, and that node lands at index 1, between A and
		// B.
		Assert.Same(list.InsertKeyed(1, "New"), folder.Nodes[1]);
		Assert.Equal(new[] { "A", "New", "B" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
	}

	[Fact]
	public void ArgumentParserRules()
	{
		Assert.Equal("my.settings", ArgumentParser.GetSettingsPath(new[] { "my.settings" }));
		// No arguments gives null rather than an empty path.
		Assert.Null(ArgumentParser.GetSettingsPath(new string[0]));
		Assert.True(ArgumentParser.IsLocalAddress("127.0.0.1"));
		// Host name matching ignores case, so "LocalHost" counts as local.
		Assert.True(ArgumentParser.IsLocalAddress("LocalHost"));
		Assert.False(ArgumentParser.IsLocalAddress("192.0.2.1"));
		// Only text after the host, separated by a space, counts as arguments; a bare host or null
		// gives false.
		Assert.True(ArgumentParser.HasArguments("host /admin"));
		Assert.False(ArgumentParser.HasArguments("host"));
		Assert.False(ArgumentParser.HasArguments(null));
	}

	[Fact]
	public void FindMatchLooksUpTheListByNameOrCopiesItsOwnValues()
	{
		Credential named = new Credential("u", "p", "d");
		named.SetName("team");
		AppConfig.we.Clear();
		AppConfig.we.Add(named);

		Assert.Same(named, new Credential("team").FindMatch());
		// Name lookup is case-sensitive, so "Team" finds nothing and returns null.
		Assert.Null(new Credential("Team").FindMatch());

		Credential own = new Credential("alice", "pw", "DOM");
		own.SetName("x");
		// A credential that carries its own values gives back a new copy with its user, password
		// and domain, but with an empty name and UseCredList false.
		Credential copy = own.FindMatch();
		Assert.NotSame(own, copy);
		Assert.Equal("alice", copy.GetUsername());
		Assert.Equal("pw", copy.GetPassword());
		Assert.Equal("DOM", copy.GetDomain());
		Assert.Equal(string.Empty, copy.GetName());
		Assert.False(copy.GetUseCredList());
	}

	[Fact]
	public void DuplicatedDesktopIsEditedAlone()
	{
		RemoteDesktop desktop = new RemoteDesktop();
		desktop.GetRdpDesktop().GetHost().SetName("a");
		// A new desktop has no default type, so it has no default desktop.
		Assert.Null(desktop.GetDefaultDesktop());

		// Clone must copy deeply: renaming the copy's RDP host and setting its default type leave
		// the original's host name "a" and its null default unchanged.
		RemoteDesktop copy = (RemoteDesktop)desktop.Clone();
		copy.GetRdpDesktop().GetHost().SetName("b");
		copy.SetDefaultType(DefaultType.RDP);

		Assert.Equal("a", desktop.GetRdpDesktop().GetHost().GetName());
		Assert.Null(desktop.GetDefaultDesktop());
		Assert.Same(copy.GetRdpDesktop(), copy.GetDefaultDesktop());
	}
}
