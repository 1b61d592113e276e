/*
 * Keeps a single music player alive across scene loads and carries the SFX volume setting with it.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private static MusicManager instance = null;
    public static MusicManager Instance
    {
        get { return instance; }
    }
    private AudioClip playing;
    private float sfxVolume = 1.0f;

    void Awake()
    {
        playing = GetComponent<AudioSource>().clip;

        if (instance != null && instance != this)
        {
            // With a different clip, this copy takes the old one's SFX and music volume and
            // replaces it; with the same clip, the old one keeps playing and this copy is
            // destroyed.
            if (instance.playing != playing)
            {
                sfxVolume = instance.GetSFXVolume();
                GetComponent<AudioSource>().volume = instance.GetComponent<AudioSource>().volume;
                Destroy(instance.gameObject);
                instance = this;
            }
            else
            {
                Destroy(this.gameObject);
                // Returning skips DontDestroyOnLoad for the object being destroyed.
                return;
            }
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public float GetSFXVolume()
    {
        return sfxVolume;
    }
    public void SetSFXVolume(float value)
    {
        sfxVolume = value;
    }
}
