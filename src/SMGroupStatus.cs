/// <summary>
/// The status of a level group. We may expand this in the near future.
/// </summary>
public enum SMGroupStatus
{
    /// <summary>
    /// Explicit values 0 to 3 keep stored statuses stable; the same values as SMLevelStatus.
    /// </summary>
    New = 0,
    Open = 1,
    Visited = 2,
    Done = 3,
}
