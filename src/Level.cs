/*
 * Designer-created asset holding one level's tuning: duration, stress limits and changes, wire and
 * channel counts, and call timing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/LevelSettings")]
public class Level : ScriptableObject
{
    public float levelTimeLength;
    public float levelStressCap;
    public float stressChangeForCallSuccess;
    public float stressChangeForCallFail;

    /// <summary>
    /// Range limits only the Inspector slider.
    /// </summary>
    [Range(1, 25)]
    public int numberOfWires;
    [Range(0, 5)]
    public int numberOfChannels;

    //in seconds
    public float avgConnectionDuration;
    public float connectionDurationDeviation;
    public float avgIntervalBetweenConnections;
    public float intervalDeviation;
    public int totalCallsToReceive;
}
