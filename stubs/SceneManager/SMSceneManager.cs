// SMSceneManager: a small working replacement of the "Scene Manager" asset's class, written for this project.
// It loads a screen through UnityEngine.SceneManagement and holds the level progress.
public class SMSceneManager
{
    private SMIConfigurationAdapter configurationAdapter;
    private SMILevelProgress levelProgress;

    public SMSceneManager(SMIConfigurationAdapter configurationAdapter)
    {
        this.configurationAdapter = configurationAdapter;
    }

    public SMILevelProgress LevelProgress
    {
        set { levelProgress = value; }
    }

    public string ConfigurationName
    {
        get { return configurationAdapter.Name; }
    }

    public SMILevelProgress UnmodifiableLevelProgress
    {
        get { return levelProgress; }
    }

    public void LoadScreen(string screenId)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(screenId);
    }
}
