/*
 * Runs the player's weapons on the fixed physics step. Each step it reads facing from the movement
 * axes, applies weapon-key swaps, advances or starts an attack, and builds a wall from collected
 * bricks. The weapons the player has unlocked are kept as a bitmask in which bit n unlocks weapon
 * n, and SetWeapon switches only to an unlocked weapon. attackTime and weaponOffset are shared
 * state: HandleAttack pushes the weapon sprite out and back, and HandleDirection places the sprite
 * with that offset. Tagged pickups met in collisions set weapon bits and add ammo, bricks, damage,
 * health or speed.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour {
	public Sprite Fist;
	public Sprite Sword;
	public Sprite Pistol;
	public Sprite Shovel;
	public Sprite Shotgun;
	public Sprite GolfClub;
	public Sprite ThrowingStar;
	public GameObject WeaponSprite;
	public GameObject Hitbox0;
	public GameObject Hitbox1;
	public GameObject Hitbox2;
	public GameObject Hitbox3;
	public GameObject Hitbox4;
	public GameObject Hitbox5;
	public GameObject Hitbox6;
	public GameObject Wall;

	/// <summary>
	/// Index of the equipped weapon, 0 to 6, used to choose sprite, hitbox, timing and ammo.
	/// </summary>
	private int curWep;
	/// <summary>
	/// Unlock bitmask: weapon n is usable when bit 1 &lt;&lt; n is set, so 1 means only the fist is
	/// unlocked.
	/// </summary>
	private int wepsAvailable;
	/// <summary>
	/// Facing, where 0 is right, 1 up, 2 left and 3 down; multiplying by 90 gives the facing angle
	/// in degrees.
	/// </summary>
	private int curDirection;
	/// <summary>
	/// Fixed steps left in the current swing; 0 means idle.
	/// </summary>
	private int attackTime;
	/// <summary>
	/// Unit facing components (-1, 0 or 1) that scale weaponOffset when the sprite is placed.
	/// </summary>
	private int xOffset;
	private int yOffset;

	private int numBricks;
	/// <summary>
	/// Steps until another wall may be built. It is decremented every step, so it goes negative
	/// while idle.
	/// </summary>
	private int brickCD;

	private int ammoPistol;
	private int ammoShotgun;
	private int ammoStars;

	private int damageMultiplier;

	/// <summary>
	/// Swing lengths in fixed steps, one per weapon index.
	/// </summary>
	private int wep0Time = 16;
	private int wep1Time = 12;
	private int wep2Time = 45;
	private int wep3Time = 6;
	private int wep4Time = 90;
	private int wep5Time = 30;
	private int wep6Time = 20;
	private int bricksForWall = 3;

	/// <summary>
	/// Per-step change to weaponOffset during a swing. For the fist (16 steps, half 8), eight steps
	/// of +0.045 take it from 0.6 to 0.96, and eight steps of -0.045 bring it back.
	/// </summary>
	private float wep0dist = 0.045f;
	private float wep1dist = 0.065f;
	private float wep2dist = -0.005f;
	private float wep3dist = 0.065f;
	private float wep4dist = -0.003f;
	private float wep5dist = 0.040f;
	private float wep6dist = -0.035f;

	private float baseWeaponOffset = 0.6f;
	private float weaponOffset;


	// This function is automatically called when the game starts.
	private void Start() {
		wepsAvailable = 1;
		SetWeapon(0);
		curDirection = 0;
		attackTime = 0;
		xOffset = 0;
		yOffset = 0;
		numBricks = 0;
		brickCD = 0;
		ammoPistol = 0;
		ammoShotgun = 0;
		ammoStars = 0;
		damageMultiplier = 1;
		weaponOffset = baseWeaponOffset;

		// Seeds Unity's generator from the seconds field (0–59) of the clock; the shotgun spread
		// draws from it.
		Random.InitState(System.DateTime.Now.Second);
	}

	/// <summary>
	/// HandleDirection runs before HandleAttack, so the sprite is placed with the offset left by
	/// the previous step.
	/// </summary>
	private void FixedUpdate() {
		HandleDirection();
		HandleWeaponSwap();
		HandleAttack();
		brickCD--;
		if(Input.GetAxis("Fire2") != 0) {
			BuildWall();
		}
	}

	private void BuildWall() {
		// Needs at least three bricks and an expired cooldown; holding Fire2 then builds one wall
		// every 60 steps while bricks last.
		if(numBricks >= bricksForWall && brickCD <= 0) {
			float dir = curDirection * 90;
			Vector3 pos = transform.position;
			// The wall goes 1.2 units (twice the base offset) from the player along the facing.
			if(curDirection == 0) {pos.x = pos.x + (2 * baseWeaponOffset); }
			else if(curDirection == 1) {pos.y = pos.y + (2 * baseWeaponOffset); }
			else if(curDirection == 2) {pos.x = pos.x - (2 * baseWeaponOffset); }
			else if(curDirection == 3) {pos.y = pos.y - (2 * baseWeaponOffset); }
			Instantiate(Wall, pos, Quaternion.Euler(new Vector3(0,0,dir - 180)));
			numBricks -= bricksForWall;
			brickCD = 60;
		}
	}

	private void HandleAttack() {
		int wepTime;
		float dist;
		GameObject weapon;

		// Unknown indices fall back to the fist's values.
		switch (curWep) {
			case 0:
				wepTime = wep0Time;
				dist = wep0dist;
				weapon = Hitbox0;
				break;
			case 1:
				wepTime = wep1Time;
				dist = wep1dist;
				weapon = Hitbox1;
				break;
			case 2:
				wepTime = wep2Time;
				dist = wep2dist;
				weapon = Hitbox2;
				break;
			case 3:
				wepTime = wep3Time;
				dist = wep3dist;
				weapon = Hitbox3;
				break;
			case 4:
				wepTime = wep4Time;
				dist = wep4dist;
				weapon = Hitbox4;
				break;
			case 5:
				wepTime = wep5Time;
				dist = wep5dist;
				weapon = Hitbox5;
				break;
			case 6:
				wepTime = wep6Time;
				dist = wep6dist;
				weapon = Hitbox6;
				break;
			default:
				wepTime = wep0Time;
				dist = wep0dist;
				weapon = Hitbox0;
				break;
		}

		// The first half of a swing (attackTime above wepTime / 2) moves the sprite outward and
		// the rest pulls it back. With 45 steps it gets 23 outward and 22 inward, so it ends one
		// step out until the idle reset.
		int halfWepTime = wepTime / 2;
		if(attackTime > 0) {
			if(attackTime > halfWepTime) {
				weaponOffset += dist;
			} else {
				weaponOffset -= dist;
			}
			attackTime--;
		} else if(Input.GetAxis("Fire1") != 0) {
			// attackTime is set before the ammo checks, so an empty gun still plays the swing but
			// spawns nothing.
			attackTime = wepTime;
			float dir = curDirection * 90;
			if(curWep == 2){ 
				if(ammoPistol <= 0){
					return;
				}
				ammoPistol -= 1;
				// For ranged weapons these overrides come after attackTime is set, so they change
				// only projectile speed and lifetime, not the swing.
				dist = 0.2f;
				wepTime = 60;
			} else if (curWep == 4) {
				if(ammoShotgun <= 0) {
					return;
				}
				ammoShotgun -= 1;
				dist = 0.17f;
				wepTime = 35;
			} else if (curWep == 6) {
				if(ammoStars <= 0) {
					return;
				}
				ammoStars -= 1;
				dist = 0.15f;
				wepTime = 50;
			}

			// Pistol fires 2, shotgun 8, golf club 4, and every other weapon 1.
			int bullets = 1;
			if(curWep == 2) {
				bullets = 2;
			} else if (curWep == 4) {
				bullets = 8;
			} else if (curWep == 5) {
				bullets = 4;
			}

			// damageMultiplier starts at 1 and each DoubleDamage pickup adds 1, so it multiplies
			// the projectile count. After two pickups the shotgun fires 8 × 3 = 24 pellets.
			bullets *= damageMultiplier;

			for(int k = 0; k < bullets; k++) {
				float speed = dist;
				if(curWep == 4) {
					// Each shotgun pellet's speed varies by up to 0.02 from dist, its heading by up to 30 degrees.
					speed += Random.Range(-0.02f,0.02f);
					dir = curDirection * 90 + Random.Range(-30f,30f);
				}
				var bullet = Instantiate(weapon, WeaponSprite.transform.position, Quaternion.Euler(new Vector3(0,0,dir - 180)));
				// Speed is 30 × speed units per second along the facing. Pistol example: 30 × 0.2 =
				// 6. For melee hitboxes with a negative dist, the hitbox travels backwards.
				bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(30 * speed * Mathf.Cos(dir * Mathf.Deg2Rad), 30 * speed * Mathf.Sin(dir * Mathf.Deg2Rad));
				
				// Lifetime in seconds is wepTime / 60: for example 1 s for a pistol shot and about
				// 0.27 s for the fist.
				Destroy(bullet, wepTime / 60.0f);
			}
		} else {
			// With no swing and no fire input, the sprite returns to its resting distance.
			weaponOffset = baseWeaponOffset;
		}
	}

	private void HandleWeaponSwap() {
		// The first pressed key in this order wins; locked weapons are ignored by SetWeapon.
		if(Input.GetAxis("Wep0") != 0) {
			SetWeapon(0);
		} else if(Input.GetAxis("Wep1") != 0) {
			SetWeapon(1);
		} else if(Input.GetAxis("Wep2") != 0) {
			SetWeapon(2);
		} else if(Input.GetAxis("Wep3") != 0) {
			SetWeapon(3);
		} else if(Input.GetAxis("Wep4") != 0) {
			SetWeapon(4);
		} else if(Input.GetAxis("Wep5") != 0) {
			SetWeapon(5);
		} else if(Input.GetAxis("Wep6") != 0) {
			SetWeapon(6);
		}
	}

	private void HandleDirection() {
		Vector3 pos = WeaponSprite.transform.position;
		
		// Vertical is checked first, so on a diagonal the horizontal branch below overrides it and
		// the facing is sideways. Inputs within ±0.1 leave the facing unchanged.
		if(Input.GetAxis("Vertical") > 0.1f){
			pos.z = 1;
			yOffset = 1;
			xOffset = 0;
			WeaponSprite.GetComponent<SpriteRenderer>().flipX = true;
			WeaponSprite.transform.rotation = new Quaternion(1, 1, 0, 0);
			curDirection = 1;
		}
		else if(Input.GetAxis("Vertical") < -0.1f){
			pos.z = -1;
			yOffset = -1;
			xOffset = 0;
			WeaponSprite.GetComponent<SpriteRenderer>().flipX = false;
			WeaponSprite.transform.rotation = new Quaternion(1, 1, 0, 0);
			curDirection = 3;
		}

		if(Input.GetAxis("Horizontal") > 0.1f){
			xOffset = 1;
			yOffset = 0;
			WeaponSprite.GetComponent<SpriteRenderer>().flipX = true;
			WeaponSprite.transform.rotation = new Quaternion(0, 0, 0, 0);
			curDirection = 0;
		}
		else if(Input.GetAxis("Horizontal") < -0.1f){
			xOffset = -1;
			yOffset = 0;
			WeaponSprite.GetComponent<SpriteRenderer>().flipX = false;
			WeaponSprite.transform.rotation = new Quaternion(0, 0, 0, 0);
			curDirection = 2;
		}

		// The sprite sits weaponOffset units from the player along the last facing, even with no
		// input.
		pos.x = this.transform.position.x + weaponOffset * xOffset;
		pos.y = this.transform.position.y + weaponOffset * yOffset;

		WeaponSprite.transform.position = pos;
	}

	private void SetWeapon(int wep, int scrolling = 0) {
		// A change of requested weapon cancels any swing and resets the offset, even when the
		// weapon is locked and curWep stays unchanged.
		if(wep != curWep) {
			attackTime = 0;
			weaponOffset = baseWeaponOffset;
		}
		if(wep == 0 && (wepsAvailable & 1) != 0) {
			WeaponSprite.GetComponent<SpriteRenderer>().sprite = Fist;
			curWep = wep;
		} else if(wep == 1 && (wepsAvailable & 2) != 0) {
			WeaponSprite.GetComponent<SpriteRenderer>().sprite = Sword;
			curWep = wep;
		} else if(wep == 2 && (wepsAvailable & 4) != 0) {
			WeaponSprite.GetComponent<SpriteRenderer>().sprite = Pistol;
			curWep = wep;
		} else if(wep == 3 && (wepsAvailable & 8) != 0) {
			WeaponSprite.GetComponent<SpriteRenderer>().sprite = Shovel;
			curWep = wep;
		} else if(wep == 4 && (wepsAvailable & 16) != 0) {
			WeaponSprite.GetComponent<SpriteRenderer>().sprite = Shotgun;
			curWep = wep;
		} else if(wep == 5 && (wepsAvailable & 32) != 0) {
			WeaponSprite.GetComponent<SpriteRenderer>().sprite = GolfClub;
			curWep = wep;
		} else if(wep == 6 && (wepsAvailable & 64) != 0) {
			WeaponSprite.GetComponent<SpriteRenderer>().sprite = ThrowingStar;
			curWep = wep;
		}
		return;
	}

	public int GetWeapons() {
		return wepsAvailable;
	}

	public int GetNumBricks() {
		return numBricks;
	}

	public int GetAmmoPistol() {
		return ammoPistol;
	}

	public int GetAmmoShotgun() {
		return ammoShotgun;
	}

	public int GetAmmoStars() {
		return ammoStars;
	}

	private void OnCollisionEnter2D(Collision2D coll) {
		// Each recognised pickup is destroyed on contact. Weapon pickups unlock their bit and
		// equip the weapon at once, and ranged ones also add ammo, so a repeat pistol pickup still
		// adds 8 rounds.
		if(coll.gameObject.tag == "Weapon1") {
			Destroy(coll.gameObject);
			wepsAvailable |= 2;
			SetWeapon(1);
		} else if(coll.gameObject.tag == "Weapon2") {
			Destroy(coll.gameObject);
			wepsAvailable |= 4;
			SetWeapon(2);
			ammoPistol += 8;
		} else if(coll.gameObject.tag == "Weapon3") {
			Destroy(coll.gameObject);
			wepsAvailable |= 8;
			SetWeapon(3);
		} else if(coll.gameObject.tag == "Weapon4") {
			Destroy(coll.gameObject);
			wepsAvailable |= 16;
			SetWeapon(4);
			ammoShotgun += 4;
		} else if(coll.gameObject.tag == "Weapon5") {
			Destroy(coll.gameObject);
			wepsAvailable |= 32;
			SetWeapon(5);
		} else if(coll.gameObject.tag == "Weapon6") {
			Destroy(coll.gameObject);
			wepsAvailable |= 64;
			SetWeapon(6);
			ammoStars += 10;
		} else if(coll.gameObject.tag == "Health"){
			Destroy(coll.gameObject);
			gameObject.GetComponent<HealthScript>().increaseHealth();
		} else if(coll.gameObject.tag == "Brick"){
			Destroy(coll.gameObject);
			numBricks ++;
		} else if(coll.gameObject.tag == "DoubleDamage"){
			Destroy(coll.gameObject);
			// Each pickup adds one more copy of every projectile fired.
			damageMultiplier ++;
		} else if(coll.gameObject.tag == "SpeedUp"){
			Destroy(coll.gameObject);
			// Each pickup adds 1.2 to the movement multiplier, so the boosts stack.
			gameObject.GetComponent<Basic2DMovement>().velocityMultiplier += 1.2f;
		} else if(coll.gameObject.tag == "AmmoPistol"){
			Destroy(coll.gameObject);
			ammoPistol += 8;
		} else if(coll.gameObject.tag == "AmmoShotgun"){
			Destroy(coll.gameObject);
			ammoShotgun += 4;
		}
	}

}
