using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

/// <summary>Raised once the viewer is connected: the server's width, height and desktop name.</summary>
internal delegate void ConnectedHandler(object sender, ResourceEventArgs e);

/// <summary>Key combinations the viewer sends.</summary>
internal enum ViewerFlags
{
	/// <summary>Ctrl+Alt+Del.</summary>
	None
}

/// <summary>
/// The VNC viewer: an RFB 3.3/3.7/3.8 client (no authentication or VNC authentication) that
/// shows the remote framebuffer scaled into the control and sends key and pointer events. The
/// handshake runs on the calling thread and throws on failure; updates are read on a worker
/// thread, and the events reach the thread that created the control.
/// </summary>
internal sealed class ItemHost : Control
{
	#region Fields

	private static readonly Keys[] keyCodes = { Keys.Back, Keys.Tab, Keys.Return, Keys.Escape, Keys.Delete, Keys.Home, Keys.Left, Keys.Up, Keys.Right,
		Keys.Down, Keys.PageUp, Keys.PageDown, Keys.End, Keys.Insert, Keys.ShiftKey, Keys.ControlKey, Keys.Menu };
	private static readonly int[] keysyms = { 0xff08, 0xff09, 0xff0d, 0xff1b, 0xffff, 0xff50, 0xff51, 0xff52, 0xff53,
		0xff54, 0xff55, 0xff56, 0xff57, 0xff63, 0xffe1, 0xffe3, 0xffe9 };
	private TcpClient client;
	private Stream stream;
	private BinaryReader reader;
	private BitDepthInfo info;
	private RenderOptions options;
	private ConnectedHandler connected;
	private EventHandler closed;
	private EventHandler clipboardChanged;
	private int buttons;
	/// <summary>The encodings offered to the server, preferred first.</summary>
	internal int[] encodings = { 16, 5, 4, 2, 1, 0 };
	/// <summary>Rectangles received, by encoding.</summary>
	internal int[] received = new int[17];

	#endregion

