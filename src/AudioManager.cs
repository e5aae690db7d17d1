/*
 * Plays game sound effects at the player's position and sets music volume, reached through a
 * static instance. Each PlaySound method passes one clip array from the referenced asset to the
 * array overload, which picks a clip and forwards it to the single-clip overload, where the effect
 * multiplier scales the volume.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; another instance awakening later replaces it.
    /// </summary>
    public static AudioManager Instance { get; private set; }

    [SerializeField] private AudioClipRefsSO audioClipRefsSo;
    [SerializeField] private AudioSource audioSource;

    /// <summary>
    /// Scales every effect: with the default 0.5, a call with volume 1 plays at 0.5.
    /// </summary>
    private float soundEffectVolumeMultiplier = .5f;

    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Picks one clip at random; the single-clip overload applies the multiplier.
    /// </summary>
    public void Play(AudioClip[] clipArray, Vector3 position, float volume = 1f) {
       
            // Random.Range with int bounds excludes the upper bound, so indexes run from 0 to
            // Length-1; the array must hold at least one clip.
            Play(clipArray[Random.Range(0,clipArray.Length)], position,volume);
       
    }


    public void Play(AudioClip clip, Vector3 position, float volume = 1f) {
        AudioSource.PlayClipAtPoint(clip, position, volume*soundEffectVolumeMultiplier);
    }


    public void PlaySound_DeliverySuccess() {
        Play(audioClipRefsSo.deliverySuccess, Player.Instance.transform.position);
    }


    public void PlaySound_DeliveryFail() {
        Play(audioClipRefsSo.deliveryFail, Player.Instance.transform.position);
    }


    public void PlaySound_Cut() {
        Play(audioClipRefsSo.chop,Player.Instance.transform.position);
    }


    public void PlaySound_PickUp() {
        
        Play(audioClipRefsSo.objectPickUp, Player.Instance.transform.position);
      
    }


    public void PlaySound_Drop() {
        Play(audioClipRefsSo.objectDrop, Player.Instance.transform.position);
    }

    public void PlaySound_Trash() {
        Play(audioClipRefsSo.trash, Player.Instance.transform.position);
    }

    public void PlaySound_Warning() {
        Play(audioClipRefsSo.warning, Player.Instance.transform.position);
    }

    public void PlaySound_FootStep() {
        Play(audioClipRefsSo.footstep, Player.Instance.transform.position);
    }

    public void PlaySound_StoveSizzling() {
        Play(audioClipRefsSo.stoveSizzle, Player.Instance.transform.position);
    }

    /// <summary>
    /// Replaces rather than multiplies the current multiplier, and leaves music untouched.
    /// </summary>
    public void SetSoundEffectVolumeMultiplier(float newValue) {
        soundEffectVolumeMultiplier = newValue;
    }

    /// <summary>
    /// Music volume goes straight onto the assigned source.
    /// </summary>
    public void SetMusicVolumeMultiplier(float newValue) {
        audioSource.volume = newValue;
    }
}
