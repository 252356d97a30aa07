/*
 * Document form that opens an RDP session for a desktop node. ConfigureAndConnect writes the
 * server, port, compression and desktop size to the client control and then lets the base connect.
 * The overrides enable security-layer negotiation, fill in credentials, and rewrite three
 * disconnect reason codes before passing them on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AxMSTSCLib;
using MSTSCLib;
using RdClient;
using DockPosition = WeifenLuo.WinFormsUI.Docking.DockState;

internal sealed class RdpConnection : RdpClientFormBase, ConnectionBase
{
    private IContainer components;
    private ImageList imageList1;

    internal RdpConnection(ConnectionNode src)
        : base(src)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Declared with new, so it runs only when called through an RdpConnection reference; a call
    /// through the base type goes straight to the base method.
    /// </summary>
    public new void ConfigureAndConnect()
    {
        // Called before any client property below is written.
        AcquireClientInterfaces();

        // RDP port
        rdpClient.Server = session.GetDesktop().GetServer();
        rdpClient.AdvancedSettings2.RDPPort = session.GetDesktop().GetRdpDesktop().GetHost().GetPort();

        // compression
        rdpClient.AdvancedSettings7.Compress = 1; // enable

        // window mode
        switch (session.GetDesktop().GetRdpDesktop().GetWindowMode())
        {
            // Full screen uses the primary screen bounds as the desktop size and the node text as
            // the title.
            case WindowMode.Fullscreen:

                // fullscreen
                rdpClient.DesktopWidth = Screen.PrimaryScreen.Bounds.Width;
                rdpClient.DesktopHeight = Screen.PrimaryScreen.Bounds.Height;
                rdpClient.FullScreen = true;
                rdpClient.FullScreenTitle = session.Text;
                break;

            case WindowMode.Maximized:

                // The form is moved to the origin and sized to the working area, which excludes
                // the taskbar, and the remote desktop takes the resulting client size.
                WindowState = FormWindowState.Maximized;
                Top = 0;
                Left = 0;
                Width = Screen.PrimaryScreen.WorkingArea.Width;
                Height = Screen.PrimaryScreen.WorkingArea.Height;
                rdpClient.DesktopWidth = ClientSize.Width;
                rdpClient.DesktopHeight = ClientSize.Height;
                rdpClient.FullScreen = false;
                break;

            case WindowMode.Embedded:

                // Uses the form's client size as it is at this moment, so the remote desktop
                // fits inside the borders.
                rdpClient.DesktopWidth = ClientSize.Width;
                rdpClient.DesktopHeight = ClientSize.Height;
                rdpClient.FullScreen = false;
                break;
        }

        base.ConfigureAndConnect();
    }

    /// <summary>
    /// Each of the three codes is rewritten to another value; none of the new values matches a
    /// later test, so at most one rewrite applies.
    /// </summary>
    protected override void HandleDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
    {
        if (e.discReason == 50331678)
        {
            e.discReason = 1;
        }
        if (e.discReason == 50331656)
        {
            e.discReason = 4356;
        }
        if (e.discReason == 50331670)
        {
            e.discReason = 1288;
        }

        base.HandleDisconnected(sender, e);
    }

    protected override void ConfigureSecurityLayer()
    {
        nonScriptableClient.NegotiateSecurityLayer = true;
    }

    protected override void ConfigureCredentials()
    {
        // A missing credential or an empty user name throws ConnectionException. The domain is set
        // only when one is given, and the stored password is decrypted and handed over in clear
        // text through the non-scriptable interface.
        Credential cred = session.GetDesktop().GetRdpDesktop().GetCredential().FindMatch();

        // check if credential are available
        if (cred == null || String.IsNullOrEmpty(cred.GetUsername()))
        {
            throw new ConnectionException(
                String.Format(
                    AppConfig.Current.Culture,
                    ResourceStrings.bir(),
                    DefaultType.RDP));
        }

        // user name provided?
        rdpClient.UserName = cred.GetUsername();

        // domain name provided?
        if (!String.IsNullOrEmpty(cred.GetDomain()))
        {
            rdpClient.Domain = cred.GetDomain();
        }

        // pass password to client
        nonScriptableClient.ClearTextPassword = StringCipher.Decrypt(cred.GetPassword());
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style setup: an image list loaded from the form resources, a document dock hint,
    /// hide on close, and no end-user docking.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(RdpConnection));
        imageList1 = new ImageList(components);
        SuspendLayout();

        // imageList1
        imageList1.ImageStream = (ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));

        imageList1.TransparentColor = Color.Transparent;
        imageList1.Images.SetKeyName(0, "computer_16.png");

        // TerminalRDPForm
        SetAllowEndUserDocking(false);
        AutoScroll = true;
        ClientSize = new Size(325, 245);
        SetCloseButton(false);
        Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
        SetHideOnClose(true);
        Name = "TerminalRDPForm";
        SetShowHint(DockPosition.Document);
        TabText = "no content";
        ResumeLayout(false);
    }

    #region ConnectionBase Members

    void ConnectionBase.CloseTab()
    {
        Close();
    }

    #endregion
}