	internal ItemHost()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
	}

	#region Events

	/// <summary>Adds a handler for the connection's start (after ServerInit).</summary>
	internal void bew(ConnectedHandler handler)
	{
		connected += handler;
	}

	/// <summary>Adds a handler for the connection's end (by daj, by the server, or by a failure).</summary>
	internal void bey(EventHandler handler)
	{
		closed += handler;
	}

	/// <summary>Adds a handler for text the server puts on the clipboard.</summary>
	internal void bew(EventHandler handler)
	{
		clipboardChanged += handler;
	}

	#endregion

	#region Connection

	/// <summary>
	/// Connects to host and port and logs on with password (the account is not used by RFB);
	/// throws when the connection or the logon fails.
	/// </summary>
	internal void bew(string host, string account, string password, int port)
	{
		client = new TcpClient(host, port);
		try {
			stream = client.GetStream();
			reader = new BinaryReader(new BufferedStream(stream));
			int minor = int.Parse(Encoding.ASCII.GetString(reader.ReadBytes(12)).Substring(8, 3));
			minor = (minor >= 8) ? 8 : (minor == 7) ? 7 : 3;
			Send(Encoding.ASCII.GetBytes("RFB 003.00" + minor + "\n"));
			int type;
			if (minor == 3)
				type = ReadInt32();
			else
			{
				byte[] types = reader.ReadBytes(reader.ReadByte());
				type = (types.Length == 0) ? 0 : (Array.IndexOf(types, (byte)1) >= 0) ? 1 : 2;
				if (type != 0)
					Send(new byte[] { (byte)type });
			}
			if (type == 0)
				throw new AuthenticationException(ReadText());
			if (type == 2)
				Send(Encrypt(password, reader.ReadBytes(16)));
			if ((type == 2 || minor == 8) && ReadInt32() != 0)
				throw (minor == 8) ? new AuthenticationException(ReadText()) : new AuthenticationException();
			// ClientInit (shared), then ServerInit.
			Send(new byte[] { 1 });
			info = new BitDepthInfo();
			info.bfi = ReadUInt16();
			info.bfj = ReadUInt16();
			byte[] format = reader.ReadBytes(16);
			string name = ReadText();
			// The server's own format is asked for, in little-endian order.
			format[2] = 0;
			info.bfk = format[0];
			info.bfl = format[1];
			info.bfn = format[3] != 0;
			info.bfo = (format[4] << 8) | format[5];
			info.bfp = (format[6] << 8) | format[7];
			info.bfq = (format[8] << 8) | format[9];
			info.bfr = format[10];
			info.bfs = format[11];
			info.bft = format[12];
			byte[] message = new byte[20];
			format.CopyTo(message, 4);
			Send(message);
			message = new byte[4 + 4 * encodings.Length];
			message[0] = 2;
			message[3] = (byte)encodings.Length;
			for (int i = 0; i < encodings.Length; i++)
				PutInt32(message, 4 + 4 * i, encodings[i]);
			Send(message);
			options = new RenderOptions(info);
			if (connected != null)
				connected(this, new ResourceEventArgs(info.bfi, info.bfj, name));
		} catch {
			client.Close();
			throw;
		}
		Thread worker = new Thread(Run);
		worker.IsBackground = true;
		worker.Start();
	}

	/// <summary>The answer to VNC authentication's challenge: DES with the password (bits of each byte reversed) as key.</summary>
	private static byte[] Encrypt(string password, byte[] challenge)
	{
		byte[] key = new byte[8];
		for (int i = 0; i < Math.Min(8, password.Length); i++)
			for (int bit = 0; bit < 8; bit++)
				key[i] |= (byte)(((password[i] >> bit) & 1) << (7 - bit));
		using (DES des = DES.Create())
		{
			des.Mode = CipherMode.ECB;
			des.Padding = PaddingMode.None;
			return des.CreateEncryptor(key, null).TransformFinalBlock(challenge, 0, 16);
		}
	}

	/// <summary>Reads server messages until the connection ends, then raises the closed event.</summary>
	private void Run()
	{
		BitDepthInfo.SetCurrent(info);
		ElementFactory factory = new ElementFactory(this, options);
		try {
			RequestUpdate(0);
			while (true)
			{
				int type = reader.ReadByte();
				// Every message but Bell (2) has a padding byte next.
				if (type != 2)
					reader.ReadByte();
				if (type == 0)
				{
					// FramebufferUpdate
					for (int count = ReadUInt16(); count > 0; count--)
					{
						Rectangle bounds = new Rectangle(ReadUInt16(), ReadUInt16(), ReadUInt16(), ReadUInt16());
						int encoding = ReadInt32();
						factory.CreateElement(bounds, encoding).Decode();
						received[encoding]++;
					}
					Post(Invalidate);
					RequestUpdate(1);
				}
				else if (type == 1)
				{
					// SetColourMapEntries
					int first = ReadUInt16();
					for (int count = ReadUInt16(), i = first; i < first + count; i++)
						options.colours[i] = PixelReaderBase.alg((byte)(ReadUInt16() >> 8), (byte)(ReadUInt16() >> 8), (byte)(ReadUInt16() >> 8));
				}
				else if (type == 3)
				{
					// ServerCutText
					reader.ReadBytes(2);
					string text = Encoding.GetEncoding(28591).GetString(reader.ReadBytes(ReadInt32()));
					if (text.Length > 0)
						Post(delegate {
							Clipboard.SetText(text);
							if (clipboardChanged != null)
								clipboardChanged(this, EventArgs.Empty);
						});
				}
			}
		} catch (Exception) {
		}
		client.Close();
		try {
			Post(delegate {
				if (closed != null)
					closed(this, EventArgs.Empty);
			});
		} catch (InvalidOperationException) {
		}
	}

	/// <summary>Runs action on the control's thread (at once where the control has no handle).</summary>
	private void Post(MethodInvoker action)
	{
		if (IsHandleCreated)
			BeginInvoke(action);
		else
			action();
	}

	/// <summary>Closes the connection; the closed event follows.</summary>
	internal void daj()
	{
		if (client != null)
			client.Close();
	}

	/// <summary>The server's size and the pixel format in use.</summary>
	internal BitDepthInfo daf()
	{
		return info;
	}

	/// <summary>A copy of the framebuffer.</summary>
	internal Image dai()
	{
		Bitmap bitmap = new Bitmap(info.bfi, info.bfj, PixelFormat.Format32bppRgb);
		BitmapData data = bitmap.LockBits(new Rectangle(0, 0, info.bfi, info.bfj), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
		Marshal.Copy(options.pixels, 0, data.Scan0, options.pixels.Length);
		bitmap.UnlockBits(data);
		return bitmap;
	}

	#endregion

	#region Reading and sending

	internal BinaryReader GetReader()
	{
		return reader;
	}

	/// <summary>Reads a big-endian 16-bit number.</summary>
	internal int ReadUInt16()
	{
		return (reader.ReadByte() << 8) | reader.ReadByte();
	}

	/// <summary>Reads a big-endian 32-bit number.</summary>
	internal int ReadInt32()
	{
		return (ReadUInt16() << 16) | ReadUInt16();
	}

	/// <summary>Reads a text with its 32-bit length.</summary>
	private string ReadText()
	{
		return Encoding.UTF8.GetString(reader.ReadBytes(ReadInt32()));
	}

	/// <summary>Sends a message; a connection that has ended takes nothing (the closed event tells of it).</summary>
	private void Send(byte[] message)
	{
		if (stream == null)
			return;
		try {
			lock (stream)
				stream.Write(message, 0, message.Length);
		} catch (IOException) {
		} catch (ObjectDisposedException) {
		}
	}

	private void RequestUpdate(int incremental)
	{
		Send(new byte[] { 3, (byte)incremental, 0, 0, 0, 0, (byte)(info.bfi >> 8), (byte)info.bfi, (byte)(info.bfj >> 8), (byte)info.bfj });
	}

	/// <summary>Writes a big-endian 32-bit number.</summary>
	private static void PutInt32(byte[] message, int index, int value)
	{
		for (int i = 0; i < 4; i++)
			message[index + i] = (byte)(value >> (24 - 8 * i));
	}

	private void SendKey(int keysym, bool down)
	{
		byte[] message = { 4, (byte)(down ? 1 : 0), 0, 0, 0, 0, 0, 0 };
		PutInt32(message, 4, keysym);
		Send(message);
	}

	/// <summary>Presses (down) or releases the key combination.</summary>
	internal void bew(ViewerFlags keys, bool down)
	{
		int[] combination = { 0xffe3, 0xffe9, 0xffff };
		for (int i = 0; i < combination.Length; i++)
			SendKey(combination[down ? i : combination.Length - 1 - i], down);
	}

	private void SendPointer(int x, int y, int mask)
	{
		if (info == null)
			return;
		x = x * info.bfi / Math.Max(1, ClientSize.Width);
		y = y * info.bfj / Math.Max(1, ClientSize.Height);
		Send(new byte[] { 5, (byte)mask, (byte)(x >> 8), (byte)x, (byte)(y >> 8), (byte)y });
	}

	#endregion

	#region Input and painting

	private static int GetButton(MouseButtons button)
	{
		return (button == MouseButtons.Left) ? 1 : (button == MouseButtons.Middle) ? 2 : (button == MouseButtons.Right) ? 4 : 0;
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		Focus();
		buttons |= GetButton(e.Button);
		SendPointer(e.X, e.Y, buttons);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		buttons &= ~GetButton(e.Button);
		SendPointer(e.X, e.Y, buttons);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		SendPointer(e.X, e.Y, buttons);
	}

	protected override void OnMouseWheel(MouseEventArgs e)
	{
		// Buttons 4 and 5 are the wheel's up and down.
		int wheel = (e.Delta > 0) ? 8 : 16;
		SendPointer(e.X, e.Y, buttons | wheel);
		SendPointer(e.X, e.Y, buttons);
	}

	protected override bool IsInputKey(Keys keyData)
	{
		return true;
	}

	/// <summary>
	/// The session's own hot key, Ctrl+Alt+End, is not the server's: its key-down is handed on
	/// to the session form's window, which sends Ctrl+Alt+Del for it.
	/// </summary>
	protected override void WndProc(ref Message m)
	{
		if (m.Msg == 0x100 && Parent != null && ((Keys)(int)(long)m.WParam | ModifierKeys) == (Keys.End | Keys.Control | Keys.Alt))
		{
			Message message = Message.Create(Parent.Handle, m.Msg, m.WParam, m.LParam);
			Parent.WindowTarget.OnMessage(ref message);
			return;
		}
		base.WndProc(ref m);
	}

	/// <summary>The keysym of a key that KeyPress gives no printable character for (0 for none).</summary>
	private static int GetKeysym(KeyEventArgs e)
	{
		int index = Array.IndexOf(keyCodes, e.KeyCode);
		if (index >= 0)
			return keysyms[index];
		if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
			return 0xffbe + (e.KeyCode - Keys.F1);
		if (e.Control && e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z)
			return 'a' + (e.KeyCode - Keys.A);
		return 0;
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		if (GetKeysym(e) != 0)
			SendKey(GetKeysym(e), true);
	}

	protected override void OnKeyUp(KeyEventArgs e)
	{
		if (GetKeysym(e) != 0)
			SendKey(GetKeysym(e), false);
	}

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		if (e.KeyChar >= ' ')
		{
			// Latin-1 characters are their own keysyms; others are 0x1000000 plus the code.
			int keysym = (e.KeyChar < 256) ? e.KeyChar : 0x1000000 | e.KeyChar;
			SendKey(keysym, true);
			SendKey(keysym, false);
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		if (options == null)
			return;
		using (Image image = dai())
			e.Graphics.DrawImage(image, ClientRectangle);
	}

	/// <summary>A viewer being disposed closes its connection and no longer tells its owner.</summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			closed = null;
			daj();
		}
		base.Dispose(disposing);
	}

	#endregion
}
