/*
 * Acts as a one-time trigger for the boss fight. When the player collides with it, it shows and
 * makes solid six wall objects, enables BossAI on the boss and spawns the MusicPlayer prefab at
 * its own position. It then destroys itself, so the sequence cannot run again.
 */
using UnityEngine;

public class BossFightEnable : MonoBehaviour {
    public GameObject Boss;
    public GameObject Wall1;
    public GameObject Wall2;
    public GameObject Wall3;
    public GameObject Wall4;
    public GameObject Wall5;
    public GameObject Wall6;
    public GameObject MusicPlayer;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
	}
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player") {
            // Each wall needs both its SpriteRenderer and its BoxCollider2D enabled; enabling only
            // one leaves the wall either invisible or passable.
            Wall1.GetComponent<SpriteRenderer>().enabled = true;
            Wall1.GetComponent<BoxCollider2D>().enabled = true;
            Wall2.GetComponent<SpriteRenderer>().enabled = true;
            Wall2.GetComponent<BoxCollider2D>().enabled = true;
            Wall3.GetComponent<SpriteRenderer>().enabled = true;
            Wall3.GetComponent<BoxCollider2D>().enabled = true;
            Wall4.GetComponent<SpriteRenderer>().enabled = true;
            Wall4.GetComponent<BoxCollider2D>().enabled = true;
            Wall5.GetComponent<SpriteRenderer>().enabled = true;
            Wall5.GetComponent<BoxCollider2D>().enabled = true;
            Wall6.GetComponent<SpriteRenderer>().enabled = true;
            Wall6.GetComponent<BoxCollider2D>().enabled = true;
            Boss.GetComponent<BossAI>().SetEnabled(true);
            Instantiate(MusicPlayer, this.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            Destroy(this.gameObject);
        }
    }

}
