/*
 * Asset holding clip arrays per game event, from which AudioManager picks one clip at random when
 * playing.
 */
using UnityEngine;

[CreateAssetMenu() ]
public class AudioClipRefsSO : ScriptableObject {
    public  AudioClip[] chop;
    public  AudioClip[] deliveryFail;
    public  AudioClip[] deliverySuccess;
    public  AudioClip[] footstep;
    public  AudioClip[] objectDrop;
    public  AudioClip[] objectPickUp;
    public  AudioClip[] stoveSizzle;
    public  AudioClip[] trash;
    public  AudioClip[] warning;
}
