/*
 * Pause menu panel that follows GameManager's OnGamePause toggle. It is shown while the game is
 * paused, and it is hidden together with the options panel when play resumes. Resume goes through
 * GameManager.GamePause, so time and state flip exactly as they do with the player's pause input.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePauseUI : MonoBehaviour
{
    [SerializeField] private Transform background;
    
    [SerializeField] private Button resume;
    [SerializeField] private Button option;
    [SerializeField] private Button mainMenu;

    [SerializeField] private OptionUI optionUI;
    
    private void Start()
    {
        Hide();
        GameManager.Instance.OnGamePause += GamePauseUIShow;

        resume.onClick.AddListener(Resume);
        option.onClick.AddListener(Option);
        mainMenu.onClick.AddListener(MainMenu);
    }
    
    private void Resume()
    {
        // A null sender is acceptable because GamePause does not read either argument.
        GameManager.Instance.GamePause(null, System.EventArgs.Empty);
    }
    
    private void Option()
    {
        optionUI.Show();
    }
    
    private void MainMenu()
    {
        // timeScale is global and the scene load bypasses GamePause, so without this line the next
        // scene would start frozen at 0.
        Time.timeScale = 1;
        Loader.Load(Loader.Scene.MainScene);
    }
    

    private void GamePauseUIShow(object sender, System.EventArgs e)
    {
        if (GameManager.Instance.IsGamePause())
        {
            Show();
        }
        else
        {
            Hide();
            optionUI.Hide();
        }
    }

    private void Show()
    {
        background.gameObject.SetActive(true);
    }

    private void Hide()
    {
        background.gameObject.SetActive(false);
    } 
}
