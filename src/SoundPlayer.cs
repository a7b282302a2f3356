/*
 * Plays short effect clips, loaded once by the static field initialisers, at the main camera's
 * position through PlayClipAtPoint. Hover and Dice share the same clip.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
    public static AudioClip click_04 = Resources.Load<AudioClip>("Sounds/click_04");
    public static AudioClip digi_plink = Resources.Load<AudioClip>("Sounds/digi_plink");
    public static AudioClip pop_drip = Resources.Load<AudioClip>("Sounds/pop_drip");

    static void Play(AudioClip clip) {
        // A main camera must exist whenever a sound plays.
        Vector3 listenerpos = Camera.main.transform.position;
        AudioSource.PlayClipAtPoint(clip, listenerpos);
    }

    public static void Hover(){
        Play(click_04);
    }

    public static void Click(){
        Play(pop_drip);
    }

    public static void Dice(){
        Play(click_04);
    }

    public static void Capture(){
        Play(digi_plink);
    }
}
