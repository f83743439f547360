/// <summary>
/// The two states of a door: open or closed.
/// </summary>
public enum DoorState
{
    Open,
    Close
}
