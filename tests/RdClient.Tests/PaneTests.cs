using System;
using System.Linq;
using System.Windows.Forms;
using RdClient;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

public class PaneTests
{
	/// <summary>
	/// A form with a WorkspacePanel and the three panes shown the way MainForm shows them; the
	/// pads follow the tree's selection as MainForm's listeners make them.
	/// </summary>
	private static Form ShowPanes(out TreePanel tree, out RightPadsPanel pads, out DetailsPanel details, params RemoteDesktop[] desktops)
	{
		Folder folder = new Folder("Office");
		folder.GetNodes().AddRange(desktops);
		AppConfig.GetFolders().Clear();
		AppConfig.GetFolders().Add(folder);

		Form form = new Form { IsMdiContainer = true, Width = 800, Height = 600 };
		WorkspacePanel panel = new WorkspacePanel { Dock = DockStyle.Fill };
		panel.SetAllowEndUserDocking(false);
		panel.SetSkin(new DockPanelSkin());
		form.Controls.Add(panel);
		form.Show();
		TreePanel treePanel = tree = new TreePanel();
		RightPadsPanel padsPanel = pads = new RightPadsPanel();
		DetailsPanel detailsPanel = details = new DetailsPanel();
		tree.Show(panel);
		pads.Show(panel);
		details.Show(panel);
		tree.GetTreeView().AfterSelect += (sender, e) =>
		{
			padsPanel.OnNodeSelected(sender, new NodeEventArgs((ConnectionNode)e.Node));
			detailsPanel.OnNodeSelected(sender, new NodeEventArgs((ConnectionNode)e.Node));
		};
		tree.RefreshTree();
		Application.DoEvents();
		return form;
	}

	private static RemoteDesktop Desktop(string name, string server)
	{
		RemoteDesktop desktop = new RemoteDesktop();
		desktop.SetDisplayName(name);
		desktop.SetServer(server);
		return desktop;
	}

	private static string[] Rows(Control control)
	{
		ListView list = control.Controls.OfType<ListView>().First();
		return list.Items.Cast<ListViewItem>().Select(item => item.Text + "=" + item.SubItems[1].Text).ToArray();
	}

	/// <summary>
	/// Logs the text and waits until the log pad lists it: the entries logged before it have then
	/// reached the pad too, and none is still on its way to a pad that is disposed next.
	/// </summary>
	internal static bool LogReaches(Control log, string text)
	{
		PiSoLib.Windows.Log.Info(text);
		return VncViewerTests.WaitFor(() => Rows(log).Any(row => row.EndsWith(text)));
	}


	[Fact]
	public void PanesShowTheTreeTheSelectedDesktopAndTheLogAndKeepAppConfigInStep()
	{
		TreePanel tree;
		RightPadsPanel pads;
		DetailsPanel details;
		RemoteDesktop alpha = Desktop("Alpha", "192.0.2.10"), beta = Desktop("Beta", "192.0.2.11");
		using (Form form = ShowPanes(out tree, out pads, out details, alpha, beta))
		{
			Assert.Equal(DockState.DockLeft, tree.GetDockHandler().GetDockState());
			Assert.Equal(DockState.DockRight, details.GetDockHandler().GetDockState());
			ConnectionNode root = tree.GetTreeView().GetRootNode();
			ConnectionNode folder = root.GetChildNodes()[0];
			Assert.Equal(new[] { "Office" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal(new[] { "Alpha", "Beta" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Same(root, tree.GetSelectedNode());

			tree.GetTreeView().SelectNode(folder.GetChildNodes()[1]);
			Assert.Contains("Server=192.0.2.11", Rows(details));
			Assert.Contains("Name=Beta", Rows(pads));

			Assert.True(LogReaches(pads.Controls.OfType<EventLogViewer>().Single(), "pane test " + Guid.NewGuid()));

			// Moved in the tree as MainForm's OnMoveDown does: SaveLayout gives AppConfig that order.
			ConnectionNode first = folder.GetChildNodes()[0];
			folder.GetChildNodes().RemoveAt(0);
			folder.GetChildNodes().Insert(1, first);
			tree.SaveLayout();
			Assert.Equal(new[] { beta, alpha }, AppConfig.GetFolders()[0].GetNodes());

			tree.RemoveNode(folder.GetChildNodes()[0]);
			Assert.Equal(new[] { alpha }, AppConfig.GetFolders()[0].GetNodes());
			Assert.Equal(new[] { "Alpha" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Same(folder, tree.GetSelectedNode());
		}
	}

	[Fact]
	public void DesktopNodeMonitorFindsLoopbackReachableAndTheUnusedAddressNot()
	{
		TreePanel tree;
		RightPadsPanel pads;
		DetailsPanel details;
		using (Form form = ShowPanes(out tree, out pads, out details, Desktop("Here", "127.0.0.1"), Desktop("Nowhere", "192.0.2.1")))
		{
			ConnectionNode folder = tree.GetTreeView().GetRootNode().GetChildNodes()[0];
			ConnectionNode here = folder.GetChildNodes()[0], nowhere = folder.GetChildNodes()[1];
			tree.GetTreeView().SelectNode(here);

			Assert.True(VncViewerTests.WaitFor(() => here.IsSessionActive()));
			Assert.Equal((int)ImageKind.DesktopReachable, here.ImageIndex);
			Assert.Contains("Reachable=Yes", Rows(pads));
			Assert.False(nowhere.IsSessionActive());
			Assert.Equal((int)ImageKind.Desktop, nowhere.ImageIndex);

			// A gateway whose credential is not stored gives no connection info: the host is no longer reachable.
			here.GetDesktop().GetHyperVDesktop().SetCredential(new Credential("missing"));
			here.GetDesktop().GetHyperVDesktop().GetHost().SetName("127.0.0.1");
			Assert.True(VncViewerTests.WaitFor(() => !here.IsSessionActive()));
			Assert.Equal((int)ImageKind.Desktop, here.ImageIndex);
		}
	}
}
