// SMSceneConfigurationLoader: a small working replacement of the "Scene Manager" asset's class, written for this project.
// The configuration it returns lists the game's screens (GameMag's scene names); the game has no levels or groups.
using System;

public class SMSceneConfigurationLoader
{
    public static SMIConfigurationAdapter LoadActiveConfiguration(string directory)
    {
        return new SMSceneConfiguration(directory);
    }

    private class SMSceneConfiguration : SMIConfigurationAdapter
    {
        private string name;
        private string[] screens;

        public SMSceneConfiguration(string name)
        {
            this.name = name;
            screens = new string[] { GameMag._LogoScene, GameMag._SceneLogin, GameMag._MainMenu, GameMag._NewPlayerScene,
                GameMag._SampleScene, GameMag._OneAndOneScene, GameMag._OneSampleScene, GameMag._SoloOneSampleScene };
        }

        public string Name { get { return name; } }
        public string[] Levels { get { return new string[0]; } }
        public string[] Groups { get { return new string[0]; } }
        public string[] Screens { get { return screens; } }
        public string FirstScreen { get { return screens[0]; } }
        public string FirstScreenAfterLastLevel { get { return GameMag._MainMenu; } }
        public SMWorkflowActionType ActionAfterGroup { get { return SMWorkflowActionType.LoadScreen; } }
        public string FirstScreenAfterGroup { get { return GameMag._MainMenu; } }

        public string[] GetLevelsInGroup(string groupId)
        {
            return new string[0];
        }

        public string GetGroupOfLevel(string levelId)
        {
            return null;
        }

        public bool LevelExists(string levelId)
        {
            return Array.IndexOf(Levels, levelId) >= 0;
        }

        public bool GroupExists(string groupId)
        {
            return Array.IndexOf(Groups, groupId) >= 0;
        }
    }
}
