/*
 * Runs the boss in fixed-step ticks. Until SetEnabled(true) is called, every 600th tick raises its
 * health and makes it faster. Once enabled, it periodically lunges toward the player with a random
 * spread and fires aimed bullets. Movement and shooting each keep their own tick counter, which is
 * compared with timeToMove and timeToShoot.
 */
using UnityEngine;

public class BossAI : MonoBehaviour {
    public GameObject Bullet;
    private bool enabledAI = false;
    int gameTime;
    int shootTime;
    int moveTime;
    /// <summary>
    /// These tick intervals drop by one per 600-tick step before the fight, down to their floors:
    /// timeToShoot reaches 30 after 30 steps, and timeToMove reaches 60 after 60.
    /// </summary>
    private int timeToShoot = 60;
    private int minTimeToShoot = 30;
    private int timeToMove = 120;
    private int minTimeToMove = 60;
    private float BulletSpeed = 6.0f;
    private float MoveSpeed = 7.0f;
    /// <summary>
    /// Half-width, in degrees, of the random spread added to the movement heading.
    /// </summary>
    private float accuracy = 60f;
    private float minAccuracy = 10f;

    // Use this for initialization
    void Start () {
        gameTime = 0;
        shootTime = 0;
        moveTime = 0;
    }
	
	// Update is called once per frame
	void FixedUpdate () {

        gameTime++;


        // The scaling only happens while the AI is still disabled, so the longer the fight is put
        // off, the tougher and faster the boss starts it.
        if (gameTime % 600 == 0 && !enabledAI)
        {
            gameObject.GetComponent<HealthScript>().increaseHealth();
            timeToShoot--;
            timeToMove--;
            BulletSpeed += 0.1f;
            MoveSpeed += 0.1f;

            if (timeToShoot < minTimeToShoot)
            {
                timeToShoot = minTimeToShoot;
            }
            
            if (timeToMove < minTimeToMove)
            {
                timeToMove = minTimeToMove;
            }

            if (accuracy < minAccuracy)
            {
                accuracy = minAccuracy;
            }
        }

        if (enabledAI)
        {
            // The counter is reset to 0 here and incremented at the end of the tick, so a move
            // happens every timeToMove ticks.
            if (moveTime >= timeToMove)
            {
                moveTime = 0;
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
                // A 0.2 tolerance on each velocity component decides the BIsMoving flag.
                if (Mathf.Abs(vel.y) <= 0.2f && Mathf.Abs(vel.x) <= 0.2f)
                {
                    anim.SetBool("BIsMoving", false);
                }
                else
                {
                    anim.SetBool("BIsMoving", true);
                }

    }

            if (shootTime >= timeToShoot)
            {
                shootTime = 0;
                ShootTowardsPlayer();
            }
            
            shootTime++;
            moveTime++;
        }
    }

    private void MoveToPlayer()
    {
        GameObject target;
        target = GameObject.FindGameObjectWithTag("Player");
        if (target)
        {
            // The heading is the angle to the player plus a uniform offset in [-accuracy,
            // accuracy]. With the player straight above (90) and accuracy 60, the boss moves
            // somewhere between 30 and 150 degrees.
            float angle = (GetAngleToTargetDeg(target) + Random.Range(-accuracy, accuracy)) % 360;
            GetComponent<Rigidbody2D>().velocity = new Vector2(MoveSpeed * Mathf.Cos(angle * Mathf.Deg2Rad), MoveSpeed * Mathf.Sin(angle * Mathf.Deg2Rad));
        }
    }

    private void ShootTowardsPlayer()
    {
        GameObject target;
        target = GameObject.FindGameObjectWithTag("Player");
        if (target)
        {
            float angle = GetAngleToTargetDeg(target) % 360;
            // The bullet's z rotation is the heading minus 90 degrees, and the bullet is destroyed
            // after 10 seconds unless something removes it first.
            GameObject bullet = Instantiate(Bullet, this.transform.position, Quaternion.Euler(new Vector3(0, 0, angle - 90)));
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(BulletSpeed * Mathf.Cos(angle * Mathf.Deg2Rad), BulletSpeed * Mathf.Sin(angle * Mathf.Deg2Rad));
            Destroy(bullet, 10);
        }
    }

    private float GetAngleToTargetDeg(GameObject target)
    {
        Vector3 targetDir;
        targetDir = target.gameObject.transform.position;
        targetDir.x = targetDir.x - (this.transform.position).x;
        targetDir.y = targetDir.y - (this.transform.position).y;
        // Atan2 gives the heading from this object to the target in the range -180 to 180 degrees,
        // measured from the positive x axis; z is ignored.
        return Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg;
    }
    
    public void SetEnabled(bool en) {
        enabledAI = en;
    }

}
