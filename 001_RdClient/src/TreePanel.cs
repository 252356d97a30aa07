using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using RdClient;

/// <summary>
/// The left pane: the connection tree (root, folders, desktops) built from AppConfig.
/// </summary>
internal sealed class TreePanel : BaseForm
{
	#region Fields
	private IContainer components;
	private ConnectionTreeView treeView;
	private ImageList imageList;
	#endregion

	#region Construction
	internal TreePanel()
	{
		this.InitializeComponent();
	}
	#endregion

	#region Operations
	internal ConnectionTreeView GetTreeView()
	{
		return this.treeView;
	}


	/// <summary>
	/// The selected node, or the root when nothing is selected.
	/// </summary>
	internal ConnectionNode GetSelectedNode()
	{
		ConnectionNode node = this.treeView.GetSelected();
		return (node != null) ? node : this.treeView.GetRootNode();
	}


	/// <summary>
	/// Rebuilds the folders and desktops under the root from AppConfig, in its order. The node of
	/// the folder or desktop that was selected is selected again, else the root.
	/// </summary>
	internal void RefreshTree()
	{
		ConnectionNode root = this.treeView.GetRootNode();
		Folder selectedFolder = this.GetSelectedNode().GetFolder();
		RemoteDesktop selectedDesktop = this.GetSelectedNode().GetDesktop();
		ConnectionNode selection = root;

		this.treeView.BeginUpdate();
		// Clear disposes the old nodes, which stops their monitors.
		root.GetChildNodes().Clear();
		foreach (Folder folder in AppConfig.GetFolders())
		{
			ConnectionNode folderNode = new ConnectionNode(folder);
			root.GetChildNodes().Add(folderNode);
			if (folder == selectedFolder)
				selection = folderNode;

			foreach (RemoteDesktop desktop in folder.GetNodes())
			{
				ConnectionNode node = new ConnectionNode(desktop);
				folderNode.GetChildNodes().Add(node);
				if (desktop == selectedDesktop)
					selection = node;
			}
			if (folder.GetExpanded())
				folderNode.Expand();
		}
		root.Expand();
		this.treeView.EndUpdate();
		this.treeView.SelectNode(selection);
	}


	/// <summary>
	/// Takes a desktop node out of the tree and its desktop out of its folder, then disposes the
	/// node. Its folder's node is selected first.
	/// </summary>
	internal void RemoveNode(ConnectionNode node)
	{
		ConnectionNode parent = node.GetParentNode();
		this.treeView.SelectNode(parent);
		parent.GetFolder().GetNodes().Remove(node.GetDesktop());
		parent.GetChildNodes().Remove(node);
		node.Dispose();
	}


	/// <summary>
	/// Writes the tree's order (folders, each folder's desktops) and the folders' expanded state
	/// back into AppConfig, so a saved file keeps the order that moving nodes gives. The pane's
	/// width and auto-hide state are copied by MainForm.StoreCurrentSettings.
	/// </summary>
	internal void SaveLayout()
	{
		AppConfig.GetFolders().Clear();
		foreach (ConnectionNode folderNode in this.treeView.GetRootNode().GetChildNodes())
		{
			Folder folder = folderNode.GetFolder();
			AppConfig.GetFolders().Add(folder);
			folder.SetExpanded(folderNode.IsExpanded);
			folder.GetNodes().Clear();
			foreach (ConnectionNode node in folderNode.GetChildNodes())
				folder.GetNodes().Add(node.GetDesktop());
		}
	}
	#endregion

	#region Dispose
	/// <summary>
	/// Disposing the root stops every desktop node's monitor.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			this.treeView.GetRootNode().Dispose();
			if (components != null) { components.Dispose(); }
		}
		base.Dispose(disposing);
	}
	#endregion

	#region Windows Form Designer generated code
	/// <summary>
	/// The image list holds one blank placeholder per ImageKind, in its order (a node's image
	/// kind is its ImageIndex).
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		this.treeView = new ConnectionTreeView();
		this.imageList = new ImageList(this.components);
		this.SuspendLayout();
		this.imageList.ColorDepth = ColorDepth.Depth32Bit;
		this.imageList.ImageSize = new Size(16, 16);
		foreach (ImageKind kind in Enum.GetValues(typeof(ImageKind)))
			this.imageList.Images.Add(kind.ToString(), new Bitmap(16, 16));
		this.treeView.Dock = DockStyle.Fill;
		this.treeView.HideSelection = false;
		this.treeView.ImageList = this.imageList;
		this.treeView.ShowNodeToolTips = true;
		this.Controls.Add(this.treeView);
		this.ClientSize = new Size(200, 400);
		this.TabText = this.Text = "Connections";
		this.SetShowHint(DockState.DockLeft);
		this.SetCloseButton(false);
		this.SetHideOnClose(true);
		this.ResumeLayout(false);
	}
	#endregion
}
