/*
 * Drives a thrown weapon: it ignores physical collisions with players present at Start and shows a
 * deadly state at or above killVelocity. Its trigger returns it to the thrower at any speed. It
 * kills another player only at kill speed, crediting the thrower through Death.Die.
 */
using UnityEngine;

public class WeaponBehavior : MonoBehaviour {

    public float killVelocity;
    private GameObject master;

	public void SetMaster(GameObject master)
    {
        this.master = master;
    }

	void Start () {
        GameObject[] allPlayers = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < allPlayers.Length; i++)
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<BoxCollider2D>(), allPlayers[i].GetComponent<PolygonCollider2D>());
        }
	}
	
	void Update () {
        if (GetComponent<Rigidbody2D>().velocity.magnitude >= killVelocity)
        {
            GetComponent<Animator>().SetBool("deadly", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("deadly", false);
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // master is set right after Instantiate by the thrower's throw method.
        if (other.gameObject == master)
        {
            other.gameObject.GetComponent<PlayerController>().GrabWeapon();
            Destroy(gameObject);
        }
        else if (other.gameObject.tag == "Player")
        {
            if (GetComponent<Rigidbody2D>().velocity.magnitude >= killVelocity)
            {
                other.gameObject.GetComponent<Death>().Die(master);
            }
        }
    }
}
