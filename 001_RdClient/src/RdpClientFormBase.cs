/*
 * Hosts the Remote Desktop ActiveX control in a dockable form and manages one session's lifecycle.
 * ConfigureAndConnect applies display, redirection, gateway and security settings, then calls the
 * virtual credential and security hooks before connecting. Connection events update the session
 * node and notify subscribers registered through the lock-free add and remove methods. Closing or
 * idling while connected disconnects and starts a 30-second timer; its tick or a real disconnect
 * reports the state and disposes the control, whose Disposed handler clears the references.
 * Keystrokes reach the remote side through a COM interface cast from the same control.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AxMSTSCLib;
using MSTSCLib;
using RdClient;

internal abstract class RdpClientFormBase : BaseForm
{
   /// <summary>
   /// Declared by GUID so that casting the control's OCX object queries for this interface;
   /// ClearTextPassword is write-only.
   /// </summary>
   [Guid("2F079C4C-87B2-4AFD-97AB-20CDB43038AE")]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   protected interface IRdpSecureClient : IMsTscNonScriptable
   {
      [DispId(1)]
      string ClearTextPassword
      {
         set;
      }

      [DispId(2)]
      string PortablePassword
      {
         get;
         set;
      }

      [DispId(3)]
      string PortableSalt
      {
         get;
         set;
      }

      [DispId(4)]
      string BinaryPassword
      {
         get;
         set;
      }

      [DispId(5)]
      string BinarySalt
      {
         get;
         set;
      }

      void ResetPassword();

      void SendKeyEvent(uint p0, int p1);

      /// <summary>
      /// Takes a count and two pointers to int arrays of that length; SendKeyCodes pins both arrays
      /// for the duration of the call.
      /// </summary>
      unsafe void SendKeyStates(int p0, int* p1, int* p2);
   }

   /// <summary>
   /// Named combinations that SendKeySequence maps to arrays of key codes.
   /// </summary>
   protected enum KeySequenceKind
   {
      CtrlAltDel = 0,
      AltF4 = 1,
      CtrlEsc = 2,
      Ctrl = 3,
      Alt = 4
   }

   private StatusMessageHandler statusMessageHandler;

   private ConnectionStateChangedHandler connectionStateHandler;

   protected IMsRdpClientNonScriptable5 nonScriptableClient;

   protected IRdpSecureClient secureClient;

   protected ConnectionNode session;

   protected System.Windows.Forms.Timer reconnectTimer;

   /// <summary>
   /// Created with the form but released when the control is disposed; HandleClientDisposed sets
   /// this to null, which is why HandleReconnectTimerTick checks it.
   /// </summary>
   protected RdpClientControl rdpClient = new RdpClientControl();

   internal RdpClientFormBase(ConnectionNode connection)
   {
      Icon = ImageResources.GetIcon10();
      session = connection;
      Text = connection.Text;
      rdpClient.Dock = DockStyle.Fill;
      rdpClient.OnConnected += HandleConnected;
      rdpClient.OnDisconnected += HandleDisconnected;
      rdpClient.OnIdleTimeoutNotification += HandleIdleTimeout;
      FormClosing += HandleFormClosing;
      Controls.Add(rdpClient);
   }

   /// <summary>
   /// Lock-free subscribe: combines with the value last read and retries if another thread changed
   /// the field in between, so no concurrent add or remove is lost.
   /// </summary>
   public void AddStatusMessageHandler(StatusMessageHandler handler)
   {
      StatusMessageHandler current = statusMessageHandler;
      StatusMessageHandler previous;
      do
      {
         previous = current;
         StatusMessageHandler combined = (StatusMessageHandler)Delegate.Combine(previous, handler);
         current = Interlocked.CompareExchange(ref statusMessageHandler, combined, previous);
      }
      while ((object)current != previous);
   }

   /// <summary>
   /// Same compare-and-swap loop; removing a handler that was never added leaves the list
   /// unchanged, and removing the last one leaves null.
   /// </summary>
   public void RemoveStatusMessageHandler(StatusMessageHandler handler)
   {
      StatusMessageHandler current = statusMessageHandler;
      StatusMessageHandler previous;
      do
      {
         previous = current;
         StatusMessageHandler remaining = (StatusMessageHandler)Delegate.Remove(previous, handler);
         current = Interlocked.CompareExchange(ref statusMessageHandler, remaining, previous);
      }
      while ((object)current != previous);
   }

   public void AddConnectionStateHandler(ConnectionStateChangedHandler handler)
   {
      ConnectionStateChangedHandler current = connectionStateHandler;
      ConnectionStateChangedHandler previous;
      do
      {
         previous = current;
         ConnectionStateChangedHandler combined = (ConnectionStateChangedHandler)Delegate.Combine(previous, handler);
         current = Interlocked.CompareExchange(ref connectionStateHandler, combined, previous);
      }
      while ((object)current != previous);
   }

   public void RemoveConnectionStateHandler(ConnectionStateChangedHandler handler)
   {
      ConnectionStateChangedHandler current = connectionStateHandler;
      ConnectionStateChangedHandler previous;
      do
      {
         previous = current;
         ConnectionStateChangedHandler remaining = (ConnectionStateChangedHandler)Delegate.Remove(previous, handler);
         current = Interlocked.CompareExchange(ref connectionStateHandler, remaining, previous);
      }
      while ((object)current != previous);
   }

   public void ConfigureAndConnect()
   {
      // Requires AcquireClientInterfaces to have run, since nonScriptableClient is used below; the
      // selection index is reset to -1 here and later holds the disconnect reason.
      GC.Collect();
      session.SetSelectionIndex(-1);
      rdpClient.ColorDepth = 16;
      rdpClient.AdvancedSettings2.SmartSizing = true;
      rdpClient.AdvancedSettings2.EnableWindowsKey = (session.GetDesktop().GetRdpDesktop().GetWindowsKey() ? 1 : 0);
      rdpClient.AdvancedSettings6.BitmapPeristence = (session.GetDesktop().GetRdpDesktop().GetCacheBitmap() ? 1 : 0);
      // Both the administer-server and console settings receive the desktop's admin mode through a
      // chained assignment.
      rdpClient.AdvancedSettings7.ConnectToAdministerServer = (rdpClient.AdvancedSettings7.ConnectToServerConsole = session.GetDesktop().GetRdpDesktop().GetAdminMode());
      rdpClient.AdvancedSettings7.EnableAutoReconnect = true;
      rdpClient.AdvancedSettings7.MinutesToIdleTimeout = 0;
      rdpClient.AdvancedSettings7.GrabFocusOnConnect = true;
      // Performance flags start from none and gain the wallpaper and theming bits with OR, so each
      // disallowed feature is switched off independently.
      rdpClient.bad(PerformanceFlags.TS_PERF_DISABLE_NOTHING);
      if (!session.GetDesktop().GetRdpDesktop().GetAllowWallpaper())
      {
         rdpClient.bad(rdpClient.cze() | PerformanceFlags.TS_PERF_DISABLE_WALLPAPER);
      }
      if (!session.GetDesktop().GetRdpDesktop().GetAllowThemes())
      {
         rdpClient.bad(rdpClient.cze() | PerformanceFlags.TS_PERF_DISABLE_THEMING);
      }
      rdpClient.bad(KeyboardHookMode.RemoteOnly);
      rdpClient.AdvancedSettings2.DisableCtrlAltDel = 1;
      rdpClient.AdvancedSettings.allowBackgroundInput = 1;
      rdpClient.AdvancedSettings6.DisplayConnectionBar = true;
      rdpClient.AdvancedSettings6.ConnectionBarShowMinimizeButton = true;
      rdpClient.AdvancedSettings6.ConnectionBarShowPinButton = true;
      rdpClient.AdvancedSettings6.ConnectionBarShowRestoreButton = false;
      rdpClient.AdvancedSettings6.PinConnectionBar = false;
      nonScriptableClient.ConnectionBarText = session.Name;
      rdpClient.bad(session.GetDesktop().GetRdpDesktop().GetAudioMode());
      rdpClient.AdvancedSettings6.RedirectDevices = session.GetDesktop().GetRdpDesktop().GetRedirectDevices();
      rdpClient.AdvancedSettings2.RedirectPorts = session.GetDesktop().GetRdpDesktop().GetRedirectPorts();
      rdpClient.AdvancedSettings2.RedirectPrinters = session.GetDesktop().GetRdpDesktop().GetRedirectPrinters();
      rdpClient.AdvancedSettings6.RedirectClipboard = true;
      rdpClient.AdvancedSettings6.RedirectPOSDevices = false;
      rdpClient.AdvancedSettings2.DisableRdpdr = 0;
      rdpClient.AdvancedSettings2.RedirectDrives = session.GetDesktop().GetRdpDesktop().GetRedirectDisks();
      Credential credential;
      // With an alternate address, that address becomes the gateway host and a gateway credential
      // is required; a missing credential or empty username throws ConnectionException before
      // anything is sent.
      if (session.GetDesktop().HasAlternateAddress())
      {
         rdpClient.bad((session.GetDesktop().HasAlternateAddress() ? GatewayUsageMethod.Explicit : GatewayUsageMethod.None));
         rdpClient.TransportSettings2.GatewayCredSharing = 1u;
         rdpClient.TransportSettings2.GatewayProfileUsageMethod = 1u;
         rdpClient.TransportSettings.GatewayCredsSource = 0u;
         rdpClient.TransportSettings.GatewayHostname = ((session.GetDesktop().GetAlternateAddress() == null) ? string.Empty : session.GetDesktop().GetAlternateAddress());
         credential = session.GetDesktop().GetGatewayCredential().FindMatch();
         if (credential == null || string.IsNullOrEmpty(credential.GetUsername()))
         {
            throw new ConnectionException(ResourceStrings.bis());
         }
         rdpClient.TransportSettings2.GatewayUsername = credential.GetUsername();
         rdpClient.TransportSettings2.GatewayDomain = credential.GetDomain();
         rdpClient.TransportSettings2.GatewayPassword = StringCipher.Decrypt(credential.GetPassword());
      }
      // CredSSP is enabled first; HandleDisconnected may turn it off for one retry.
      nonScriptableClient.EnableCredSspSupport = true;
      rdpClient.bad(AuthenticationLevel.WarnIfServerAuthenticationFails);
      nonScriptableClient.AllowPromptingForCredentials = false;
      // Subclass hooks run after all base settings so they can override them, and before Connect,
      // which uses whatever they set.
      ConfigureCredentials();
      ConfigureSecurityLayer();
      rdpClient.Connect();
   }

   protected virtual void AcquireClientInterfaces()
   {
      nonScriptableClient = (IMsRdpClientNonScriptable5)((AxHost)rdpClient).GetOcx();
      secureClient = (IRdpSecureClient)((AxHost)rdpClient).GetOcx();
   }

   protected virtual void ConfigureSecurityLayer()
   {
   }

   protected virtual void ConfigureCredentials()
   {
   }

   /// <summary>
   /// Acts only while the session is connected: sends the Ctrl+Alt+Del sequence, then posts an
   /// informational status message if anyone subscribed.
   /// </summary>
   public void ReportConnected()
   {
      if (session.GetConnectionState() == ConnectionState.Connected)
      {
         SendKeySequence(KeySequenceKind.CtrlAltDel);
         if (statusMessageHandler != null)
         {
            statusMessageHandler(new SelectionEventArgs(string.Format(AppConfig.Current.Culture, ResourceStrings.bhk(), new object[1] { session.Text }), MessageKind.Information, true));
         }
      }
   }

   /// <summary>
   /// Acts only while connected: sends a single key code, pressed and then released, and reports a
   /// status message.
   /// </summary>
   public void ReportSpecialKeyPressed()
   {
      if (session.GetConnectionState() == ConnectionState.Connected)
      {
         int[] codes = new int[1] { 84 };
         SendKeyCodes(codes, true);
         if (statusMessageHandler != null)
         {
            statusMessageHandler(new SelectionEventArgs(string.Format(AppConfig.Current.Culture, ResourceStrings.bru(), new object[1] { session.Text }), MessageKind.Information, true));
         }
      }
   }

   /// <summary>
   /// Acts only while Connected equals 1, and any exception is swallowed. The timer first ticks
   /// after 30000 ms, and its handler stops it and finishes the teardown.
   /// </summary>
   public void DisconnectAndStartTimer()
   {
      try
      {
         if (rdpClient.Connected == 1)
         {
            rdpClient.Disconnect();
            reconnectTimer = new System.Windows.Forms.Timer();
            reconnectTimer.Tick += HandleReconnectTimerTick;
            reconnectTimer.Interval = 30000;
            reconnectTimer.Start();
         }
      }
      catch (Exception)
      {
      }
   }

   /// <summary>
   /// Cancels the close while connected, so the form stays until the timer tick disposes it; once
   /// disconnected, the close proceeds normally.
   /// </summary>
   protected void HandleFormClosing(object sender, FormClosingEventArgs e)
   {
      try
      {
         if (rdpClient.Connected == 1)
         {
            DisconnectAndStartTimer();
            e.Cancel = true;
         }
      }
      catch (Exception)
      {
      }
   }

   /// <summary>
   /// Records the negotiated width, height and color depth on the session before notifying
   /// subscribers of Connected.
   /// </summary>
   protected void HandleConnected(object sender, EventArgs e)
   {
      session.SetOrdinal(rdpClient.DesktopWidth);
      session.SetDisplayOrder(rdpClient.DesktopHeight);
      session.SetIconSize(rdpClient.ColorDepth);
      if (connectionStateHandler != null)
      {
         connectionStateHandler(session, ConnectionState.Connected);
      }
   }

   protected void HandleIdleTimeout(object sender, EventArgs e)
   {
      if (session.GetConnectionState() == ConnectionState.Connected && !session.IsSessionActive())
      {
         DisconnectAndStartTimer();
      }
      // Resets the idle timeout to 0 whether or not a disconnect was triggered.
      rdpClient.AdvancedSettings7.MinutesToIdleTimeout = 0;
   }

   protected virtual void HandleDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
   {
      // For these two reasons, while CredSSP is still on, it reconnects once with CredSSP
      // disabled; a second failure finds the flag false and falls through to the normal teardown.
      if ((e.discReason == 7943 || e.discReason == 2308) && nonScriptableClient.EnableCredSspSupport)
      {
         nonScriptableClient.EnableCredSspSupport = false;
         rdpClient.Connect();
         return;
      }
      // Clears the size values stored on connect and keeps the disconnect reason in the selection
      // index before notifying subscribers.
      session.SetOrdinal(0);
      session.SetDisplayOrder(0);
      session.SetSelectionIndex(e.discReason);
      if (connectionStateHandler != null)
      {
         connectionStateHandler(session, ConnectionState.Disconnected);
      }
      __n0e28cbecb0ba769607c95f3f().dgt();
      // Subscribes before disposing, so HandleClientDisposed runs and clears the control
      // references and any pending timer.
      rdpClient.Disposed += HandleClientDisposed;
      rdpClient.Dispose();
   }

   /// <summary>
   /// Stops, detaches and nulls the timer first, so the disposal handler finds nothing left to
   /// stop. If the control still exists, a disconnect with a fixed reason is simulated, then the
   /// whole form is disposed.
   /// </summary>
   protected void HandleReconnectTimerTick(object sender, EventArgs e)
   {
      reconnectTimer.Stop();
      reconnectTimer.Tick -= HandleReconnectTimerTick;
      reconnectTimer = null;
      if (rdpClient != null)
      {
         HandleDisconnected(sender, new IMsTscAxEvents_OnDisconnectedEvent(1796));
      }
      Dispose();
   }

   /// <summary>
   /// Final cleanup for the control: unhooks itself, cancels a pending reconnect timer, and drops
   /// the control and COM interface references.
   /// </summary>
   protected void HandleClientDisposed(object sender, EventArgs e)
   {
      rdpClient.Disposed -= HandleClientDisposed;
      if (reconnectTimer != null)
      {
         reconnectTimer.Stop();
         reconnectTimer.Tick -= HandleReconnectTimerTick;
         reconnectTimer = null;
      }
      rdpClient = null;
      nonScriptableClient = null;
   }

   /// <summary>
   /// Each kind maps to a fixed array of key codes sent with reverse set, so keys are pressed in
   /// order and released in reverse; an unlisted kind sends nothing.
   /// </summary>
   protected void SendKeySequence(KeySequenceKind kind)
   {
      switch (kind)
      {
         case KeySequenceKind.Ctrl:
            SendKeyCodes(new int[1]
            {
               29
            }, true);
            break;
         case KeySequenceKind.Alt:
            SendKeyCodes(new int[1]
            {
               56
            }, true);
            break;
         case KeySequenceKind.CtrlAltDel:
            SendKeyCodes(new int[3]
            {
               29,
               56,
               83
            }, true);
            break;
         case KeySequenceKind.AltF4:
            SendKeyCodes(new int[2]
            {
               56,
               62
            }, true);
            break;
         case KeySequenceKind.CtrlEsc:
            SendKeyCodes(new int[2]
            {
               29,
               1
            }, true);
            break;
      }
   }

   protected unsafe void SendKeyCodes(int[] codes, bool reverse)
   {
      // With reverse the arrays are doubled: codes 29, 56, 83 give keys 29, 56, 83, 83, 56, 29
      // with up-flags 0, 0, 0, 1, 1, 1.
      int count = codes.Length * (reverse ? 2 : 1);
      int[] keys = new int[count];
      int[] keyUpStates = new int[count];
      for (int i = 0; i < codes.Length; i++)
      {
         keys[i] = codes[i];
         keyUpStates[i] = 0;
      }
      if (reverse)
      {
         for (int j = codes.Length; j < count; j++)
         {
            keys[j] = codes[count - j - 1];
            keyUpStates[j] = 1;
         }
      }
      // The pre-decrement allows up to nine attempts. A COMException retries, and success breaks
      // out with attempts above 0; only nine failures leave it at 0 and throw.
      int attempts = 10;
      while (--attempts > 0)
      {
         try
         {
            // Both arrays are pinned so the COM call gets stable pointers; the flags array is
            // passed before the key array.
            fixed (int* keysPointer = keys)
            {
               fixed (int* statesPointer = keyUpStates)
               {
                  secureClient.SendKeyStates(count, statesPointer, keysPointer);
               }
            }
         }
         catch (COMException)
         {
            continue;
         }
         break;
      }
      if (attempts == 0)
      {
         throw new ConnectionException(ResourceKeyDecoder.ath(-287592098));
      }
   }
}
