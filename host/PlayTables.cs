// Stands in for the battle side's Unity scene (PlayScene), its prefabs and their art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static HomeTables;

/// <summary>
/// Register fills Engine's tables with the battle scene builder, one factory per prefab key, sprite
/// folder name lists and clip lengths; PlayScene then builds the scene and loads its spawners'
/// prefabs back under the same keys. OnScreen reads the clip lengths that Register stored, so
/// Register runs before the scene is built.
/// </summary>
public static class PlayTables
{
    /// <summary>
    /// Shorthand for the component types that the builders below pass alongside each object name.
    /// </summary>
    static readonly Type Img = typeof(Image), Btn = typeof(Button), Txt = typeof(Text), Anim = typeof(Animation), Audio = typeof(AudioSource), Sr = typeof(SpriteRenderer);

    // Rock prefabs (Prefabs/Jewel/Jewel_<type>): the types the level data uses, the fixed task rocks 1401..1406 and the mond rock 1118.
    static readonly int[] RockTypes = { 1101, 1109, 1111, 1114, 1115, 1118, 1301, 1401, 1402, 1403, 1404, 1405, 1406 };
    // Boss prefabs: drawn bigger, their collider object named "boss" (bullets hit it, the car does not ram it).
    static readonly int[] BossTypes = { 1201 };
    // Gun prefabs (Prefabs/Gun/<GunImageName>) of the main guns (shoot/1, fire/1, shoot/2, fire/2) and of the side guns (shoot).
    static readonly string[] MainGuns = { "gun_101" };
    /// <summary>
    /// Side-gun prefabs get a single shoot point, while main-gun prefabs get the shoot and fire
    /// sets for one and two barrels.
    /// </summary>
    static readonly string[] SideGuns = { "gun_201" };
    // Decor prefabs (Prefabs/View/<id>), ids of Point.PointView.
    static readonly int[] Views = { 1 };
    // Net sprites (Textures/Grib): every name the Grib<point>.xml files use.
    static readonly string[] GribSprites = { "net_a", "net_b" };

    /// <summary>
    /// These are the keys under which Register files the factories for the spawners' prefab fields,
    /// and PlayScene loads them back with these same constants, so both sides must keep one string.
    /// </summary>
    const string GribPath = "Inspector/Play/grib.prefab", GribWarnPath = "Inspector/Play/gribWarn.prefab",
        BombPath = "Inspector/Play/bomb.prefab", BombWarnPath = "Inspector/Play/bombWarn.prefab",
        PropPath = "Inspector/Play/prop.prefab", BulletPath = "Inspector/Play/bullet.prefab",
        FirePath = "Inspector/Play/fire.prefab", DiePath = "Inspector/Play/jewelDie.prefab",
        DieInPath = "Inspector/Play/jewelDieIn.prefab", DieInYePath = "Inspector/Play/jewelDieInYe.prefab";

    /// <summary>
    /// Each prefab entry is a lambda or method, so every invocation builds a fresh object tree
    /// rather than handing out one shared instance.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["PlayScene"] = PlayScene;

        foreach (int t in RockTypes)
        {
            // The copy gives each lambda its own value; a foreach variable is already fresh per
            // pass, but the same pattern is required in the for loop below.
            int type = t;
            // Rocks and bosses share the Prefabs/Jewel key space, and the bool picks the layout,
            // e.g. Jewel_1201 gets the 2.4 x 2 boss box.
            Engine.Prefabs["Prefabs/Jewel/Jewel_" + type] = () => Jewel(type, false);
        }
        foreach (int t in BossTypes)
        {
            int type = t;
            Engine.Prefabs["Prefabs/Jewel/Jewel_" + type] = () => Jewel(type, true);
        }
        foreach (string n in MainGuns)
        {
            string name = n;
            Engine.Prefabs["Prefabs/Gun/" + name] = () => MainGun(name);
        }
        foreach (string n in SideGuns)
        {
            string name = n;
            Engine.Prefabs["Prefabs/Gun/" + name] = () => SideGun(name);
        }
        // Drone bullet keys run from Prefabs/Bullet/7001 to 7006, and FlyBullet adds extra parts
        // for 7002, 7003, 7005 and 7006.
        for (int t = 7001; t <= 7006; t++)
        {
            // This copy is required because the lambdas would otherwise share the single loop
            // variable t, which reads 7007 once the loop ends, so every key would build the wrong
            // type.
            int type = t;
            Engine.Prefabs["Prefabs/Bullet/" + type] = () => FlyBullet(type);
        }
        // WingBullet takes no argument, so the method group fits the factory slot directly without
        // a lambda.
        Engine.Prefabs["Prefabs/Bullet/wingBullet"] = WingBullet;
        foreach (int v in Views)
        {
            int id = v;
            Engine.Prefabs["Prefabs/View/" + id] = () => View(id);
        }

