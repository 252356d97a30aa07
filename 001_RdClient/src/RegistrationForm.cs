using System;
using System.Drawing;
using System.Windows.Forms;
using PiSoLib.Security;
using RdClient.Registration;

/// <summary>
/// Registration dialog. Shows what the licence manager reports (days remaining, licence detail)
/// and hands a key to it, showing its answer.
/// </summary>
internal sealed class RegistrationForm : Form
{
	#region Fields

	internal Label DaysLabel;
	internal Label DetailLabel;
	internal Label MessageLabel;
	internal TextBox KeyTextBox;
	private Label keyLabel;
	private Button registerButton;
	private Button closeButton;

	#endregion

	#region Constructor

	/// <summary>
	/// Builds the dialog and fills in what the licence manager reports.
	/// </summary>
	internal RegistrationForm()
	{
		this.InitializeComponent();
		this.ShowLicense();
	}

	#endregion

	#region Implementation

	/// <summary>
	/// Shows the days remaining and the licence detail. When the licence manager fails, its
	/// message is shown instead of the values.
	/// </summary>
	private void ShowLicense()
	{
		try
		{
			RegManager manager = RegManager.GetInstance();
			this.DaysLabel.Text = String.Format(AppConfig.Current.Culture, ResourceStrings.GetRegistrationDaysRemaining(), manager.GetDaysRemaining());
			this.DetailLabel.Text = String.Format(AppConfig.Current.Culture, ResourceStrings.GetRegistrationDetail(), manager.GetLicenseDetail());
		}
		catch (Exception err)
		{
			this.MessageLabel.Text = ResourceStrings.GetLicenseReadFailed() + err.Message;
		}
	}

	/// <summary>
	/// Hands the key to the licence manager; a refusal (or any failure) is shown with its message.
	/// </summary>
	private void OnRegisterClick(object sender, EventArgs e)
	{
		try
		{
			RegManager.GetInstance().Register(new SecureString(this.KeyTextBox.Text));
			this.MessageLabel.Text = String.Empty;
			this.ShowLicense();
		}
		catch (Exception err)
		{
			this.MessageLabel.Text = ResourceStrings.GetKeyRefused() + err.Message;
		}
	}

	private void InitializeComponent()
	{
		this.DaysLabel = new Label();
		this.DetailLabel = new Label();
		this.keyLabel = new Label();
		this.KeyTextBox = new TextBox();
		this.MessageLabel = new Label();
		this.registerButton = new Button();
		this.closeButton = new Button();
		this.SuspendLayout();

		this.DaysLabel.Location = new Point(12, 12);
		this.DaysLabel.Size = new Size(376, 20);

		this.DetailLabel.Location = new Point(12, 36);
		this.DetailLabel.Size = new Size(376, 20);

		this.keyLabel.Location = new Point(12, 67);
		this.keyLabel.Size = new Size(60, 20);
		this.keyLabel.Text = ResourceStrings.GetRegistrationKey();

		this.KeyTextBox.Location = new Point(76, 64);
		this.KeyTextBox.Size = new Size(312, 20);

		this.MessageLabel.Location = new Point(12, 94);
		this.MessageLabel.Size = new Size(376, 48);
		this.MessageLabel.ForeColor = Color.Maroon;

		this.registerButton.Location = new Point(232, 150);
		this.registerButton.Size = new Size(75, 23);
		this.registerButton.Text = ResourceStrings.GetRegistrationRegister();
		this.registerButton.UseVisualStyleBackColor = true;
		this.registerButton.Click += new EventHandler(this.OnRegisterClick);

		this.closeButton.DialogResult = DialogResult.Cancel;
		this.closeButton.Location = new Point(313, 150);
		this.closeButton.Size = new Size(75, 23);
		this.closeButton.Text = ResourceStrings.GetRegistrationClose();
		this.closeButton.UseVisualStyleBackColor = true;

		this.AcceptButton = this.registerButton;
		this.CancelButton = this.closeButton;
		this.ClientSize = new Size(400, 185);
		this.Controls.AddRange(new Control[] {
			this.DaysLabel, this.DetailLabel, this.keyLabel, this.KeyTextBox,
			this.MessageLabel, this.registerButton, this.closeButton });
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = ResourceStrings.GetRegistrationTitle();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion
}
