using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Connection to a remote desktop server by the usage of WMI.
/// </summary>
internal sealed class ConnectionInfo
{
    /// <summary>
    /// The target desktop type
    /// </summary>
    private RdClient.DesktopType desktopType;

    /// <summary>
    /// The hostname of the VDI server
    /// </summary>
    private string hostname;

    /// <summary>
    /// The wmi connection to the VDI server
    /// </summary>
    private System.Management.ManagementScope scope;

    /// <summary>
    /// The VDI server
    /// </summary>
    private System.Management.ManagementObject server;

    /// <summary>
    /// The license key pack instance
    /// </summary>
    private System.Management.ManagementObject licenseService;

    /// <summary>
    /// The license key packs related to the server
    /// </summary>
    private System.Management.ManagementObjectCollection licensePacks;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionInfo"/> class.
    /// </summary>
    /// <param name="hostname">The VDI server hostname or  IP.</param>
    /// <param name="desktopType">Type of the target desktop.</param>
    internal ConnectionInfo(string hostname, RdClient.DesktopType desktopType)
    {
        this.hostname = hostname;
        this.desktopType = desktopType;
    }


    /// <summary>
    /// Disconnects from the backend WMI server.
    /// </summary>
    public void ReleaseObjects()
    {
        // Each field is checked on its own because the license objects exist only after
        // GetRemoteState has run, and the server object may never have been found.
        if (licensePacks != null)
        {
            licensePacks.Dispose();
        }

        if (licenseService != null)
        {
            licenseService.Dispose();
        }

        if (server != null)
        {
            server.Dispose();
        }
    }

