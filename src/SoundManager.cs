/*
 * Plays sound effects on this object's AudioSource, but only while DataInfo has sound switched on.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioClip attack;
    public AudioClip dead;
    public AudioClip readyGo;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void SetAudio(int i)
    {
        if (!DataInfo.Instance.isSound)
        {
            return;
        }

        // A clip that is still playing is never cut off here; the request is dropped. A value of i
        // other than 1, 2 or 3 plays nothing.
        if (audioSource.isPlaying)
        {
            return;
        }

        if (i == 1)
        {
            audioSource.clip = attack;
            audioSource.Play();
        }
        else if (i == 2)
        {
            audioSource.clip = dead;
            audioSource.Play();
        }
        else if (i == 3)
        {
            audioSource.clip = readyGo;
            audioSource.Play();
        }

    }

    /// <summary>
    /// Unlike SetAudio, this replaces and restarts whatever is playing.
    /// </summary>
    public void PlayAudio(AudioClip clip)
    {
        if (!DataInfo.Instance.isSound)
        {
            return;
        }
        audioSource.clip = clip;
        audioSource.Play();
    }



}
