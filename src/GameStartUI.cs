/*
 * Drives the start countdown number and the in-game timer ring from GameManager's state.
 * OnStateChanged switches which element is visible. On entering the countdown it also records the
 * full length of the game timer. Update then writes either the rounded-up countdown seconds or the
 * ring's fill on every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameStartUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI countdownText;
    [SerializeField] private Transform TimeBg;
    [SerializeField] private Image countdownImage;

    private float gameBeginTimerMax;

    private void Start()
    {
        GameManager.Instance.OnStateChanged += OnStateChanged;
        HideCountdownText();
        HideCountdownImage();
    }

    private void OnStateChanged(object sender, System.EventArgs e)
    {
        if (GameManager.Instance.IsCountdownToStart())
        {
            ShowCountdownText();
            // Captured during the countdown, before GameBegin starts decrementing the timer, so it
            // holds the full 60 seconds used as the ring's divisor.
            gameBeginTimerMax = GameManager.Instance.GetGameBeginTimer();
        }
        else
        {
            HideCountdownText();
        }

        if (GameManager.Instance.IsGameBegin())
        {
            ShowCountdownImage();
        }
        else
        {
            HideCountdownImage();
        }
    }

    private void Update()
    {
        if (GameManager.Instance.IsCountdownToStart())
        {
            var timer = GameManager.Instance.GetCountdownToStartTimer();
            // Ceil shows whole seconds, counting 3, 2, 1; for example, 2.4 seconds remaining
            // displays 3.
            countdownText.text = Mathf.Ceil(timer).ToString(); 
        }

        if (GameManager.Instance.IsGameBegin())
        {
            var timer = GameManager.Instance.GetGameBeginTimer();
            // The fill grows from 0 to 1 as time runs out. With a max of 60 and 45 seconds left,
            // the fill is 1 - 45/60 = 0.25.
            countdownImage.fillAmount = 1 - timer / gameBeginTimerMax;
        }
    }
    
    private void ShowCountdownText()
    {
        countdownText.gameObject.SetActive(true);
    }

    private void HideCountdownText()
    {
        countdownText.gameObject.SetActive(false);
    }

    private void ShowCountdownImage()
    {
        TimeBg.gameObject.SetActive(true);
    }

    private void HideCountdownImage()
    {
        TimeBg.gameObject.SetActive(false);
    }
}
