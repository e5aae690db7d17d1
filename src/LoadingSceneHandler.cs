using UnityEngine;

public class LoadingSceneHandler : MonoBehaviour
{
    private float FakeLoadingTimeMax = 2f;
    
    private void Update()
    {
        // Kitchen loads once 2 seconds of scaled time have passed after this scene starts.
        FakeLoadingTimeMax -= Time.deltaTime;

        if (FakeLoadingTimeMax <= 0f)
        {
            Loader.Load(Loader.Scene.Kitchen);
        }
    }
}
