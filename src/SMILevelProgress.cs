/*
 * Contract for stored level progress: last and current level ids, a played flag, a last-level
 * reset, and get/set pairs for per-level and per-group status.
 */
using System;

public interface SMILevelProgress {
    /// <summary>
    /// Old indexer form of level status, kept alongside GetLevelStatus and SetLevelStatus.
    /// </summary>
    [Obsolete("Replaced by SetLevelStatus and GetLevelStatus with Scene Manager 1.4.0")]
    SMLevelStatus this[string levelId] { get; set; }

    string LastLevelId { get; set; }
    string CurrentLevelId { get; set; }

    // helpers
    bool HasPlayed { get; }

    void ResetLastLevel();

    // complex properties
    SMGroupStatus GetGroupStatus(string groupId);

    void SetGroupStatus(string groupId, SMGroupStatus groupStatus);
    SMLevelStatus GetLevelStatus(string levelId);
    void SetLevelStatus(string levelId, SMLevelStatus levelStatus);
}
