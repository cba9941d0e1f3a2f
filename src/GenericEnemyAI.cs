/*
 * Fires an aimed bullet at the player whenever its tick cooldown has run out and the player is
 * within SightRange.
 */
using UnityEngine;

public class GenericEnemyAI : MonoBehaviour {
    public GameObject Bullet;
    public float BulletSpeed;
    public int TimeToShoot;
    public float MoveSpeed;
    public float SightRange;
    int attackTime;

    // Use this for initialization
    void Start () {
        attackTime = TimeToShoot;
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // attackTime keeps falling while the player is out of range, so the enemy fires on the
        // first tick the player comes within SightRange.
        if (attackTime <= 0)
        {
            if (FindDistanceToPlayer() <= SightRange)
            {
                Shoot();
                attackTime = TimeToShoot;
            }
        }

        // The reset is followed by this decrement, so with a TimeToShoot of 60 the next shot comes
        // 60 ticks after the last.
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
            return Mathf.Sqrt(targetDir.y* targetDir.y + targetDir.x * targetDir.x);
        } 

        // With no Player-tagged object the distance is 0, which passes the range check. Shoot then
        // does nothing, but the cooldown is still reset.
        return 0;
        
    }


    private void Shoot()
    {
        GameObject target;
        target = GameObject.FindGameObjectWithTag("Player");
        if (target)
        {
            Vector3 targetDir;
            targetDir = target.gameObject.transform.position;
            targetDir.x = targetDir.x - (this.transform.position).x;
            targetDir.y = targetDir.y - (this.transform.position).y;
            // The heading uses only x and y. For example, a player straight to the right gives
            // angle 0 and a bullet velocity of (BulletSpeed, 0).
            float angle = (Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg) % 360;
            GameObject bullet = Instantiate(Bullet, this.transform.position, Quaternion.Euler(new Vector3(0, 0, angle - 90)));
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(BulletSpeed * Mathf.Cos(angle * Mathf.Deg2Rad), BulletSpeed * Mathf.Sin(angle * Mathf.Deg2Rad));
            Destroy(bullet, 10);
        }
    }
}
