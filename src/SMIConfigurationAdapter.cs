/// <summary>
/// Methods needed to adapt various z sources of levels to a consistent set of base values. 
/// E.g., we could keep our configuration in a csv file, and map it to the methods below.
/// </summary>
public interface SMIConfigurationAdapter
{
    // required properties with no setters
    string Name { get; }
    /// <summary>
    /// Order matters: levels and groups are taken as sequences.
    /// </summary>
    string[] Levels { get; } // required sequential set of levels
    string[] Groups { get; } // required sequential set of groups; groups can have no entry levels
    string[] Screens { get; } // required set of screens

    string FirstScreen { get; }

    /// <summary>
    /// Screen shown once the last level is done.
    /// </summary>
    string FirstScreenAfterLastLevel { get; }

    /// <summary>
    /// Chooses whether FirstScreenAfterGroup is used after a group.
    /// </summary>
    SMWorkflowActionType ActionAfterGroup { get; }

    string FirstScreenAfterGroup { get; }

    // methods
    string[] GetLevelsInGroup(string groupId);

    /// <summary>
    /// Maps a level back to the group that holds it.
    /// </summary>
    string GetGroupOfLevel(string levelId);

    bool LevelExists(string levelId); // search in Levels

    bool GroupExists(string groupId); // search in Groups
}
