using System.Net.Sockets;
using System.Text;

/// <summary>Sending text over the scanning link's TCP connection (TCPScriptV2).</summary>
public static class TcpClientExtensions
{
    /// <summary>Writes the text, UTF-8 encoded, to the connected client; nothing when it is not connected.</summary>
    public static void SendTcpData(this TcpClient client, string data)
    {
        if (client == null || !client.Connected || data == null)
        {
            return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        NetworkStream stream = client.GetStream();
        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();
    }
}
