/*
 * Exercises the viewer held by ItemHost against real Xvnc and x11vnc servers, a fake RFB 3.3
 * server on a thread, and the DeflateWriter/InflateReader pair. VncServer starts Xvnc on a free
 * display and port, then draws its screen through Xlib over a display connection it keeps open
 * until Dispose. One VncServers instance is shared by every test in the class, so each test that
 * checks the picture first moves the window back to 20, 10. WaitFor pumps the message loop while
 * waiting, which lets the viewer's events run on the test's thread, and Shows compares the
 * framebuffer pixel by pixel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Two Xvnc servers on 127.0.0.1, started for the tests and stopped after them: 24-bit depth with
/// VNC authentication, 16-bit without. Each shows a blue root window with a yellow 40x30 window.
/// </summary>
public sealed class VncServers : IDisposable
{
	internal const string Password = "secret";
	internal readonly VncServer Deep = new VncServer(24, true), Shallow = new VncServer(16, false);

	public void Dispose()
	{
		Deep.Dispose();
		Shallow.Dispose();
	}
}

public sealed class VncServer : IDisposable
{
	[DllImport("libX11.so.6")] internal static extern IntPtr XOpenDisplay(string name);
	[DllImport("libX11.so.6")] internal static extern IntPtr XDefaultRootWindow(IntPtr display);
	[DllImport("libX11.so.6")] static extern IntPtr XCreateSimpleWindow(IntPtr display, IntPtr parent, int x, int y, uint width, uint height, uint border, IntPtr borderPixel, IntPtr background);
	[DllImport("libX11.so.6")] static extern int XSetWindowBackground(IntPtr display, IntPtr window, IntPtr pixel);
	[DllImport("libX11.so.6")] static extern int XClearWindow(IntPtr display, IntPtr window);
	[DllImport("libX11.so.6")] static extern int XMapWindow(IntPtr display, IntPtr window);
	[DllImport("libX11.so.6")] static extern int XMoveWindow(IntPtr display, IntPtr window, int x, int y);
	[DllImport("libX11.so.6")] internal static extern int XSync(IntPtr display, bool discard);
	[DllImport("libX11.so.6")] internal static extern int XCloseDisplay(IntPtr display);

	internal readonly int Port;
	internal readonly int number;
	readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	readonly List<Process> processes = new List<Process>();
	readonly IntPtr display, window;
	int x11vncPort;

	internal VncServer(int depth, bool auth)
	{
		Directory.CreateDirectory(folder);
		// Writes the VNC password file into the private temp folder; both the Xvnc -rfbauth option
		// and x11vnc read it.
		Run("sh", "-c \"echo " + VncServers.Password + " | vncpasswd -f > " + folder + "/passwd\"").WaitForExit();
		// Takes the first display number from 40 up that has no X lock file in /tmp.
		for (number = 40; File.Exists("/tmp/.X" + number + "-lock"); number++) { }
		Port = FreePort();
		processes.Add(Run("Xvnc", ":" + number + " -rfbport " + Port + " -localhost -geometry 128x96 -depth " + depth
			+ (auth ? " -SecurityTypes VncAuth -rfbauth " + folder + "/passwd" : " -SecurityTypes None")));
		// Polls up to 200 times, 50 ms apart (about 10 s), until Xvnc accepts an X connection.
		for (int i = 0; i < 200 && (display = XOpenDisplay(":" + number)) == IntPtr.Zero; i++)
			Thread.Sleep(50);
		IntPtr root = XDefaultRootWindow(display);
		// Pixel values for blue at each depth, and below for yellow, so the picture matches the
		// colours Shows expects.
		XSetWindowBackground(display, root, (IntPtr)(depth == 16 ? 0x001f : 0x0000ff));
		XClearWindow(display, root);
		window = XCreateSimpleWindow(display, root, 20, 10, 40, 30, 0, IntPtr.Zero, (IntPtr)(depth == 16 ? 0xffe0 : 0xffff00));
		XMapWindow(display, window);
		// Flushes the requests so the drawing is on the server before the constructor returns.
		XSync(display, false);
	}

	static Process Run(string file, string arguments)
	{
		return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
	}

	static int FreePort()
	{
		// Binding to port 0 makes the system pick an unused loopback port, which is read and
		// released for the server to bind.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	internal void MoveWindow(int x, int y)
	{
		// The move is synced so the server has redrawn before the caller starts waiting for the
		// viewer to show it.
		XMoveWindow(display, window, x, y);
		XSync(display, false);
	}

	/// <summary>The port of an x11vnc serving the same screen (Xvnc has no CoRRE).</summary>
	internal int GetX11vncPort()
	{
		// x11vnc is started lazily, once per server, only when a test needs it.
		if (x11vncPort == 0)
		{
			x11vncPort = FreePort();
			processes.Add(Run("x11vnc", "-display :" + number + " -rfbport " + x11vncPort + " -localhost -forever -shared -quiet -nocursor -rfbauth " + folder + "/passwd"));
			// The sleep sits in the loop's increment, so it runs only after a failed connect; a
			// successful connect breaks out, at most about 10 s later.
			for (int i = 0; i < 200; i++, Thread.Sleep(50))
				try {
					new TcpClient("127.0.0.1", x11vncPort).Close();
					break;
				} catch (SocketException) {
				}
		}
		return x11vncPort;
	}

	public void Dispose()
	{
		// The display connection is closed before its server is stopped.
		XCloseDisplay(display);
		foreach (var process in processes)
		{
			// SIGTERM, so that Xvnc removes its lock file.
			Run("kill", process.Id.ToString()).WaitForExit();
			process.WaitForExit();
		}
		// Removes the password file with its folder after every process has exited.
		Directory.Delete(folder, true);
	}
}

public sealed class VncViewerTests : IClassFixture<VncServers>
{
	readonly VncServers servers;

	public VncViewerTests(VncServers servers)
	{
		this.servers = servers;
	}

	static ItemHost NewHost()
	{
		var host = new ItemHost();
		host.CreateControl();
		return host;
	}

	/// <summary>Pumps the thread's messages until condition holds (true) or 10 s pass (false).</summary>
	internal static bool WaitFor(Func<bool> condition)
	{
		// The condition is checked after each pump, and the loop sleeps 20 ms between rounds.
		for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 10000; Thread.Sleep(20))
		{
			Application.DoEvents();
			if (condition())
				return true;
		}
		return false;
	}

	/// <summary>Whether the viewer's framebuffer is the server's screen: blue with a yellow 40x30 window at x, y.</summary>
	static bool Shows(ItemHost host, int x, int y)
	{
		var window = new Rectangle(x, y, 40, 30);
		// Returns false at the first pixel whose ARGB differs from Color.Yellow inside the 40x30
		// rectangle or Color.Blue outside it, so a framebuffer that is still partly drawn fails.
		using (var image = (Bitmap)host.dai())
			for (int row = 0; row < image.Height; row++)
				for (int column = 0; column < image.Width; column++)
					if (image.GetPixel(column, row).ToArgb() != (window.Contains(column, row) ? Color.Yellow : Color.Blue).ToArgb())
						return false;
		return true;
	}

	[Fact]
	public void ConnectsWithPasswordShowsTheScreenAndCloses()
	{
		// Resets the window, which an earlier test on the shared server may have left at 70, 50.
		servers.Deep.MoveWindow(20, 10);
		using (var host = NewHost())
		{
			ResourceEventArgs connected = null;
			bool closed = false;
			host.bew(new ConnectedHandler((sender, e) => connected = e));
			host.bey((sender, e) => closed = true);
			host.bew("127.0.0.1", "user", VncServers.Password, servers.Deep.Port);
			// The connected event is already set when the connect call returns, since it is read
			// here without waiting; 128 and 96 are the -geometry that Xvnc was started with.
			Assert.Equal(new object[] { 128, 96, 128, 96, 32, 24 }, new object[] { connected.GetFirstNumber(), connected.GetSecondNumber(),
				host.daf().bfi, host.daf().bfj, host.daf().bfk, host.daf().bfl });
			Assert.NotEmpty(connected.GetText());
			Assert.True(WaitFor(() => Shows(host, 20, 10)));
			host.daj();
			// Closing is reported through the handler given to bey, which the message pump has to
			// run.
			Assert.True(WaitFor(() => closed));
		}
	}

	[Fact]
	public void WrongPasswordFails()
	{
		using (var host = NewHost())
			Assert.NotEmpty(Assert.Throws<AuthenticationException>(() => host.bew("127.0.0.1", "", "wrong", servers.Deep.Port)).Message);
	}

	/// <summary>Each encoding alone, at 32 and 16 bits per pixel; CopyRect follows a window move.</summary>
	[Theory]
	[InlineData(0, 24)] [InlineData(1, 24)] [InlineData(2, 24)] [InlineData(4, 24)] [InlineData(5, 24)] [InlineData(16, 24)]
	[InlineData(0, 16)] [InlineData(1, 16)] [InlineData(2, 16)] [InlineData(4, 16)] [InlineData(5, 16)] [InlineData(16, 16)]
	public void DecodesEachEncoding(int encoding, int depth)
	{
		VncServer server = (depth == 16) ? servers.Shallow : servers.Deep;
		server.MoveWindow(20, 10);
		using (var host = NewHost())
		{
			host.encodings = new[] { encoding };
			// Encoding 4 is served by x11vnc on the same display, since Xvnc does not offer it.
			host.bew("127.0.0.1", "", VncServers.Password, (encoding == 4) ? server.GetX11vncPort() : server.Port);
			Assert.True(WaitFor(() => Shows(host, 20, 10)));
			// Encoding 1 is only tested by moving the window, which makes the server send a
			// CopyRect update.
			if (encoding == 1)
			{
				server.MoveWindow(70, 50);
				Assert.True(WaitFor(() => Shows(host, 70, 50)));
			}
			// A nonzero count for the requested encoding shows the picture came through that
			// encoding and not some other one.
			Assert.NotEqual(0, host.received[encoding]);
		}
	}

	/// <summary>A fake RFB 3.3 server on loopback records the key events of Ctrl+Alt+Del.</summary>
	[Fact]
	public void CtrlAltDelSendsItsKeysyms()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var keys = new List<string>();
		// The thread plays the server side of the handshake, then reads client messages until six
		// key events have arrived.
		var server = new Thread(() => {
			using (var client = listener.AcceptTcpClient())
			{
				var stream = client.GetStream();
				var reader = new BinaryReader(stream);
				stream.Write(System.Text.Encoding.ASCII.GetBytes("RFB 003.003\n"), 0, 12);
				reader.ReadBytes(12);
				// RFB 3.3 lets the server pick the security type; after it comes the client's
				// one-byte shared flag.
				stream.Write(new byte[] { 0, 0, 0, 1 }, 0, 4);
				reader.ReadByte();
				stream.Write(new byte[] { 0, 1, 0, 1, 32, 24, 0, 1, 0, 255, 0, 255, 0, 255, 16, 8, 0, 0, 0, 0, 0, 0, 0, 0 }, 0, 24);
				// Message lengths after the type: SetPixelFormat 19, FramebufferUpdateRequest 9, KeyEvent 7, PointerEvent 5.
				while (keys.Count < 6)
				{
					int type = reader.ReadByte();
					// SetEncodings (type 2) has a 3-byte header whose last byte is taken as the
					// count of 4-byte encodings to skip; other types are indexed in the length
					// table, where index 1 is unused.
					byte[] body = reader.ReadBytes((type == 2) ? 3 : new[] { 19, 0, 0, 9, 7, 5 }[type]);
					if (type == 2)
						reader.ReadBytes(4 * body[2]);
					if (type == 4)
						keys.Add(body[0] + " " + (body[5] << 8 | body[6]).ToString("x"));
				}
			}
		});
		server.Start();
		using (var host = NewHost())
		{
			host.bew("127.0.0.1", "", "", ((IPEndPoint)listener.LocalEndpoint).Port);
			host.bew(ViewerFlags.None, true);
			host.bew(ViewerFlags.None, false);
			// The thread ends only after six key events, so a successful join shows they arrived
			// within 10 s.
			Assert.True(server.Join(10000));
		}
		listener.Stop();
		// Three presses come first, then their releases in reverse order.
		Assert.Equal(new[] { "1 ffe3", "1 ffe9", "1 ffff", "0 ffff", "0 ffe9", "0 ffe3" }, keys);
	}

	/// <summary>DeflateWriter with a level compresses; InflateReader gives the data back.</summary>
	[Fact]
	public void DeflateWriterAndInflateReaderRoundTrip()
	{
		// The numbers 0 to 2999 joined by commas give repetitive text that compresses well.
		byte[] data = System.Text.Encoding.ASCII.GetBytes(string.Join(",", Enumerable.Range(0, 3000)));
		var compressed = new MemoryStream();
		using (var writer = new DeflateWriter(compressed, 6))
		{
			// A writer that checks writability takes it; a second close (Dispose) does nothing.
			new BinaryWriter(writer).Write(data);
			writer.Close();
		}
		var reader = new InflateReader(new MemoryStream(compressed.ToArray()));
		// Ten spare bytes let output longer than the input show up in count.
		byte[] back = new byte[data.Length + 10];
		int count = 0;
		for (int read; (read = reader.ReadBlock(back, count, back.Length - count)) > 0;)
			count += read;
		Assert.Equal(data, back.Take(count));

		// Skip inflates what it skips.
		reader = new InflateReader(new MemoryStream(compressed.ToArray()));
		Assert.Equal(100, reader.Skip(100));
		var rest = new List<int>();
		// The count guard ends the loop even if Read never returns -1.
		for (int value; rest.Count <= data.Length && (value = reader.Read()) != -1;)
			rest.Add(value);
		Assert.Equal(data.Skip(100).Select(b => (int)b), rest);

		// A compressing reader finished (4) on its first block ends with -1 while the source still holds bytes.
		reader = new InflateReader(new MemoryStream(data), 6);
		reader.SetPending(4);
		rest.Clear();
		for (int value; rest.Count <= data.Length && (value = reader.Read()) != -1;)
			rest.Add(value);
		Assert.InRange(rest.Count, 1, data.Length - 1);

		// A failure to write the end of the compressed data reaches the caller of Close.
		var writer2 = new DeflateWriter(new MemoryStream(new byte[4]), 6);
		// Write does not throw here; the failure is expected only from Close, which writes out the
		// rest of the compressed data.
		writer2.Write(data, 0, data.Length);
		Assert.Throws<NotSupportedException>(() => writer2.Close());
	}
}
