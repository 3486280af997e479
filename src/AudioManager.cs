using System.Collections;
using UnityEngine;

/// <summary>
/// Music loops on one source and the sounds play on another; each can be switched on and off.
/// Clip 0 is the level won sound, 1 the button, 2 the tile swipe and 7 to 9 the level won stars.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [Header("Managers")]
    public GameFlowManager GFM;
    [Header("Sources")]
    public AudioSource musicSource;
    public AudioSource soundsSource;
    [Header("Clips")]
    public AudioClip[] clips;

    private int buttonClip = 1;
    private int tileSwipeClip = 2;

    public IEnumerator InitializeSoundsAndMusic()
    {
        musicSource.loop = true;
        StartOrStopSounds(GFM.sounds);
        if (GFM.music)
        {
            StartOrStopMusic(true);
        }
        yield return null;
    }

    public void StartOrStopMusic(bool startStop)
    {
        if (startStop)
        {
            musicSource.Play();
        }
        else
        {
            musicSource.Pause();
        }
    }

    public void StartOrStopSounds(bool startStop)
    {
        soundsSource.mute = !startStop;
    }

    public void PlayAudioClip(int clipID)
    {
        soundsSource.PlayOneShot(clips[clipID]);
    }

    public void PlayButtonSound()
    {
        PlayAudioClip(buttonClip);
    }

    public void PlayTileSwipeSound()
    {
        PlayAudioClip(tileSwipeClip);
    }
}
