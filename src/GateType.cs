/// <summary>
/// Gate kinds: Finish, ChangeArea and AutoTranferArea, valued 0 to 2.
/// </summary>
public enum GateType
{
    Finish,
    ChangeArea,
    AutoTranferArea
}
