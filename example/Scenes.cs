// The scenes that Unity would load, built from the game's scripts on the stand-in engine.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Laid out in order on y = 0 at x = 2 + 2i, so Weapon1 sits at 2, Health at 14, DoubleDamage
    /// at 16 and the three Bricks at 24, 26 and 28. The tests' Collect calls rely on these places,
    /// and each object is tagged with its own name.
    /// </summary>
    static readonly string[] Pickups = { "Weapon1", "Weapon2", "Weapon3", "Weapon4", "Weapon5", "Weapon6", "Health",
        "DoubleDamage", "SpeedUp", "AmmoPistol", "AmmoShotgun", "Brick", "Brick", "Brick" };
    /// <summary>
    /// Assigned in order to DropRandomizer's Item1, Item2 and so on by reflection. A name with no
    /// matching field makes GetField return null, and the SetValue call then throws.
    /// </summary>
    static readonly string[] Drops = { "Health", "Brick", "AmmoPistol", "AmmoShotgun", "SpeedUp", "DoubleDamage", "Weapon1", "Weapon5" };

    /// <summary>
    /// Calling this again only overwrites the same dictionary entries and re-adds the same pairs to
    /// a set, which the tests do in every constructor. IgnoreLayerCollision records each pair both
    /// ways.
    /// </summary>
    public static void Register()
    {
        // Layers: 10 the player, 11 enemies, 13 the boss, 8 the player's hitboxes, 9 the enemies' bullets.
        Physics2D.IgnoreLayerCollision(8, 8);
        Physics2D.IgnoreLayerCollision(8, 10);
        Physics2D.IgnoreLayerCollision(9, 9);
        Physics2D.IgnoreLayerCollision(9, 11);
        Physics2D.IgnoreLayerCollision(9, 13);
        // The Menu scene holds only this object, which the Menu test reaches with
        // Engine.Objects.Single().
        Engine.Scenes["Menu"] = () => new GameObject("Menu").AddComponent<MenuController>();
        Engine.Scenes["Map"] = Map;
        // Victory builds nothing, so the scene is empty after loading it.
        Engine.Scenes["Victory"] = () => { };
    }

    static void Map()
    {
        // The only object tagged Player, looked up by tag. Layer 10 is not ignored against the
        // pickups' layer 0, so touching a pickup raises a collision.
        var player = Shown("Player", 0, 0, "Player", 10);
        player.AddComponent<Basic2DMovement>().velocityMultiplier = 5;
        player.AddComponent<HealthScript>().health = 10;
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        var weapons = player.AddComponent<WeaponScript>();
        // Every public Sprite field gets a Sprite named after the field, so the weapon shown can
        // be read back by name. Every public field whose name starts with Hitbox gets a layer-8
        // prefab of that name, whose clones are named such as Hitbox0(Clone).
        foreach (var field in typeof(WeaponScript).GetFields())
        {
            if (field.FieldType == typeof(Sprite)) field.SetValue(weapons, new Sprite { name = field.Name });
            else if (field.Name.StartsWith("Hitbox")) field.SetValue(weapons, Shot(field.Name, 8));
        }
        // A scene object with no collider, so Engine.Collide never considers it.
        weapons.WeaponSprite = new GameObject("WeaponSprite");
        weapons.WeaponSprite.AddComponent<SpriteRenderer>();
        weapons.Wall = Pickup("Wall");
        new GameObject("Camera").AddComponent<CameraFollowPlayer>().target = player;

        for (int i = 0; i < Pickups.Length; i++) Shown(Pickups[i], 2 + 2 * i, 0, Pickups[i], 0);

        // On layer 11, so bullets on layer 9 pass through it, through the boss on 13 and through
        // each other.
        var shooter = Shown("ShootingEnemy", 0, -10, "Untagged", 11);
        var ai = shooter.AddComponent<GenericEnemyAI>();
        ai.Bullet = Shot("Bullet", 9);
        ai.BulletSpeed = 5;
        ai.TimeToShoot = 50;
        ai.SightRange = 6;
        var drops = shooter.AddComponent<DropRandomizer>();
        for (int i = 0; i < Drops.Length; i++) typeof(DropRandomizer).GetField("Item" + (i + 1)).SetValue(drops, Pickup(Drops[i]));
        shooter.AddComponent<HealthScript>().health = 2;

        var chaser = Shown("ChasingEnemy", -10, 0, "Untagged", 11);
        chaser.AddComponent<MovingEnemyAI>().SightRange = 6;
        chaser.AddComponent<HealthScript>().health = 2;
        chaser.AddComponent<Animator>();
        chaser.AddComponent<Rigidbody2D>();

        var boss = Shown("Boss", 0, 18, "Boss", 13);
        boss.AddComponent<BossAI>().Bullet = Shot("BossBullet", 9);
        boss.AddComponent<HealthScript>().health = 3;
        boss.AddComponent<Animator>();
        boss.AddComponent<Rigidbody2D>();

        // It has no sprite. Its default 1 by 1 box at y = 10 lies between the player's start and
        // the boss at y = 18.
        var trigger = new GameObject("BossFightTrigger");
        trigger.transform.position = new Vector3(0, 10, 0);
        trigger.AddComponent<BoxCollider2D>();
        var fight = trigger.AddComponent<BossFightEnable>();
        fight.Boss = boss;
        fight.MusicPlayer = Engine.Prefab("Music");
        // For i = 0..2 the x is -7 and for i = 3..5 it is 7, each at y = 12, 18 and 24. The names
        // Wall1..Wall6 must match BossFightEnable fields for the reflection below. Each wall
        // starts hidden with its collider off.
        for (int i = 0; i < 6; i++)
        {
            var wall = Shown("Wall" + (i + 1), i < 3 ? -7 : 7, 12 + 6 * (i % 3), "Untagged", 0);
            wall.GetComponent<SpriteRenderer>().enabled = false;
            wall.GetComponent<BoxCollider2D>().enabled = false;
            typeof(BossFightEnable).GetField(wall.name).SetValue(fight, wall);
        }

        var label = new GameObject("BossLabel");
        label.AddComponent<Text>();
        label.AddComponent<UIBossHealth>();
        Shown("Pepe", 0, 28, "Untagged", 0).AddComponent<PepeScript>();
    }

    /// <summary>An object in the scene with a sprite and a 1 by 1 box collider.</summary>
    static GameObject Shown(string name, float x, float y, string tag, int layer)
    {
        // The constructor has already added the object to the scene. Tag and layer are set here,
        // before any Step can see the object.
        var shown = new GameObject(name) { tag = tag, layer = layer };
        shown.transform.position = new Vector3(x, y, 0);
        shown.AddComponent<SpriteRenderer>();
        shown.AddComponent<BoxCollider2D>();
        return shown;
    }

    /// <summary>A prefab with a sprite and a collider, tagged with its name.</summary>
    static GameObject Pickup(string tag)
    {
        var pickup = Engine.Prefab(tag);
        pickup.tag = tag;
        pickup.AddComponent<SpriteRenderer>();
        pickup.AddComponent<BoxCollider2D>();
        return pickup;
    }

    /// <summary>A bullet or hitbox prefab on the given layer.</summary>
    static GameObject Shot(string name, int layer)
    {
        // Built from Pickup for the sprite and box, then its tag is dropped. The Rigidbody2D lets
        // Engine.Step move each clone by its velocity.
        var shot = Pickup(name);
        shot.tag = "Untagged";
        shot.layer = layer;
        shot.AddComponent<HitboxScript>();
        shot.AddComponent<Rigidbody2D>();
        return shot;
    }
}
