/*
 * Options panel whose two sliders pass each new value to AudioManager as the sound-effect or music
 * volume multiplier. The panel starts hidden and is opened through Show from the pause menu. It is
 * closed by its own close button or by the pause menu when play resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionUI : MonoBehaviour
{
    [SerializeField] private Transform background;
    [SerializeField] private Slider soundEffectSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Button close;

    private void Start()
    {
        soundEffectSlider.onValueChanged.AddListener(OnSoundEffectSliderValueChanged);
        musicSlider.onValueChanged.AddListener(OnMusicSliderValueChanged);
        close.onClick.AddListener(Hide);
        Hide();
    }

    private void OnSoundEffectSliderValueChanged(float value)
    {
        AudioManager.Instance.SetSoundEffectVolumeMultiplier(value);
    }
    
    private void OnMusicSliderValueChanged(float value)
    {
        AudioManager.Instance.SetMusicVolumeMultiplier(value);
    }
    
    public void Show()
    {
        background.gameObject.SetActive(true);
    }

    public void Hide()
    {
        background.gameObject.SetActive(false);
    }
}