        // Not Resources paths of the game: the assets the scene's inspector fields point at.
        Engine.Prefabs[GribPath] = Grib;
        Engine.Prefabs[GribWarnPath] = GribWarn;
        Engine.Prefabs[BombPath] = Bomb;
        Engine.Prefabs[BombWarnPath] = BombWarn;
        Engine.Prefabs[PropPath] = PropDrop;
        Engine.Prefabs[BulletPath] = Bullet;
        Engine.Prefabs[FirePath] = Fire;
        Engine.Prefabs[DiePath] = JewelDie;
        // Both popups use one builder, and only the object name differs: "integral" or
        // "integralYe".
        Engine.Prefabs[DieInPath] = () => JewelDieIn("integral");
        Engine.Prefabs[DieInYePath] = () => JewelDieIn("integralYe");

        // The folder maps to the list of sprite names inside it, here the two net sprites.
        Engine.SpriteFolders["Textures/Grib"] = GribSprites;
        // These are twelve effect folders, each listed as four frames, e.g. roleFly_0 to roleFly_3
        // for Textures/Effect/roleFly.
        foreach (string fx in new[] { "roleGunFire", "jewelguang", "citie", "huoli", "chongfeng", "danqijiasu", "jingyan", "shuangbei", "xuebao", "quanping", "dachongfeng", "roleFly" })
            Engine.SpriteFolders["Textures/Effect/" + fx] = Frames(fx, 4);

