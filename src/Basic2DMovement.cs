/*
 * Moves the object each frame from the Horizontal and Vertical input axes by writing its
 * Rigidbody2D velocity. It also flips the sprite to face the horizontal direction and sets the
 * Animator's IsMoving flag, and enableMovement gates all of this.
 */
using UnityEngine;

public class Basic2DMovement : MonoBehaviour {
    public float velocityMultiplier;
    private Vector3 vel;
    private Animator anim;
    public bool enableMovement = true;
    // Use this for initialization
    void Start () {
        vel.z = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if (enableMovement) {
            //Handling animation, if we have a the movement WASD buttons are being pressed then play corresponding animations
            anim = gameObject.GetComponent<Animator>();
            if (Input.GetAxis("Horizontal") != 0)
            {
                // The axis value is scaled by velocityMultiplier, e.g. an axis of -0.5 with a
                // multiplier of 4 gives vel.x = -2 and the sprite flips to face left.
                vel.x = Input.GetAxis("Horizontal") * velocityMultiplier;
                if (vel.x < 0)
                {
                    gameObject.GetComponent<SpriteRenderer>().flipX = true;
                }
                else if (vel.x > 0)
                {
                    gameObject.GetComponent<SpriteRenderer>().flipX = false;
                }
            }
            else
            {
                // With no horizontal input flipX keeps its last value, so the sprite keeps facing
                // the way it last moved.
                vel.x = 0;
            }
            if (Input.GetAxis("Vertical") != 0)
            {
                vel.y = Input.GetAxis("Vertical") * velocityMultiplier;
            }
            else
            {
                vel.y = 0;
            }
            if (vel.y == 0 && vel.x == 0)
            {
                anim.SetBool("IsMoving", false);
            }
            else
            {
                anim.SetBool("IsMoving", true);
            }
            GetComponent<Rigidbody2D>().velocity = vel;
        }
    }
}
