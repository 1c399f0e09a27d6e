using UnityEngine;

/// <summary>
/// Holds the game's sounds and plays them through the AudioSource on its GameObject.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip jump;
    public AudioClip coin;
    public AudioClip treasure;
    public AudioClip gameOver;
    public AudioClip canon;

    void Start()
    {
        instance = this;
    }

    public void PlaySound(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
