/*
 * Shows the end panel with the number of delivered orders once GameManager enters GameOver, and
 * hides it on any other state change. Retry reloads the Kitchen scene and Exit returns to
 * MainScene, both through Loader.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    [SerializeField] private Transform background;
    [SerializeField] private TextMeshProUGUI recipesDeliveredText;
    [SerializeField] private Button retryButton;
    [SerializeField] private Button exitButton;
    
    private void Start()
    {
        GameManager.Instance.OnStateChanged += OnStateChanged;

        Hide();
        
        retryButton.onClick.AddListener(Retry);
        exitButton.onClick.AddListener(Exit);
    }

    private void OnStateChanged(object sender, System.EventArgs e)
    {
        if (GameManager.Instance.IsGameOver())
        {
            // Read at the moment the state changes to GameOver, so it shows the final total.
            recipesDeliveredText.text = DeliveryManager.Instance.GetRecipeSuccessCount().ToString();
            Show();
        }
        else
        {
            Hide();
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

    private void Retry()
    {
        // Reloading the scene creates fresh components, which restarts the timers, the orders and
        // the count.
        Loader.Load(Loader.Scene.Kitchen);
    }

    private void Exit()
    {
        Loader.Load(Loader.Scene.MainScene);
    }
}
