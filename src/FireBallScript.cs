/*
 * Fireball projectile that destroys itself after ten seconds, or on its first qualifying trigger
 * contact, spawning HitParticle where it is on each hit.
 */
using UnityEngine;

public class FireBallScript : MonoBehaviour
{
    public GameObject HitParticle;

	// Use this for initialization
	void Start ()
    {
        Destroy(this.gameObject, 10f);
	}

    void OnTriggerEnter(Collider other)
    {
        // Players and opponents are matched by their parent's tag; the parent gets a "FireBallHit"
        // message, and the return skips the terrain and spike checks.
        if(other.transform.parent != null)
        {
            if (other.transform.parent.tag == "Player" || other.transform.parent.tag == "Opponent")
            {
                other.transform.parent.SendMessage("FireBallHit");
                Instantiate(HitParticle, transform.position, transform.rotation);
                Destroy(this.gameObject);
                return;
            }
        }

        // hits terrain, but destroys our object
        if(other.tag == "Untagged")
        {
            // Untagged colliders stop the fireball only on layer 0 or 10.
            if (other.gameObject.layer == 0 || other.gameObject.layer == 10)
            {
                Instantiate(HitParticle, transform.position, transform.rotation);
                Destroy(this.gameObject);
            }
        }

        // check for spikes
        if(other.tag == "Spikes")
        {
            Instantiate(HitParticle, transform.position, transform.rotation);
            Destroy(this.gameObject);
        }

    }


}
