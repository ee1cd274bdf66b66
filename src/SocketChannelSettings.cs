/*
 * One channel: a GUID that TopSocket compares to match cables, plus materials.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/SocketChannelSettings")]
public class SocketChannelSettings : ScriptableObject
{
    public string GUID;
    public Material channelSocketMaterial;
    public Material channelCableMaterial;
}
