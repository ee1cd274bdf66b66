/*
 * Asset with the materials TopSocket uses for its off light and validation states, plus an array
 * of available channels.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/SocketsSettings")]
public class SocketControllerSettings : ScriptableObject
{
    public Material lightOffMaterial;
    public Material validationOffMaterial;
    public Material validationTrueMaterial;
    public Material validationFalseMaterial;

    public SocketChannelSettings[]
        availableChannels;
}
