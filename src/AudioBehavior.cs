/*
 * Plays the player's sound effects: each public method sends its assigned clip to the AudioSource
 * cached in Start through PlayOneShot, so a new sound layers over one still playing instead of
 * cutting it off.
 */
using UnityEngine;

public class AudioBehavior : MonoBehaviour {

    public AudioClip jump;
    public AudioClip throwWeapon;
    public AudioClip die;
    public AudioClip respawn;
    public AudioClip pickUp;

    private AudioSource source;

	void Start () {
        source = GetComponent<AudioSource>();
	}

    public void playJump()
    {
        source.PlayOneShot(jump);
    }

    public void playThrow()
    {
        source.PlayOneShot(throwWeapon);
    }

    public void playDie()
    {
        source.PlayOneShot(die);
    }

    public void playRespawn()
    {
        source.PlayOneShot(respawn);
    }

    public void playPickUp()
    {
        source.PlayOneShot(pickUp);
    }
}
