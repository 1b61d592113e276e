/*
 * Destroys its own GameObject once the attached particle system stops playing.
 */
using UnityEngine;

public class ParticleDestroy : MonoBehaviour {

    ParticleSystem ps;

	void Start () {
        ps = GetComponent<ParticleSystem>();
	}
	
	void Update () {
        if (!ps.isPlaying)
        {
            Destroy(gameObject);
        }
	}
}
