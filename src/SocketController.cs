using System.Collections.Generic;

/// <summary>
/// Keeps the sockets that exist, in the order they registered.
/// </summary>
public static class SocketController
{
    public static List<Socket> sockets = new List<Socket>();

    public static void AddSocket(Socket socket)
    {
        sockets.Add(socket);
    }

    public static void RemoveSocket(Socket socket)
    {
        sockets.Remove(socket);
    }
}
