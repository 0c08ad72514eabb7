/*
 * Holds a user's id, name and team; SetData fills only name and team.
 */
using UnityEngine;
public class RoleData
{
    public string _Id;
    public string _UserName;
    public int _Team;
    public void SetData(string userName,int team)
    {
        _UserName = userName;
        _Team = team;
    }
}
