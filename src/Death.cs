/*
 * Runs a player's death and respawn as coroutines: DieCo takes a life, credits the killer, hides
 * and freezes the player and, unless lives are gone, brings it back at its starting point after
 * respawnDelay. InvulnerabilityCo then flashes the sprite before clearing invulnerable. The
 * invulnerable flag, set at death, turns away further deaths until shortly after flashing ends,
 * and respawning tells PlayerController to re-grab weapons rather than spawn them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Threading;

public class Death : MonoBehaviour {

    private Vector2 respawnPoint;
    private Mutex mut = new Mutex();
    public GameObject deathParticle;
    public float invulnerabilityPeriod;
    public int flashingFrequency;
    private bool invulnerable;
    private bool respawning;
    public float respawnDelay;
    public Text lives;

	void Start () {
        // The position at Start becomes the fixed respawn point.
        respawnPoint = transform.position;
    }
	
	void Update () {
        
    }

    public void Die(GameObject killer)
    {
        StartCoroutine("DieCo", killer);
    }

    IEnumerator DieCo(GameObject killer)
    {
        mut.WaitOne();
        if (invulnerable) { mut.ReleaseMutex(); yield break; }
        invulnerable = true;
        respawning = true;
        // Each death removes the last character of the lives text.
        lives.text = lives.text.Substring(0, lives.text.Length - 1);
        killer.GetComponent<PlayerController>().IncreasePoint();
        Instantiate(deathParticle, this.transform.position, this.transform.rotation);
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        GetComponent<PolygonCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<PlayerController>().DestroyWeapon();
        // DecreaseLife must run before the GetDead check below, since it is what sets the dead
        // flag.
        GetComponent<PlayerController>().DecreaseLife();
        GetComponent<AudioBehavior>().playDie();
        if (GetComponent<PlayerController>().GetDead()) { gameObject.SetActive(false); yield break; }
        GetComponent<PlayerController>().enabled = false;
        transform.position = respawnPoint;

        yield return new WaitForSeconds(respawnDelay);

        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        GetComponent<PlayerController>().enabled = true;
        GetComponent<PolygonCollider2D>().enabled = true;
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<AnimationBehavior>().Respawn();
        GetComponent<AudioBehavior>().playRespawn();

        // Waits another half respawnDelay before flashing starts, with invulnerable still set.
        yield return new WaitForSeconds(respawnDelay / 2);

        StartCoroutine("InvulnerabilityCo");
    }

    IEnumerator InvulnerabilityCo()
    {
        respawning = false;
        // Hidden steps last period divided by twice the frequency, and visible steps last twice
        // period divided by frequency; e.g. period 2 and frequency 4 give hidden 0.25 s, visible 1
        // s, hidden 0.25 s, visible 1 s. The sprite was just re-enabled, so the first step hides
        // it.
        for (int i = 0; i < flashingFrequency; i++)
        {
            if (GetComponent<SpriteRenderer>().enabled)
            {
                GetComponent<SpriteRenderer>().enabled = false;
                yield return new WaitForSeconds(invulnerabilityPeriod / (flashingFrequency * 2));
            }
            else
            {
                GetComponent<SpriteRenderer>().enabled = true;
                yield return new WaitForSeconds(invulnerabilityPeriod / (flashingFrequency / 2f));
            }
        }
        if (!GetComponent<SpriteRenderer>().enabled) { GetComponent<SpriteRenderer>().enabled = true; }

        mut.ReleaseMutex();

        yield return new WaitForSeconds(.1f);

        mut.WaitOne();
        invulnerable = false;
        mut.ReleaseMutex();
    }

    public bool GetInvulnerable()
    {
        return invulnerable;
    }

    public bool GetRespawning()
    {
        return respawning;
    }

    public void DestroyText()
    {
        Destroy(lives);
    }
}
