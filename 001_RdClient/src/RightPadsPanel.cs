using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using RdClient;

/// <summary>
/// The right pads: the selected node's summary (session state, reachability, session size) above
/// the event log.
/// </summary>
internal sealed class RightPadsPanel : BaseForm
{
	#region Fields
	private ListView summaryView;
	private ColumnHeader nameColumn;
	private ColumnHeader valueColumn;
	private EventLogViewer logViewer;
	/// <summary>
	/// The node shown, whose monitor refreshes the summary.
	/// </summary>
	private ConnectionNode node;
	#endregion

	#region Construction
	internal RightPadsPanel()
	{
		this.InitializeComponent();
		MainForm.AddNodeSelectedListener(new NodeSelectedHandler(this.OnNodeSelected));
	}

	#endregion

	#region Operations
	/// <summary>
	/// Shows the selected node's summary and follows its monitor's reports.
	/// </summary>
	internal void OnNodeSelected(object sender, NodeEventArgs e)
	{
		if (this.node != null)
			this.node.RemoveStateHandler(new StateChangedCallback(this.OnStateChanged));
		this.node = e.GetNode();
		this.node.AddStateHandler(new StateChangedCallback(this.OnStateChanged));
		this.ShowSummary();
	}

	private void OnStateChanged(bool isReachable, bool checkDisabled)
	{
		this.ShowSummary();
	}

	/// <summary>
	/// The session size is what the last session reported (width, height and colour depth).
	/// </summary>
	private void ShowSummary()
	{
		this.summaryView.BeginUpdate();
		this.summaryView.Items.Clear();
		this.AddRow("Name", this.node.Text);
		if (this.node.GetDesktop() != null)
		{
			this.AddRow("State", this.node.GetConnectionState().ToString());
			this.AddRow("Reachable", this.node.IsSessionActive() ? "Yes" : "No");
			this.AddRow("Session size", String.Format(CultureInfo.InvariantCulture, "{0} x {1}, {2} bit",
				this.node.GetOrdinal(), this.node.GetDisplayOrder(), this.node.GetIconSize()));
		}
		this.summaryView.EndUpdate();
	}

	private void AddRow(string name, string value)
	{
		this.summaryView.Items.Add(new ListViewItem(new string[] { name, value }));
	}
	#endregion

	#region Dispose
	/// <summary>
	/// The log viewer, a child control, is disposed with the pane; the pane stops following the
	/// selection.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
			MainForm.RemoveNodeSelectedListener(new NodeSelectedHandler(this.OnNodeSelected));
		if (disposing && this.node != null)
			this.node.RemoveStateHandler(new StateChangedCallback(this.OnStateChanged));
		base.Dispose(disposing);
	}
	#endregion

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.summaryView = new ListView();
		this.nameColumn = new ColumnHeader();
		this.valueColumn = new ColumnHeader();
		this.logViewer = new EventLogViewer();
		this.SuspendLayout();
		this.nameColumn.Text = "Summary";
		this.nameColumn.Width = 100;
		this.valueColumn.Text = String.Empty;
		this.valueColumn.Width = 120;
		this.summaryView.Columns.AddRange(new ColumnHeader[] { this.nameColumn, this.valueColumn });
		this.summaryView.Dock = DockStyle.Top;
		this.summaryView.FullRowSelect = true;
		this.summaryView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		this.summaryView.Height = 110;
		this.summaryView.MultiSelect = false;
		this.summaryView.View = View.Details;
		this.logViewer.AutoSize = false;
		this.logViewer.Dock = DockStyle.Fill;
		this.Controls.Add(this.logViewer);
		this.Controls.Add(this.summaryView);
		this.ClientSize = new Size(260, 400);
		this.TabText = this.Text = "Summary";
		this.SetShowHint(DockState.DockRight);
		this.SetCloseButton(false);
		this.SetHideOnClose(true);
		this.ResumeLayout(false);
	}
	#endregion
}
