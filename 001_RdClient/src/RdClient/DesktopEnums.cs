using System;

namespace RdClient
{
	/// <summary>
	/// The kind of desktop a host opens. The names reach the user through ToString().
	/// </summary>
	internal enum DefaultType
	{
		NoSelection = 0,
		RDP,
		HyperV,
		VNC
	}

	/// <summary>
	/// A session's state; a node starts Disconnected (0).
	/// </summary>
	internal enum ConnectionState
	{
		Disconnected = 0,
		Connecting,
		Connected
	}

	/// <summary>
	/// How a session window is shown; a new DesktopType gets Fullscreen (0).
	/// </summary>
	internal enum WindowMode
	{
		Fullscreen = 0,
		Maximized,
		Embedded
	}

	/// <summary>
	/// The RDP audio setting; the value goes to the RDP control unchanged.
	/// </summary>
	internal enum AudioMode
	{
	}

	internal static class RdTreeView
	{
		/// <summary>
		/// The kind of a tree node. Root is 0 because the root and deserialization constructors
		/// never set the node's type.
		/// </summary>
		internal enum NodeType
		{
			Root = 0,
			Folder,
			Desktop
		}
	}
}
