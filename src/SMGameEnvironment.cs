//=============================
// class SMGameEnvironment
//=============================

public class SMGameEnvironment {

    private static SMGameEnvironment instance;
    private SMSceneManager sceneManager;
    
    /// <summary>
    /// The manager is built from the active "SceneConfig" first, because the level progress is
    /// keyed by that manager's ConfigurationName.
    /// </summary>
    public SMGameEnvironment(){
       this.sceneManager = new SMSceneManager(SMSceneConfigurationLoader.LoadActiveConfiguration("SceneConfig"));
       this.sceneManager.LevelProgress = new SMLevelProgress(this.sceneManager.ConfigurationName);
    }
    
    public static SMGameEnvironment Instance{
        get{
            // Created on first access, so the configuration loads then, not at startup.
            if (instance == null) {
                instance = new SMGameEnvironment();
            }
            return instance;
        }
    }

    public SMSceneManager SceneManager {
        get{
            return this.sceneManager;
        }
    }
}
