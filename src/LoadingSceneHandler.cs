/*
 * Keeps the loading scene on screen for two seconds of game time, then loads the Kitchen scene.
 */
using UnityEngine;

public class LoadingSceneHandler : MonoBehaviour
{
    private float fakeLoadingTimer = 2f;
    
    private void Update()
    {
        fakeLoadingTimer -= Time.deltaTime;

        if (fakeLoadingTimer <= 0f)
        {
            Loader.Load(Loader.Scene.Kitchen);
        }
    }
}
