/*
 * Loads scenes by enum value and uses each member's name as the scene name, so the enum names must
 * match the scene names in the build.
 */
using UnityEngine.SceneManagement;

public static class Loader
{
    public enum Scene
    {
        MainScene,
        LoadingScene,
        Kitchen
    }
    
    public static void Load(Scene targetScene)
    {
        SceneManager.LoadScene(targetScene.ToString());
    }
}