    /// <summary>
    /// Does the action.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <exception cref="ConnectionException"></exception>
    /// <exception cref="System.ArgumentException"></exception>
    internal void RequestStateChange(SessionFlags action)
    {
        // connect to the service if we're not yet connected
        if (scope == null)
        {
            // The scope is built once and reused by later calls until a COMException clears it.
            scope = CreateManagementScope(desktopType.GetHost().GetName(), desktopType.GetCredential().FindMatch());
        }

        if (server == null)
        {
            server = this.FindServer(hostname);
        }

        // FindServer swallows COM errors and can return null, so a failed lookup surfaces here as
        // a ConnectionException.
        if (server == null)
        {
            throw new ConnectionException(string.Format(AppConfig.Current.Culture, ResourceStrings.GetFailedToConnectToVdiServer(), hostname));
        }

        // Invokes "reboot", "shutdown" or a requested state (Enabled, Saved) on the VDI server.
        try
        {
            bool requestedState = action == SessionFlags.Enabled || action == SessionFlags.Saved;
            if (action == SessionFlags.SHUT_DOWN || action == SessionFlags.FORCED_RESTART || requestedState)
            {
                string methodName = requestedState ? "RequestStateChange" : "Win32Shutdown";
                ManagementBaseObject methodLines = server.GetMethodParameters(methodName);
                // The enum value is passed unchanged as the Win32Shutdown flags or the requested
                // state, so the SessionFlags values must match the values the methods expect.
                methodLines[requestedState ? "RequestedState" : "Flags"] = (uint)action;
                ManagementBaseObject managementBaseObject = server.InvokeMethod(methodName, methodLines, null);
                uint shutdownReturnCode = (uint)managementBaseObject["ReturnValue"];
                if (shutdownReturnCode == 0x1000) // "Shutdown In Progress" 
                {
                    this.WaitForJob(managementBaseObject);
                }
                else if (shutdownReturnCode != 0)
                {
                    // Only 0x8001 maps to the permission message; every other non-zero code is put
                    // into the generic error text.
                    if (shutdownReturnCode == 0x8001)
                    {
                        throw new ArgumentException(ResourceStrings.GetPermissionDenied());
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ResourceStrings.MSG_INVALID_SHUTDOWN_ERROR_CODE, shutdownReturnCode));
                    }
                }
            }
            else if (action == SessionFlags.LOG_OFF_ALL_SESSIONS)
            {
                // Every related instance receives the log-off call; with none, nothing is called.
                ManagementObjectCollection refSessions = server.GetRelated("Win32_LoggedOnUser");

                foreach (ManagementObject refSession in refSessions)
                {
                    ManagementBaseObject methodLines = refSession.GetMethodParameters("Win32LogOff");
                    methodLines["Force"] = true;
                    methodLines["Flags"] = "0x8"; // Force/Shutdown the session
                    ManagementBaseObject managementBaseObject = refSession.InvokeMethod("Win32LogOff", methodLines, null);
                    uint shutdownReturnCode = (uint)managementBaseObject["ReturnValue"];
                    if (shutdownReturnCode == 0x1000)
                    {
                        this.WaitForJob(managementBaseObject);
                    }
                    else if (shutdownReturnCode != 0)
                    {
                        if (shutdownReturnCode == 0x8001)
                        {
                            throw new ArgumentException(ResourceStrings.GetPermissionDenied());
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ResourceStrings.MSG_INVALID_SHUTDOWN_ERROR_CODE, shutdownReturnCode));
                        }
                    }
                }
            }
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // Clearing both fields makes the next call reconnect and look up the server again; the
            // error reaches the caller.
            server = null;
            scope = null;
            throw;
        }
    }

    /// <summary>
    /// Gets the remaining evaluation days of the server's license.
    /// </summary>
    /// <returns></returns>
    internal RemoteState GetRemoteState()
    {
        // Stays 0 when no pack returns a value or when a COM error occurs.
        RemoteState fraction = 0;

        // do we have a connection to the server and to its license packs, if not get a connection
        if (scope == null)
        {
            scope = CreateManagementScope(desktopType.GetHost().GetName(), desktopType.GetCredential().FindMatch());
        }

        if (server == null)
        {
            server = this.FindServer(hostname);
        }

        // FindServer swallows COM errors and can return null; the state then stays 0, as after a
        // COM error below.
        if (server == null)
        {
            return fraction;
        }

        if (licenseService == null)
        {
            licenseService = ConnectLicenseService("Win32_TSLicenseKeyPack");
        }

        if (licensePacks == null)
        {
            // The pack collection is cached and enumerated again on every call.
            licensePacks = server.GetRelated("Win32_TSLicenseKeyPackOnServer", "Win32_TSLicensableProduct", null, null, "Product", "Antecedent", false, null);
        }

        try
        {
            foreach (ManagementObject session in licensePacks)
            {
                ManagementBaseObject methodLines = licenseService.GetMethodParameters("Win32_TSGetEvaluationRemainingDays");
                string[] packs = new string[1];
                // The path is copied before the instance is disposed, because only the path is
                // needed for the call.
                packs[0] = session.Path.Path;
                session.Dispose();
                uint[] prodVersion = new uint[1];
                prodVersion[0] = 100;
                methodLines["Product"] = packs;
                methodLines["ProductVersionID"] = prodVersion;
                ManagementBaseObject managementBaseObject = licenseService.InvokeMethod("Win32_TSGetEvaluationRemainingDays", methodLines, null);
                uint shutdownReturnCode = (uint)managementBaseObject["ReturnValue"];
                if (shutdownReturnCode == 0)
                {
                    ManagementBaseObject[] licenses = (ManagementBaseObject[])managementBaseObject["TotalRDSCalsIssued"];
                    // Only the first entry is read. Each successful pack overwrites the result, so
                    // the last pack that succeeds decides the value.
                    foreach (ManagementBaseObject license in licenses)
                    {
                        ushort eval = (ushort)license["EvaluationDaysRemaining"];
                        license.Dispose();
                        fraction = (RemoteState)eval;
                        break;
                    }
                }
                methodLines.Dispose();
                managementBaseObject.Dispose();
            }
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // All four objects are cleared so the next call rebuilds the whole chain from the
            // scope up.
            scope = null;
            server = null;
            licensePacks = null;
            licenseService = null;
        }
        return fraction;
    }

    /// <summary>
    /// Gets the target servers of the session directory.
    /// </summary>
    /// <param name="hostname">The server hostname or IP.</param>
    /// <param name="credentials">The credentials to connect to the server.</param>
    /// <returns></returns>
    internal static List<string> GetInstanceNames(string hostname, RdClient.Credential credentials)
    {
        List<string> sessions = new List<string>();
        // This scope is local and not kept, so each call opens a separate connection.
        ManagementScope scope = CreateManagementScope(hostname, credentials);

        ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_SessionDirectory");

        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
        {
            ManagementObjectCollection collection = searcher.Get();

            foreach (ManagementObject wsdir in collection)
            {
                sessions.Add(wsdir["TargetServer"].ToString());
            }
        }

        return sessions;
    }

    /// <summary>
    /// Gets the server.
    /// </summary>
    /// <returns></returns>
    internal System.Management.ManagementObject GetManagementObject()
    {
        return server;
    }

    /// <summary>
    /// Creates the management scope.
    /// </summary>
    /// <param name="hostname">The hostname.</param>
    /// <param name="credentials">The credentials.</param>
    private static System.Management.ManagementScope CreateManagementScope(string hostname, RdClient.Credential credentials)
    {
        System.Management.ManagementScope scope = new System.Management.ManagementScope();
        // For example, hostname "srv01" gives the path \\srv01\root\cimv2.
        scope.Path = new ManagementPath(String.Format(CultureInfo.InvariantCulture, "\\\\{0}\\root\\cimv2", hostname));
        ConnectionOptions connection = new System.Management.ConnectionOptions();
        // The user and authority are set only when a value is given; otherwise WMI connects as the
        // calling identity.
        if (!String.IsNullOrEmpty(credentials.GetUsername()))
        {
            connection.Username = credentials.GetUsername();
        }
        if (!String.IsNullOrEmpty(credentials.GetDomain()))
        {
            // For example, domain "CORP" gives the authority "ntlmdomain:CORP".
            connection.Authority = "ntlmdomain:" + credentials.GetDomain();
        }
        // The stored password is always decrypted, even when no user name is set.
        connection.Password = StringCipher.Decrypt(credentials.GetPassword());
        connection.Timeout = new TimeSpan(0, 0, 3); // set the timeout to 3 sec
        connection.Impersonation = System.Management.ImpersonationLevel.Impersonate;
        connection.Authentication = System.Management.AuthenticationLevel.Unchanged;
        connection.EnablePrivileges = true;
        // The locale is fixed, so it does not depend on the culture of the local machine.
        connection.Locale = "MS_409";
        scope.Options = connection;
        return scope;
    }

    /// <summary>
    /// Connects to the VDI server by the usage of WMI.
    /// </summary>
    /// <param name="hostname">The the VDI server name.</param>
    /// <exception cref="System.ArgumentException"></exception>
    private System.Management.ManagementObject FindServer(string hostname)
    {
        // Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
        // not doubled again. For example, a'b becomes a\'b inside the WQL literal.
        string escapedHostname = hostname == null ? null : hostname.Replace("\\", "\\\\").Replace("'", "\\'");
        // LIKE with % on both sides matches any operating system whose Name contains the hostname.
        ObjectQuery query = new ObjectQuery(String.Format(CultureInfo.InvariantCulture, "SELECT * FROM Win32_OperatingSystem WHERE Name LIKE '%{0}%'", escapedHostname));

        ManagementObjectSearcher searcher = null;
        ManagementObjectCollection servers = null;

        try
        {
            searcher = new ManagementObjectSearcher(scope, query);
            searcher.Options.Timeout = new TimeSpan(0, 0, 3);
            servers = searcher.Get();

            foreach (ManagementObject found in servers)
            {
                // The field is set directly and the first match wins, so callers get the same
                // object back.
                server = found;
                break;
            }

            // This ArgumentException is not caught below and reaches the caller; the finally block
            // still disposes the searcher and the results.
            if (server == null)
                throw new ArgumentException(ResourceStrings.MSG_VDI_SERVER_NOT_FOUND);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
        }
        finally
        {
            if (servers != null)
            {
                servers.Dispose();
            }

            if (searcher != null)
            {
                searcher.Dispose();
            }
        }

        // After a swallowed COMException this is whatever the field held before, which is null on
        // a first lookup.
        return server;
    }

    /// <summary>
    /// Connects to the TS server license namespace.
    /// </summary>
    /// <param name="className">The WMI class to connect to.</param>
    /// <returns></returns>
    private System.Management.ManagementObject ConnectLicenseService(string className)
    {
        ManagementObject license = null;
        // The scope is connected explicitly before the class is bound to it.
        scope.Connect();

        ManagementPath path = new ManagementPath(className);
        using (ManagementClass productClass = new ManagementClass(scope, path, null))
        using (ManagementObjectCollection products = productClass.GetInstances())
        {
            // Every instance is enumerated, and the last one is kept; the others are disposed.
            foreach (ManagementObject product in products)
            {
                if (license != null)
                {
                    license.Dispose();
                }
                license = product;
            }
        }

        return license;
    }

    /// <summary>
    /// Waits for a shutdown to complete
    /// </summary>
    /// <param name="initParameters">The iniParameters.</param>
    /// <exception cref="System.ArgumentException"></exception>
    private void WaitForJob(ManagementBaseObject initParameters)
    {
        string shutdownPath = (string)initParameters["Job"];
        ManagementObject s = new ManagementObject(scope, new ManagementPath(shutdownPath), null);
        try
        {
            // JobState 3 and 4 keep the loop polling once a second. There is no time limit, and
            // any final state other than 7 throws with the job result and reason.
            s.Get();

            // Wait until the operating system is done with shut down process
            while ((ushort)s["JobState"] == 3 || (ushort)s["JobState"] == 4)
            {
                Thread.Sleep(1000);
                s.Get();
            }

            ushort status = (ushort)s["JobState"];
            if (status != 7)
            {
                ushort returnValue = (ushort)s["WPSJobResult"];
                string reason = (string)s["WPSStatusReason"];
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ResourceStrings.MSG_INVALID_SHUTDOWN_STATUS, returnValue, reason));
            }
        }
        finally
        {
            s.Dispose();
        }
    }
}
