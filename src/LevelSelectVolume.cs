/*
 * Applies the MusicManager's stored SFX volume to this object's AudioSource once at start.
 */
using UnityEngine;

public class LevelSelectVolume : MonoBehaviour
{
    void Start()
    {
        GetComponent<AudioSource>().volume = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>().GetSFXVolume();
    }
}
