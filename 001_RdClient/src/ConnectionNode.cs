/*
 * Tree node for the connection tree that acts as root, folder or remote desktop, depending on the
 * constructor used. A desktop node starts a background thread that tests its host once a second,
 * smooths the results through a counter, and passes the outcome through TreeView.Invoke to the
 * registered state callbacks on the UI thread. UpdateStateImage, registered first, picks the icon
 * and text color from that result, the state set through SetConnectionState, and whether the
 * server string carries arguments. Dispose signals the thread through an event that the thread
 * closes itself once its loop ends.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using RdClient;

/// <summary>
/// Represents a node of the RD tree view.
/// </summary>
[Serializable]
public sealed class ConnectionNode : TreeNode, ICloneable, IDisposable
{
    #region Fields

    /// <summary>
    /// Wrapper over the base Nodes collection, created in every constructor so GetChildNodes has a
    /// list to return.
    /// </summary>
    private TreeNodeList _nodes;
    private RdTreeView.NodeType _type;
    private Folder _folder;
    private RemoteDesktop _remoteDesktop;
    /// <summary>
    /// Multicast callback that the monitor thread invokes on the UI thread; changed only through
    /// the compare-and-swap loops in AddStateHandler and RemoveStateHandler.
    /// </summary>
    private StateChangedCallback _stateChangeHandler;
    /// <summary>
    /// Smoothed reachability; it flips only when _responding reaches one of its ends, so in between
    /// it keeps its last value.
    /// </summary>
    private bool _isReachable;
    /// <summary>
    /// Hysteresis counter that MonitorReachability keeps between 0 and 5, starting at 3.
    /// </summary>
    private int _responding;
    /// <summary>
    /// Last reachability value UpdateStateImage received for a server without arguments; read by
    /// IsSessionActive.
    /// </summary>
    private bool _sessionActive;
    private ConnectionState _state;
    /// <summary>
    /// Monitor thread; started only by the desktop constructor.
    /// </summary>
    private Thread _worker;
    private ConnectionBase _tab;
    private int _ordinal;
    private int _displayOrder;
    /// <summary>
    /// Built lazily by GetConnectionInfo and dropped by ClearConnectionInfo.
    /// </summary>
    private ConnectionInfo _connectionInfo;
    private bool _bEvenLog = true;
    /// <summary>
    /// -1 until SetSelectionIndex stores a value.
    /// </summary>
    private int _selectionIndex = -1;
    /// <summary>
    /// Stop signal for the monitor loop, which polls it without waiting; set by Dispose and closed
    /// by the loop when it ends.
    /// </summary>
    private ManualResetEvent _cancel = new ManualResetEvent(false);
    private int _iconSize = 16;
    #endregion Fields

    #region Construction

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="nodeType">Node type of the new instance.</param>
    /// <param name="bEven">Light background.</param>
    internal ConnectionNode(RdTreeView.NodeType nodeType, bool bEven = true)
        : base(ResourceStrings.GetRootNodeText(), new ConnectionNode[0])
    {
        _nodes = new TreeNodeList(Nodes);

        // Only the root kind is accepted; folders and desktops use their own constructors.
        if (nodeType != RdTreeView.NodeType.Root)
        {
            throw new ArgumentException("Node type must be root.");
        }

        // Setup
        nodeType = RdTreeView.NodeType.Root;
        // Only this constructor stores the background flag; the others keep the default true.
        _bEvenLog = bEven;
        ImageKind index = ImageKind.Root;

        // Image
        ApplyImageKind(index);
        SetImageKind(index);
        this.ForeColor = Color.Black;
    }

    /// <summary>
    /// Constructor for folder node.
    /// </summary>
    /// <param name="folder">Related Folder instance.</param>
    internal ConnectionNode(Folder folder)
        : base(folder.GetName(), new ConnectionNode[0])
    {
        _nodes = new TreeNodeList(Nodes);
        // Name is set to the same text as Text below; it is the key that TreeNodeCollection
        // lookups such as IndexOfKey and Find match against.
        _type = RdTreeView.NodeType.Folder;

        // Assign folder reference
        _folder = folder;

        // Display name
        this.Name = this.Text = folder.GetName();

        // Tooltip text
        this.ToolTipText = folder.GetDescription();

        // Images
        ImageKind index = ImageKind.Folder;
        ApplyImageKind(index);
        SetImageKind(index);
        this.ForeColor = Color.Black;
    }

    /// <summary>
    /// Constructor for desktop node.
    /// </summary>
    /// <param name="desktop">Related RD client instance.</param>
    internal ConnectionNode(RemoteDesktop desktop)
        : base(desktop.GetDisplayName(), new ConnectionNode[0])
    {
        _nodes = new TreeNodeList(Nodes);
        _type = RdTreeView.NodeType.Desktop;

        // Assign RD client reference
        _remoteDesktop = desktop;

        // Display name
        this.Name = this.Text = desktop.GetDisplayName();

        // Tooltip text
        this.ToolTipText = desktop.GetDescription();

        // Images
        ImageKind index = ImageKind.Desktop;
        ApplyImageKind(index);
        SetImageKind(index);
        // Starts gray; the first callback from the monitor thread recolors it.
        this.ForeColor = Color.Gray;

        // Register state display and start the reachability check
        AddStateHandler(new StateChangedCallback(UpdateStateImage));
        // Runs MonitorReachability until _cancel is set.
        _worker = new Thread(new ThreadStart(MonitorReachability));
        _worker.SetApartmentState(ApartmentState.STA);
        // Background, so a node that is never disposed does not keep the process alive.
        _worker.IsBackground = true;
        _worker.Start();

        // Initialize with state 'disconnected'
        _state = ConnectionState.Disconnected;
    }

    /// <summary>
    /// Constructor for deserialization purpose.
    /// </summary>
    /// <param name="info">Deserialization info.</param>
    /// <param name="context">Deserialization context.</param>
    internal ConnectionNode(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Only the child wrapper is rebuilt; the other fields keep their defaults, so no monitor
        // thread runs for a deserialized node.
        _nodes = new TreeNodeList(Nodes);
    }

    #endregion Construction

    #region Operations
    /// <summary>
    /// Adds a callback without a lock: the combined delegate is built from a snapshot and stored
    /// only if the field still holds that snapshot. Otherwise the loop retries with the newer
    /// value, so concurrent adds and removes are not lost.
    /// </summary>
    internal void AddStateHandler(StateChangedCallback changer)
    {
        StateChangedCallback combinedChanger;

        StateChangedCallback origChanger = _stateChangeHandler;
        do
        {
            combinedChanger = origChanger;
            StateChangedCallback newChanger = (StateChangedCallback)Delegate.Combine(combinedChanger, changer);
            // CompareExchange returns the value it found; equality with the snapshot means the
            // store happened.
            origChanger = Interlocked.CompareExchange(ref _stateChangeHandler, newChanger, combinedChanger);
        }
        while (origChanger != combinedChanger);
    }

    /// <summary>
    /// Same retry loop as AddStateHandler, using Delegate.Remove; removing a callback that is not
    /// present leaves the list unchanged.
    /// </summary>
    internal void RemoveStateHandler(StateChangedCallback changer)
    {
        StateChangedCallback combinedChanger;

        StateChangedCallback originalChanger = _stateChangeHandler;
        do
        {
            combinedChanger = originalChanger;
            StateChangedCallback newChanger = (StateChangedCallback)Delegate.Remove(combinedChanger, changer);
            originalChanger = Interlocked.CompareExchange(ref _stateChangeHandler, newChanger, combinedChanger);
        }
        while (originalChanger != combinedChanger);
    }

    private void MonitorReachability()
    {
        // Starting midway means two successes in a row (3, 4, 5) mark the host reachable and three
        // failures (3, 2, 1, 0) mark it unreachable. For example, success, failure, success moves
        // the counter 3, 4, 3, 4 and leaves _isReachable unchanged.
        _responding = 3;
        int maxResponding = 5;
        // WaitOne(0) only tests the event and returns at once.
        while (_cancel.WaitOne(0, false) == false)
        {
            // Skips the check while there is no server or the node has no parent yet, but still
            // sleeps before the next pass.
            if (GetDesktop().GetServer() != null && GetParentNode() != null)
            {
                try
                {
                    string host = GetDesktop().GetServer();

                    bool reachable = false;
                    // With checks disabled, reachable stays false and the counter drifts to 0.
                    if (!GetDesktop().IsStatusCheckDisabled())
                    {
                        // With a gateway, the gateway must answer first, and then the connection
                        // info must report Connected; without a stored credential there is no
                        // connection info, and the host counts as not reachable.
                        if (!String.IsNullOrEmpty(GetDesktop().GetHyperVDesktop().GetHost().GetName()))
                        {
                            // Check the gateway first, then ask it for the connection status
                            ConnectionInfo info = GetConnectionInfo();
                            // A null connection info counts as not reachable, and the gateway is
                            // not queried.
                            if (info != null && IsHostReachable(GetDesktop().GetHyperVDesktop().GetHost().GetName()))
                            {
                                RemoteState status = info.GetRemoteState();
                                reachable = status == RemoteState.Connected;
                            }
                        }
                        else
                        {
                            // Without a gateway, an alternate address, when present, replaces the
                            // server as the host to test.
                            if (GetDesktop().HasAlternateAddress())
                            {
                                host = GetDesktop().GetAlternateAddress();
                            }
                            reachable = IsHostReachable(host);
                        }
                    }

                    if (reachable)
                    {
                        if (_responding < maxResponding)
                        {
                            _responding++;
                        }
                    }
                    else if (_responding > 0)
                    {
                        _responding--;
                    }

                    // For values 1 to 4, _isReachable is left as it was.
                    if (_responding == maxResponding)
                    {
                        _isReachable = true;
                    }
                    else if (_responding == 0)
                    {
                        _isReachable = false;
                    }

                    // Do the real sync operation
                    if (TreeView != null &&
                        Handle != IntPtr.Zero)
                    {
                        // Runs only once the node belongs to a tree view and has a native handle;
                        // Invoke marshals the call to that tree view's thread.
                        TreeView tv = TreeView;
                        // Reads the field once, so the call uses one snapshot even if handlers
                        // change meanwhile.
                        StateChangedCallback handler = _stateChangeHandler;
                        object[] @params = new object[] { _isReachable, GetDesktop().IsStatusCheckDisabled() };
                        // Invoke blocks until the callbacks have run on the UI thread, passing the
                        // smoothed value and the check-disabled flag.
                        tv.Invoke(handler, @params);
                    }
                }
                catch
                {
                }
            }
            // Wait 1 seconds
            Thread.Sleep(1000);
        }
        // The event is closed by the thread that polls it, after its last poll.
        _cancel.Close();
    }

    /// <summary>
    /// Runs on the UI thread and checks in order: a server string with arguments gets the
    /// parameterized icon; otherwise Connected state gets the connected icon, an enabled check on a
    /// reachable host gets the reachable icon, and anything else gets the plain desktop icon. Each
    /// branch writes only when the kind differs, so repeated callbacks with the same state change
    /// nothing.
    /// </summary>
    private void UpdateStateImage(bool isReachable, bool checkDisabled)
    {
        // This branch leaves _sessionActive untouched.
        if (ArgumentParser.HasArguments(GetDesktop().GetServer()))
        {
            if (GetImageKind() != ImageKind.DesktopParameterized)
            {
                ImageKind index = ImageKind.DesktopParameterized;
                ApplyImageKind(index);
                SetImageKind(index);
                this.ForeColor = Color.Gray;
            }
        }
        else
        {
            _sessionActive = isReachable;
            if (_state == ConnectionState.Connected)
            {
                if (GetImageKind() != ImageKind.DesktopConnected)
                {
                    ImageKind index = ImageKind.DesktopConnected;
                    ApplyImageKind(index);
                    SetImageKind(index);
                    this.ForeColor = Color.Black;
                }
            }
            else if (!checkDisabled && _sessionActive)
            {
                if (GetImageKind() != ImageKind.DesktopReachable)
                {
                    ImageKind index = ImageKind.DesktopReachable;
                    ApplyImageKind(index);
                    SetImageKind(index);
                    this.ForeColor = Color.Black;
                }
            }
            else if (GetImageKind() != ImageKind.Desktop)
            {
                ImageKind index = ImageKind.Desktop;
                ApplyImageKind(index);
                SetImageKind(index);
                // Black marks a desktop whose check is disabled; gray marks one found unreachable.
                this.ForeColor = checkDisabled ? Color.Black : Color.Gray;
            }
        }
    }

    #region TCP-port check
    /// <summary>
    /// Resolves the name through DNS and returns true at the first resolved address for which
    /// MacAddressLookup.PingAddress returns true; returns false when none does.
    /// </summary>
    private bool IsHostReachable(string hostNameOrAddress)
    {
        bool ok = false;

        try
        {
            // An unresolvable name throws SocketException, which is caught below and yields false;
            // other exceptions reach the caller.
            IPAddress[] addresses = Dns.GetHostAddresses(hostNameOrAddress);
            foreach (var current in addresses)
            {
                if (MacAddressLookup.PingAddress(current))
                {
                    ok = true;
                    break;
                }
            }
        }
        catch (SocketException)
        {
            // Unknown host
        }

        return ok;
    }
    #endregion TCP-port check
    #endregion Operations

    #region Accessors/Mutators

    internal TreeNodeList GetChildNodes()
    {
        return _nodes;
    }

    /// <summary>
    /// Reads the image index back as an ImageKind; SetImageKind and ApplyImageKind keep ImageIndex
    /// and SelectedImageIndex equal.
    /// </summary>
    private ImageKind GetImageKind()
    {
        return (ImageKind)ImageIndex;
    }

    private void SetImageKind(ImageKind index)
    {
        ImageIndex = (int)index;
        SelectedImageIndex = (int)index;
    }

    private ImageKind GetSelectedImageKind()
    {
        return (ImageKind)SelectedImageIndex;
    }

    private void ApplyImageKind(ImageKind index)
    {
        ImageIndex = (int)index;
        SelectedImageIndex = (int)index;
    }

    internal ConnectionNode GetParentNode()
    {
        // Returns null for a node without a parent; the cast throws if the parent is some other
        // TreeNode type.
        return (ConnectionNode)Parent;
    }

    internal ConnectionBase GetTab()
    {
        return _tab;
    }

    internal void SetTab(ConnectionBase tab)
    {
        _tab = tab;
    }

    internal RdTreeView.NodeType GetNodeType()
    {
        return _type;
    }

    internal Folder GetFolder()
    {
        return _folder;
    }

    internal RemoteDesktop GetDesktop()
    {
        return _remoteDesktop;
    }

    internal int GetIconSize()
    {
        return _iconSize;
    }

    internal void SetIconSize(int value)
    {
        _iconSize = value;
    }

    internal int GetOrdinal()
    {
        return _ordinal;
    }

    internal void SetOrdinal(int value)
    {
        _ordinal = value;
    }

    internal int GetDisplayOrder()
    {
        return _displayOrder;
    }

    internal void SetDisplayOrder(int value)
    {
        _displayOrder = value;
    }

    internal ConnectionState GetConnectionState()
    {
        return _state;
    }

    internal void SetConnectionState(ConnectionState value)
    {
        _state = value;
    }

    internal bool IsSessionActive()
    {
        return _sessionActive;
    }

    internal int GetSelectionIndex()
    {
        return _selectionIndex;
    }

    internal void SetSelectionIndex(int value)
    {
        _selectionIndex = value;
    }

    /// <summary>
    /// Returns info only when the server and the Hyper-V host name are non-empty and a matching
    /// credential exists. The first such call builds the instance, and later calls reuse it, even
    /// if the server changes, until ClearConnectionInfo runs.
    /// </summary>
    internal ConnectionInfo GetConnectionInfo()
    {
        if (!String.IsNullOrEmpty(GetDesktop().GetServer()) &&
                !String.IsNullOrEmpty(GetDesktop().GetHyperVDesktop().GetHost().GetName()) &&
                    GetDesktop().GetHyperVDesktop().GetCredential().FindMatch() != null)
        {
            if (_connectionInfo == null)
            {
                _connectionInfo = new ConnectionInfo(GetDesktop().GetServer(), GetDesktop().GetHyperVDesktop());
            }
            return _connectionInfo;
        }

        return null;
    }

    internal void ClearConnectionInfo()
    {
        _connectionInfo = null;
    }
    #endregion Accessors/Mutators

    #region IDispose
    /// <summary>
    /// Signals the monitor loop, which ends within about a second, then disposes the children and
    /// the wrapper and removes UpdateStateImage. The new delegate matches the registered one
    /// because delegates compare by target and method.
    /// </summary>
    public void Dispose()
    {
        try
        {
            _cancel.Set();

            // Dispose all child nodes
            foreach (ConnectionNode current in GetChildNodes())
            {
                // Each child repeats this for its own subtree.
                current.Dispose();
            }

            // Dispose nodes
            if (_nodes != null)
            {
                _nodes.Dispose();
            }

            RemoveStateHandler(new StateChangedCallback(UpdateStateImage));
        }
        catch (ObjectDisposedException)
        {
            // Thrown by '_cancel.Set()' if the node was disposed before.
        }
    }
    #endregion IDispose
}
