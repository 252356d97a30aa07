// Stands in for the Microsoft RDP ActiveX control as its AxHost wrapper (AxMSTSCLib) shows it to
// the app. It keeps the settings it is given; Connect opens a plain TCP connection to Server and
// AdvancedSettings2.RDPPort (it speaks no RDP) and raises OnConnected, or OnDisconnected with the
// control's disconnect reason when the connection fails or the peer later closes it; Disconnect
// closes it. Events come on the thread that called Connect (the UI thread). It paints a plain
// surface that says what it is. Under Mono, AxHost hosts no ActiveX: the control makes a plain
// window and GetOcx() returns the stand-in's own object (RdpClientOcx).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Forms;
using MSTSCLib;

namespace AxMSTSCLib
{
	/// <summary>Arguments of the control's OnDisconnected event</summary>
	public class IMsTscAxEvents_OnDisconnectedEvent
	{
		/// <summary>The control's disconnect reason code</summary>
		public int discReason;

		public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
		{
			this.discReason = discReason;
		}
	}

	public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

	/// <summary>The RDP client control</summary>
	public class RdpClientControl : AxHost
	{
		/// <summary>Disconnect reasons the stand-in reports (the control's codes)</summary>
		private const int LocalDisconnect = 1, DnsLookupFailed = 260, ConnectTimedOut = 264, SocketConnectFailed = 516, SocketClosed = 2308;

		private delegate bool PreProcess(Control control, ref Message message);

		private delegate void Procedure(Control control, ref Message message);

		// Control's own members, called past AxHost's, which throw off Windows.
		private static readonly Action<Control> ControlCreateHandle = ControlMember<Action<Control>>("CreateHandle");
		private static readonly Action<Control, EventArgs> ControlOnHandleCreated = ControlMember<Action<Control, EventArgs>>("OnHandleCreated");
		private static readonly Action<Control, bool> ControlSetVisibleCore = ControlMember<Action<Control, bool>>("SetVisibleCore");
		private static readonly Action<Control, EventArgs> ControlOnLostFocus = ControlMember<Action<Control, EventArgs>>("OnLostFocus");
		private static readonly Func<Control, char, bool> ControlIsInputChar = ControlMember<Func<Control, char, bool>>("IsInputChar");
		private static readonly Func<Control, char, bool> ControlProcessMnemonic = ControlMember<Func<Control, char, bool>>("ProcessMnemonic");
		private static readonly PreProcess ControlPreProcessMessage = ControlMember<PreProcess>("PreProcessMessage");
		private static readonly Procedure ControlWndProc = ControlMember<Procedure>("WndProc");

		/// <summary>AxHost's field that GetOcx() returns</summary>
		private static readonly FieldInfo OcxField = typeof(AxHost).GetField("instance", BindingFlags.Instance | BindingFlags.NonPublic);

		private readonly RdpAdvancedSettings advancedSettings = new RdpAdvancedSettings();
		private readonly RdpTransportSettings transportSettings = new RdpTransportSettings();
		private readonly RdpSecuredSettings securedSettings = new RdpSecuredSettings();
		private readonly List<KeyValuePair<int, bool>> sentKeys = new List<KeyValuePair<int, bool>>();

		private TcpClient client;
		private SynchronizationContext ui;
		private int attempt;
		private short connected;

		public event EventHandler OnConnected;

		public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;

#pragma warning disable 0067 // the stand-in keeps no idle timer
		public event EventHandler OnIdleTimeoutNotification;
#pragma warning restore 0067

		public RdpClientControl()
			: base("00000000-0000-0000-0000-000000000000")
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			OcxField.SetValue(this, RdpClientOcx.Create(this, null));
		}

		#region Settings
		public string Server { get; set; }

		public string UserName { get; set; }

		public string Domain { get; set; }

		public int DesktopWidth { get; set; }

		public int DesktopHeight { get; set; }

		public bool FullScreen { get; set; }

		public string FullScreenTitle { get; set; }

		public int ColorDepth { get; set; }

		public RdpAdvancedSettings AdvancedSettings { get { return advancedSettings; } }

		public RdpAdvancedSettings AdvancedSettings2 { get { return advancedSettings; } }

		public RdpAdvancedSettings AdvancedSettings6 { get { return advancedSettings; } }

		public RdpAdvancedSettings AdvancedSettings7 { get { return advancedSettings; } }

		public RdpTransportSettings TransportSettings { get { return transportSettings; } }

		public RdpTransportSettings TransportSettings2 { get { return transportSettings; } }

		public RdpSecuredSettings SecuredSettings2 { get { return securedSettings; } }

		/// <summary>0 not connected, 1 connected, 2 connecting</summary>
		public short Connected { get { return connected; } }
		#endregion

