/*
 * These xUnit tests build the Map scene afresh in the constructor. They drive the game's scripts
 * by setting Engine.Axes, moving objects with MoveTo and calling Engine.Step, then read back
 * positions, velocities, health, weapon state and object names. Clones are found by the (Clone)
 * suffix that Instantiate adds. Many coordinates are the places Scenes.Map gives objects, such as
 * pickups at x = 2 + 2i on y = 0. Engine state is static, so each test depends on LoadScene
 * clearing the previous scene and on the constructor clearing held axes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Drives the game's scripts in the example's scenes through the stand-in engine's fixed steps.</summary>
public class GameTests
{
    /// <summary>
    /// The Axes dictionary is static and outlives a test, so it is cleared before the map loads.
    /// Random is not reseeded here, so tests that need fixed draws call Random.InitState
    /// themselves.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        Engine.Axes.Clear();
        SceneManager.LoadScene("Map", LoadSceneMode.Single);
    }

    /// <summary>
    /// Once the player is removed from the scene this finds no object and gives null.
    /// </summary>
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static WeaponScript Weapons => Player.GetComponent<WeaponScript>();
    static string WeaponShown => Weapons.WeaponSprite.GetComponent<SpriteRenderer>().sprite.name;
    /// <summary>
    /// First throws when nothing has the name, while Named gives an empty array.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
    static GameObject[] Named(string name) => Engine.Objects.Where(o => o.name == name).ToArray();
    static int Health(GameObject o) => o.GetComponent<HealthScript>().getHealth();
    static void MoveTo(GameObject o, float x, float y) => o.transform.position = new Vector3(x, y, 0);

    /// <summary>Runs fixed steps with the named axes held at 1 and every other at 0.</summary>
    static void Run(int steps, params string[] held)
    {
        Engine.Axes.Clear();
        foreach (var axis in held) Engine.Axes[axis] = 1;
        for (int i = 0; i < steps; i++) Engine.Step();
    }

    /// <summary>Puts the player on a pickup's place for one step.</summary>
    static void Collect(float x)
    {
        MoveTo(Player, x, 0);
        Run(1);
    }

    [Fact]
    public void ClickingPlayLoadsMap()
    {
        // The constructor loaded Map, so Menu is loaded again here. Its one object is the
        // MenuController holder.
        SceneManager.LoadScene("Menu", LoadSceneMode.Single);
        Engine.Objects.Single().GetComponent<MenuController>().ClickedPlay();
        Assert.Equal("Map", Engine.Scene);
        Assert.True(Player);
    }

    [Fact]
    public void AxesSetTheVelocityFacingAndIsMovingUnlessMovementIsOff()
    {
        var body = Player.GetComponent<Rigidbody2D>();
        Engine.Axes["Horizontal"] = -1;
        Engine.Axes["Vertical"] = 0.5f;
        Engine.Step();
        // With velocityMultiplier 5, the axes -1 and 0.5 give (-5, 2.5).
        Assert.Equal((-5f, 2.5f), (body.velocity.x, body.velocity.y));
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(Player.GetComponent<Animator>().GetBool("IsMoving"));
        Run(1, "Vertical");
        Assert.Equal((0f, 5f), (body.velocity.x, body.velocity.y));
        // With no horizontal input, the facing from the previous step is expected to stay flipped.
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        Run(1);
        Assert.False(Player.GetComponent<Animator>().GetBool("IsMoving"));

        Player.GetComponent<Basic2DMovement>().enableMovement = false;
        // With movement off, a velocity set by hand is expected to survive a step with Vertical
        // held.
        body.velocity = new Vector2(3, 0);
        Run(1, "Vertical");
        Assert.Equal((3f, 0f), (body.velocity.x, body.velocity.y));
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndJumpReloadsMap()
    {
        Run(2, "Horizontal");
        var camera = Find("Camera").transform.position;
        Assert.Equal((Player.transform.position.x, 0f, -10f), (camera.x, camera.y, camera.z));
        // The old player is kept so that after the reload it can be checked as destroyed, while
        // Player then finds the new one at x = 0.
        var player = Player;
        Run(1, "Jump");
        Assert.False(player);
        Assert.Equal("Map", Engine.Scene);
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void AWeaponPickupUnlocksAndEquipsItAndSwapsReachOnlyUnlockedWeapons()
    {
        // x = 4 is Weapon2's place (2 + 2 * 1).
        Collect(4);
        Assert.Equal(1 | 4, Weapons.GetWeapons());
        Assert.Equal("Pistol", WeaponShown);
        Assert.Empty(Named("Weapon2"));
        Run(1, "Wep1");
        Assert.Equal("Pistol", WeaponShown);
        Run(1, "Wep0");
        Assert.Equal("Fist", WeaponShown);
        Run(1, "Wep2");
        Assert.Equal("Pistol", WeaponShown);
    }

    [Fact]
    public void TheFistSendsAHitboxFromTheWeaponSpriteThatHurtsAnEnemyItTouches()
    {
        var enemy = Find("ShootingEnemy");
        Run(1, "Horizontal");
        // Moving to y = 5 takes the player off the pickup row. The enemy is put 1.7 to the right
        // on the same line.
        MoveTo(Player, 0, 5);
        MoveTo(enemy, 1.7f, 5);
        Run(1, "Fire1");
        var hitbox = Assert.Single(Named("Hitbox0(Clone)"));
        // The expected x is 0.6 plus one fixed step of movement at 1.35 per second, 0.6 + 0.027,
        // with a tolerance of 4 decimal places.
        Assert.Equal(0.6f + 1.35f * Engine.FixedDeltaTime, hitbox.transform.position.x, 4);
        Run(5);
        Assert.Equal(1, Health(enemy));
        Assert.Equal(10, Health(Player));
        Assert.False(hitbox);
    }

    [Fact]
    public void RangedWeaponsFireTheirCountWhileAmmoLastsAndDoubleDamageMultipliesIt()
    {
        Collect(4);
        MoveTo(Player, 0, 5);
        Run(1, "Fire1");
        Assert.Equal(2, Named("Hitbox2(Clone)").Length);
        Assert.Equal(7, Weapons.GetAmmoPistol());
        // Waits before collecting DoubleDamage at x = 16. The doubled count of 4 is then checked.
        Run(60);
        Collect(16);
        MoveTo(Player, 0, 5);
        Run(1, "Fire1");
        Assert.Equal(4, Named("Hitbox2(Clone)").Length);

        // x = 8 is Weapon4's place. The seed makes the pellet spread repeat from run to run.
        Collect(8);
        MoveTo(Player, 0, 5);
        Random.InitState(0);
        Run(1, "Fire1");
        Assert.Equal(16, Named("Hitbox4(Clone)").Length);
        foreach (var pellet in Named("Hitbox4(Clone)").Select(p => p.GetComponent<Rigidbody2D>().velocity))
            Assert.InRange(System.Math.Sqrt(pellet.x * pellet.x + pellet.y * pellet.y), 30 * 0.15 - 1e-4, 30 * 0.19 + 1e-4);
        Run(364, "Fire1");
        Assert.Equal(0, Weapons.GetAmmoShotgun());
        Assert.Empty(Named("Hitbox4(Clone)"));
    }

    [Fact]
    public void Fire2BuildsAWallFromThreeBricksAheadAndWaitsOutItsCooldown()
    {
        // Three more bricks at 30, 32 and 34, so that with the bricks at 24, 26 and 28 six can be
        // collected.
        for (int i = 0; i < 3; i++) Object.Instantiate(Find("Brick"), new Vector3(30 + 2 * i, 0, 0), new Quaternion());
        Collect(24);
        Collect(26);
        // Two bricks are expected to be too few: the count stays 2 and no wall appears.
        Run(1, "Fire2");
        Assert.Equal(2, Weapons.GetNumBricks());
        Assert.Empty(Named("Wall(Clone)"));
        // Collects 28, 30, 32 and 34, bringing the count to 6.
        for (int x = 28; x <= 34; x += 2) Collect(x);
        Run(60, "Fire2");
        var wall = Assert.Single(Named("Wall(Clone)"));
        // The player last stood at x = 34, and the wall is expected 1.2 ahead of it.
        Assert.Equal(34 + 1.2f, wall.transform.position.x, 4);
        Assert.Equal(3, Weapons.GetNumBricks());
        Run(1, "Fire2");
        // Holding Fire2 for 60 steps built one wall, and the 61st step builds the second, using
        // the last 3 bricks.
        Assert.Equal(2, Named("Wall(Clone)").Length);
        Assert.Equal(0, Weapons.GetNumBricks());
    }

    [Fact]
    public void PickupsAddHealthSpeedAmmoAndBricks()
    {
        // These are the places of Health (14), SpeedUp (18), AmmoPistol (20), AmmoShotgun (22) and
        // the first Brick (24).
        Collect(14);
        Collect(18);
        Collect(20);
        Collect(22);
        Collect(24);
        Assert.Equal(11, Health(Player));
        Assert.Equal(6.2f, Player.GetComponent<Basic2DMovement>().velocityMultiplier, 4);
        Assert.Equal((8, 4, 1), (Weapons.GetAmmoPistol(), Weapons.GetAmmoShotgun(), Weapons.GetNumBricks()));
        Assert.Empty(Named("Health"));
    }

    [Fact]
    public void AHitboxHurtsLayers10_11And13OnlyAndIsUsedUpOnAnyContact()
    {
        var chaser = Find("ChasingEnemy");
        // Layer 12 is outside the hurt layers, so the chaser is the one target expected to keep
        // its health.
        chaser.layer = 12;
        var targets = new[] { Player, Find("ShootingEnemy"), Find("Boss"), chaser };
        var before = targets.Select(Health).ToArray();
        foreach (var target in targets)
        {
            // Setting layer 0 takes each bullet off layer 9, whose ignore rules would stop it
            // touching the shooter and the boss.
            Object.Instantiate(Find("ShootingEnemy").GetComponent<GenericEnemyAI>().Bullet, target.transform.position, new Quaternion()).layer = 0;
        }
        Run(1);
        Assert.Equal(new[] { before[0] - 1, before[1] - 1, before[2] - 1, before[3] }, targets.Select(Health));
        Assert.Empty(Named("Bullet(Clone)"));
    }

    [Fact]
    public void AnEnemyAtZeroLeavesItsPickedDropAndAPlayerAtZeroIsNoLongerChasedOrShot()
    {
        var shooter = Find("ShootingEnemy");
        Run(4);
        Assert.Null(shooter.GetComponent<HealthScript>().Item);
        // The drop is expected to be picked during the fifth step, not the first four.
        Run(1);
        var item = shooter.GetComponent<HealthScript>().Item;
        MoveTo(shooter, 5, 5);
        // Health 2 reaches 0 here. The drop is instantiated at once, while Destroy only removes
        // the shooter at the end of the next step.
        shooter.GetComponent<HealthScript>().reduceHealth();
        shooter.GetComponent<HealthScript>().reduceHealth();
        Run(1);
        Assert.False(shooter);
        var drop = Assert.Single(Named(item.name + "(Clone)"));
        Assert.Equal((5f, 5f), (drop.transform.position.x, drop.transform.position.y));

        // The count taken before the player dies must drop by exactly one, as the player leaves no
        // item.
        var count = Engine.Objects.Count;
        MoveTo(Player, -10, 4);
        for (int i = 0; i < 10; i++) Player.GetComponent<HealthScript>().reduceHealth();
        Run(1);
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal(count - 1, Engine.Objects.Count);
        Run(200);
        Assert.Equal(0f, Find("ChasingEnemy").GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void TheShootingEnemyFiresAtThePlayerInRangeAfterItsWait()
    {
        // Five below the player's start, and so five above the shooter at (0, -10), inside
        // SightRange 6.
        MoveTo(Player, 0, -5);
        Run(50);
        Assert.Empty(Named("Bullet(Clone)"));
        Run(1);
        var bullet = Assert.Single(Named("Bullet(Clone)")).GetComponent<Rigidbody2D>();
        Assert.Equal(0f, bullet.velocity.x, 4);
        // A bullet at BulletSpeed 5 aimed straight up at the player.
        Assert.Equal(5f, bullet.velocity.y, 4);
    }

    [Fact]
    public void TheShootingEnemyHoldsFireOutOfRangeAndFiresAtOnceOnEntering()
    {
        // At the start the player is 10 from the shooter, beyond its SightRange of 6.
        Run(100);
        Assert.Empty(Named("Bullet(Clone)"));
        MoveTo(Player, 0, -5);
        Run(1);
        Assert.Single(Named("Bullet(Clone)"));
    }

    [Fact]
    public void TheChasingEnemyHeadsForThePlayerAfterItsCooldownAndHitsOnceACooldown()
    {
        var chaser = Find("ChasingEnemy");
        // Four above the chaser at (-10, 0), inside its SightRange of 6.
        MoveTo(Player, -10, 4);
        Run(120);
        Assert.Equal(0f, chaser.GetComponent<Rigidbody2D>().velocity.y);
        Run(1);
        Assert.Equal(4f, chaser.GetComponent<Rigidbody2D>().velocity.y, 4);
        Run(40);
        Assert.Equal(9, Health(Player));
        // Moving away ends the overlap, which removes the pair from the touching set. Returning
        // then sends a fresh OnCollisionEnter2D, yet health is expected to stay 9.
        MoveTo(chaser, -10, -4);
        Run(1);
        MoveTo(chaser, -10, 4);
        Run(1);
        Assert.Equal(9, Health(Player));
    }

    [Fact]
    public void TouchingTheTriggerShowsTheWallsEnablesTheBossAndPlacesTheMusic()
    {
        var trigger = Find("BossFightTrigger");
        // The trigger's box is centred at (0, 10).
        MoveTo(Player, 0, 10);
        Run(1);
        for (int i = 1; i <= 6; i++)
        {
            Assert.True(Find("Wall" + i).GetComponent<SpriteRenderer>().enabled);
            Assert.True(Find("Wall" + i).GetComponent<BoxCollider2D>().enabled);
        }
        Assert.Single(Named("Music(Clone)"));
        Assert.False(trigger);
        Run(121);
        Assert.NotEqual(0f, Find("Boss").GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void TheBossGrowsUntilEnabledThenMovesAndShoots()
    {
        var boss = Find("Boss");
        // Health is expected to rise from 3 to 4 on the 600th step while the boss is not enabled,
        // and then to stop growing once it is.
        Run(599);
        Assert.Equal(3, Health(boss));
        Run(1);
        Assert.Equal(4, Health(boss));
        boss.GetComponent<BossAI>().SetEnabled(true);
        MoveTo(boss, 10, 10);
        Random.InitState(0);
        Run(60);
        Assert.Single(Named("BossBullet(Clone)"));
        Run(60);
        var velocity = boss.GetComponent<Rigidbody2D>().velocity;
        // From (10, 10), a boss heading towards the player near the origin moves with both
        // components negative.
        Assert.True(velocity.x < 0 && velocity.y < 0);
        Assert.True(boss.GetComponent<Animator>().GetBool("BIsMoving"));
        Run(480);
        Assert.Equal(4, Health(boss));
    }

    [Fact]
    public void TheBossLabelShowsItsHealthAndZeroOnceItIsGone()
    {
        var label = Find("BossLabel").GetComponent<Text>();
        Run(1);
        Assert.Equal("Boss Health: 3", label.text);
        for (int i = 0; i < 3; i++) Find("Boss").GetComponent<HealthScript>().reduceHealth();
        // Two steps are needed because the boss is removed only at the end of the first step,
        // after Update, so the label's Update in that step still sees it.
        Run(2);
        Assert.Equal("Boss Health: 0", label.text);
    }

    [Fact]
    public void TouchingPepeLoadsVictory()
    {
        // Pepe stands at (0, 28), so the player's box overlaps it.
        MoveTo(Player, 0, 28);
        Run(1);
        Assert.Equal("Victory", Engine.Scene);
        Assert.Empty(Engine.Objects);
    }
}
