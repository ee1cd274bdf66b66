/// <summary>
/// The cursor's states, see CursorBehaviour.
/// </summary>
public enum GameState
{
    menu,
    handFree,
    cableInHand
}
