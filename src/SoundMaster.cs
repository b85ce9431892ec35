/*
 * Plays one-shot effects by index at the world origin and sets the main camera's AudioSource to a
 * song chosen by index.
 */
using UnityEngine;

public class SoundMaster : MonoBehaviour
{
    public AudioClip[] sound;
    public AudioClip[] song;
    private AudioSource audioSrc;

    void Awake()
    {
        audioSrc = Camera.main.GetComponent<AudioSource>();
    }

    public void PlaySoundEffect(int soundType)
    {
        AudioSource.PlayClipAtPoint(sound[soundType], Vector3.zero, 1.0f);
    }

    public void ChangeMusic(int music)
    {
        // With the same clip already set, the song is not restarted.
        if (audioSrc.clip != song[music])
        {
            audioSrc.clip = song[music];
            audioSrc.Play();
        }
    }
}
