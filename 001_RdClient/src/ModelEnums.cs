using System;

/// <summary>
/// A tree node's image, stored as its ImageIndex: the order must match the tree's image list.
/// </summary>
internal enum ImageKind
{
	Root = 0,
	Folder,
	Desktop,
	DesktopConnected,
	DesktopReachable,
	DesktopParameterized
}

/// <summary>
/// Power actions for a remote host. SHUT_DOWN and FORCED_RESTART are passed unchanged as
/// Win32Shutdown flags (1 shut down, 2 reboot, +4 forced); Enabled and Saved are the virtual
/// machine states and differ from those.
/// </summary>
internal enum SessionFlags
{
	SHUT_DOWN = 1,
	Enabled = 2,
	LOG_OFF_ALL_SESSIONS = 4,
	FORCED_RESTART = 6,
	Saved = 32769
}

/// <summary>
/// What a remote host reports; 0 means unknown or failed.
/// </summary>
internal enum RemoteState
{
	Connected = 1
}

internal enum MessageKind
{
	Information,
	Warning,
	Error
}

internal enum ActionKind
{
	LogOff,
	Restart,
	Shutdown
}

internal enum EditMode
{
	Add,
	Edit,
	Duplicate
}

internal delegate void StatusMessageHandler(SelectionEventArgs e);

internal delegate void StateChangedCallback(bool isReachable, bool checkDisabled);

internal delegate void CultureChangedHandler();
