/*
 * Connects to a Hyper-V virtual machine over RDP. It points the ActiveX client at the host, looks
 * up the VM through WMI, sizes the desktop by window mode, then hands off to the shared base
 * setup, which calls back into the two overrides here for credentials and security layer.
 * AcquireClientInterfaces must run first, because later steps use the COM interfaces it fetches.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using RdClient;
using WeifenLuo.WinFormsUI.Docking;
using DockPosition = WeifenLuo.WinFormsUI.Docking.DockState;

internal sealed class RdpClientForm : RdpClientFormBase, ConnectionBase
{
   private System.ComponentModel.IContainer components = null;

   private System.Windows.Forms.ImageList imageList;

   internal RdpClientForm(ConnectionNode node) : base(node)
   {
      InitializeComponent();
   }

   /// <summary>
   /// Hides rather than overrides the base method, so this Hyper-V setup runs only when the call is
   /// made through an RdpClientForm reference.
   /// </summary>
   public new void ConfigureAndConnect()
   {
      AcquireClientInterfaces();
      rdpClient.Server = session.GetDesktop().GetHyperVDesktop().GetHost().GetName();
      rdpClient.AdvancedSettings2.RDPPort = session.GetDesktop().GetHyperVDesktop().GetHost().GetPort();
      rdpClient.AdvancedSettings7.Compress = 1;
      // Fails early with ConnectionException if there is no matching credential or its username is
      // empty; ConfigureCredentials repeats the same check later.
      Credential credential = session.GetDesktop().GetHyperVDesktop().GetCredential().FindMatch();
      if (credential == null || string.IsNullOrEmpty(credential.GetUsername()))
      {
         throw new ConnectionException(string.Format(AppConfig.Current.Culture, ResourceStrings.bir(), new object[1]
         {
            DefaultType.HyperV.ToString()
         }));
      }
      ManagementObject virtualMachine = session.GetConnectionInfo().GetManagementObject();
      if (virtualMachine == null)
      {
         throw new ArgumentException(string.Format(AppConfig.Current.Culture, ResourceStrings.brj(), new object[2]
         {
            session.GetDesktop().GetServer(),
            session.GetDesktop().GetHyperVDesktop().GetHost().GetName()
         }));
      }
      // PCB is read from a property of the WMI object, so a null value for that property throws
      // here, before any connection starts.
      rdpClient.AdvancedSettings7.PCB = virtualMachine[ResourceKeyDecoder.ath(-287579270)].ToString();
      rdpClient.AdvancedSettings7.AuthenticationServiceClass = ResourceKeyDecoder.ath(-287579279);
      switch (session.GetDesktop().GetHyperVDesktop().GetWindowMode())
      {
         case WindowMode.Fullscreen:
            rdpClient.DesktopWidth = Screen.PrimaryScreen.Bounds.Width;
            rdpClient.DesktopHeight = Screen.PrimaryScreen.Bounds.Height;
            rdpClient.FullScreen = true;
            rdpClient.FullScreenTitle = session.Text;
            break;
         // Maximized sizes the form to the primary screen's working area, then uses the resulting
         // client size for the remote desktop so it matches the visible area.
         case WindowMode.Maximized:
            WindowState = FormWindowState.Maximized;
            base.Top = 0;
            base.Left = 0;
            base.Width = Screen.PrimaryScreen.WorkingArea.Width;
            base.Height = Screen.PrimaryScreen.WorkingArea.Height;
            rdpClient.DesktopWidth = ClientSize.Width;
            rdpClient.DesktopHeight = ClientSize.Height;
            rdpClient.FullScreen = false;
            break;
         case WindowMode.Embedded:
            rdpClient.DesktopWidth = base.Width;
            rdpClient.DesktopHeight = base.Height;
            rdpClient.FullScreen = false;
            break;
      }
      base.ConfigureAndConnect();
   }

   protected override void ConfigureSecurityLayer()
   {
      try
      {
         nonScriptableClient.NegotiateSecurityLayer = false;
      }
      catch (ArgumentException)
      {
         // Rewraps the failure as a localized ArgumentException; the original exception is not
         // kept as the inner exception.
         throw new ArgumentException(string.Format(AppConfig.Current.Culture, ResourceStrings.brk()));
      }
   }

   protected override void ConfigureCredentials()
   {
      Credential credential = session.GetDesktop().GetHyperVDesktop().GetCredential().FindMatch();
      if (credential == null || string.IsNullOrEmpty(credential.GetUsername()))
      {
         throw new ConnectionException(string.Format(AppConfig.Current.Culture, ResourceStrings.bir(), new object[1]
         {
            DefaultType.HyperV.ToString()
         }));
      }
      rdpClient.UserName = credential.GetUsername();
      // The domain is set only when non-empty, leaving the control's existing value otherwise; the
      // stored password is decrypted just before it is handed to the control.
      if (!string.IsNullOrEmpty(credential.GetDomain()))
      {
         rdpClient.Domain = credential.GetDomain();
      }
      nonScriptableClient.ClearTextPassword = StringCipher.Decrypt(credential.GetPassword());
   }

   protected override void Dispose(bool disposing)
   {
      if (disposing && components != null)
      {
         components.Dispose();
      }
      base.Dispose(disposing);
   }

   private void InitializeComponent()
   {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(RdpClientForm));
      imageList = new System.Windows.Forms.ImageList(components);
      SuspendLayout();
      imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject(ResourceKeyDecoder.ath(-287579479));
      imageList.TransparentColor = System.Drawing.Color.Transparent;
      imageList.Images.SetKeyName(0, ResourceKeyDecoder.ath(-287579507));
      ajs(false);
      AutoScroll = true;
      ClientSize = new System.Drawing.Size(221, 365);
      aju(false);
      ajs(DockAreas.Document);
      Font = new System.Drawing.Font(ResourceKeyDecoder.ath(-287576049), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      ajx(true);
      Name = ResourceKeyDecoder.ath(-287579491);
      aju(DockPosition.Document);
      ShowInTaskbar = false;
      TabText = ResourceKeyDecoder.ath(-287579420);
      ResumeLayout(false);
   }

   /// <summary>
   /// Close raises FormClosing, and the base handler cancels it while connected, so the tab stays
   /// open until the delayed teardown runs.
   /// </summary>
   void ConnectionBase.CloseTab()
   {
      Close();
   }
}
