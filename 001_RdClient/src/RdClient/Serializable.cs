/*
 * Defines serializable settings objects: window layout, credentials, per-desktop connection
 * options, folders of remote desktops, host and port, and a Hyper-V server name. DesktopType
 * copies its nested Host and Credential through their own Copy methods. Folder clones each
 * RemoteDesktop it holds. Equality between DesktopType values by operator looks only at their
 * DefaultType.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace RdClient
{
	[Serializable]
	internal sealed class AppSettings
	{
		/// <summary>
		/// Taken from the current thread's culture when the object is built.
		/// </summary>
		internal CultureInfo Culture = CultureInfo.CurrentCulture;

		/// <summary>
		/// A new settings object starts maximized, at 0,0, with a 100 by 100 size and all four
		/// visibility flags on.
		/// </summary>
		internal FormWindowState WindowState = FormWindowState.Maximized;

		internal int Top;

		internal int Left;

		internal int Width = 100;

		internal int Height = 100;

		internal bool ShowMenuStrip = true;

		internal bool ShowToolStrip = true;

		internal bool ShowStatusStrip = true;

		internal bool ShowRightPads = true;

		public AppSettings()
		{
		}
	}

	[Serializable]
	internal sealed class Credential
	{
		/// <summary>
		/// True only after the name-only constructor. Then name refers to an entry in AppConfig.we,
		/// and the inline user, domain and password stay empty.
		/// </summary>
		private bool useCredList;

		private string name = string.Empty;

		private string username = string.Empty;

		private string domain = string.Empty;

		private string password = string.Empty;

		internal Credential()
		{
		}

		/// <summary>
		/// Marks the credential as list-based, so FindMatch looks it up by this name.
		/// </summary>
		internal Credential(string credName)
		{
			name = credName;
			useCredList = true;
		}

		internal Credential(string user, string pass, string dom)
		{
			username = user;
			password = pass;
			domain = dom;
		}

		public Credential Copy()
		{
			Credential credential = new Credential();
			credential.SetUseCredList(GetUseCredList());
			// Null strings stay null in the copy; non-null ones go through string.Clone.
			credential.SetName((!(GetName() == null)) ? ((string)GetName().Clone()) : ((string)null));
			credential.SetUsername((!(GetUsername() == null)) ? ((string)GetUsername().Clone()) : ((string)null));
			credential.SetDomain((!(GetDomain() == null)) ? ((string)GetDomain().Clone()) : ((string)null));
			credential.SetPassword((!(GetPassword() == null)) ? ((string)GetPassword().Clone()) : ((string)null));
			return credential;
		}

		internal Credential FindMatch()
		{
			if (useCredList)
			{
				List<Credential> credentials = AppConfig.we;
				// Returns the first listed credential whose name equals this one, or null when
				// none does.
				return credentials.Find(MatchesName);
			}
			// Inline mode returns a new credential with the same user, password and domain, but
			// with an empty name and useCredList false.
			return new Credential(username, password, domain);
		}

		internal bool GetUseCredList()
		{
			return useCredList;
		}

		internal void SetUseCredList(bool value)
		{
			useCredList = value;
		}

		internal string GetName()
		{
			return name;
		}

		internal void SetName(string value)
		{
			name = value;
		}

		internal string GetUsername()
		{
			return username;
		}

		internal void SetUsername(string value)
		{
			username = value;
		}

		internal string GetDomain()
		{
			return domain;
		}

		internal void SetDomain(string value)
		{
			domain = value;
		}

		internal string GetPassword()
		{
			return password;
		}

		internal void SetPassword(string value)
		{
			password = value;
		}

		private bool MatchesName(Credential obj)
		{
			// Plain string equality: case-sensitive, and two null names match.
			return obj.GetName() == name;
		}
	}

	[Serializable]
	internal sealed class DesktopType
	{
		private Host host = new Host();

		private Credential credential = new Credential();

		private bool adminmode;

		private bool windowskey;

		/// <summary>
		/// Bitmap caching, printer and device redirection and themes start on; the other flags
		/// start off.
		/// </summary>
		private bool cachebitmap = true;

		private bool redirectdisks;

		private bool redirectprinters = true;

		private bool redirectdevices = true;

		private bool redirectports;

		private bool allowwallpaper;

		private bool allowthemes = true;

		private AudioMode audiomode;

		private WindowMode windowmode;

		private DefaultType type;

		internal DesktopType(DefaultType t)
		{
			type = t;
		}

		/// <summary>
		/// Host and Credential are rebuilt through their own Copy methods. Changing fields of the
		/// copy's host or credential therefore leaves this object's unchanged.
		/// </summary>
		public DesktopType Copy()
		{
			DesktopType desktopType = new DesktopType(type);
			desktopType.host = host.Copy();
			desktopType.credential = credential.Copy();
			desktopType.adminmode = adminmode;
			desktopType.windowskey = windowskey;
			desktopType.cachebitmap = cachebitmap;
			desktopType.redirectdisks = redirectdisks;
			desktopType.redirectprinters = redirectprinters;
			desktopType.redirectdevices = redirectdevices;
			desktopType.redirectports = redirectports;
			desktopType.allowwallpaper = allowwallpaper;
			desktopType.allowthemes = allowthemes;
			desktopType.audiomode = audiomode;
			desktopType.windowmode = windowmode;
			return desktopType;
		}

		public static bool operator ==(DesktopType a, DesktopType b)
		{
			if ((object)a == null && (object)b == null)
			{
				return true;
			}
			if ((object)a == null || (object)b == null)
			{
				return false;
			}
			// Only the DefaultType is compared, so desktops with different hosts or options are ==
			// when their types match. Two nulls are equal; one null is not.
			return a.type == b.type;
		}

		public static bool operator !=(DesktopType a, DesktopType b)
		{
			return !(a == b);
		}

		public static bool operator ==(DesktopType a, DefaultType b)
		{
			if ((object)a == null)
			{
				return false;
			}
			// A null DesktopType never equals any DefaultType value.
			return a.type == b;
		}

		public static bool operator !=(DesktopType a, DefaultType b)
		{
			return !(a == b);
		}

		public static bool operator ==(DefaultType a, DesktopType b)
		{
			if ((object)b == null)
			{
				return false;
			}
			return a == b.type;
		}

		public static bool operator !=(DefaultType a, DesktopType b)
		{
			return !(a == b);
		}

		public override int GetHashCode()
		{
			// Equals and GetHashCode keep reference identity. Two separate instances can be == yet
			// not Equals, and List or dictionary lookups use identity.
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		internal DefaultType GetDefaultType()
		{
			return type;
		}

		internal void SetDefaultType(DefaultType value)
		{
			type = value;
		}

		internal Host GetHost()
		{
			return host;
		}

		internal void SetHost(Host value)
		{
			host = value;
		}

		internal Credential GetCredential()
		{
			return credential;
		}

		internal void SetCredential(Credential value)
		{
			credential = value;
		}

		internal bool GetAdminMode()
		{
			return adminmode;
		}

		internal void SetAdminMode(bool value)
		{
			adminmode = value;
		}

		internal bool GetWindowsKey()
		{
			return windowskey;
		}

		internal void SetWindowsKey(bool value)
		{
			windowskey = value;
		}

		internal bool GetCacheBitmap()
		{
			return cachebitmap;
		}

		internal void SetCacheBitmap(bool value)
		{
			cachebitmap = value;
		}

		internal bool GetRedirectDisks()
		{
			return redirectdisks;
		}

		internal void SetRedirectDisks(bool value)
		{
			redirectdisks = value;
		}

		internal bool GetRedirectPrinters()
		{
			return redirectprinters;
		}

		internal void SetRedirectPrinters(bool value)
		{
			redirectprinters = value;
		}

		internal bool GetRedirectDevices()
		{
			return redirectdevices;
		}

		internal void SetRedirectDevices(bool value)
		{
			redirectdevices = value;
		}

		internal bool GetRedirectPorts()
		{
			return redirectports;
		}

		internal void SetRedirectPorts(bool value)
		{
			redirectports = value;
		}

		internal bool GetAllowWallpaper()
		{
			return allowwallpaper;
		}

		internal void SetAllowWallpaper(bool value)
		{
			allowwallpaper = value;
		}

		internal bool GetAllowThemes()
		{
			return allowthemes;
		}

		internal void SetAllowThemes(bool value)
		{
			allowthemes = value;
		}

		internal AudioMode GetAudioMode()
		{
			return audiomode;
		}

		internal void SetAudioMode(AudioMode value)
		{
			audiomode = value;
		}

		internal WindowMode GetWindowMode()
		{
			return windowmode;
		}

		internal void SetWindowMode(WindowMode value)
		{
			windowmode = value;
		}
	}

	[Serializable]
	internal sealed class Folder : ICloneable
	{
		private string name;

		private string description;

		private bool expanded = true;

		private Folder parent;

		private List<RemoteDesktop> nodes = new List<RemoteDesktop>();

		/// <summary>
		/// Folders start expanded unless told otherwise. Description and parent start null, and the
		/// node list starts empty.
		/// </summary>
		internal Folder(string foldername, bool isExpanded = true)
		{
			name = foldername;
			expanded = isExpanded;
		}

		public object Clone()
		{
			// The clone keeps the expanded flag and shares the same parent reference. Every
			// RemoteDesktop in nodes is cloned into the clone's own list.
			Folder folder = new Folder((string)name.Clone(), expanded);
			folder.name = ((!(name == null)) ? ((string)name.Clone()) : ((string)null));
			folder.description = ((!(description == null)) ? ((string)description.Clone()) : ((string)null));
			folder.parent = parent;
			foreach (RemoteDesktop node in nodes)
			{
				folder.nodes.Add((RemoteDesktop)node.Clone());
			}
			return folder;
		}

		internal string GetName()
		{
			return name;
		}

		internal void SetName(string value)
		{
			name = value;
		}

		internal string GetDescription()
		{
			return description;
		}

		internal void SetDescription(string value)
		{
			description = value;
		}

		internal bool GetExpanded()
		{
			return expanded;
		}

		internal void SetExpanded(bool value)
		{
			expanded = value;
		}

		internal Folder GetParent()
		{
			return parent;
		}

		internal List<RemoteDesktop> GetNodes()
		{
			// Returns the live list, so changes made through it alter this folder's nodes.
			return nodes;
		}
	}

	[Serializable]
	internal sealed class Host
	{
		private string name = string.Empty;

		/// <summary>
		/// Port starts at 0 and name at the empty string; nothing here checks the port's range.
		/// </summary>
		private int port;

		public Host()
		{
		}

		public Host Copy()
		{
			Host host = new Host();
			host.name = ((!(name == null)) ? ((string)name.Clone()) : ((string)null));
			host.port = port;
			return host;
		}

		internal string GetName()
		{
			return name;
		}

		internal void SetName(string value)
		{
			name = value;
		}

		internal int GetPort()
		{
			return port;
		}

		internal void SetPort(int value)
		{
			port = value;
		}
	}

	[Serializable]
	internal sealed class HyperV
	{
		internal string Server = string.Empty;

		internal HyperV(string server)
		{
			// Server starts empty and is then overwritten by whatever the constructor receives,
			// null included.
			Server = server;
		}
	}
}
