/// <summary>
/// Control source values for a weapon: None, Computer, Net and PlayerRo.
/// </summary>
public enum CtrlTypeWeap
    {
        None,
        Computer,
        Net,
        PlayerRo,
    }
