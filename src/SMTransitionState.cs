/// <summary>
/// The three states of a transition handler.
/// </summary>
public enum SMTransitionState
{
    /// <summary>
    /// In and Hold both cover the screen; only Out allows level interaction.
    /// </summary>
    In,   // screen surface is covered, and everything else is disabled
    Out,  // screen surface is not covered, and level interactions are enabled
    Hold  // as In, but nothing is enabled, no animations, etc.
}
