/*
 * Shows the settings of the node that MainForm reports as selected, as two-column rows in a list
 * that fills the pad. The constructor subscribes OnNodeSelected to MainForm's selection, and
 * Dispose unsubscribes it. Each selection clears the list and rebuilds it from the node, its
 * folder and its desktop. AddDesktopType and GetUser turn a desktop type and its credentials into
 * rows through AddRow.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using RdClient;
using RdClient.Networking;

/// <summary>
/// The right pad with the selected node's settings, one read-only row each: what the node and
/// its desktop hold.
/// </summary>
internal sealed class DetailsPanel : BaseForm
{
	#region Fields
	private ListView listView;
	private ColumnHeader nameColumn;
	private ColumnHeader valueColumn;
	#endregion

	#region Construction
	internal DetailsPanel()
	{
		// The list is built before subscribing, because OnNodeSelected writes to it as soon as a
		// selection arrives.
		this.InitializeComponent();
		MainForm.AddNodeSelectedListener(new NodeSelectedHandler(this.OnNodeSelected));
	}

	/// <summary>
	/// The pane stops following the selection when it is disposed.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
			MainForm.RemoveNodeSelectedListener(new NodeSelectedHandler(this.OnNodeSelected));
		base.Dispose(disposing);
	}

	#endregion

	#region Operations
	/// <summary>
	/// Lists the selected node's settings: a folder's name and description, a desktop's own
	/// values and those of its three desktop types.
	/// </summary>
	internal void OnNodeSelected(object sender, NodeEventArgs e)
	{
		ConnectionNode node = e.GetNode();
		// BeginUpdate and EndUpdate wrap the clear and the refill, so the list repaints once
		// rather than once per row.
		this.listView.BeginUpdate();
		this.listView.Items.Clear();
		this.AddRow("Name", node.Text);
		if (node.GetFolder() != null)
		{
			this.AddRow("Description", node.GetFolder().GetDescription());
		}
		if (node.GetDesktop() != null)
		{
			RemoteDesktop desktop = node.GetDesktop();
			this.AddRow("Description", desktop.GetDescription());
			this.AddRow("Server", desktop.GetServer());
			this.AddRow("Default type", desktop.GetDefaultType().ToString());
			this.AddRow("Status check", desktop.IsStatusCheckDisabled() ? "Off" : "On");
			// A desktop without an alternate address still gets a Gateway row, shown empty.
			this.AddRow("Gateway", desktop.HasAlternateAddress() ? desktop.GetAlternateAddress() : String.Empty);
			this.AddRow("Gateway user", GetUser(desktop.GetGatewayCredential()));
			this.AddDesktopType("RDP", desktop.GetRdpDesktop());
			this.AddDesktopType("Hyper-V", desktop.GetHyperVDesktop());
			this.AddDesktopType("VNC", desktop.GetVncDesktop());
			this.AddRow("MAC addresses", (desktop.GetMacAddresses() == null) ? String.Empty : MACAddress.Join(desktop.GetMacAddresses()));
		}
		this.listView.EndUpdate();
	}

	private void AddDesktopType(string kind, DesktopType type)
	{
		this.AddRow(kind + " host", type.GetHost().GetName());
		// The port is formatted with the invariant culture, so it reads the same under any locale.
		this.AddRow(kind + " port", type.GetHost().GetPort().ToString(CultureInfo.InvariantCulture));
		this.AddRow(kind + " user", GetUser(type.GetCredential()));
		this.AddRow(kind + " window", type.GetWindowMode().ToString());
	}

	/// <summary>
	/// A credential in list mode is shown by its list name.
	/// </summary>
	private static string GetUser(Credential credential)
	{
		return credential.GetUseCredList() ? credential.GetName() : credential.GetUsername();
	}

	private void AddRow(string name, string value)
	{
		// The two strings fill the Setting and Value columns, in that order.
		this.listView.Items.Add(new ListViewItem(new string[] { name, value }));
	}
	#endregion

	#region Windows Form Designer generated code
	/// <summary>
	/// The pad has no close button and hides rather than closes, so it stays subscribed and can be
	/// shown again.
	/// </summary>
	private void InitializeComponent()
	{
		this.listView = new ListView();
		this.nameColumn = new ColumnHeader();
		this.valueColumn = new ColumnHeader();
		this.SuspendLayout();
		this.nameColumn.Text = "Setting";
		this.nameColumn.Width = 100;
		this.valueColumn.Text = "Value";
		this.valueColumn.Width = 120;
		this.listView.Columns.AddRange(new ColumnHeader[] { this.nameColumn, this.valueColumn });
		this.listView.Dock = DockStyle.Fill;
		this.listView.FullRowSelect = true;
		this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		this.listView.MultiSelect = false;
		this.listView.View = View.Details;
		this.Controls.Add(this.listView);
		this.ClientSize = new Size(260, 400);
		this.TabText = this.Text = "Details";
		this.SetShowHint(DockState.DockRight);
		this.SetCloseButton(false);
		this.SetHideOnClose(true);
		this.ResumeLayout(false);
	}
	#endregion
}
