/// <summary>
/// Pairs a string key with a params object array; only the constructor sets either.
/// </summary>
public class Msg
{
    public string Key
    {
        get;
        private set;
    }

    public object[] Value
    {
        get;
        private set;
    }


    public Msg(string key, params object[] value)
    {
        this.Key = key;
        this.Value = value;
    }
}
