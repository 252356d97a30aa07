/*
 * Drives NodeEditForm in its add, edit and duplicate modes against a tree built from AppConfig. It
 * checks the folder's desktop list, the tree's selection and what a save-and-load round trip
 * keeps. NewTree resets the static AppConfig lists and builds one folder holding one host, so each
 * test starts from the same model. A refused save must leave the model untouched and show the
 * matching message in MessageLabel.
 */
using System.IO;
using RdClient;
using RdClient.Networking;
using Xunit;

public class NodeEditTests
{
	/// <summary>
	/// One folder holding one host (with a MAC address), shown in a fresh tree.
	/// </summary>
	private static TreePanel NewTree(out Folder folder, out RemoteDesktop pc1)
	{
		// AppConfig is static and shared between tests, so its lists are cleared before the folder
		// is added.
		AppConfig.GetFolders().Clear();
		AppConfig.we.Clear();
		folder = new Folder("Office");
		pc1 = new RemoteDesktop();
		pc1.SetDisplayName("pc1");
		pc1.SetServer("192.0.2.1");
		pc1.SetMacAddresses(new MACAddress[] { new MACAddress(new byte[] { 1, 2, 3, 4, 5, 6 }) });
		folder.GetNodes().Add(pc1);
		AppConfig.GetFolders().Add(folder);
		TreePanel panel = new TreePanel();
		// RefreshTree runs after the folder is added to AppConfig, so the tree shows it.
		panel.RefreshTree();
		return panel;
	}

	private static ConnectionNode Find(TreePanel panel, string name)
	{
		// Takes the first node that FindNodes returns; indexing fails if the name is not found.
		return panel.GetTreeView().GetNodeList().FindNodes(name, true)[0];
	}

	[Fact]
	public void AddEditAndDuplicateChangeTheFolderTheTreeAndTheSavedFile()
	{
		Folder folder;
		RemoteDesktop pc1;
		string file = Path.GetTempFileName();
		using (TreePanel panel = NewTree(out folder, out pc1))
		{
			try
			{
				// Add into the selected folder.
				panel.GetTreeView().SelectNode(Find(panel, "Office"));
				using (NodeEditForm form = new NodeEditForm(panel, EditMode.Add))
				{
					form.NameTextBox.Text = "pc2";
					form.ServerTextBox.Text = "192.0.2.2";
					// The MAC is given as twelve hex digits without separators, and its last octet
					// is 0x0F.
					form.MacTextBox.Text = "0A0B0C0D0E0F";
					Assert.True(form.SaveDesktop());
				}
				Assert.Equal(2, folder.GetNodes().Count);
				// The added desktop goes to the end of the selected folder, after pc1, and becomes
				// the selected node.
				RemoteDesktop pc2 = folder.GetNodes()[1];
				Assert.Equal("192.0.2.2", pc2.GetServer());
				Assert.Equal(0x0F, pc2.GetMacAddresses()[0].GetOctet(5));
				Assert.Same(pc2, panel.GetSelectedNode().GetDesktop());

				// Edit the selected host in place; its untouched MAC addresses stay as they were.
				panel.GetTreeView().SelectNode(Find(panel, "pc1"));
				using (NodeEditForm form = new NodeEditForm(panel, EditMode.Edit))
				{
					form.NameTextBox.Text = "pc1b";
					form.RdpFields.Credential.UserTextBox.Text = "bob";
					form.RdpFields.Credential.PasswordTextBox.Text = "secret";
					form.VncFields.PortUpDown.Value = 5901;
					form.GatewayCheckBox.Checked = true;
					Assert.True(form.SaveDesktop());
				}
				Assert.Same(pc1, folder.GetNodes()[0]);
				Assert.Equal("pc1b", panel.GetSelectedNode().Text);
				// The password is stored encrypted, and only decrypting it gives "secret" back.
				Assert.Equal("secret", StringCipher.Decrypt(pc1.GetRdpDesktop().GetCredential().GetPassword()));
				Assert.Equal(6, pc1.GetMacAddresses()[0].GetOctet(5));

				// Duplicate: a deep copy right after the original.
				using (NodeEditForm form = new NodeEditForm(panel, EditMode.Duplicate))
				{
					form.NameTextBox.Text = "pc1c";
					Assert.True(form.SaveDesktop());
				}
				Assert.Equal(3, folder.GetNodes().Count);
				// The duplicate sits at index 1, directly after pc1, which pushes pc2 to index 2.
				RemoteDesktop copy = folder.GetNodes()[1];
				Assert.Equal("pc1b", pc1.GetDisplayName());
				// Different credential instances show that the copy is deep, yet the copy keeps
				// the user name.
				Assert.NotSame(pc1.GetRdpDesktop().GetCredential(), copy.GetRdpDesktop().GetCredential());
				Assert.Equal("bob", copy.GetRdpDesktop().GetCredential().GetUsername());
				Assert.Same(copy, panel.GetSelectedNode().GetDesktop());

				AppConfig.Save(file);
				AppConfig.GetFolders().Clear();
				// Folders are cleared before Load, so the assertions see only what the file held.
				AppConfig.Load(file);
				Folder loaded = AppConfig.GetFolders()[0];
				Assert.Equal(new[] { "pc1b", "pc1c", "pc2" }, loaded.GetNodes().ConvertAll(d => d.GetDisplayName()).ToArray());
				Assert.Equal(5901, loaded.GetNodes()[0].GetVncDesktop().GetHost().GetPort());
				// The gateway box checked on pc1b is carried by its duplicate through the save and
				// load.
				Assert.True(loaded.GetNodes()[1].HasAlternateAddress());
				Assert.Equal("secret", StringCipher.Decrypt(loaded.GetNodes()[1].GetRdpDesktop().GetCredential().GetPassword()));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}

	[Fact]
	public void NoNameNoServerOrNoFolderIsRefusedAndChangesNothing()
	{
		Folder folder;
		RemoteDesktop pc1;
		using (TreePanel panel = NewTree(out folder, out pc1))
		{
			panel.GetTreeView().SelectNode(Find(panel, "pc1"));
			using (NodeEditForm form = new NodeEditForm(panel, EditMode.Edit))
			{
				// A name made only of whitespace counts as missing.
				form.NameTextBox.Text = " ";
				form.DescriptionTextBox.Text = "changed";
				Assert.False(form.SaveDesktop());
				Assert.Equal(ResourceStrings.GetNodeNameMissing(), form.MessageLabel.Text);
				form.NameTextBox.Text = "pc1";
				form.ServerTextBox.Text = "";
				Assert.False(form.SaveDesktop());
				Assert.Equal(ResourceStrings.GetNodeServerMissing(), form.MessageLabel.Text);
			}
			// Both refused saves leave pc1 as it was: its server is unchanged and the description
			// typed into the form was not applied.
			Assert.Equal("192.0.2.1", pc1.GetServer());
			Assert.Equal(string.Empty, pc1.GetDescription());

			// The root node is not a folder, so adding a desktop there is refused.
			panel.GetTreeView().SelectNode(panel.GetTreeView().GetRootNode());
			using (NodeEditForm form = new NodeEditForm(panel, EditMode.Add))
			{
				form.NameTextBox.Text = "pc2";
				form.ServerTextBox.Text = "192.0.2.2";
				Assert.False(form.SaveDesktop());
				Assert.Equal(ResourceStrings.GetNodeFolderMissing(), form.MessageLabel.Text);
			}
			Assert.Single(folder.GetNodes());
		}
	}
}
