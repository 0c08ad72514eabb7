/// <summary>
/// The status of a level. We may expand this in the near future.
/// </summary>
public enum SMLevelStatus
{
    /// <summary>
    /// Explicit values 0 to 3 keep stored statuses stable.
    /// </summary>
    New = 0,
    Open = 1,
    Visited = 2,
    Done = 3
}