        // Lengths are in seconds; OnScreen sizes its curves from these values, so every clip name
        // passed to OnScreen needs an entry here.
        Engine.ClipLengths["role_left"] = 0.3f;
        Engine.ClipLengths["role_right"] = 0.3f;
        Engine.ClipLengths["role_move_back"] = 0.3f;
        Engine.ClipLengths["role_move"] = 1f;
        Engine.ClipLengths["role_move_other"] = 1f;
        Engine.ClipLengths["role_jump_new"] = 5f;
        Engine.ClipLengths["role_move_end"] = 1.5f;
        Engine.ClipLengths["flygun_idle"] = 1f;
        Engine.ClipLengths["flygun_in"] = 0.3f;
        Engine.ClipLengths["camera_jitter"] = 0.3f;
        Engine.ClipLengths["jewel_boss_die"] = 1f;
        Engine.ClipLengths["war_win_end"] = 1f;
        Engine.ClipLengths["speak_on"] = 0.3f;
        Engine.ClipLengths["speak_off"] = 0.3f;
        // Shorter than the code's wait before it parks the panel again (2 s, 1 s).
        Engine.ClipLengths["boss_warning"] = 1.5f;
        Engine.ClipLengths["effect_title"] = 0.5f;
        Engine.ClipLengths["prop_float"] = 1f;
        Engine.ClipLengths["bomb_warn"] = 0.5f;
        Engine.ClipLengths["npcgun_fire"] = 0.3f;
        Engine.ClipLengths["flybullet_spin"] = 0.5f;
    }

    // ---- helpers ----

    static GameObject At(GameObject go, float x, float y)
    {
        // This sets x and y and forces z to 0, overwriting any earlier depth, which is why the
        // camera sets its own z afterwards.
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject Off(GameObject go)
    {
        // This deactivates the whole object and its children, unlike ImgOff and SrOff, which keep
        // the object active and only hide the renderer.
        go.SetActive(false);
        return go;
    }

    static GameObject Parked(GameObject go)
    {
        // The object moves far outside the 7.2 x 12.8 view but stays active; the clips that
        // OnScreen shapes bring such panels to 0, 0.
        go.transform.localPosition = new Vector3(-10000f, -10000f, 0f);
        return go;
    }

    /// <summary>
    /// An Image (or SpriteRenderer) that starts switched off, shown later by the code.
    /// </summary>
    static GameObject ImgOff(GameObject parent, string path)
    {
        GameObject go = N(parent, path);
        // Disabling only the component keeps the object and its children active while nothing is
        // drawn.
        go.AddComponent<Image>().enabled = false;
        return go;
    }

    static GameObject SrOff(GameObject parent, string path)
    {
        GameObject go = N(parent, path);
        // This is the world-space counterpart of ImgOff: the renderer is added but switched off.
        go.AddComponent<SpriteRenderer>().enabled = false;
        return go;
    }

    static Sprite Art(string path)
    {
        // Loads a sprite by its Resources path, e.g. Textures/Jewel/1101 for a plain rock.
        return Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// A trigger box of w x h world units (at scale 1) around the object.
    /// </summary>
    static void Box(GameObject go, float w, float h)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(w, h);
        // A zero offset centres the box, so a rock's 1.2 box spans 0.6 on each side of the object.
        box.offset = Vector2.zero;
    }

    /// <summary>
    /// The kinematic body that makes the object's triggers fire against bodiless colliders.
    /// </summary>
    static void Body(GameObject go)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        // Kinematic with no gravity, the body is never moved by physics; only scripts and
        // transforms move the object.
        rb.isKinematic = true;
        rb.gravityScale = 0f;
    }

    /// <summary>
    /// The legacy Animation with its art clips (blank, of the lengths in Engine.ClipLengths); the first is the default clip.
    /// </summary>
    static Animation Clips(GameObject go, params string[] names)
    {
        // Reusing an existing Animation means a second call adds clips to it instead of adding a
        // second component.
        Animation anim = go.GetComponent<Animation>();
        if (anim == null)
            anim = go.AddComponent<Animation>();
        foreach (string n in names)
        {
            AnimationClip clip = new AnimationClip { name = n };
            anim.AddClip(clip, n);
            // Only the first new clip on a fresh component becomes the default; if a reused
            // Animation already had a clip, that clip stays the default.
            if (anim.clip == null)
                anim.clip = clip;
        }
        return anim;
    }

    /// <summary>
    /// The Animator with its placeholder controller: int parameter "sta", value -> state (clip) name.
    /// </summary>
    static Animator Controller(GameObject go, params string[] states)
    {
        // Each call adds a new Animator, so an object gets a single Controller call that carries
        // all its states.
        Animator animator = go.AddComponent<Animator>();
        RuntimeAnimatorController rac = new RuntimeAnimatorController { name = go.name + "_controller" };
        AnimationClip[] clips = new AnimationClip[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            // The array index is the value of sta that selects the state, so reordering the names
            // changes what each sta value plays.
            rac.States[i] = states[i];
            clips[i] = new AnimationClip { name = states[i] };
        }
        rac.animationClips = clips;
        animator.runtimeAnimatorController = rac;
        return animator;
    }

    /// <summary>
    /// The clip brings its parked panel to the middle of the screen (local position 0, 0) for its length; the code parks it again.
    /// </summary>
    static void OnScreen(Animation anim, string name)
    {
        // The clip must already be on the Animation under this name, so Clips runs first, as the
        // HUD does.
        AnimationClip clip = anim[name].clip;
        float time = Engine.ClipLengths[name];
        // Both curves run from 0 to 0 over the clip's length, e.g. 1.5 s for boss_warning, holding
        // the panel at the centre for that long; z is left untouched.
        clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, time, 0f));
        clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 0f, time, 0f));
    }

    static string[] Frames(string name, int count)
    {
        string[] names = new string[count];
        // Names are zero-based with an underscore, e.g. a count of 4 for citie gives citie_0 to
        // citie_3; a count of 0 gives an empty array.
        for (int i = 0; i < count; i++)
            names[i] = name + "_" + i;
        return names;
    }

    // ---- the scene ----

    static void PlayScene()
    {
        GameObject camera = At(N((Transform)null, "MainCamera", typeof(Camera), typeof(CameraObj)), 0f, 0f);
        camera.tag = "MainCamera";
        // At left z at 0, so the camera steps back to -10 and the sprites at z 0 lie in front of
        // it.
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        Camera cam = camera.GetComponent<Camera>();
        cam.orthographic = true;
        // A portrait 720x1280 screen: 12.8 units high, 7.2 wide (the road is x in [-3.1, 3.1]).
        cam.orthographicSize = 6.4f;
        // camera_jitter is the camera's only clip, so it is also its default.
        Clips(camera, "camera_jitter");

        // This scene-level audio source is preloaded with the Sounds/bullet clip.
        N((Transform)null, "bulletSource", Audio).GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/bullet");

        GameObject controller = N((Transform)null, "GameController", typeof(GameController), typeof(Timer));
        N((Transform)null, "SkillSpawner", typeof(SkillSpawner));

        // The car hangs from its own root rather than from Map, so the road's scroll does not
        // carry it.
        Role();

        // The road: the map root scrolls down and carries the tiles, the rocks, nets, drops and decor on it.
        GameObject map = N((Transform)null, "Map", typeof(MapMove));
        GameObject background = N(map, "Background", typeof(BackgroundSpawner));
        for (int i = 0; i < 3; i++)
        {
            // Tiles stack at y 0, 12.8 and 25.6, each scaled to one 7.2 x 12.8 screen, which lays
            // out three screens of road.
            GameObject tile = At(N(background, "bg" + i, typeof(BackgroundObj), Sr), 0f, i * 12.8f);
            tile.transform.localScale = new Vector3(7.2f, 12.8f, 1f);
            // Each tile gets its own Background data object.
            tile.GetComponent<BackgroundObj>().background = new Background();
        }
        JewelSpawner jewels = N(map, "JewelSpawner", typeof(JewelSpawner)).GetComponent<JewelSpawner>();
        // The spawner's list and array fields get empty values instead of staying unset; its
        // formations come from Formations and sit off the map.
        jewels.JewelGrib = new List<GameObject>();
        jewels.JewelSprite = new Sprite[0];
        jewels.JewelFormation = Formations();

        GribSpawner gribs = N(map, "GribSpawner", typeof(GribSpawner)).GetComponent<GribSpawner>();
        // These are the same constants Register uses, so the loads map to the Grib, GribWarn, Bomb
        // and BombWarn factories.
        gribs.prefab = Resources.Load<GameObject>(GribPath);
        gribs.GribWarnPrefab = Resources.Load<GameObject>(GribWarnPath);
        gribs.bombPrefab = Resources.Load<GameObject>(BombPath);
        gribs.bombWarnPrefab = Resources.Load<GameObject>(BombWarnPath);
        gribs.GribScriptList = new List<GribObj>();
        gribs.GribWarnScriptList = new List<GribWarnObj>();
        gribs.BombScriptList = new List<BombObj>();
        gribs.BombFormation = new List<Transform>();
        GameObject borns = N((Transform)null, "GribBorns");
        // The three spawn points sit at x -2, 0 and 2, y 8, which is 1.6 above the view's top edge
        // at 6.4; they hang from their own root, so the map's scroll leaves them in place.
        gribs.GribBorns = new Transform[3];
        for (int i = 0; i < 3; i++)
            gribs.GribBorns[i] = At(N(borns, "born" + i), -2f + 2f * i, 8f).transform;

        // The drop prefab comes from PropPath, which Register maps to PropDrop.
        N(map, "PropSpawner", typeof(PropSpawner)).GetComponent<PropSpawner>().prefab = Resources.Load<GameObject>(PropPath);
        N(map, "ViewSpawner", typeof(ViewSpawner));

        EffectSpawner effects = N((Transform)null, "EffectSpawner", typeof(EffectSpawner)).GetComponent<EffectSpawner>();
        // An empty holder under the effect spawner becomes its jewelPar.
        effects.jewelPar = N(effects.gameObject, "jewelDie").transform;
        effects.firePrefab = Resources.Load<GameObject>(FirePath);
        effects.jewelDiePrefab = Resources.Load<GameObject>(DiePath);
        effects.jewelDieInPrefab = Resources.Load<GameObject>(DieInPath);
        effects.jewelDieInYePrefab = Resources.Load<GameObject>(DieInYePath);

        // Pooled shots for the player and turrets come from BulletPath, which Register maps to
        // Bullet.
        N((Transform)null, "BulletManager", typeof(BulletManager)).GetComponent<BulletManager>().prefab = Resources.Load<GameObject>(BulletPath);

        // The touch object starts inactive, and the HUD's UIController receives it through its
        // easyTouch field.
        GameObject touch = Off(N((Transform)null, "EasyTouch", typeof(EasyTouch)));
        Hud(touch);

        // The back dialog path comes from HomeTables, not from this class.
        N((Transform)null, "GameAndroidBack", typeof(GameAndroidBack)).GetComponent<GameAndroidBack>().prefab = Resources.Load<GameObject>(HomeTables.BackDialogPath);
    }

    /// <summary>
    /// The car: its parent is what moves sideways; the car itself carries the guns, drones, wing guns and effects.
    /// </summary>
    static void Role()
    {
        // A y of -4 puts the car 2.4 units above the view's bottom edge at -6.4.
        GameObject parent = At(N((Transform)null, "roleParent"), 0f, -4f);
        GameObject role = N(parent, "role", typeof(RoleObj), Sr, Audio);
        role.tag = "role";
        role.layer = LayerMask.NameToLayer("role");
        Clips(role, "role_left", "role_right", "role_move_back");
        // With four states, sta values 0 to 3 select role_move, role_jump_new, role_move_other and
        // role_move_end.
        Controller(role, "role_move", "role_jump_new", "role_move_other", "role_move_end");
        Body(role);
        // The 0.9 x 1.4 box sits on the car itself, so the parent's sideways moves carry it along.
        Box(role, 0.9f, 1.4f);

        // child 0 is the placeholder the gun prefab replaces; its local y is the recoil.
        At(N(role, "MainGun", typeof(GunObj)), 0f, 0.2f);
        // The gun sprite sits 0.1 above its MainGun holder, which is itself 0.2 above the car's
        // centre.
        At(N(role, "MainGun/mainGun", Sr), 0f, 0.1f);
        N(role, "SceGun", typeof(GunObj));
        // Two side muzzles mirror each other at x 0.35 and -0.35, 0.2 below centre.
        At(N(role, "SceGun/sceGun0", Sr), 0.35f, -0.2f);
        At(N(role, "SceGun/sceGun1", Sr), -0.35f, -0.2f);
        // The drones sit left and right at x -0.9 and 0.9.
        FlyGun(role, "FlyGun1", -0.9f);
        FlyGun(role, "FlyGun2", 0.9f);
        SrOff(role, "bg");
        N(role, "flyEffect/bg", Sr);
        foreach (string side in new[] { "leftwingGun", "rightwingGun" })
        {
            // Wing guns mirror at x -0.6 and 0.6, each with a shoot point 0.3 above it.
            GameObject wing = At(N(role, side, typeof(WingGunObj), Audio), side == "leftwingGun" ? -0.6f : 0.6f, 0f);
            At(N(wing, "shoot"), 0f, 0.3f);
        }

        GameObject fx = N(parent, "RoleEffect", typeof(RoleEffectSpawner));
        // This builds three effects under nor (0, 1, 2) and one under mal, all starting hidden.
        for (int i = 0; i < 3; i++)
            RoleEffect(fx, "nor/" + i);
        RoleEffect(fx, "mal/0");
    }

    static void FlyGun(GameObject role, string name, float x)
    {
        // The drone sits 0.3 below the car's centre, and its Animator plays flygun_idle at sta 0
        // and flygun_in at sta 1.
        GameObject fly = At(N(role, name, typeof(FlyGunObj)), x, -0.3f);
        Controller(fly, "flygun_idle", "flygun_in");
        GameObject gun = N(fly, "flyGun", Audio);
        // The drone's gun sprite starts hidden, with its muzzle shoot/1 0.4 above it and its fire
        // flash also hidden.
        gun.AddComponent<SpriteRenderer>().enabled = false;
        N(gun, "shoot", Audio);
        At(N(gun, "shoot/1"), 0f, 0.4f);
        SrOff(gun, "fire");
    }

    static void RoleEffect(GameObject fx, string path)
    {
        GameObject e = SrOff(fx, path);
        RoleEffectObj script = e.AddComponent<RoleEffectObj>();
        // Each effect gets its own pair of named Material instances.
        script.material2600 = new Material { name = "material2600" };
        script.material2800 = new Material { name = "material2800" };
    }

    /// <summary>
    /// Rock formations: fixed above the screen (not on the map); each child is a slot.
    /// </summary>
    static List<Transform> Formations()
    {
        // Each row is one formation as flat x, y pairs, e.g. row 4 holds ten numbers, hence five
        // slots at x -2.8 to 2.8 in steps of 1.4; with the 1.2-wide rock box, that leaves 0.2
        // between rocks.
        float[][] slots =
        {
            new[] { 0f, 8f },
            new[] { -1.8f, 8f },
            new[] { 1.8f, 8f },
            new[] { -2f, 8f, 0f, 8f, 2f, 8f },
            new[] { -2.8f, 8f, -1.4f, 8f, 0f, 8f, 1.4f, 8f, 2.8f, 8f },
            new[] { -1.5f, 9.4f, 0f, 8f, 1.5f, 9.4f },
            new[] { -1.4f, 8f, 0f, 8f, -0.7f, 9.4f },
        };
        // The root has no parent, so formations keep their place while Map scrolls; slots at y 9.4
        // sit 1.4 behind the front line at 8.
        GameObject root = N((Transform)null, "JewelFormation");
        List<Transform> list = new List<Transform>();
        for (int f = 0; f < slots.Length; f++)
        {
            GameObject formation = N(root, "formation" + f);
            // Integer division pairs the numbers, so an odd count would drop the last one.
            for (int s = 0; s < slots[f].Length / 2; s++)
                At(N(formation, "slot" + s), slots[f][2 * s], slots[f][2 * s + 1]);
            // The list index is the formation number and matches the formation<f> name.
            list.Add(formation.transform);
        }
        return list;
    }

    /// <summary>
    /// The battle HUD: the Canvas root carries UIController, the panels are its children.
    /// </summary>
    static void Hud(GameObject easyTouch)
    {
        GameObject canvas = N((Transform)null, "Canvas", typeof(Canvas), typeof(GraphicRaycaster), typeof(UIController));
        // UIController gets the inactive touch object built in PlayScene.
        canvas.GetComponent<UIController>().easyTouch = easyTouch;
        // The UI camera hangs under the canvas and serves as the canvas's worldCamera.
        canvas.GetComponent<Canvas>().worldCamera = N(canvas, "UICamera", typeof(Camera)).GetComponent<Camera>();
        ExCanvasScaler scaler = canvas.AddComponent<ExCanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // This is the same 720 x 1280 portrait as the main view, so HUD layouts are given in
        // reference pixels.
        scaler.referenceResolution = new Vector2(720, 1280);

        GameObject player = N(canvas, "Player");
        N(player, "icon", Img); N(player, "name", Txt);
        // A fillAmount of 1 shows the player's bar full at the start.
        N(player, "blood", Img).GetComponent<Image>().fillAmount = 1f;
        // Counters start at "0", and the wing counter below starts at "0/3", one slot per wing
        // icon.
        N(player, "IntegralText", Txt).GetComponent<Text>().text = "0";
        N(canvas, "MondText", Txt).GetComponent<Text>().text = "0";
        N(canvas, "midtop/money", Img);
        N(canvas, "midtop/money/MoneyText", Txt).GetComponent<Text>().text = "0";
        N(canvas, "midtop/taskim/icon", Img); N(canvas, "midtop/taskim/value", Txt);
        for (int i = 0; i < 3; i++)
            N(ImgOff(canvas, "PropBut/" + i), "Text", Txt);
        GameObject wing = N(canvas, "wingbg", Img);
        for (int i = 0; i < 3; i++)
        {
            N(wing, "wing/" + i, Img);
            // Each wing icon has a hidden wingo overlay.
            ImgOff(wing, "wing/" + i + "/wingo");
        }
        N(wing, "value", Txt).GetComponent<Text>().text = "0/3";

        GameObject bossIn = N(canvas, "bossIn", typeof(UIBossIn));
        // There are two clips of 0.3 s each, and speak_on, added first, is the default.
        Clips(bossIn, "speak_on", "speak_off");
        N(bossIn, "name", Txt); N(bossIn, "integral", Txt); N(bossIn, "icon", Img);
        N(bossIn, "speak", Img); N(bossIn, "speak/value", Txt);
        N(bossIn, "stop", Img, Btn);

        // The title is parked off-screen, and its effect_title clip holds it at 0, 0 for 0.5 s.
        GameObject effectTitle = Parked(N(canvas, "effectTitle", Img));
        OnScreen(Clips(effectTitle, "effect_title"), "effect_title");
        GameObject warning = N(canvas, "BossWarning", Audio);
        OnScreen(Clips(warning, "boss_warning"), "boss_warning");
        N(warning, "icon", Img); N(warning, "bosstitle", Img); N(warning, "name", Txt);

        N(canvas, "Start", Img);
        ImgOff(canvas, "opentouch");

        GameObject task = N(canvas, "WarTaskUI", typeof(UIWarTask), Img);
        for (int i = 0; i < 3; i++)
        {
            // Items sit at y 200, 0 and -200, all inactive at the start.
            GameObject item = Off(At(N(task, "level/item" + i, Img), 0f, 200f - 200f * i));
            N(item, "icon", Img);
            N(item, "finish/title", Txt); N(item, "finish/detail", Txt); N(item, "finish/num", Txt);
            for (int j = 0; j < 3; j++)
                N(N(item, "finish/reward/" + j, Img), "value", Txt);
        }

        GameObject prop = N(canvas, "WarPropUI", typeof(UIWarProp), Img);
        // level/<i> is the war prop 65+i: magnet, charge, firepower.
        for (int i = 0; i < 3; i++)
        {
            // Items sit at x -200, 0 and 200.
            GameObject item = At(N(prop, "level/" + i, Img), -200f + 200f * i, 0f);
            N(item, "num", Txt);
            // The check mark starts hidden.
            ImgOff(item, "gou");
            N(item, "but", Img, Btn);
        }

        GameObject shop = Off(N(canvas, "WarShopUI", typeof(UIWarShop), Img));
        // Shop items are numbered 1 and 2, not from 0.
        for (int i = 1; i <= 2; i++)
        {
            GameObject child = N(shop, "Mid/shopprop/item" + i + "/child", Img, Btn);
            GameObject but = N(child, "but", Img, Btn);
            N(but, "value", Txt);
            N(but, "mond", Img);
            N(but, "mond/value", Txt);
        }
        ImgOff(shop, "nopay");
        N(shop, "Bot", Img, Btn);

        GameObject win = N(canvas, "WarWinUI", typeof(UIWarWin));
        Clips(win, "war_win_end");
        N(win, "bg", Img, Btn);

        // The pause panel starts parked rather than deactivated, so it stays active while out of
        // view.
        GameObject stop = Parked(N(canvas, "WarStopUI", typeof(UIWarStop)));
        N(stop, "bg", Img);
        // Both toggle rows, music and sound, end in an object named musicbut, and each has on and
        // off images.
        foreach (string row in new[] { "bg/music/musicbg/musicbut", "bg/music/soundbg/musicbut" })
        {
            GameObject but = N(stop, row, Img, Btn);
            N(but, "on", Img); N(but, "off", Img);
        }
        N(stop, "bg/back", Img, Btn);

        // The mask layer starts inactive.
        GameObject mask = Off(N(canvas, "mask"));
        N(mask, "mask1", Img);
        N(mask, "mask2", Img);
        N(mask, "mask2/but", Img, Btn);

        N(canvas, "Load", Img);
    }

    // ---- prefabs ----

    /// <summary>
    /// A rock (or boss): the root is what moves, child 0 carries JewelObj and the collider.
    /// </summary>
    static GameObject Jewel(int type, bool boss)
    {
        // The root carries no script; the child holds the data, the body and the collider.
        GameObject root = N((Transform)null, "Jewel_" + type);
        GameObject jewel = N(root, (boss ? "boss_" : "jewel_") + type, typeof(JewelObj), Audio);
        // The sprite path is Textures/Jewel/1101 for a rock and Textures/Jewel/boss_1201 for the
        // boss.
        jewel.AddComponent<SpriteRenderer>().sprite = Art("Textures/Jewel/" + (boss ? "boss_" : "") + type);
        jewel.GetComponent<JewelObj>().jewel = new JewelBase();
        Clips(jewel, "jewel_boss_die");
        Body(jewel);
        if (boss)
            Box(jewel, 2.4f, 2f);
        else
            Box(jewel, 1.2f, 1.2f);
        // The bar sits above the box: 1.2 against the boss box's half-height of 1, and 0.75
        // against a rock's 0.6, so 0.2 and 0.15 clear.
        At(N(jewel, "bloodbg", Sr), 0f, boss ? 1.2f : 0.75f);
        N(jewel, "bloodbg/blood", Sr);
        // The turret: at rotation 0 it points down, its muzzle below it.
        GameObject gun = N(jewel, "gun");
        gun.AddComponent<SpriteRenderer>().enabled = false;
        Clips(gun, "npcgun_fire");
        gun.AddComponent<NpcGunObj>();
        // The flash and the muzzle sit 0.5 below the turret, matching its downward aim at rotation
        // 0.
        SrOff(gun, "fire").transform.localPosition = new Vector3(0f, -0.5f, 0f);
        At(N(gun, "shoot/1/0"), 0f, -0.5f);
        SrOff(jewel, "effect");
        // Only type 1301 gets an icon 0.9 above it, with a TextMesh name.
        if (type == 1301)
        {
            At(N(jewel, "icon", Sr), 0f, 0.9f);
            N(jewel, "icon/name", typeof(TextMesh));
        }
        return root;
    }

    static GameObject MainGun(string name)
    {
        GameObject gun = N((Transform)null, name, Sr);
        // Single shot uses one muzzle 0.7 above centre; double shot uses two at x -0.15 and 0.15
        // at the same height, each with its own hidden fire flash.
        At(N(gun, "shoot/1/0"), 0f, 0.7f);
        SrOff(gun, "fire/1/0").transform.localPosition = new Vector3(0f, 0.7f, 0f);
        At(N(gun, "shoot/2/0"), -0.15f, 0.7f);
        At(N(gun, "shoot/2/1"), 0.15f, 0.7f);
        SrOff(gun, "fire/2/0").transform.localPosition = new Vector3(-0.15f, 0.7f, 0f);
        SrOff(gun, "fire/2/1").transform.localPosition = new Vector3(0.15f, 0.7f, 0f);
        return gun;
    }

    static GameObject SideGun(string name)
    {
        GameObject gun = N((Transform)null, name, Sr);
        // The side gun has one muzzle, 0.4 above it.
        At(N(gun, "shoot/0"), 0f, 0.4f);
        return gun;
    }

    /// <summary>
    /// The pooled gun bullet (player and turret): parked off-screen until fired.
    /// </summary>
    static GameObject Bullet()
    {
        // The bullet is parked at -1000, -1000 until a shot places it, and it carries the hit
        // sound.
        GameObject go = At(N((Transform)null, "bullet", typeof(BulletObj), Sr, Audio), -1000f, -1000f);
        go.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/hit1");
        BulletObj b = go.GetComponent<BulletObj>();
        // Each instance gets fresh Bullet and Gun data objects.
        b.bullet = new Bullet();
        b.gun = new Gun();
        Body(go);
        Box(go, 0.2f, 0.5f);
        return go;
    }

    /// <summary>
    /// A drone bullet: the root moves, child "bullet" carries FlyBulletObj and the collider.
    /// </summary>
    static GameObject FlyBullet(int type)
    {
        // The root is named by the type number, e.g. "7003".
        GameObject root = At(N((Transform)null, type.ToString()), -1000f, -1000f);
        GameObject bullet = N(root, "bullet", typeof(FlyBulletObj), Sr);
        FlyBulletObj script = bullet.GetComponent<FlyBulletObj>();
        script.bullet = new Bullet();
        script.gun = new Gun();
        Body(bullet);
        Box(bullet, 0.3f, 0.5f);
        // Only 7002 and 7006 get the spin clip.
        if (type == 7002 || type == 7006)
            Clips(bullet, "flybullet_spin");
        if (type == 7003)
        {
            // A beam drawn between the two halves of the shot.
            GameObject left = At(N(root, "left", Sr), -0.3f, 0f);
            GameObject right = At(N(root, "right", Sr), 0.3f, 0f);
            GameObject line = N(root, "line", Sr);
            // The line's targets are the two end objects, 0.6 apart.
            FlyBulletLineObj beam = line.AddComponent<FlyBulletLineObj>();
            beam.target1 = left.transform;
            beam.target2 = right.transform;
        }
        if (type == 7005)
        {
            // Shards that seek a rock each.
            for (int i = 0; i < 2; i++)
            {
                GameObject child = At(N(root, "child" + i, Sr), i == 0 ? -0.3f : 0.3f, 0f);
                // Each shard, at x -0.3 or 0.3, gets its own Gun.
                child.AddComponent<FlyBulletChildObj>().gun = new Gun();
            }
        }
        return root;
    }

    static GameObject WingBullet()
    {
        GameObject root = At(N((Transform)null, "wingBullet"), -1000f, -1000f);
        GameObject bullet = N(root, "bullet", typeof(WingBulletObj), Sr);
        Body(bullet);
        Box(bullet, 0.3f, 0.6f);
        return root;
    }

    /// <summary>
    /// Decor beside the road, entering above the screen.
    /// </summary>
    static GameObject View(int id)
    {
        // Even ids go right at x 3.4 and odd ids left at -3.4, just outside the road's 3.1 edge,
        // at y 8 above the view; the only listed id, 1, lands on the left.
        GameObject go = At(N((Transform)null, "view" + id, typeof(ViewObj)), id % 2 == 0 ? 3.4f : -3.4f, 8f);
        go.AddComponent<SpriteRenderer>().sprite = Art("Textures/View/" + id);
        return go;
    }

    static GameObject Grib()
    {
        GameObject root = N((Transform)null, "grib");
        GameObject grib = N(root, "grib", typeof(GribObj), Sr);
        // There is no Body here, so the trigger fires through the car's kinematic body.
        Box(grib, 1f, 1f);
        return root;
    }

    static GameObject GribWarn()
    {
        // A single object, with no child and no collider.
        return N((Transform)null, "gribWarn", typeof(GribWarnObj), Sr);
    }

    static GameObject Bomb()
    {
        GameObject go = At(N((Transform)null, "bomb", typeof(BombObj), Sr, Audio), -1000f, -1000f);
        go.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/bomb");
        // The bomb's 0.8-square trigger has no body of its own.
        Box(go, 0.8f, 0.8f);
        return go;
    }

    /// <summary>
    /// The bomb warning at the top of the screen; the code moves it sideways only.
    /// </summary>
    static GameObject BombWarn()
    {
        // A y of 5.5 is 0.9 below the view's top edge at 6.4.
        GameObject go = At(N((Transform)null, "bombWarn", typeof(BombWarnObj), Audio), 0f, 5.5f);
        // Its own sprite starts hidden, while the light child is drawn.
        go.AddComponent<SpriteRenderer>().enabled = false;
        Clips(go, "bomb_warn");
        N(go, "light", Sr);
        return go;
    }

    static GameObject PropDrop()
    {
        GameObject root = N((Transform)null, "prop");
        // The child carries the script, the floating clip and the 0.8 box.
        GameObject prop = N(root, "prop", typeof(PropObj), Sr, Audio);
        Clips(prop, "prop_float");
        Box(prop, 0.8f, 0.8f);
        return root;
    }

    static GameObject Fire()
    {
        return At(N((Transform)null, "fire", typeof(EffectObj), Sr), -1000f, -1000f);
    }

    /// <summary>
    /// The blast frames played where a rock dies (no collider: the car tests collider names).
    /// </summary>
    static GameObject JewelDie()
    {
        GameObject go = At(N((Transform)null, "dieEffect", Sr), -1000f, -1000f);
        JewelDieObj die = go.AddComponent<JewelDieObj>();
        // Six frames, jewelDie_0 to jewelDie_5, are loaded each time the factory runs.
        die.sprite = new Sprite[6];
        for (int i = 0; i < die.sprite.Length; i++)
            die.sprite[i] = Art("Textures/Effect/jewelDie/jewelDie_" + i);
        return go;
    }

    static GameObject JewelDieIn(string name)
    {
        // The score popup is a TextMesh parked at -1000, -1000 until it is used.
        return At(N((Transform)null, name, typeof(TextMesh), typeof(JewelDieInObj)), -1000f, -1000f);
    }
}
