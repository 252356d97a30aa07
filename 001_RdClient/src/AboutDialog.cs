using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Initial screen displayed when application is started. This will give general
/// information about the application.
/// </summary>
internal sealed partial class AboutDialog : Form
{
    #region Interface
    
    #region Constructor

    /// <summary>
    /// Constructor with ndicatior wether the form is shown in debug mode or not.
    /// </summary>
    /// <param name="isDebug"></param>
    internal AboutDialog(bool isDebug = false)
    {
        this.InitializeComponent();

        // Display client version
        this.TitleLabel.Text = ResourceStrings.SplashScreenTitleText;
        this.VersionLabel.Text = String.Format(AppConfig.Current.Culture, 
            ResourceStrings.SplashScreenCopyrightText, PiSoLib.Windows.Utilities.GetVersion(typeof(AboutDialog), true));
        Version serverVersion = new Version(Application.ProductVersion);
        this.buildLabel.Text = ResourceKeyDecoder.Decode(-287590002) + serverVersion.Build;

        // Debug mode lets the dialog be closed by hand; otherwise it has no visible way to close
        // and shows status text instead.
        if (isDebug)
        {
            // Reveal button to OK() if we are debugging the assembly
            this.okButton.Visible = true;
            // Hide the status message
            this.MessageLabel.Visible = false;
        }

        // The form has no border style, so this handler draws the one-pixel frame on every
        // repaint.
        this.Paint += new PaintEventHandler(this.PaintBorder);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Custom painting of the form
    /// </summary>
    internal void PaintBorder(object sender, EventArgs e)
    {
        // CreateGraphics draws on the form directly instead of using the paint arguments, so the
        // frame covers the whole form no matter which part is being repainted.
        using (Graphics g = this.CreateGraphics())
        {
            Pen p = new Pen(Color.Black, 1.0F);
            
            try
            {
                // Width - 1 and Height - 1 keep the right and bottom edges inside the form; for a
                // 400 pixel wide form the right edge is drawn on column 399.
                g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
            }
            finally
            {
                p.Dispose();
            }
        }
    }

    /// <summary>
    /// Update connect status. This method is used to display the connection 
    /// status as a resul to the connect result
    /// </summary>
    /// <param name="text">Text to display</param>
    internal void SetMessage(string text)
    {
        this.MessageLabel.Text = text;
        // Refresh repaints the form at once, so the new status text shows even while the caller
        // keeps the UI thread busy with connecting.
        this.Refresh();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Setting the create params.
    /// </summary>
    protected override CreateParams CreateParams
    {
        get
        {
            // The class style is set here so that it is in place when the window handle is
            // created; changing it later has no effect on an existing window.
            CreateParams Params = base.CreateParams;

            // Add a drop shadow (CS_DROPSHADOW)
            Params.ClassStyle |= 0x20000;

            return Params;
        }
    }

    #endregion

    #endregion

    #region Implementation

    #region Event Handlers

    /// <summary>
    /// Close the dialog.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnOKButtonClick(object sender, EventArgs e)
    {
        this.Close();
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Get the file version. Gets the file version for the running assembly.
    /// </summary>
    /// <returns></returns>
    internal static string GetVersionString()
    {
        string exeVersion = String.Empty;

        Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        // The result has the form Major, separator, Minor, separator, Build, with the same
        // separator both times. The Revision part is never included.
        exeVersion = version.Major + ResourceKeyDecoder.Decode(-287583168) + version.Minor + ResourceKeyDecoder.Decode(-287583168) + version.Build;

        return exeVersion;
    }

    /// <summary>
    /// Get the file code version. Gets the source code tree build number.
    /// </summary>
    /// <returns></returns>
    internal static string GetBuildNumber()
    {
        string exeVersion = String.Empty;

        Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        // Unlike the build label, this text is formatted with the current UI culture.
        exeVersion = version.Build.ToString(System.Globalization.CultureInfo.CurrentUICulture);

        return exeVersion;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The Dispose method is inherited from the base Form class. The Dispose 
    /// method is called automatically whenever any form is closed.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion

    #endregion
}
