// The engine's part that scene files would play: builds scene 0 (main menu) and scene 1 (the game)
// on the engine stand-in, with the fields that the inspector would set. Art is blank.
using Cinemachine;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>While set, Obj makes prefab parts (assets) instead of live objects.</summary>
    private static bool asset;

    /// <summary>
    /// LoadNow calls a builder again on every load of its scene, after Engine.Unload has dropped
    /// all objects, so each load rebuilds the scene from scratch.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, BuildMenu);
        Engine.RegisterScene(1, BuildGame);
    }

    /// <summary>
    /// When asset is set, Engine.Prefab makes the object and parents it itself; otherwise a new
    /// GameObject is made and parented here. An inactive object is switched off only after it is
    /// made and parented.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = asset ? Engine.Prefab(name, parent) : new GameObject(name);
        if (!asset && parent != null) o.transform.SetParent(parent.transform);
        if (!active) o.SetActive(false);
        return o;
    }

    /// <summary>
    /// The child is placed in world space at the parent's position plus the offset, so parent must
    /// not be null. For example, Gun lands at hero + (0, 1) and Muzzle at Gun + (0.8, 0), which is
    /// hero + (0.8, 1).
    /// </summary>
    private static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject o = Obj(name, parent);
        o.transform.position = parent.transform.position + localPosition;
        return o;
    }

    /// <summary>
    /// The collider is a square box with the given side.
    /// </summary>
    private static BoxCollider2D Box(GameObject o, float size, bool trigger)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return box;
    }

    private static Rigidbody2D Body(GameObject o)
    {
        Rigidbody2D body = o.AddComponent<Rigidbody2D>();
        // Gravity is switched off so these bodies do not fall.
        body.gravityScale = 0;
        return body;
    }

    private static void BuildMenu()
    {
        GameObject menu = Obj("MainMenu");
        // The load screen starts inactive; Program's status reads "loading" only while an object
        // named LoadScreen is active.
        menu.AddComponent<MainMenu>().LoadScreen = Obj("LoadScreen", menu, false);
    }

    /// <summary>
    /// Builds scene 1 in this order: the manager and its pools, the live hero, the map templates,
    /// then the live map, menus, HUD and Yell. Engine.LoadNow keeps scripts from waking until this
    /// method returns, so every field set here is in place before any Awake.
    /// </summary>
    private static void BuildGame()
    {
        // Each material is made once and shared by reference through the manager's two fields.
        Material defaultBody = new Material("default_body"), whiteFlash = new Material("Whitefrash_body");

        GameObject managerObject = Obj("PlayerManager");
        managerObject.AddComponent<AudioSource>();
        PlayerManager manager = managerObject.AddComponent<PlayerManager>();
        manager.MoveSpeed = 6;
        manager.BulletSpeed = 900;
        manager.default_body = defaultBody;
        manager.Whitefrash_body = whiteFlash;
        manager.CollectMoneySource = new AudioClip("CollectMoney");
        manager.CollectToolSource = new AudioClip("CollectTool");
        manager.EnemyLaunchSource = new AudioClip("EnemyLaunch");
        manager.HeroLaunchSource = new AudioClip("HeroLaunch");
        manager.HitSource = new AudioClip("Hit");
        manager.RespawnSource = new AudioClip("Respawn");
        manager.HinderComposite = Obj("HinderComposite");
        // CoinText is the first object in the scene with a Text, so Program.Status shows this text
        // as the coins.
        manager.MoneyValue = Obj("CoinText").AddComponent<Text>();

        // From here on, each object Obj makes is an asset whose scripts never run. Each pool gets
        // one as its ObjectToPool template, with the number as its StartAmount.
        asset = true;
        manager.HeroBulletPool = Pool("HeroBulletPool", BulletPrefab("HeroBullet", true, "HeroHitVFX"), 20);
        manager.EnemyBulletPool = Pool("EnemyBulletPool", BulletPrefab("EnemyBullet", false, "EnemyHitVFX"), 30);
        GameObject pull = Obj("GreenEnemyAttack");
        Box(pull, 8, true);
        pull.AddComponent<GreenEnemySkill>();
        manager.GreenEnemyAttackPool = Pool("GreenEnemyAttackPool", pull, 4);
        manager.CoinPool = Pool("CoinPool", Pickup<Coin>("Coin", 0.6f), 20);
        manager.DeadVFXPool = Pool("DeadVFXPool", Obj("DeadVFX"), 4);
        manager.EnemyHitVFXPool = Pool("EnemyHitVFXPool", Effect("EnemyHitVFX"), 10);
        manager.HeroHitVFXPool = Pool("HeroHitVFXPool", Effect("HeroHitVFX"), 10);
        manager.MissilePool = Pool("MissilePool", MissilePrefab(), 5);
        manager.GhostPool = Pool("GhostPool", BulletPrefab("Ghost", false, "GhostVFX"), 8);
        GameObject barrier = Obj("Barrier");
        barrier.tag = "Wall";
        // The box sits one unit above the pivot: RoomTrigger places each barrier one unit below its spot.
        Box(barrier, 2, false).offset = new Vector2(0, 1);
        manager.HinderPool = Pool("HinderPool", barrier, 12);
        manager.RespawnPool = Pool("RespawnPool", Obj("RespawnVFX"), 1);
        manager.PortalPool = Pool("PortalPool", PortalPrefab(), 1);
        manager.BloodPotsPool = Pool("BloodPotsPool", Pickup<BloodPots>("BloodPot", 0.6f), 2);
        manager.RingPool = Pool("RingPool", Tool<ToolRing>("Ring"), 2);
        manager.LaserPool = Pool("LaserPool", Tool<ToolLaser>("Laser"), 2);
        manager.SeparationPool = Pool("SeparationPool", Tool<ToolSeparation>("Separation"), 2);
        manager.ShieldPool = Pool("ShieldPool", Tool<ToolShield>("Shield"), 2);
        asset = false;

        // The hero is built between the two asset sections, so it and every child are live objects
        // of the scene.
        GameObject hero = BuildHero();
        asset = true;
        // The order follows LitterMapTile: BossTile, NormalTile, SpecialTile.
        GameObject[] litterTiles = { MiniMapTile("BossTile"), MiniMapTile("NormalTile"), MiniMapTile("SpecialTile") };
        GameObject[] basicTiles = new GameObject[6], edgeTiles = new GameObject[12], items = new GameObject[10];
        // Floor tiles and the sea get only a sprite. Walls and props go through Solid, which also
        // tags them "Wall" and adds a solid 1-unit box.
        for (int i = 0; i < basicTiles.Length; i++) Sprite(basicTiles[i] = Obj("Floor" + i));
        for (int i = 0; i < edgeTiles.Length; i++) Solid(edgeTiles[i] = Obj("Wall" + i));
        for (int i = 0; i < items.Length; i++) Solid(items[i] = Obj("Prop" + i));
        GameObject sea = Obj("Sea");
        Sprite(sea);
        GameObject sceneLight = Obj("SceneLight"), chestLight = Obj("ChestLight"), roomTrigger = Obj("RoomTrigger");
        sceneLight.AddComponent<Light2D>();
        chestLight.AddComponent<Light2D>().pointLightOuterRadius = 5;
        Box(roomTrigger, 1, true);
        roomTrigger.AddComponent<RoomTrigger>();
        // The order follows EnemyType: GreenEnemy, ChestEnemy, WizardEnemy, Boss.
        GameObject[] enemies = { GreenEnemy(), ChestEnemy(), WizardEnemy(), Boss() };
        GameObject chest = Obj("TreasureChest");
        chest.AddComponent<Animator>();
        Box(chest, 3, true);
        chest.AddComponent<TreaSureChest>().Interact = Obj("Interact", chest);
        GameObject merchant = Obj("Merchant");
        merchant.AddComponent<Animator>();
        Box(merchant, 6, true);
        BusinessMan oldMan = merchant.AddComponent<BusinessMan>();
        oldMan.Interact = Obj("Interact", merchant);
        oldMan.Dialogue_1 = Obj("Dialogue_1", merchant, false);
        oldMan.Dialogue_2 = Obj("Dialogue_2", merchant, false);
        GameObject tips = Obj("ControlTips");
        // With asset cleared, the map holder, menus, HUD and Yell below are live. mapCreat
        // receives the templates made above plus the live hero and the WallComposite holder.
        asset = false;

        mapCreat map = Obj("Map").AddComponent<mapCreat>();
        map.LitterTile = litterTiles;
        map.basicTile = basicTiles;
        map.edgeTile = edgeTiles;
        map.seaTile = sea;
        map.itemList = items;
        map.Hero = hero;
        map.EnemiesList = enemies;
        map.TreaSure = chest;
        map.OldMan = merchant;
        map.WallComposite = Obj("WallComposite");
        map.ChestLight = chestLight;
        map.SceneLight = sceneLight;
        map.Roomger = roomTrigger;
        map.ControlTips = tips;
        map.minRadius = 4;
        map.maxRadius = 10;

        GameObject pause = Obj("PauseMenu");
        PauseMenu pauseMenu = pause.AddComponent<PauseMenu>();
        // Both panels start hidden; Program.Status finds them by the names PausePanel and
        // DeathPanel.
        pauseMenu.pauseMenu = Obj("PausePanel", pause, false);
        pauseMenu.Diedmenu = Obj("DeathPanel", pause, false);

        GameObject hearts = Obj("HeartUI");
        hearts.AddComponent<AudioSource>();
        HeartUI heartUI = hearts.AddComponent<HeartUI>();
        heartUI.ColletBloodPotSource = new AudioClip("CollectBloodPot");
        // The array length comes from HeartUI's own field. Each slot gets an inactive child
        // Heart1, Heart2, … with an Animator, so the status shows 0 hearts until something
        // activates them.
        for (int i = 0; i < heartUI.HeartGrop.Length; i++)
        {
            heartUI.HeartGrop[i] = Obj("Heart" + (i + 1), hearts, false);
            heartUI.HeartGrop[i].AddComponent<Animator>();
        }

        GameObject yell = Obj("Yell");
        yell.AddComponent<AudioSource>();
        yell.AddComponent<Yell>().yellSource = new AudioClip("Yell");
    }

    private static GameObject BuildHero()
    {
        // The "Hero" tag is how Program.Status finds this object.
        GameObject hero = Obj("Hero");
        hero.tag = "Hero";
        hero.layer = 8;
        Body(hero);
        Box(hero, 0.8f, false);
        hero.AddComponent<Animator>();
        hero.AddComponent<AudioSource>();
        hero.AddComponent<SpriteRenderer>();
        hero.AddComponent<CinemachineImpulseSource>();
        HeroControl control = hero.AddComponent<HeroControl>();
        // The camera is built as a hero child before any other Camera exists, so Program.View
        // finds it as the scene's first Camera.
        control.cam = Obj("Main Camera", hero).AddComponent<Camera>();
        control.laser = Obj("Laser", hero).AddComponent<LineRenderer>();
        control.Gun = Obj("Gun", hero, Vector3.up);
        control.Muzzle = Obj("Muzzle", control.Gun, new Vector3(0.8f, 0));
        control.LaserCheck = Obj("LaserCheck", hero);
        control.LaserCheck.AddComponent<EdgeCollider2D>().isTrigger = true;
        control.LaserCheck.AddComponent<LaserHit>().hero = control;
        control.Shield = Obj("Shield", hero, false);
        // Null is passed as the parent only to reach the active argument, so LaserHitVFX is an
        // inactive root object.
        control.LaserHitVFX = Obj("LaserHitVFX", null, false);
        control.DashVFXUP = Obj("DashVFXUP", hero, false);
        control.DashVFXDOWN = Obj("DashVFXDOWN", hero, false);
        control.DashVFXLEFT = Obj("DashVFXLEFT", hero, false);
        control.DashVFXRIGHT = Obj("DashVFXRIGHT", hero, false);
        control.DashSpeed = 20;
        control.DashTime = 0.25f;
        control.HitPausetime = 6;
        return hero;
    }

    /// <summary>
    /// Pool saves and restores asset, so the pool holder is always a live object, even inside an
    /// asset section. Its prefab argument is evaluated earlier, under the caller's setting, and
    /// stays an asset.
    /// </summary>
    private static ObjecPool Pool(string name, GameObject prefab, int amount)
    {
        bool making = asset;
        asset = false;
        ObjecPool pool = Obj(name).AddComponent<ObjecPool>();
        asset = making;
        pool.ObjectToPool = prefab;
        pool.StartAmount = amount;
        return pool;
    }

    private static void Sprite(GameObject o) => o.AddComponent<SpriteRenderer>();

    private static void Solid(GameObject o)
    {
        o.tag = "Wall";
        Sprite(o);
        Box(o, 1, false);
    }

    private static GameObject MiniMapTile(string name)
    {
        GameObject tile = Obj(name);
        Sprite(tile);
        Box(tile, 1, true);
        tile.AddComponent<MiniMap>();
        return tile;
    }

    private static GameObject BulletPrefab(string name, bool hero, string effect)
    {
        GameObject o = Obj(name);
        Body(o);
        Box(o, 0.3f, true);
        o.AddComponent<Animator>();
        // Only hero bullets get an impulse source. IsGhost is true only for the effect name
        // "GhostVFX", which only the GhostPool prefab uses.
        if (hero) o.AddComponent<CinemachineImpulseSource>();
        Bullet bullet = o.AddComponent<Bullet>();
        bullet.IsHeroBullet = hero;
        bullet.IsGhost = effect == "GhostVFX";
        bullet.whoBulletEffect = effect;
        bullet.PauseTime = 3;
        return o;
    }

    private static GameObject Effect(string name)
    {
        GameObject o = Obj(name);
        // Each hit effect carries its own name as whoTrail, for example "EnemyHitVFX".
        o.AddComponent<BulletEffect>().whoTrail = name;
        return o;
    }

    private static GameObject Pickup<T>(string name, float size) where T : MonoBehaviour, new()
    {
        GameObject o = Obj(name);
        Body(o);
        Box(o, size, true);
        Sprite(o);
        o.AddComponent<T>();
        return o;
    }

    /// <summary>A power-up with its price tag Pri, picked up or bought within 3 units.</summary>
    private static GameObject Tool<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject o = Pickup<T>(name, 3);
        // Every T must declare a public instance field named Pri; otherwise GetField gives null
        // and SetValue throws. The price tag is an inactive child named Pri.
        typeof(T).GetField("Pri").SetValue(o.GetComponent<T>(), Obj("Pri", o, false));
        return o;
    }

    private static GameObject MissilePrefab()
    {
        GameObject o = Obj("Missile");
        Box(o, 2, true);
        o.AddComponent<Animator>();
        o.AddComponent<AudioSource>();
        Missile missile = o.AddComponent<Missile>();
        missile.MissileCountDown = Obj("MissileCountDown", o, false);
        missile.MissileDown = Obj("MissileDown", o, false);
        missile.MissileBlast = Obj("MissileBlast", o, false);
        missile.MissileBlastSource = new AudioClip("MissileBlast");
        return o;
    }

    private static GameObject PortalPrefab()
    {
        GameObject o = Obj("Portal");
        Box(o, 2, true);
        portal gate = o.AddComponent<portal>();
        gate.Interact = Obj("Interact", o, false);
        gate.LoadScreen = Obj("LoadScreen", o, false);
        return o;
    }

    /// <summary>Tag "Enemy" on the body; a child trigger is what the enemy sees the hero with.</summary>
    private static GameObject EnemyBody(string name, float size, float sight)
    {
        GameObject o = Obj(name);
        o.tag = "Enemy";
        Body(o);
        Box(o, size, false);
        Sprite(o);
        o.AddComponent<Animator>();
        // The sight box side is 14 for the green and wizard enemies, 4 for the chest enemy and 22
        // for the boss.
        Box(Obj("Sight", o), sight, true);
        return o;
    }

    private static GameObject GreenEnemy()
    {
        GameObject o = EnemyBody("GreenEnemy", 1, 14);
        o.AddComponent<GreenEnemyFSM>();
        return o;
    }

    private static GameObject WizardEnemy()
    {
        GameObject o = EnemyBody("WizardEnemy", 1, 14);
        o.AddComponent<WizardEnemyFSM>().BulletSpeed = 400;
        return o;
    }

    private static GameObject ChestEnemy()
    {
        GameObject o = EnemyBody("ChestEnemy", 1, 4);
        ChestEnemyFSM chest = o.AddComponent<ChestEnemyFSM>();
        chest.Interact = Obj("Interact", o, false);
        chest.bulletSpeed = 300;
        return o;
    }

    private static GameObject Boss()
    {
        GameObject o = EnemyBody("Boss", 2, 22);
        o.AddComponent<AudioSource>();
        BossFSM boss = o.AddComponent<BossFSM>();
        boss.DashEffect = Obj("DashEffect", o, false);
        boss.TwoAttack_1GhostSpeed = 400;
        boss.BossLaunchSource = new AudioClip("BossLaunch");
        boss.BossDashSource = new AudioClip("BossDash");
        boss.BossGhostSource = new AudioClip("BossGhost");
        return o;
    }
}
