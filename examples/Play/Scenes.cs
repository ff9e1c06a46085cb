// The scenes that Unity would load from its scene files, built in code in build order: 0
// "MainMenu", 1 "Level1", 2 "Level2", holding what the scripts look up, the inspector values they
// leave to the scene and blank placeholder art. Prefabs are built once and kept across loads, as
// Unity keeps its assets.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnitySampleAssets.ImageEffects;
using Object = UnityEngine.Object;

/// <summary>
/// Each scene is a builder method that Host runs on load. The menu needs only its own objects,
/// while each level first makes sure the prefabs exist and then wires its objects to them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One mixer serves the whole run: every scene's menu and options panel gets this same
    /// instance, and Program's show command reads it.
    /// </summary>
    public static readonly AudioMixer mixer = new AudioMixer { name = "Mixer" };
    static readonly Sprite blank = new Sprite { name = "blank" };
    /// <summary>
    /// Half a second of one-channel sound, 22050 samples at 44100 per second, shared by every
    /// AudioSource made here.
    /// </summary>
    static readonly AudioClip sound = AudioClip.Create("blank", 22050, 1, 44100, false);
    /// <summary>
    /// Null until the first level load; BuildPrefabs tests it so that the prefabs are built only
    /// once.
    /// </summary>
    static Transform prefabs;
    static GameObject pistol, minigun, shotgun, sniper, launcher, pin, saucer, turret, zombie, pickup;
    static GameObject explosion, rocketExplosion, smokeDust, shockwave, gibs, jumpParticles, runParticles;

    public static void Register()
    {
        // A non-zero level count means the scenes are already registered, so a second Start does
        // not add them again.
        if (Application.levelCount > 0) return;
        // An entry's index is its layer number: Ground 8, Player 9, Enemies 10, FlyingEnemies 11,
        // Bullet 12, edge 13 and flypoint 14; the empty entries leave 3, 6 and 7 unnamed.
        LayerMask.SetNames(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ground", "Player", "Enemies", "FlyingEnemies", "Bullet", "edge", "flypoint" });
        // The order of these calls gives the build indices that Host.Load(0) and Game's per-level
        // arrays count on.
        Host.AddScene("MainMenu", MainMenu);
        Host.AddScene("Level1", () => Level(1));
        Host.AddScene("Level2", () => Level(2));
    }

    /// <summary>
    /// Components in types are added when the object is made; x and y are local to the parent, and
    /// a null parent makes a root object.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
    static GameObject UI(string name, Transform parent, params Type[] types)
    {
        // RectTransform is put first in the list, so the object is made with it instead of a plain
        // Transform.
        return Make(name, parent, 0, 0, types.Prepend(typeof(RectTransform)).ToArray());
    }
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
    /// <summary>
    /// An unknown name gives -1, as LayerMask.NameToLayer does.
    /// </summary>
    static int Layer(string name) { return LayerMask.NameToLayer(name); }
    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
    static SpriteRenderer Art(GameObject go, string sprite = null)
    {
        var r = Add<SpriteRenderer>(go);
        // A named sprite is a fresh one; without a name, the shared blank is used.
        r.sprite = sprite == null ? blank : new Sprite { name = sprite };
        return r;
    }
    static AudioSource Audio(GameObject go)
    {
        var a = Add<AudioSource>(go);
        a.clip = sound;
        return a;
    }
    static Rigidbody2D Body(GameObject go, float gravity, float drag = 0)
    {
        var b = Add<Rigidbody2D>(go);
        b.gravityScale = gravity;
        b.drag = drag;
        return b;
    }
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        var c = Add<BoxCollider2D>(go);
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }
    static Slider Bar(string name, Transform parent, float min = 0, float max = 1)
    {
        var s = Add<Slider>(UI(name, parent));
        s.minValue = min;
        s.maxValue = max;
        return s;
    }
    static Text Label(string name, Transform parent) { return Add<Text>(UI(name, parent)); }
    static MuzzleFlashScript Flash(Transform parent, float x)
    {
        var go = Make("MuzzleFlash", parent, x, 0.05f);
        Art(go);
        var flash = Add<MuzzleFlashScript>(go);
        flash.mfs = new[] { blank };
        return flash;
    }

    // ---- Prefabs, kept under an inactive root that level loads leave alone.
    static GameObject Prefab(string name, int layer = 0)
    {
        // Every prefab is parented under the inactive root, so it stays inactive in the hierarchy
        // however its own active flag is set.
        var go = Make(name, prefabs);
        go.layer = layer;
        return go;
    }

    static void BuildPrefabs()
    {
        // Runs once per process; later level loads reuse the prefabs, because DontDestroyOnLoad
        // below keeps their root.
        if (prefabs != null) return;
        prefabs = Hidden(new GameObject("Prefabs")).transform;
        Object.DontDestroyOnLoad(prefabs);

        // Order matters: the explosion, smoke, shockwave and gib prefabs must exist before Health
        // reads them for any enemy, rocketExplosion must exist before Rocket, and pickup before
        // the enemies that drop it.
        explosion = Explosion("Explosion", false);
        rocketExplosion = Explosion("RocketExplosion", true);
        smokeDust = Prefab("SmokeDust");
        Art(smokeDust);
        Add<SmokeDustScript>(smokeDust).Sprites = new[] { blank };
        shockwave = Prefab("Shockwave");
        Add<Renderer>(shockwave);
        Add<HeatWaveScript>(shockwave);
        // Hidden as well as parented, so that its clones, which copy its own inactive flag, start
        // inactive.
        gibs = Hidden(Prefab("Gibs"));
        for (int i = 0; i < 3; i++)
        {
            // Three pieces are spread along x at -0.2, 0 and 0.2.
            var piece = Make("Piece" + i, gibs.transform, 0.2f * i - 0.2f, 0);
            Art(piece);
            Body(piece, 1, 1);
            Box(piece, 0.15f, 0.15f);
            Add<GibLauncher>(piece);
        }
        jumpParticles = Prefab("JumpParticles");
        Add<ParticleSystem>(jumpParticles);
        runParticles = Prefab("RunParticles");
        Add<ParticleSystem>(runParticles);

        pickup = Prefab("Pickup");
        Art(pickup);
        var pick = Add<PickupScript>(pickup);
        pick.pistolSprite = new Sprite { name = "pistol" };
        pick.qMGunSprite = new Sprite { name = "minigun" };
        Body(pickup, 1, 5);
        // Two colliders: a trigger at the default radius and a solid one of radius 0.2.
        Add<CircleCollider2D>(pickup).isTrigger = true;
        Add<CircleCollider2D>(pickup).radius = 0.2f;

        var clip = Prefab("Clip");
        Art(clip);
        Add<ClipScript>(clip);
        Body(clip, 1);
        Box(clip, 0.1f, 0.06f);

        // Each gun gets a bullet prefab of its own, even where three of them share the name
        // Bullet.
        pistol = Gun<PistolScript>("Pistol", Bullet("Bullet", Affiliation.Player), clip);
        minigun = Gun<QuinMGunScript>("QuinMGun", Bullet("Bullet", Affiliation.Player), clip);
        // The minigun's heat gauge is a child of the gun, 0.3 below it, with Back and Front
        // sprites.
        var gauge = Make("HeatGauge", minigun.transform, 0, -0.3f);
        Add<heatSliderScript>(gauge);
        Art(Make("Back", gauge.transform));
        Art(Make("Front", gauge.transform));
        minigun.GetComponent<QuinMGunScript>().ChargeSound = sound;
        minigun.GetComponent<QuinMGunScript>().OverheatSound = sound;
        shotgun = Gun<ShotgunScript>("Shotgun", Bullet("Bullet", Affiliation.Player), clip);
        shotgun.GetComponent<ShotgunScript>().ReloadSound = sound;
        var sniperBullet = Bullet("sniperBullet", Affiliation.Player, false);
        sniper = Gun<SniperScript>("Sniper", sniperBullet, clip);
        sniper.GetComponent<SniperScript>().ReloadSound = sound;
        // The launcher drops no clip, so its ClipPrefab is null.
        launcher = Gun<RocketScript>("RocketLauncher", Rocket(), null);

        // Pin has 3 HP and a 0.5 by 0.5 box, with default gravity 1, the Enemies layer and drag 5.
        pin = Enemy<PinScript>("Pin", 3, 0.5f, 0.5f);
        Make("groundCheck", pin.transform, 0, -0.4f);
        Art(Make("jumpsprite", pin.transform));
        pin.GetComponent<PinScript>().pickUpPrefab = pickup.transform;

        // Saucer has 2 HP and gravity 0, on the FlyingEnemies layer.
        saucer = Enemy<SaucerScript>("Saucer", 2, 0.8f, 0.4f, 0, "FlyingEnemies");
        var ss = saucer.GetComponent<SaucerScript>();
        ss.pickUpPrefab = pickup.transform;
        ss.maxSpeed = 1;
        var glow = Make("glow", saucer.transform);
        Add<ParticleSystem>(glow);
        Add<Renderer>(glow);
        var arm = Make("Gun", saucer.transform);
        // The saucer's arm holds a Beam with a LineRenderer and a point child.
        Make("point", Make("Beam", arm.transform, 0, 0, typeof(LineRenderer)).transform);
        Flash(arm.transform, -0.3f);
        Make("Trail", saucer.transform, 0, 0, typeof(TrailRenderer));
        Audio(Make("Sound", saucer.transform));

        turret = Enemy<TurretScript>("Turret", 4, 0.6f, 0.6f);
        Art(Make("Base", turret.transform));
        var turretArm = Make("Arm", turret.transform, 0, 0.2f);
        Audio(Make("BulletSpawn", turretArm.transform, -0.5f, 0));
        Flash(turretArm.transform, -0.6f);
        // The turret's bullet belongs to the enemy side and has DisableTime 2.
        var enemyBullet = Bullet("EnemyBullet", Affiliation.Enemy);
        enemyBullet.GetComponent<ShotScript>().DisableTime = 2;
        turret.GetComponent<TurretScript>().bulletPrefab = enemyBullet.transform;
        turret.GetComponent<TurretScript>().pickUpPrefab = pickup.transform;

        // Zombie has 1 HP, a 0.4 by 0.8 box, gravity 1 and no drag.
        zombie = Enemy<ZombieScript>("Zombie", 1, 0.4f, 0.8f, 1, "Enemies", 0);
        Make("groundCheck", zombie.transform, 0, -0.55f);
    }

    static GameObject Explosion(string name, bool damaging)
    {
        var go = Prefab(name);
        Art(go);
        Add<ExplosionScript>(go).Damaging = damaging;
        Audio(Make("ExplosionSound", go.transform));
        return go;
    }

    static GameObject Bullet(string name, Affiliation team, bool stops = true)
    {
        // Bullets go on the Bullet layer with gravity 0, so MoveScript's velocity alone moves
        // them.
        var go = Prefab(name, Layer("Bullet"));
        Art(go);
        Add<TrailRenderer>(go);
        Add<ShotScript>(go).Team = team;
        Add<MoveScript>(go);
        Body(go, 0);
        // The outer box is a trigger; the core below is half its size and solid.
        Box(go, 0.2f, 0.1f, true);
        // A solid core as well, so that a wall stops the bullet; the sniper's passes through.
        if (stops) Box(go, 0.1f, 0.05f);
        return go;
    }

    // Inactive, so that a pooled rocket is not put out (and blown up) when it is made.
    static GameObject Rocket()
    {
        var go = Hidden(Bullet("Rocket", Affiliation.Player));
        // Rockets get DisableTime 1, along with three named sprites and the rocket explosion for
        // RocketShotScript.
        go.GetComponent<ShotScript>().DisableTime = 1;
        var rs = Add<RocketShotScript>(go);
        rs.sprites = new[] { new Sprite { name = "rocket1" }, new Sprite { name = "rocket2" }, new Sprite { name = "rocket3" } };
        rs.RocketExplosionPrefab = rocketExplosion.transform;
        return go;
    }

    static GameObject Gun<T>(string name, GameObject bullet, GameObject clip) where T : FirearmScript
    {
        var go = Prefab(name);
        Art(go);
        Add<Animator>(go);
        var gun = Add<T>(go);
        // The gun's own AudioSource is the one handed to the script.
        gun.audioSource = Audio(go);
        gun.BulletPrefab = bullet.transform;
        gun.ClipPrefab = clip == null ? null : clip.transform;
        Add<PlayerFollowScript>(go);
        // The launcher's rockets are its child sprites 1 to 3.
        if (gun is RocketScript)
            for (int i = 1; i <= 3; i++) Art(Make("Rocket" + i, go.transform, -0.1f * i, 0.1f));
        // The spawn point and the flash sit on the gun's negative-x side, at -0.5 and -0.6.
        Make("BulletSpawn", go.transform, -0.5f, 0.05f, typeof(BulletSpawnScript));
        gun.muzzleFlash = Flash(go.transform, -0.6f);
        return go;
    }

    /// <summary>
    /// The defaults are gravity 1, the Enemies layer and drag 5; Saucer and Zombie override some of
    /// them.
    /// </summary>
    static GameObject Enemy<T>(string name, int hp, float w, float h, float gravity = 1, string layer = "Enemies", float drag = 5) where T : MonoBehaviour
    {
        var go = Prefab(name, Layer(layer));
        Art(go);
        Add<Animator>(go);
        Body(go, gravity, drag);
        Box(go, w, h);
        Add<T>(go);
        Health(go, Affiliation.Enemy, hp);
        // Every enemy gets a StunScript with force (100, 50).
        Add<StunScript>(go).StunForce = new Vector2(100, 50);
        return go;
    }

    static HealthScript Health(GameObject go, Affiliation team, int hp)
    {
        var h = Add<HealthScript>(go);
        h.Team = team;
        // HP starts full, equal to MaxHP.
        h.HP = h.MaxHP = hp;
        h.ExplosionPrefab = explosion.transform;
        h.SmokeDustPrefab = smokeDust.transform;
        h.ShockwavePrefab = shockwave.transform;
        h.GibsPrefab = gibs;
        // Each HealthScript gets its own Flatten material rather than a shared one.
        h.FlattenMat = new Material { name = "Flatten" };
        Audio(go);
        return h;
    }

    // ---- Scenes
    static void Camera(Transform parent, float x, float y)
    {
        // With no parent, as on the menu, the camera gets neither CameraScript nor the vignette
        // effect; a level's camera gets MapSize 120 by 20.
        var cam = Make("Main Camera", parent, x, y, typeof(Camera));
        cam.tag = "MainCamera";
        if (parent == null) return;
        Add<CameraScript>(cam).MapSize = new Vector2(120, 20);
        Add<VignetteAndChromaticAberration>(cam).chromaticAberration = 0;
    }

    static void MainMenu()
    {
        Camera(null, 0, 0);
        var canvas = UI("Canvas", null);
        var menu = Add<MainMenuScript>(canvas);
        menu.isMain = true;
        menu.mixer = mixer;
        // Always active, so that P has nothing to pause on the menu.
        menu.levelWon = canvas;
        menu.mainMenu = UI("MainMenu", canvas.transform, typeof(SlateResize), typeof(SlideInScript));
        menu.levelSelect = Hidden(UI("LevelSelect", canvas.transform, typeof(SlateResize), typeof(SlideInScript)));
        // Four buttons: i 0 is PlayButton with levelIndex 1 through Math.Max, and i 1 to 3 are
        // Level1Button to Level3Button with index i, each with a hidden heart image.
        for (int i = 0; i <= 3; i++)
        {
            var button = UI(i == 0 ? "PlayButton" : "Level" + i + "Button", menu.levelSelect.transform, typeof(Button));
            Add<LevelButton>(button).levelIndex = Math.Max(i, 1);
            if (i > 0) Hidden(UI("heart", button.transform, typeof(Image)));
        }
        menu.options = Options(canvas.transform);
        menu.credits = Hidden(UI("Credits", canvas.transform, typeof(SlateResize), typeof(SlideInScript)));
        // MenuLights is a root object outside the canvas, with an Animator and AnimNumber 1.
        Add<MenuLightsLoop>(Make("MenuLights", null, 0, 0, typeof(Animator))).AnimNumber = 1;
    }

    static GameObject Options(Transform parent)
    {
        // The options panel starts hidden; the caller stores it in menu.options.
        var panel = Hidden(UI("Options", parent));
        var options = Add<OptionsManager>(panel);
        options.mixer = mixer;
        Audio(panel);
        var sliders = UI("Sliders", panel.transform);
        foreach (OptionSlider kind in new[] { OptionSlider.sfxVol, OptionSlider.musicVol })
        {
            // Both sliders run from -80 to 0, a range that holds Game's default volumes of 0 and
            // -10.
            var slider = Bar(kind == OptionSlider.sfxVol ? "SFXSlider" : "MusicSlider", sliders.transform, -80, 0);
            Add<SliderValue>(slider.gameObject).sliderType = kind;
        }
        UI("TooltipToggle", panel.transform, typeof(Toggle), typeof(TooltipToggle));
        options.BlockSelection = Hidden(UI("BlockSelection", panel.transform, typeof(Image)));
        options.ClearSaveSlate = Hidden(UI("ClearSaveSlate", panel.transform, typeof(SlateResize)));
        return panel;
    }

    static void Level(int level)
    {
        // Prefabs are built on the first level load, not on the menu, since only levels use them.
        BuildPrefabs();
        // The camera is a child of ScreenShake, placed at (6.4, -9.16) relative to it.
        Camera(Make("ScreenShake", null, 0, 0, typeof(ShakeScript)).transform, 6.4f, -9.16f);
        Add<AudioSource>(Make("ExplosionMixerRef", null)).outputAudioMixerGroup = new AudioMixerGroup { name = "SFX" };
        // RoomPlacement's Awake fills the rooms that MapGenerator, on the same object, reads in
        // Start.
        Make("LevelGenerator", null, 0, 0, typeof(RoomPlacement), typeof(MapGenerator), typeof(MeshFilter), typeof(MeshCollider));
        Make("LevelBoundaries", null, 0, 0, typeof(EdgeCollider2D), typeof(LevelBoundaries)).layer = Layer("Ground");
        // The ground is centred at x 38.4 and is 76.8 wide, so it spans x 0 to 76.8; at 1.92 high
        // around -10.56, its top is at -9.6.
        Box(Make("Ground", null, 38.4f, -10.56f), 76.8f, 1.92f).gameObject.layer = Layer("Ground");
        // A 4-wide platform spanning x 8 to 12.
        Box(Make("Platform", null, 10, -8.8f), 4, 0.4f).gameObject.layer = Layer("Ground");
        // End and Pit are triggers on Ignore Raycast, not solid ground.
        Box(Make("End", null, 1, -5), 1, 1.2f, true).gameObject.layer = Layer("Ignore Raycast");
        Box(Make("Pit", null, 60, -8.6f), 1, 2, true).gameObject.layer = Layer("Ignore Raycast");
        // Two tall flypoint triggers, 60 high, at x 26 and 113.
        foreach (float x in new[] { 26f, 113f })
            Box(Make("flypoint", null, x, 10), 0.5f, 60, true).gameObject.layer = Layer("flypoint");
        // Two edge triggers, 40 high, at x 37 and 43.
        foreach (float x in new[] { 37f, 43f })
            Box(Make("edge", null, x, 10), 0.3f, 40, true).gameObject.layer = Layer("edge");

        var ui = Make("Levels UI", null).transform;
        var hud = UI("Canvas - HUD", ui);
        var panel = UI("DescriptionPanel", hud.transform, typeof(Image), typeof(DescriptionPanelScript));
        Label("Text", panel.transform);
        Add<ChangeRenderQueue>(Label("Title", panel.transform).gameObject);
        UI("Clipboard", hud.transform, typeof(ClipboardScript));
        var ammo = Bar("AmmoSlider", hud.transform);
        var health = Bar("HealthSlider", hud.transform);
        Add<HUDResizeScript>(health.gameObject);
        var rockets = Bar("RocketSlider", hud.transform);
        UI("Background", rockets.transform);
        UI("Fill", UI("Fill Area", rockets.transform).transform, typeof(Animator));
        UI("Handle Slide Area", rockets.transform);
        UI("Label", rockets.transform, typeof(Text));
        Hidden(UI("FullSign", rockets.transform, typeof(Image)));
        Add<GaugeFilledIndicator>(rockets.gameObject);
        // The charge slider lives on a separate canvas from the HUD.
        var charge = UI("ChargeSlider", UI("Canvas - Weapon GUI", ui).transform, typeof(Slider));
        UI("ChargeBackground", charge.transform, typeof(Image));
        UI("ChargeFill", charge.transform, typeof(Image));
        Add<WeaponGUICanvas>(charge);

        var canvas = UI("MenuCanvas", ui);
        var menu = Add<MainMenuScript>(canvas);
        menu.mixer = mixer;
        menu.HUD = hud;
        // In a level, the pause menu fills both the mainMenu and pauseMenu fields.
        menu.mainMenu = menu.pauseMenu = Hidden(UI("PauseMenu", canvas.transform));
        var buttons = UI("Buttons", menu.pauseMenu.transform);
        UI("ResumeButton", buttons.transform, typeof(Button));
        Hidden(UI("NextLevelButton", buttons.transform, typeof(Button)));
        UI("Panel", buttons.transform, typeof(Image));
        Hidden(UI("Panel 1", buttons.transform, typeof(Image)));
        menu.gameOver = Hidden(UI("GameOver", canvas.transform));
        // GameOver and LevelWon each get their own RecordTime label.
        Add<GameOverScript>(menu.gameOver).RecordTime = Label("RecordTime", menu.gameOver.transform).transform;
        menu.levelWon = Hidden(UI("LevelWon", canvas.transform));
        var marks = UI("Marks", UI("Board", menu.levelWon.transform).transform);
        // Five marks under LevelWon's board, all hidden.
        foreach (string mark in new[] { "checkmark", "checkmark 2", "markA", "markB", "markC" })
            Hidden(UI(mark, marks.transform, typeof(Image)));
        var won = Add<LevelWonScript>(menu.levelWon);
        won.WonTime = Label("WonTime", menu.levelWon.transform).transform;
        won.RecordTime = Label("RecordTime", menu.levelWon.transform).transform;
        menu.options = Options(canvas.transform);

        // Named player because PlayerFollowScript finds it by that name, and tagged Player.
        var player = Make("player", null, 3, -8.7f);
        player.tag = "Player";
        player.layer = Layer("Player");
        // Half scale shrinks the 1.2 by 2.4 box added further down to 0.6 by 1.2 in the world, so
        // from y -8.7 its bottom is at -9.3, 0.3 above the ground's top.
        player.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        var weapons = Add<PlayerWeapons>(player);
        weapons.PistolPrefab = pistol;
        weapons.QMGunPrefab = minigun;
        weapons.ShotgunPrefab = shotgun;
        weapons.SniperPrefab = sniper;
        weapons.RocketPrefab = launcher;
        var ps = Add<PlayerScript>(player);
        ps.AmmoSlider = ammo;
        ps.RocketSlider = rockets;
        ps.jumpParticlesPrefab = jumpParticles.transform;
        ps.runParticlesPrefab = runParticles.transform;
        ps.Speed = new Vector2(30, 10);
        ps.JumpForce = 380;
        ps.MinTime = 0.7f;
        var hp = Health(player, Affiliation.Player, 5);
        hp.healthSlider = health;
        Add<StunScript>(player).UnhittableOnStun = true;
        Add<Animator>(player);
        Body(player, 25, 5);
        Box(player, 1.2f, 2.4f);
        // Check points are local, so at half scale groundCheck sits 0.8 below the player's centre.
        Make("groundCheck", player.transform, 0, -1.6f);
        Make("groundCast", player.transform, 0, -0.9f);
        Make("upCheck", player.transform, 0, 1.6f);
        Make("upCast", player.transform, 0, 0.9f);
        Art(Make("Body", Make("Sprites", player.transform).transform));
        Audio(Make("Footsteps", player.transform));
        Audio(Make("landOnGroundAudio", player.transform));
        Art(Make("Flash", player.transform)).enabled = false;

        var gen = Make("EnemyGen", null);
        var enemies = Add<EnemyGen>(gen);
        enemies.level = level;
        enemies.Enemies = new[] { pin.transform, saucer.transform, turret.transform };
        // The spawner at (50, -9) is given the zombie prefab.
        Add<SpawnerScript>(Make("Spawner", null, 50, -9)).enemyPrefab = zombie.transform;
        // AltPin is a clone of the pin prefab placed as a root object at (40, -9); IsAltScript is
        // set on it after cloning.
        var altPin = Object.Instantiate(pin, new Vector3(40, -9, 0), Quaternion.identity);
        altPin.name = "AltPin";
        altPin.GetComponent<PinScript>().IsAltScript = true;
        var reticle = Make("Reticle", null, 0, 0, typeof(ReticleScript));
        Art(reticle);
        Make("PlayerLight", null, 0, 0, typeof(Light), typeof(PlayerLightScript));
        var test = Add<TestScript>(Make("TestScript", null));
        test.zombiePrefab = zombie.transform;
        test.Pickup = pickup.transform;
    }
}
