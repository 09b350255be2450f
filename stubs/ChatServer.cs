// Stand-in for the game's server: sends each chat datagram back to its sender.
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class ChatServer
{
    public static int Start()
    {
        var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        new Thread(() =>
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] data = server.Receive(ref from);
                server.Send(data, data.Length, from);
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)server.Client.LocalEndPoint).Port;
    }
}