		#region Connection
		public void Connect()
		{
			CloseClient();
			int current = ++attempt;
			connected = 2;
			ui = SynchronizationContext.Current as WindowsFormsSynchronizationContext ?? new WindowsFormsSynchronizationContext();
			string server = Server;
			int port = AdvancedSettings2.RDPPort;
			TcpClient opening = new TcpClient();
			client = opening;
			Invalidate();
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					opening.Connect(server, port);
				}
				catch (SocketException e)
				{
					Raise(current, false, GetReason(e.SocketErrorCode));
					return;
				}
				catch (Exception)
				{
					// Closed meanwhile, or a setting the socket refuses (no server, a bad port).
					Raise(current, false, SocketConnectFailed);
					return;
				}
				Raise(current, true, 0);
				try
				{
					NetworkStream stream = opening.GetStream();
					byte[] buffer = new byte[4096];
					while (stream.Read(buffer, 0, buffer.Length) > 0)
					{
					}
				}
				catch (Exception)
				{
				}
				Raise(current, false, SocketClosed);
			});
		}

		public void Disconnect()
		{
			if (connected == 0)
			{
				return;
			}
			int current = ++attempt;
			connected = 0;
			CloseClient();
			Raise(current, false, LocalDisconnect);
		}

		private static int GetReason(SocketError error)
		{
			switch (error)
			{
				case SocketError.HostNotFound:
				case SocketError.NoData:
				case SocketError.TryAgain:
					return DnsLookupFailed;
				case SocketError.TimedOut:
					return ConnectTimedOut;
				default:
					return SocketConnectFailed;
			}
		}

		/// <summary>Raises OnConnected or OnDisconnected on the UI thread, unless a later Connect or Dispose has come</summary>
		private void Raise(int current, bool isConnected, int reason)
		{
			ui.Post(delegate
			{
				if (current != attempt || IsDisposed)
				{
					return;
				}
				connected = (short)(isConnected ? 1 : 0);
				Invalidate();
				if (isConnected)
				{
					if (OnConnected != null)
					{
						OnConnected(this, EventArgs.Empty);
					}
					return;
				}
				attempt++;
				CloseClient();
				if (OnDisconnected != null)
				{
					OnDisconnected(this, new IMsTscAxEvents_OnDisconnectedEvent(reason));
				}
			}, null);
		}

		private void CloseClient()
		{
			if (client != null)
			{
				client.Close();
				client = null;
			}
		}
		#endregion

		#region Keys
		/// <summary>The key events sent through SendKeyStates, in order: scan code and whether the key went up</summary>
		public IList<KeyValuePair<int, bool>> GetSentKeys()
		{
			return sentKeys;
		}

		internal void AddSentKey(int scanCode, bool keyUp)
		{
			sentKeys.Add(new KeyValuePair<int, bool>(scanCode, keyUp));
		}
		#endregion

		#region Surface
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.FromArgb(32, 48, 72));
			string state = connected == 1 ? "connected to " : connected == 2 ? "connecting to " : "not connected";
			string target = connected == 0 ? string.Empty : Server + ":" + AdvancedSettings2.RDPPort;
			string text = "RDP control stand-in: " + state + target;
			if (connected == 1)
			{
				text += Environment.NewLine + "desktop " + DesktopWidth + " x " + DesktopHeight + ", " + ColorDepth + " bit" + Environment.NewLine + "signed in as " + UserName;
			}
			TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}
		#endregion

		#region Mono's AxHost
		/// <summary>
		/// Answers the container's own views of the non-scriptable interface (see RdpClientOcx).
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			if (Parent != null && GetOcx().GetType() == typeof(RdpClientOcx))
			{
				OcxField.SetValue(this, RdpClientOcx.Create(this, Parent.GetType()));
			}
			base.OnParentChanged(e);
		}

		protected override void CreateHandle()
		{
			if (!IsHandleCreated)
			{
				ControlCreateHandle(this);
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			ControlOnHandleCreated(this, e);
		}

		protected override void SetVisibleCore(bool value)
		{
			ControlSetVisibleCore(this, value);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			ControlOnLostFocus(this, e);
		}

		protected override bool IsInputChar(char charCode)
		{
			return ControlIsInputChar(this, charCode);
		}

		protected override bool ProcessMnemonic(char charCode)
		{
			return ControlProcessMnemonic(this, charCode);
		}

		public override bool PreProcessMessage(ref Message msg)
		{
			return ControlPreProcessMessage(this, ref msg);
		}

		/// <summary>AxHost leaves every message to the default procedure; a plain window handles its own (painting)</summary>
		protected override void WndProc(ref Message m)
		{
			ControlWndProc(this, ref m);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				attempt++;
				connected = 0;
				CloseClient();
				// AxHost would release the object as a COM object, which it is not.
				OcxField.SetValue(this, null);
			}
			base.Dispose(disposing);
		}

		/// <summary>Calls Control's own member (not AxHost's override) of the delegate's shape</summary>
		private static T ControlMember<T>(string name) where T : class
		{
			ParameterInfo[] parameters = typeof(T).GetMethod("Invoke").GetParameters();
			Type[] types = Array.ConvertAll(parameters, p => p.ParameterType);
			Type[] memberTypes = new Type[types.Length - 1];
			Array.Copy(types, 1, memberTypes, 0, memberTypes.Length);
			MethodInfo member = typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, memberTypes, null);
			DynamicMethod call = new DynamicMethod(name, member.ReturnType, types, typeof(RdpClientControl), true);
			ILGenerator il = call.GetILGenerator();
			for (int i = 0; i < types.Length; i++)
			{
				il.Emit(OpCodes.Ldarg, i);
			}
			il.Emit(OpCodes.Call, member);
			il.Emit(OpCodes.Ret);
			return call.CreateDelegate(typeof(T)) as T;
		}
		#endregion
	}
}
