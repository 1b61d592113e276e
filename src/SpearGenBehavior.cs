/*
 * Re-arms a player who has gone without a weapon for waitTime. Update starts Timer when the player
 * stops carrying, Timer sets active and plays a sound, and the next Update switches the animator
 * on. While active, the player touching the trigger gets DestroyWeapon, which re-arms them and
 * removes their thrown weapon; carrying again resets everything.
 */
using UnityEngine;
using System.Collections;

public class SpearGenBehavior : MonoBehaviour {

    public GameObject player;
    public float waitTime;
    private bool active;
    private bool counting;
    private Animator animator;
    public AudioClip generatedSpear;

    void Start()
    {
        active = false;
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (player.GetComponent<PlayerController>().GetCarry())
        {
            active = false;
            counting = false;
            StopCoroutine("Timer");
            if (animator.GetBool("active"))
            {
                animator.SetBool("active", false);
            }
        }
        else if (!counting && !active)
        {
            // counting keeps the timer from restarting every frame while it runs.
            counting = true;
            StartCoroutine ("Timer");
        }
        if (active && counting)
        {
            counting = false;
            animator.SetBool("active", true);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (active && other.gameObject == player)
        {
            player.GetComponent<PlayerController>().DestroyWeapon();
            active = false;
            counting = false;

            animator.SetBool("active", false);
        }
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(waitTime);
        active = true;
        GetComponent<AudioSource>().PlayOneShot(generatedSpear);
    }
}
