/*
 * Registers with SocketController while alive and holds at most one cable, generated at the
 * socket's position and destroyed on clear.
 */
using UnityEngine;

public class Socket : MonoBehaviour
{
    public bool socketFilled;
    public Cable cableInSocket;
    
    public void Start()
    {
        SocketController.AddSocket(this);
    }

    public void OnDestroy()
    {
        SocketController.RemoveSocket(this);
    }

    public void FillSocketWithCable(SocketChannelSettings channel, CableSettings cableSettings)
    {
        // A filled socket ignores further fills, so only one cable is made.
        if (!socketFilled)
        {
            cableInSocket = CableGenerator.CreateCableWithSettingsAtPos(channel, cableSettings, transform.position);
            socketFilled = true;
        }
    }

    public void ClearSocket()
    {
        if (cableInSocket != null)
        {
            Destroy(cableInSocket.gameObject);
        }
        
        socketFilled = false;
    }
}
