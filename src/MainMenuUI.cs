/*
 * Main menu buttons: Play moves to the loading scene, which then opens the kitchen, and Quit
 * closes the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUI : MonoBehaviour
{
    [SerializeField] private Button playButton;
    [SerializeField] private Button quitButton;

    private void Start()
    {
        playButton.onClick.AddListener(() =>
        {
            Play();
        });
        
        quitButton.onClick.AddListener(() =>
        {
            Quit();
        });
    }

    private void Play()
    {
        Loader.Load(Loader.Scene.LoadingScene);
    }
    
    private void Quit()
    {
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }
}
