/*
 * Assembles the whole level in code. The constructor clears the host, makes "level" the active
 * scene and reads the input actions. It then builds the prefabs, player, camera, HUD, UI, walls,
 * enemies and placed items, in that order. Each script gets its serialized values through Add,
 * which adds the component and hands every (field name, value) pair to Host.Set. Enemy, Pickup,
 * Make and Child wrap the repeated setup. The public fields keep the objects that Program prints
 * after each line of input.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the level in code, as a scene would hold it, and sets the scripts' serialized fields as
/// the Inspector would. The example plays it; the tests run it too.
/// </summary>
public class Level
{
    /// <summary>
    /// Each layer becomes a mask as 1 &lt;&lt; layer, so EnemyLayer 8 gives 256 and ItemLayer 7
    /// gives 128. An object's layer must match the mask a script is given, or that mask will not
    /// select it.
    /// </summary>
    const int PlayerLayer = 6, ItemLayer = 7, EnemyLayer = 8, WallLayer = 9;

    public InputActionAsset controls;
    /// <summary>
    /// Most of these are read back by Program's Print, so renaming or leaving one unset breaks its
    /// output.
    /// </summary>
    public GameObject player, tail, hud, label, hint, ui, pauseImage, deathPanel, arrow;
    public RectTransform hpBar;
    public CameraScript cameraScript;
    public EnemyAI regular, bomber, boss;
    public GameObject arm, bomb, heal;
    public GameObject explosion;
    /// <summary>
    /// Field initializers run before the constructor body, so these clips exist when Enemy uses
    /// them. Clip makes seconds times 44100 samples at 44100 Hz, so a clip's length equals its
    /// seconds: windup is 22050 samples, or 0.5 s. AudioManager uses that length to refuse a
    /// replay, so the explosion cannot sound again within 1 second.
    /// </summary>
    readonly AudioClip explodeSound = Clip("explosion", 1), fuseSound = Clip("fuse", 1), windup = Clip("windup", 0.5f),
        footstep = Clip("footstep", 0.5f);

    public Level()
    {
        Host.Clear();
        // Program's loop and its frame runs continue only while the active scene is named "level",
        // so this name must match that check.
        SceneManager.LoadScene("level");
        // The file is looked up in the program's base directory, not the working directory, so it
        // must sit beside the build output.
        controls = InputActionAsset.FromJson(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Controls.inputactions")));

        // Prefabs
        GameObject thrownArm = Host.Prefab("thrown arm");
        thrownArm.AddComponent<ArmScript>();
        // Kept in a field because Enemy reads it as explosionPrefab, so it must be set before the
        // enemies are made below.
        explosion = Host.Prefab("explosion");
        Add<DestroyInTime>(explosion, ("delay", 0.5f));
        GameObject fire = Host.Prefab("fire");
        Add<DestroyInTime>(fire, ("delay", 2f));
        GameObject thrownBomb = Host.Prefab("thrown bomb");
        GameObject fuse = Child(thrownBomb, "fuse", Vector3.zero);
        // The fuse starts hidden until BombScript.ActivateFuses turns it on.
        fuse.SetActive(false);
        Add<BombScript>(thrownBomb, ("radius", 2.5f), ("fuses", new[] { fuse }), ("explosionPrefab", explosion),
            ("explode", explodeSound), ("shakeDuration", 0.5f), ("shakeIntensity", 0.3f), ("shakeResolution", 10f));
        // The arm hits for 10 and the bomb for 20, while the heal deals nothing and restores 20.
        GameObject armPickup = Pickup("Arm", ItemType.Ranged, 10, 0);
        GameObject bombPickup = Pickup("Bomb", ItemType.Bomb, 20, 0);
        GameObject healPickup = Pickup("Heal", ItemType.Healing, 0, 20);

        // The player, with its tail and hand
        player = Make("player", Vector3.zero, PlayerLayer);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        // Every script here shares the one controls asset, so an action the host presses is seen
        // by each script that reads it.
        Add<PlayerScript>(player, ("moveSpeed", 5f), ("controls", controls));
        // HP.Awake copies this 50 into the cap that HealByValue, and so LevelManager.Revive, heals
        // up to.
        Add<HP>(player, ("_hitpoints", 50f));
        // Only objects on layer 8 match the 256 mask given as _enemies.
        Add<CombatScript>(player, ("tailRange", 1.5f), ("mAttackDelay", 0.3f), ("tailDamage", 5f), ("_enemies", (LayerMask)(1 << EnemyLayer)),
            ("controls", controls), ("bombPrefab", thrownBomb), ("armPrefab", thrownArm), ("bombItemPrefab", bombPickup),
            ("armItemPrefab", armPickup), ("itemUseDelay", 0.2f), ("throwSFX", Clip("throw", 0.2f)), ("mainAttack", Clip("tail attack", 0.2f)));
        // The hand starts 0.3 to the right of the player at the origin, and as a child it follows
        // the player.
        Add<ItemPickup>(player, ("itemPickupRadius", 1.2f), ("_items", (LayerMask)(1 << ItemLayer)),
            ("handPos", Child(player, "hand", new Vector3(0.3f, 0, 0)).transform), ("controls", controls), ("pickSFX", Clip("pick", 0.2f)));
        // Targeting keeps the nearest EnemyAI within 6 units. At the start the nearest, Regular at
        // (10, 2), is about 10.2 away, so the target is null.
        Add<Targeting>(player, ("range", 6f));
        tail = Child(player, "tail", new Vector3(-0.3f, 0, 0));
        // Program reads this Animator's state to print the tail as attack or idle.
        Add<FurryTailScript>(tail, ("an", tail.AddComponent<Animator>()));

        // The camera
        GameObject cam = Make("camera", new Vector3(0, 0, -10));
        // The camera sits at z -10 and follows the player. Its one shake curve falls in a straight
        // line from 1 at time 0 to 0 at time 1, which this stub evaluates as 0.75 at 0.25.
        cameraScript = Add<CameraScript>(cam, ("cam", cam.AddComponent<Camera>()), ("follow", player), ("zoom", 5f),
            ("shakeCurves", new[] { new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)) }));

        // The HUD, the pause image and the death screen
        hud = Make("HUD", Vector3.zero);
        GameObject bar = Child(hud, "HP bar", Vector3.zero);
        // Adding a RectTransform replaces the bar's Transform, and hpBar keeps that new one, whose
        // anchoredPosition.x Program prints.
        hpBar = bar.AddComponent<RectTransform>();
        Add<HPBar>(bar, ("minmax_xPos", new Vector2(-100, 100)), ("obj", hpBar));
        GameObject gauge = Child(hud, "gauge", Vector3.zero);
        arrow = Child(gauge, "arrow", Vector3.zero);
        // Program turns the arrow's rotation back into degrees. minmax_degrees spans -90 to 90.
        Add<ControlBarScript>(gauge, ("sanity", 0.5f), ("minmax_degrees", new Vector2(-90, 90)), ("arrowPivot", arrow));
        label = Child(hud, "label", Vector3.zero);
        // The label needs its RectTransform before the TextMeshProUGUI, whose rectTransform
        // property casts the Transform to that type.
        label.AddComponent<RectTransform>();
        Add<ItemPickupScript>(hud, ("text", label.AddComponent<TextMeshProUGUI>()), ("itemPickupRadius", 1000f),
            ("_items", (LayerMask)(1 << PlayerLayer)));
        hint = Child(hud, "hint", Vector3.zero);
        Add<RemoveWithAction>(hint, ("controls", controls));
        ui = Make("UI", Vector3.zero);
        pauseImage = Child(ui, "pause image", Vector3.zero);
        pauseImage.AddComponent<Image>();
        Add<Pause>(ui, ("controls", controls), ("pauseImage", pauseImage));
        deathPanel = Child(ui, "death panel", Vector3.zero);
        deathPanel.AddComponent<Image>();
        Add<DeathScreen>(ui, ("enables", new[] { deathPanel }), ("disables", new[] { hud }), ("controls", controls),
            ("music", Clip("death music", 3)));

        // Sound, the spawn point, steering and the walls
        GameObject audio = Make("audio", Vector3.zero);
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();
        // LevelManager.Revive moves the player back to this object's position, the origin where
        // the player starts.
        Make("spawn", Vector3.zero).AddComponent<LevelManager>();
        // The steering sees only the wall layer (1 << 9 = 512) and is given one 2 by 2 obstacle at
        // (10, 5).
        Add<ContextBasedSteering>(Make("steering", Vector3.zero), ("seeMask", (LayerMask)(1 << WallLayer)),
            ("obstacles", new[] { new Obstacle { pos = new Vector3(10, 5, 0), scale = new Vector3(2, 2, 0) } }));
        // Each wall is 1 wide and 8 tall, covering y from -4 to 4. The first, at x 6, stands
        // between the spawn and the Regular and Bomber at x 10. The second, at x 16, stands
        // between them and the Boss at x 22.
        Make("wall", new Vector3(6, 0, 0), WallLayer).AddComponent<BoxCollider2D>().size = new Vector2(1, 8);
        Make("boss wall", new Vector3(16, 0, 0), WallLayer).AddComponent<BoxCollider2D>().size = new Vector2(1, 8);

        // The enemies
        regular = Enemy("Regular", new Vector3(10, 2, 0), EnemyAI.EnemyType.Regular, 15, 1.2f, 5, new ItemSpawn { item = armPickup });
        bomber = Enemy("Bomber", new Vector3(10, -2, 0), EnemyAI.EnemyType.Bomber, 10, 0, 10, new ItemSpawn { item = bombPickup, needntPrime = true });
        GameObject fuseFire = Child(bomber.gameObject, "fuse fire", Vector3.zero);
        // This runs after Enemy returns and replaces the empty array Enemy gave, because the fuse
        // fire child can only be made once the Bomber's object exists.
        Host.Set(bomber, "bombFuseFire", new[] { fuseFire });
        boss = Enemy("Boss", new Vector3(22, 0, 0), EnemyAI.EnemyType.Boss, 40, 1.5f, 8, new ItemSpawn { item = healPickup });
        Host.Set(boss, "bossTimeout", 1f);

        // The items near the spawn, the fire spot and the exit
        arm = UnityEngine.Object.Instantiate(armPickup, new Vector3(1, 0, 0), Quaternion.identity);
        bomb = UnityEngine.Object.Instantiate(bombPickup, new Vector3(0, 2, 0), Quaternion.identity);
        heal = UnityEngine.Object.Instantiate(healPickup, new Vector3(-2, 0, 0), Quaternion.identity);
        Add<SpawnFireAround>(Make("fire spot", new Vector3(3, -4, 0)), ("delay", 1f), ("radius", 1f), ("firePrefab", fire));
        // The exit lies past the boss wall at x 16 and the Boss at x 22.
        Add<SceneLoader>(Make("exit", new Vector3(30, 0, 0)), ("radius", 1.5f));
    }

    /// <summary>
    /// Builds one enemy on layer 8 with a collider and a body slowed by drag 3. All EnemyAI values
    /// not given as arguments are the same for every enemy. A leg child with a foot gets a
    /// LegIKScript tied back to this EnemyAI.
    /// </summary>
    EnemyAI Enemy(string name, Vector3 position, EnemyAI.EnemyType type, float hitpoints, float attackRange, float damage, ItemSpawn drop)
    {
        GameObject enemy = Make(name, position, EnemyLayer);
        enemy.AddComponent<CircleCollider2D>();
        enemy.AddComponent<Rigidbody2D>().drag = 3;
        Add<HP>(enemy, ("_hitpoints", hitpoints));
        // bombFuseFire starts empty here; the constructor later replaces the Bomber's.
        EnemyAI ai = Add<EnemyAI>(enemy, ("type", type), ("moveSpeed", 8f), ("attackRange", attackRange), ("attackDamage", damage),
            ("minmax_r_atkTimes", new Vector2(1, 2)), ("minmax_r_clockwiseTimes", new Vector2(2, 4)), ("bombAttackRadius", 4f),
            ("bombExplodeRadius", 2.5f), ("bombExplodeDelay", 1.5f), ("seeDistance", 20f), ("minmax_circle", new Vector2(2, 4)),
            ("plyTrailLength", 10), ("plyTrailLifetime", 5), ("minmaxfreq_radiusOffset", new Vector3(0, 0.5f, 1)),
            ("items", new[] { drop }), ("_seeMask", (LayerMask)(1 << WallLayer)), ("explosionPrefab", explosion),
            ("bombFuseFire", new GameObject[0]), ("explode", explodeSound), ("bombFuse", fuseSound),
            ("windup", new[] { windup }), ("ar", enemy.AddComponent<Animator>()));
        GameObject leg = Child(enemy, "leg", Vector3.zero);
        Add<LegIKScript>(leg, ("offset", new Vector3(0.3f, -0.3f, 0)), ("offset_tuckedIn", new Vector3(0.1f, -0.2f, 0)),
            ("distance", 0.5f), ("currentPos", Child(leg, "foot", Vector3.zero).transform), ("us", ai),
            ("footstep", new[] { footstep }));
        return ai;
    }

    /// <summary>
    /// Makes an item prefab named from the lowercased name plus " pickup", so "Arm" gives "arm
    /// pickup". It goes on layer 7 so that ItemPickup's 128 mask finds it.
    /// </summary>
    GameObject Pickup(string name, ItemType type, float damage, float heal)
    {
        GameObject pickup = Host.Prefab(name.ToLower() + " pickup");
        pickup.layer = ItemLayer;
        pickup.AddComponent<CircleCollider2D>().radius = 0.3f;
        Add<Item>(pickup, ("_name", name), ("_type", type), ("_damage", damage), ("_healValue", heal));
        return pickup;
    }

    /// <summary>
    /// The layer defaults to 0, which none of the level's masks (layers 6 to 9) select.
    /// </summary>
    static GameObject Make(string name, Vector3 position, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Places the child at the parent's position plus offset, then parents it. SetParent keeps that
    /// world position, so the offset holds as the parent moves.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 offset)
    {
        GameObject child = Make(name, parent.transform.position + offset);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Adds T, then assigns each named field through Host.Set in the order given. It returns the
    /// component so callers can keep it.
    /// </summary>
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            Host.Set(component, field, value);
        }
        return component;
    }

    /// <summary>A blank placeholder sound of the given length.</summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
