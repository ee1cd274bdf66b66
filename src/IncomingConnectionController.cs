using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the level: hangs the cables from the sockets, sends the calls to the top sockets and keeps
/// the score and the stress.
/// </summary>
public class IncomingConnectionController : MonoBehaviour
{
    public static IncomingConnectionController instance;

    public Level level;

    [ReadOnly]
    public float stress;
    [ReadOnly]
    public int callsCompleted;
    [ReadOnly]
    public int callsFailed;

    List<SocketChannelSettings> channelsInPlay;
    float levelStartTime;
    float nextCallTime;
    int callsReceived;
    bool levelOver;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // On the first Update every Socket and TopSocket has registered in its Start.
        if (channelsInPlay == null)
        {
            StartLevel();
        }

        if (levelOver)
        {
            return;
        }

        float levelTime = Time.time - levelStartTime;
        if (levelTime >= level.levelTimeLength || stress >= level.levelStressCap)
        {
            levelOver = true;
            Debug.Log("Level over: " + callsCompleted + " calls completed, " + callsFailed + " failed, stress " + stress);
            return;
        }

        if (callsReceived < level.totalCallsToReceive && levelTime >= nextCallTime)
        {
            SendCall();
            nextCallTime = levelTime + Interval();
        }
    }

    void StartLevel()
    {
        channelsInPlay = HayWiresSettings.socketSettings.availableChannels.Take(level.numberOfChannels).ToList();
        levelStartTime = Time.time;
        nextCallTime = Interval();

        List<Socket> sockets = SocketController.sockets.Take(level.numberOfWires).ToList();
        for (int i = 0; i < sockets.Count; i++)
        {
            sockets[i].FillSocketWithCable(channelsInPlay[i % channelsInPlay.Count], HayWiresSettings.cableManager.defaultCable);
        }
    }

    float Interval()
    {
        return level.avgIntervalBetweenConnections + Random.Range(-level.intervalDeviation, level.intervalDeviation);
    }

    /// <summary>
    /// Lights a random top socket that has no call on a random channel in play; with none free,
    /// the call is not sent.
    /// </summary>
    void SendCall()
    {
        List<TopSocket> freeSockets = TopSocketController.topSockets.FindAll(socket => socket.channel == null);
        if (freeSockets.Count == 0)
        {
            return;
        }

        TopSocket topSocket = freeSockets[Random.Range(0, freeSockets.Count)];
        topSocket.setChannel(channelsInPlay[Random.Range(0, channelsInPlay.Count)]);
        callsReceived++;
        StartCoroutine(endCallAfter(topSocket, level.avgConnectionDuration + Random.Range(-level.connectionDurationDeviation, level.connectionDurationDeviation)));
    }

    IEnumerator endCallAfter(TopSocket topSocket, float duration)
    {
        float endTime = Time.time + duration;
        while (Time.time < endTime) { yield return null; }

        // TopSocket turns this into a completed or a failed call.
        topSocket.setChannel(null);
    }

    public void setScoreType(ScoreType scoreType)
    {
        if (scoreType == ScoreType.callCompleted)
        {
            stress += level.stressChangeForCallSuccess;
            callsCompleted++;
        }
        else
        {
            stress += level.stressChangeForCallFail;
            callsFailed++;
        }
    }
}
