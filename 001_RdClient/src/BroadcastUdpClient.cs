using System.Net;
using System.Net.Sockets;

internal sealed class BroadcastUdpClient : UdpClient
{
    internal BroadcastUdpClient(IPAddress adapterIPAddress)
    {
        Connect(adapterIPAddress, 12287);
        if (Active)
        {
            Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 0);
        }
    }
}
