using System.Collections.Generic;

/// <summary>
/// Keeps the top sockets that take part in the calls, in the order they registered.
/// </summary>
public static class TopSocketController
{
    public static List<TopSocket> topSockets = new List<TopSocket>();

    public static void addSocket(TopSocket socket)
    {
        topSockets.Add(socket);
    }

    public static void removeSocket(TopSocket socket)
    {
        topSockets.Remove(socket);
    }
}
