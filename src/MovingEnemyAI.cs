/*
 * Chases the player and damages on contact. Once its cooldown has run out and the player is within
 * SightRange, it re-aims its velocity straight at the player every fixed tick. Touching the player
 * in that state deals damage and restarts the 120-tick cooldown. The sprite flip and the AIsMoving
 * flag follow the velocity after each re-aim.
 */
using UnityEngine;

public class MovingEnemyAI : MonoBehaviour {

    public float SightRange;
    int attackTime;
    int timeToAttack = 120;
    float MoveSpeed = 4.0f;

    // Use this for initialization
    void Start()
    {
        attackTime = timeToAttack;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Until the cooldown ends the velocity is not rewritten here, so after a hit the enemy is
        // not re-aimed for 120 ticks.
        if (attackTime <= 0)
        {
            if (FindDistanceToPlayer() <= SightRange)
            {
                MoveToPlayer();

                Vector2 vel = GetComponent<Rigidbody2D>().velocity;
                if (vel.x < 0)
                {
                    gameObject.GetComponent<SpriteRenderer>().flipX = true;
                }
                else if (vel.x > 0)
                {
                    gameObject.GetComponent<SpriteRenderer>().flipX = false;
                }
                Animator anim;
                anim = gameObject.GetComponent<Animator>();
                // The flag goes false only when both components are exactly zero.
                if (vel.y == 0f && vel.x == 0f)
                {
                    anim.SetBool("AIsMoving", false);
                }
                else
                {
                    anim.SetBool("AIsMoving", true);
                }
            }
        }
        attackTime--;
    }
    

    private float FindDistanceToPlayer()
    {
        GameObject target;
        target = GameObject.FindGameObjectWithTag("Player");
        if (target)
        {
            Vector3 targetDir;
            targetDir = target.gameObject.transform.position;
            targetDir.x = targetDir.x - (this.transform.position).x;
            targetDir.y = targetDir.y - (this.transform.position).y;
            return Mathf.Sqrt(targetDir.y * targetDir.y + targetDir.x * targetDir.x);
        }

        // No Player-tagged object gives a distance of 0, which passes the range check;
        // MoveToPlayer then leaves the velocity unchanged.
        return 0;

    }

    private void MoveToPlayer()
    {
        GameObject target;
        target = GameObject.FindGameObjectWithTag("Player");
        if (target)
        {
            // There is no random spread here: the speed of 4 is applied along the exact heading,
            // so a player at 45 degrees gives a velocity of about (2.83, 2.83).
            float angle = GetAngleToTargetDeg(target) % 360;
            GetComponent<Rigidbody2D>().velocity = new Vector2(MoveSpeed * Mathf.Cos(angle * Mathf.Deg2Rad), MoveSpeed * Mathf.Sin(angle * Mathf.Deg2Rad));
        }
    }

    private float GetAngleToTargetDeg(GameObject target)
    {
        Vector3 targetDir;
        targetDir = target.gameObject.transform.position;
        targetDir.x = targetDir.x - (this.transform.position).x;
        targetDir.y = targetDir.y - (this.transform.position).y;
        return Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Collisions while the cooldown is still running do no damage.
        if (coll.gameObject.tag == "Player" && attackTime <= 0)
        {
            coll.gameObject.GetComponent<HealthScript>().reduceHealth();
            attackTime = timeToAttack;
        }

    }
}
