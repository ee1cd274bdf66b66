/// <summary>
/// How a call ended, reported by TopSocket to IncomingConnectionController.
/// </summary>
public enum ScoreType
{
    callCompleted,
    callFailed
}
