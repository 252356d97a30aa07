using System;
using System.Drawing;
using System.Windows.Forms;

internal sealed partial class AboutDialog
{
    private System.ComponentModel.IContainer components;
    internal Label MessageLabel;
    internal Label TitleLabel;
    internal Label VersionLabel;
    private Label infoLabel;
    private Button okButton;
    private Label noteLabel;
    private Label buildLabel;
    private Label captionLabel;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
        this.MessageLabel = new Label();
        this.TitleLabel = new Label();
        this.VersionLabel = new Label();
        this.infoLabel = new Label();
        this.okButton = new Button();
        this.noteLabel = new Label();
        this.buildLabel = new Label();
        this.captionLabel = new Label();
        this.SuspendLayout();
        // 
        // MessageLabel
        // 
        this.MessageLabel.BackColor = SystemColors.ButtonHighlight;
        resources.ApplyResources(this.MessageLabel, ResourceKeyDecoder.Decode(-287590016));
        this.MessageLabel.Name = ResourceKeyDecoder.Decode(-287590016);
        // 
        // TitleLabel
        // 
        resources.ApplyResources(this.TitleLabel, ResourceKeyDecoder.Decode(-287589906));
        this.TitleLabel.BackColor = Color.Transparent;
        this.TitleLabel.ForeColor = Color.Maroon;
        this.TitleLabel.Name = ResourceKeyDecoder.Decode(-287589906);
        // 
        // VersionLabel
        // 
        resources.ApplyResources(this.VersionLabel, ResourceKeyDecoder.Decode(-287592383));
        this.VersionLabel.BackColor = Color.Transparent;
        this.VersionLabel.Name = ResourceKeyDecoder.Decode(-287592383);
        // 
        // infoLabel
        // 
        this.infoLabel.BackColor = Color.Transparent;
        resources.ApplyResources(this.infoLabel, ResourceKeyDecoder.Decode(-287591505));
        this.infoLabel.Name = ResourceKeyDecoder.Decode(-287591505);
        // 
        // okButton
        // 
        this.okButton.DialogResult = DialogResult.Cancel;
        resources.ApplyResources(this.okButton, ResourceKeyDecoder.Decode(-287572548));
        this.okButton.Name = ResourceKeyDecoder.Decode(-287572548);
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new EventHandler(this.OnOKButtonClick);
        // 
        // noteLabel
        // 
        this.noteLabel.BackColor = Color.Transparent;
        resources.ApplyResources(this.noteLabel, ResourceKeyDecoder.Decode(-287572403));
        this.noteLabel.Name = ResourceKeyDecoder.Decode(-287572403);
        // 
        // buildLabel
        // 
        this.buildLabel.BackColor = Color.Transparent;
        resources.ApplyResources(this.buildLabel, ResourceKeyDecoder.Decode(-287589919));
        this.buildLabel.Name = ResourceKeyDecoder.Decode(-287589919);
        // 
        // captionLabel
        // 
        resources.ApplyResources(this.captionLabel, ResourceKeyDecoder.Decode(-287589899));
        this.captionLabel.BackColor = Color.Transparent;
        this.captionLabel.Name = ResourceKeyDecoder.Decode(-287589899);
        // 
        // AboutDialog
        // 
        this.AcceptButton = this.okButton;
        resources.ApplyResources(this, ResourceKeyDecoder.Decode(-287579110));
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackgroundImage = ImageResources.GetBitmap44();
        this.CancelButton = this.okButton;
        this.ControlBox = false;
        this.Controls.Add(this.captionLabel);
        this.Controls.Add(this.buildLabel);
        this.Controls.Add(this.TitleLabel);
        this.Controls.Add(this.noteLabel);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.infoLabel);
        this.Controls.Add(this.VersionLabel);
        this.Controls.Add(this.MessageLabel);
        this.FormBorderStyle = FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = ResourceKeyDecoder.Decode(-287583598);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.TopMost = true;
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
