/*
 * Plays the button click sound, and pauses or resumes all audio through the global AudioListener
 * pause flag.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    [SerializeField] AudioClip buttonClick;
    [SerializeField] AudioSource audioSource;
    [SerializeField] AudioSource bgAudioSource;

    void Awake() {
    }

    public void ButtonClick()
    {
        // PlayOneShot lets rapid clicks overlap instead of cutting each other off.
        audioSource.PlayOneShot(buttonClick);
    }

    public void ChangeSound(bool pause)
    {
        if (pause)
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }
    }
}
