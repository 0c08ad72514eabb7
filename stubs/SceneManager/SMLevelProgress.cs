// SMLevelProgress: a small working replacement of the "Scene Manager" asset's class, written for this project.
// It keeps the level and group statuses and the last and current level in PlayerPrefs under a key prefix.
using UnityEngine;

public class SMLevelProgress : SMILevelProgress
{
    private string prefix;

    public SMLevelProgress(string prefix)
    {
        this.prefix = prefix;
    }

    public SMLevelStatus this[string levelId]
    {
        get { return GetLevelStatus(levelId); }
        set { SetLevelStatus(levelId, value); }
    }

    public string LastLevelId
    {
        get { return PlayerPrefs.GetString(prefix + ".LastLevel"); }
        set { PlayerPrefs.SetString(prefix + ".LastLevel", value); }
    }

    public string CurrentLevelId
    {
        get { return PlayerPrefs.GetString(prefix + ".CurrentLevel"); }
        set { PlayerPrefs.SetString(prefix + ".CurrentLevel", value); }
    }

    public bool HasPlayed
    {
        get { return !string.IsNullOrEmpty(LastLevelId); }
    }

    public void ResetLastLevel()
    {
        LastLevelId = "";
    }

    public SMGroupStatus GetGroupStatus(string groupId)
    {
        return (SMGroupStatus)GetStatus(prefix + ".Group." + groupId);
    }

    public void SetGroupStatus(string groupId, SMGroupStatus groupStatus)
    {
        PlayerPrefs.SetString(prefix + ".Group." + groupId, ((int)groupStatus).ToString());
    }

    public SMLevelStatus GetLevelStatus(string levelId)
    {
        return (SMLevelStatus)GetStatus(prefix + ".Level." + levelId);
    }

    public void SetLevelStatus(string levelId, SMLevelStatus levelStatus)
    {
        PlayerPrefs.SetString(prefix + ".Level." + levelId, ((int)levelStatus).ToString());
    }

    // A status never stored is New (0).
    private int GetStatus(string key)
    {
        int status;
        int.TryParse(PlayerPrefs.GetString(key), out status);
        return status;
    }
}
