using UnityEngine.SceneManagement;

public static class Loader
{
    public enum Scene
    {
        MainScene,
        LoadingScene,
        Kitchen
    }
    
    private static Scene targetScene;

    public static void Load(Scene targetScene)
    {
        Loader.targetScene = targetScene;
        
        // The scene name must equal the enum name and be in the build settings.
        SceneManager.LoadScene(targetScene.ToString());
    }
}
