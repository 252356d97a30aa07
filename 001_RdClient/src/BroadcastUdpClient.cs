/*
 * UDP client with broadcast enabled, connected at construction to the given address on port 12287.
 */
using System.Net;
using System.Net.Sockets;

internal sealed class BroadcastUdpClient : UdpClient
{
    internal BroadcastUdpClient(IPAddress adapterIPAddress)
    {
        Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
        Connect(adapterIPAddress, 12287);
    }
}
