/*
 * Edits one host of the connection tree in a dialog. The constructor takes the folder and host
 * from the tree's selection and picks the object to edit by mode. ShowDesktop copies that object
 * into the controls, and SaveDesktop, run from OK, checks the controls and writes them back
 * through the same getters and setters. The nested CredentialFields and DesktopFields each pair a
 * Show method with an ApplyTo method, so each tab reads and writes its own part. The MAC box is
 * parsed again only after its text changes; otherwise the addresses last shown are saved
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using RdClient;
using RdClient.Networking;

/// <summary>
/// Adds, edits or duplicates one host of the tree: its names, server, default desktop, the RDP,
/// Hyper-V and VNC desktops, the RD gateway, the status check and the MAC addresses. Nothing is
/// changed until OK, and a host without a display name or server is not saved.
/// </summary>
internal sealed class NodeEditForm : Form
{
	#region Fields

	private TreePanel treePanel;
	private EditMode editMode;
	private Folder folder;
	/// <summary>
	/// The host selected when the form opened; null when the selection is a folder or nothing.
	/// </summary>
	private RemoteDesktop source;
	/// <summary>
	/// The object the controls are written to: a new host, the selected host itself, or its clone.
	/// </summary>
	private RemoteDesktop desktop;
	private MACAddress[] macAddresses;
	/// <summary>
	/// Set by the MAC box's TextChanged handler; tells SaveDesktop whether to parse the text or
	/// keep macAddresses.
	/// </summary>
	private bool macsEdited;

	internal TextBox NameTextBox;
	internal TextBox DescriptionTextBox;
	internal TextBox ServerTextBox;
	internal ComboBox DefaultTypeComboBox;
	internal CheckBox StatusCheckBox;
	internal TextBox MacTextBox;
	internal DesktopFields RdpFields;
	internal DesktopFields HyperVFields;
	internal DesktopFields VncFields;
	internal CheckBox GatewayCheckBox;
	internal TextBox GatewayTextBox;
	internal CredentialFields GatewayCredential;
	internal Label MessageLabel;

	#endregion

	#region Constructor

	/// <summary>
	/// Add edits a new host for the selected folder (or the selected host's folder); Edit edits
	/// the selected host; Duplicate edits a deep copy of it for the same folder.
	/// </summary>
	internal NodeEditForm(TreePanel panel, EditMode mode)
	{
		this.treePanel = panel;
		this.editMode = mode;
		// With no selection, folder stays null and SaveDesktop refuses to save. Edit and Duplicate
		// rely on a selected host, since only a desktop node sets source.
		ConnectionNode node = panel.GetSelectedNode();
		if (node != null && node.GetNodeType() == RdTreeView.NodeType.Folder)
		{
			this.folder = node.GetFolder();
		}
		else if (node != null && node.GetNodeType() == RdTreeView.NodeType.Desktop)
		{
			this.folder = node.GetParentNode().GetFolder();
			this.source = node.GetDesktop();
		}

		// In Edit mode the form writes straight into the host already in the tree, so the folder's
		// list needs no change on save.
		if (mode == EditMode.Add)
			this.desktop = new RemoteDesktop();
		else if (mode == EditMode.Edit)
			this.desktop = this.source;
		else
			this.desktop = (RemoteDesktop)this.source.Clone();

		// InitializeComponent must come first: it creates the controls that ShowDesktop fills and
		// attaches the TextChanged handler whose flag SetMacAddresses then clears.
		this.InitializeComponent();
		this.ShowDesktop();
	}

	#endregion

	#region Implementation

	private void ShowDesktop()
	{
		this.NameTextBox.Text = this.desktop.GetDisplayName();
		this.DescriptionTextBox.Text = this.desktop.GetDescription();
		this.ServerTextBox.Text = this.desktop.GetServer();
		this.DefaultTypeComboBox.SelectedItem = this.desktop.GetDefaultType();
		this.StatusCheckBox.Checked = this.desktop.IsStatusCheckDisabled();
		this.SetMacAddresses(this.desktop.GetMacAddresses());
		this.RdpFields.ShowDesktop(this.desktop.GetRdpDesktop());
		this.HyperVFields.ShowDesktop(this.desktop.GetHyperVDesktop());
		this.VncFields.ShowDesktop(this.desktop.GetVncDesktop());
		this.GatewayCheckBox.Checked = this.desktop.HasAlternateAddress();
		this.GatewayTextBox.Text = this.desktop.GetAlternateAddress();
		this.GatewayCredential.ShowCredential(this.desktop.GetGatewayCredential());
	}

	/// <summary>
	/// Shows the addresses one a line; they are kept as they are unless the text is edited.
	/// </summary>
	private void SetMacAddresses(MACAddress[] addresses)
	{
		List<string> lines = new List<string>();
		foreach (MACAddress address in addresses ?? new MACAddress[0])
			lines.Add(address.ToFormattedString());
		// Setting Lines raises TextChanged and sets macsEdited, so the flag is cleared only after
		// it. A null array shows as an empty box and is kept as null.
		this.MacTextBox.Lines = lines.ToArray();
		this.macAddresses = addresses;
		this.macsEdited = false;
	}

	/// <summary>
	/// The OK path: checks the input, writes it to the host, puts a new host into its folder,
	/// refreshes the tree and selects the host. Returns false, saying why, when nothing is saved.
	/// </summary>
	internal bool SaveDesktop()
	{
		this.MessageLabel.Text = String.Empty;
		// Only the first failing check is reported: name, then server, then folder.
		if (String.IsNullOrWhiteSpace(this.NameTextBox.Text))
			this.MessageLabel.Text = ResourceStrings.GetNodeNameMissing();
		else if (String.IsNullOrWhiteSpace(this.ServerTextBox.Text))
			this.MessageLabel.Text = ResourceStrings.GetNodeServerMissing();
		else if (this.folder == null)
			this.MessageLabel.Text = ResourceStrings.GetNodeFolderMissing();

		MACAddress[] addresses = this.macAddresses;
		// MAC lines are parsed only when the text was changed and no earlier check failed.
		if (this.macsEdited && this.MessageLabel.Text.Length == 0)
		{
			List<MACAddress> parsed = new List<MACAddress>();
			foreach (string line in this.MacTextBox.Lines)
			{
				if (line.Trim().Length == 0)
					continue;
				// An invalid line sets the message but the loop goes on, so a later invalid line's
				// text replaces it; any message stops the save below.
				if (!MACAddress.IsValid(line.Trim()))
					this.MessageLabel.Text = String.Format(AppConfig.Current.Culture, ResourceStrings.GetNodeMacInvalid(), line);
				parsed.Add(MACAddress.Parse(line.Trim()));
			}
			addresses = parsed.ToArray();
		}
		if (this.MessageLabel.Text.Length > 0)
			return false;

		// Name, server and gateway address are trimmed; the description is kept as typed.
		this.desktop.SetDisplayName(this.NameTextBox.Text.Trim());
		this.desktop.SetDescription(this.DescriptionTextBox.Text);
		this.desktop.SetServer(this.ServerTextBox.Text.Trim());
		this.desktop.SetDefaultType((DefaultType)this.DefaultTypeComboBox.SelectedItem);
		this.desktop.SetStatusCheckDisabled(this.StatusCheckBox.Checked);
		this.desktop.SetMacAddresses(addresses);
		this.RdpFields.ApplyTo(this.desktop.GetRdpDesktop());
		this.HyperVFields.ApplyTo(this.desktop.GetHyperVDesktop());
		this.VncFields.ApplyTo(this.desktop.GetVncDesktop());
		this.desktop.SetHasAlternateAddress(this.GatewayCheckBox.Checked);
		this.desktop.SetAlternateAddress(this.GatewayTextBox.Text.Trim());
		this.GatewayCredential.ApplyTo(this.desktop.GetGatewayCredential());

		List<RemoteDesktop> nodes = this.folder.GetNodes();
		// Duplicate places the copy straight after its source, for example at index 3 when the
		// source is at 2.
		if (this.editMode == EditMode.Add)
			nodes.Add(this.desktop);
		else if (this.editMode == EditMode.Duplicate)
			nodes.Insert(nodes.IndexOf(this.source) + 1, this.desktop);

		this.treePanel.RefreshTree();
		ConnectionTreeView tree = this.treePanel.GetTreeView();
		// Nodes are matched by display name and then by reference, so another host with the same
		// name is not selected.
		foreach (ConnectionNode node in tree.GetNodeList().FindNodes(this.desktop.GetDisplayName(), true))
		{
			if (node.GetDesktop() == this.desktop)
				tree.SelectNode(node);
		}
		return true;
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		// The dialog closes only on a successful save; on failure the message label gives the
		// reason and the form stays open.
		if (this.SaveDesktop())
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}

	/// <summary>
	/// Fills the MAC addresses: those of this machine's adapters that carry the server's
	/// addresses, else those the server reports over WMI with the RDP credential.
	/// </summary>
	private void OnLookupClick(object sender, EventArgs e)
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			string server = this.ServerTextBox.Text.Trim();
			if (server.Length == 0)
			{
				this.MessageLabel.Text = ResourceStrings.GetNodeServerMissing();
				return;
			}
			// The lookup on this machine is tried first; the server is asked over WMI only when
			// that finds nothing.
			MACAddress[] found = MacAddressLookup.FindLocalMacAddresses(MacAddressLookup.ResolveAddresses(server));
			if (found.Length == 0)
			{
				Credential credential = new Credential();
				// The RDP tab's credential fields, including unsaved edits, are copied into a
				// scratch credential, and FindMatch turns it into the credential used; a null
				// result gives a null login.
				this.RdpFields.Credential.ApplyTo(credential);
				credential = credential.FindMatch();
				NetworkCredential login = (credential == null) ? null :
					new NetworkCredential(credential.GetUsername(), StringCipher.Decrypt(credential.GetPassword()), credential.GetDomain());
				found = MacAddressLookup.GetRemoteMacAddresses(server, login);
			}
			// SetMacAddresses clears macsEdited, so the found addresses are saved as they are,
			// without parsing the text again.
			this.SetMacAddresses(found);
			this.MessageLabel.Text = String.Empty;
		}
		catch (Exception err)
		{
			// Any failure of the lookup is shown in the message label; the addresses shown stay as
			// they were.
			this.MessageLabel.Text = err.Message;
		}
		finally
		{
			// Runs on the early return for an empty server as well, so the wait cursor does not
			// stay.
			Cursor.Current = Cursors.Default;
		}
	}

	/// <summary>
	/// Adds a caption at the left of the row and the field beside it; returns the field.
	/// </summary>
	private static T AddRow<T>(Control parent, string caption, T field, int y) where T : Control
	{
		Label label = new Label();
		label.Text = caption;
		// The label sits 3 pixels lower than the field so that its text lines up with the field's
		// text.
		label.Location = new Point(8, y + 3);
		label.Size = new Size(100, 20);
		field.Location = new Point(110, y);
		// Number boxes get 80 pixels, every other field 250.
		field.Width = (field is NumericUpDown) ? 80 : 250;
		parent.Controls.Add(label);
		parent.Controls.Add(field);
		return field;
	}

	private static ComboBox NewList(Array items)
	{
		ComboBox list = new ComboBox();
		list.DropDownStyle = ComboBoxStyle.DropDownList;
		foreach (object item in items)
			list.Items.Add(item);
		return list;
	}

	private static TabPage AddPage(TabControl tabs, string caption)
	{
		TabPage page = new TabPage(caption);
		page.UseVisualStyleBackColor = true;
		tabs.TabPages.Add(page);
		return page;
	}

	/// <summary>
	/// Rows are laid out 28 pixels apart from y = 10 on each page. The RDP, Hyper-V and VNC tabs
	/// share one layout through DesktopFields.
	/// </summary>
	private void InitializeComponent()
	{
		TabControl tabs = new TabControl();
		tabs.Location = new Point(8, 8);
		tabs.Size = new Size(424, 392);
		this.SuspendLayout();

		TabPage general = AddPage(tabs, "General");
		this.NameTextBox = AddRow(general, "Display name", new TextBox(), 10);
		this.DescriptionTextBox = AddRow(general, "Description", new TextBox(), 38);
		this.ServerTextBox = AddRow(general, "Server", new TextBox(), 66);
		this.DefaultTypeComboBox = AddRow(general, "Default desktop", NewList(Enum.GetValues(typeof(DefaultType))), 94);
		this.StatusCheckBox = AddRow(general, String.Empty, new CheckBox(), 122);
		this.StatusCheckBox.Text = "Disable the status check";
		this.MacTextBox = AddRow(general, "MAC addresses", new TextBox(), 150);
		this.MacTextBox.Multiline = true;
		this.MacTextBox.ScrollBars = ScrollBars.Vertical;
		this.MacTextBox.Height = 80;
		this.MacTextBox.TextChanged += delegate { this.macsEdited = true; };
		Button lookupButton = AddRow(general, String.Empty, new Button(), 236);
		lookupButton.Width = 80;
		lookupButton.Text = "Lookup";
		lookupButton.Click += new EventHandler(this.OnLookupClick);

		this.RdpFields = new DesktopFields(AddPage(tabs, "RDP"));
		this.HyperVFields = new DesktopFields(AddPage(tabs, "Hyper-V"));
		this.VncFields = new DesktopFields(AddPage(tabs, "VNC"));

		TabPage gateway = AddPage(tabs, "Gateway");
		this.GatewayCheckBox = AddRow(gateway, String.Empty, new CheckBox(), 10);
		this.GatewayCheckBox.Text = "Connect through the RD gateway";
		this.GatewayTextBox = AddRow(gateway, "Gateway", new TextBox(), 38);
		this.GatewayCredential = new CredentialFields(gateway, 66);

		this.MessageLabel = new Label();
		this.MessageLabel.Location = new Point(8, 408);
		this.MessageLabel.Size = new Size(256, 36);
		this.MessageLabel.ForeColor = Color.Maroon;

		Button okButton = new Button();
		okButton.Location = new Point(276, 412);
		okButton.Size = new Size(75, 23);
		okButton.Text = "OK";
		okButton.Click += new EventHandler(this.OnOkClick);

		Button cancelButton = new Button();
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Location = new Point(357, 412);
		cancelButton.Size = new Size(75, 23);
		cancelButton.Text = "Cancel";

		this.AcceptButton = okButton;
		this.CancelButton = cancelButton;
		this.ClientSize = new Size(440, 448);
		this.Controls.AddRange(new Control[] { tabs, this.MessageLabel, okButton, cancelButton });
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = this.editMode.ToString();
		this.ResumeLayout(false);
	}

	#endregion

	#region Nested Types

	/// <summary>
	/// The fields of one credential: its own user, domain and password (kept encrypted), or the
	/// name of one of AppConfig's named credentials.
	/// </summary>
	internal sealed class CredentialFields
	{
		internal CheckBox NamedCheckBox;
		internal ComboBox NameComboBox;
		internal TextBox UserTextBox;
		internal TextBox DomainTextBox;
		internal TextBox PasswordTextBox;

		internal CredentialFields(Control parent, int y)
		{
			// Five rows 28 pixels apart, from y to y + 112; DesktopFields places it at 66, so its
			// last row is at 178.
			this.NamedCheckBox = AddRow(parent, String.Empty, new CheckBox(), y);
			this.NamedCheckBox.Text = "Use a named credential";
			this.NameComboBox = AddRow(parent, "Credential", new ComboBox(), y + 28);
			foreach (Credential credential in AppConfig.we)
				this.NameComboBox.Items.Add(credential.GetName());
			this.UserTextBox = AddRow(parent, "User", new TextBox(), y + 56);
			this.DomainTextBox = AddRow(parent, "Domain", new TextBox(), y + 84);
			this.PasswordTextBox = AddRow(parent, "Password", new TextBox(), y + 112);
			this.PasswordTextBox.UseSystemPasswordChar = true;
			this.NamedCheckBox.CheckedChanged += delegate { this.ShowMode(); };
		}

		/// <summary>
		/// Enables the name in list mode, else the own user, domain and password.
		/// </summary>
		private void ShowMode()
		{
			this.NameComboBox.Enabled = this.NamedCheckBox.Checked;
			this.UserTextBox.Enabled = this.DomainTextBox.Enabled = this.PasswordTextBox.Enabled = !this.NamedCheckBox.Checked;
		}

		internal void ShowCredential(Credential credential)
		{
			this.NamedCheckBox.Checked = credential.GetUseCredList();
			// Called directly because CheckedChanged does not fire when Checked keeps its value,
			// which would leave the enabled state unset.
			this.ShowMode();
			this.NameComboBox.Text = credential.GetName();
			this.UserTextBox.Text = credential.GetUsername();
			this.DomainTextBox.Text = credential.GetDomain();
			// The password box holds plain text and only the stored credential holds it encrypted;
			// an empty password stays empty in both directions.
			this.PasswordTextBox.Text = String.IsNullOrEmpty(credential.GetPassword()) ? String.Empty : StringCipher.Decrypt(credential.GetPassword());
		}

		internal void ApplyTo(Credential credential)
		{
			// Both the named credential and the own fields are written whatever the mode; the
			// check box decides which one is used.
			credential.SetUseCredList(this.NamedCheckBox.Checked);
			credential.SetName(this.NameComboBox.Text);
			credential.SetUsername(this.UserTextBox.Text);
			credential.SetDomain(this.DomainTextBox.Text);
			credential.SetPassword(this.PasswordTextBox.Text.Length == 0 ? String.Empty : StringCipher.Encrypt(this.PasswordTextBox.Text));
		}
	}

	/// <summary>
	/// The fields of one desktop (RDP, Hyper-V or VNC): host, port, credential and options.
	/// </summary>
	internal sealed class DesktopFields
	{
		internal TextBox HostTextBox;
		internal NumericUpDown PortUpDown;
		internal CredentialFields Credential;
		/// <summary>
		/// The nine option boxes follow one order in OptionCaptions, in the values array in
		/// ShowDesktop and in the indices in ApplyTo; changing one order means changing all of
		/// them.
		/// </summary>
		internal CheckBox[] Options = new CheckBox[9];
		internal NumericUpDown AudioUpDown;
		internal ComboBox WindowComboBox;

		private static readonly string[] OptionCaptions = { "Admin mode", "Windows key", "Cache bitmaps", "Redirect disks",
			"Redirect printers", "Redirect devices", "Redirect ports", "Wallpaper", "Themes" };

		internal DesktopFields(TabPage page)
		{
			this.HostTextBox = AddRow(page, "Host", new TextBox(), 10);
			this.PortUpDown = AddRow(page, "Port", new NumericUpDown(), 38);
			this.PortUpDown.Maximum = 65535;
			this.Credential = new CredentialFields(page, 66);
			for (int i = 0; i < this.Options.Length; i++)
			{
				this.Options[i] = new CheckBox();
				this.Options[i].Text = OptionCaptions[i];
				// Three columns 134 pixels apart and rows 24 pixels apart from y = 212. For
				// example, box 4 goes to column 1, row 1, at (142, 236).
				this.Options[i].Location = new Point(8 + (i % 3) * 134, 212 + (i / 3) * 24);
				this.Options[i].Size = new Size(130, 22);
				page.Controls.Add(this.Options[i]);
			}
			this.AudioUpDown = AddRow(page, "Audio mode", new NumericUpDown(), 288);
			// Audio modes are the numbers 0 to 2, cast to and from AudioMode in ShowDesktop and
			// ApplyTo.
			this.AudioUpDown.Maximum = 2;
			this.WindowComboBox = AddRow(page, "Window", NewList(Enum.GetValues(typeof(WindowMode))), 316);
		}

		internal void ShowDesktop(DesktopType desktop)
		{
			this.HostTextBox.Text = desktop.GetHost().GetName();
			this.PortUpDown.Value = desktop.GetHost().GetPort();
			this.Credential.ShowCredential(desktop.GetCredential());
			bool[] values = { desktop.GetAdminMode(), desktop.GetWindowsKey(), desktop.GetCacheBitmap(), desktop.GetRedirectDisks(),
				desktop.GetRedirectPrinters(), desktop.GetRedirectDevices(), desktop.GetRedirectPorts(), desktop.GetAllowWallpaper(), desktop.GetAllowThemes() };
			for (int i = 0; i < values.Length; i++)
				this.Options[i].Checked = values[i];
			this.AudioUpDown.Value = (int)desktop.GetAudioMode();
			this.WindowComboBox.SelectedItem = desktop.GetWindowMode();
		}

		internal void ApplyTo(DesktopType desktop)
		{
			desktop.GetHost().SetName(this.HostTextBox.Text.Trim());
			desktop.GetHost().SetPort((int)this.PortUpDown.Value);
			this.Credential.ApplyTo(desktop.GetCredential());
			desktop.SetAdminMode(this.Options[0].Checked);
			desktop.SetWindowsKey(this.Options[1].Checked);
			desktop.SetCacheBitmap(this.Options[2].Checked);
			desktop.SetRedirectDisks(this.Options[3].Checked);
			desktop.SetRedirectPrinters(this.Options[4].Checked);
			desktop.SetRedirectDevices(this.Options[5].Checked);
			desktop.SetRedirectPorts(this.Options[6].Checked);
			desktop.SetAllowWallpaper(this.Options[7].Checked);
			desktop.SetAllowThemes(this.Options[8].Checked);
			desktop.SetAudioMode((AudioMode)(int)this.AudioUpDown.Value);
			desktop.SetWindowMode((WindowMode)this.WindowComboBox.SelectedItem);
		}
	}

	#endregion
}
