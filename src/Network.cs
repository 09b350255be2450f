/*
 * Sends each chat line as one UDP datagram to Host and Port, which must be set before Awake; the
 * datagram holds the player name, a newline and the message. Each Update drains all waiting
 * datagrams into TextChat.Instance.AddMessage.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class Network : MonoBehaviour
{
    public static Network Instance;

    public string Host;
    public int Port;
    public string PlayerName;

    UdpClient Client;

    void Awake()
    {
        Instance = this;
        Client = new UdpClient(Host, Port);
    }

    void Update()
    {
        // No thread: the chat belongs to the main thread.
        while (Client.Available > 0)
        {
            IPEndPoint from = null;
            // Only the first newline splits, so newlines inside the message stay in parts[1].
            string[] parts = Encoding.UTF8.GetString(Client.Receive(ref from)).Split('\n', 2);
            TextChat.Instance.AddMessage(parts[0], parts[1]);
        }
    }

    public void SendChatMessage(string message)
    {
        byte[] data = Encoding.UTF8.GetBytes(PlayerName + "\n" + message);
        Client.Send(data, data.Length);
    }
}
