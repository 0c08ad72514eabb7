/// <summary>
/// The action to take after a group. There are two possible values:
/// LoadNextLevel: load the next level immediately, i.e., just like a
///   regular level.
/// LoadScreen: load a screen defined in SMIConfigurationAdapter with
///   property FirstScreenAfterGroup.
/// </summary>
public enum SMWorkflowActionType
{
    /// <summary>
    /// LoadScreen stops the flow, while LoadNextLevel continues as after a plain level.
    /// </summary>
    LoadNextLevel, // load the next Level
    LoadScreen     // load the screen in FirstScreenAfterGroup and stop
}
