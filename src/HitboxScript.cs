/*
 * A hitbox that damages objects on layers 10, 11 or 13 that it collides with, and destroys itself
 * on any collision.
 */
using UnityEngine;

public class HitboxScript : MonoBehaviour {

    /// <summary>
    /// The hitbox is destroyed when the count reaches exactly 0. The default of -1 only goes
    /// further negative, so such a hitbox lives until it collides, while a value of 3 removes it on
    /// the fourth tick.
    /// </summary>
    public int HitboxLifetime = -1;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (HitboxLifetime == 0)
        {
            Destroy(this.gameObject);
        }

        HitboxLifetime--;

	}

    void OnCollisionEnter2D(Collision2D coll)
    {

        if (coll.gameObject.layer == 11)
        {
            coll.gameObject.GetComponent<HealthScript>().reduceHealth();
        }
        else if (coll.gameObject.layer == 10)
        {
            coll.gameObject.GetComponent<HealthScript>().reduceHealth();
        }
        else if (coll.gameObject.layer == 13)
        {
            coll.gameObject.GetComponent<HealthScript>().reduceHealth();
        }

        Destroy(this.gameObject);
    }

}
