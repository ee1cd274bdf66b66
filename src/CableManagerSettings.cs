/*
 * Designer-created asset naming one CableSettings asset as the default cable.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/CableManagerSettings")]
public class CableManagerSettings : ScriptableObject
{
    public CableSettings defaultCable;
}
