// Stands in for the home side's Unity scenes (InitScene, LoadingScene, HomeScene, MapScene), its UI prefabs and their art.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the home side's scene contents and UI screens as object trees, and registers them with
/// the engine by scene name, Resources path, sprite folder and clip name.
/// </summary>
public static class HomeTables
{
    /// <summary>
    /// Short names for the component types the builders add most often.
    /// </summary>
    static readonly Type Img = typeof(Image), Btn = typeof(Button), Txt = typeof(Text), Anim = typeof(Animation), Audio = typeof(AudioSource);

    /// <summary>
    /// GameHost calls this before the first scene loads; registering a key again replaces the
    /// earlier entry.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["InitScene"] = InitScene;
        Engine.Scenes["LoadingScene"] = LoadingScene;
        Engine.Scenes["HomeScene"] = HomeScene;
        // MapScene is registered but builds nothing.
        Engine.Scenes["MapScene"] = () => { };

        // Each prefab entry is a builder that makes a fresh tree, keyed by the Resources path the
        // screen is loaded from.
        Engine.Prefabs["Prefabs/UI/MainUI"] = MainUI;
        Engine.Prefabs["Prefabs/UI/NameUI"] = NameUI;
        Engine.Prefabs["Prefabs/UI/CheckInUI"] = CheckInUI;
        Engine.Prefabs["Prefabs/UI/ShopUI"] = ShopUI;
        Engine.Prefabs["Prefabs/UI/UpLevelUI"] = UpLevelUI;
        Engine.Prefabs["Prefabs/UI/TaskUI"] = TaskUI;
        Engine.Prefabs["Prefabs/UI/MapUI"] = MapUI;
        Engine.Prefabs["Prefabs/UI/SettingUI"] = SettingUI;
        Engine.Prefabs["Prefabs/UI/CarUI"] = CarUI;
        Engine.Prefabs["Prefabs/UI/PropUI"] = PropUI;
        Engine.Prefabs["Prefabs/UI/FlyGunUI"] = FlyGunUI;
        Engine.Prefabs["Prefabs/UI/TipUI"] = TipUI;
        Engine.Prefabs["Prefabs/UI/RewardBoxUI"] = RewardBoxUI;
        Engine.Prefabs["Prefabs/UI/MakeUI"] = MakeUI;
        Engine.Prefabs["Prefabs/UI/BossSpeakUI"] = BossSpeakUI;
        Engine.Prefabs["Prefabs/UI/FlyGunBoxUI"] = FlyGunBoxUI;
        Engine.Prefabs["Prefabs/UI/BuyCarUI"] = BuyCarUI;
        Engine.Prefabs["Prefabs/UI/WarEndUI"] = WarEndUI;
        Engine.Prefabs["Prefabs/UI/WarRebirthUI"] = WarRebirthUI;
        // Not a Resources path of the game: the asset GameAndroidBack.prefab points at in the inspector.
        Engine.Prefabs[BackDialogPath] = BackDialog;

        // Frames gives effect_0 to effect_3 and rewardEffect_0 to rewardEffect_5.
        Engine.SpriteFolders["Textures/UI/RewardBoxUI/effect"] = Frames("effect", 4);
        Engine.SpriteFolders["Textures/UI/RewardBoxUI/rewardEffect"] = Frames("rewardEffect", 6);

        // Clip lengths are keyed by animation clip name.
        Engine.ClipLengths["uimake_left"] = 0.5f;
        Engine.ClipLengths["uimake_right"] = 0.5f;
        Engine.ClipLengths["car_left"] = 0.3f;
        Engine.ClipLengths["car_right"] = 0.3f;
        Engine.ClipLengths["car_back"] = 0.3f;
        Engine.ClipLengths["maintask_open"] = 0.3f;
        Engine.ClipLengths["maintask_back"] = 0.3f;
        Engine.ClipLengths["ui_init"] = 0.3f;
    }

    /// <summary>
    /// HomeScene loads the back dialog by this key, so Register must run before HomeScene is built.
    /// </summary>
    public const string BackDialogPath = "Inspector/GameAndroidBack.prefab";

    // ---- helpers ----

    /// <summary>
    /// The object at path under parent (a root when parent is null), made along the way where missing, with the scripts added to it.
    /// </summary>
    internal static GameObject N(Transform parent, string path, params Type[] scripts)
    {
        GameObject go = null;
        // Each segment reuses the first child of that name or makes a new one, so calls sharing a
        // prefix build one branch.
        foreach (string name in path.Split('/'))
        {
            go = null;
            // With no parent the first segment is always a new object, so two calls with the same
            // root path make two roots.
            if (parent != null)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i).name == name)
                    {
                        go = parent.GetChild(i).gameObject;
                        break;
                    }
                }
            }
            if (go == null)
            {
                // Under a RectTransform the child is a UI object too.
                go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                if (parent != null)
                    go.transform.SetParent(parent, false);
            }
            parent = go.transform;
        }
        // Scripts go only on the last object and are added on every call, so calling again with
        // scripts on an existing path adds them twice; a call without scripts just returns the
        // object.
        foreach (Type t in scripts)
            go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The root of a UI prefab or a canvas: a RectTransform, so its children are UI objects.
    /// </summary>
    static GameObject UI(string name, params Type[] scripts)
    {
        // Unlike N, this always makes a new object, even when one of that name exists.
        GameObject go = new GameObject(name, typeof(RectTransform));
        foreach (Type t in scripts)
            go.AddComponent(t);
        return go;
    }

    internal static GameObject N(GameObject parent, string path, params Type[] scripts)
    {
        return N(parent == null ? null : parent.transform, path, scripts);
    }

    /// <summary>
    /// Returns its argument so deactivation can wrap a builder call.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// An Image that starts switched off (shown later by the code).
    /// </summary>
    static GameObject ImgOff(GameObject parent, string path)
    {
        GameObject go = N(parent, path);
        go.AddComponent<Image>().enabled = false;
        return go;
    }

    /// <summary>
    /// An Image with the sprite the prefab gives it in the inspector (a placeholder named after the art).
    /// </summary>
    static GameObject Pic(GameObject parent, string path, string sprite, bool on = true)
    {
        GameObject go = N(parent, path);
        Image image = go.AddComponent<Image>();
        // The sprite is loaded from "Textures/UI/" plus the given name, so "Common/red" loads
        // Textures/UI/Common/red.
        image.sprite = Resources.Load<Sprite>("Textures/UI/" + sprite);
        image.enabled = on;
        return go;
    }

    static RectTransform Rect(GameObject go)
    {
        RectTransform rt = go.GetComponent<RectTransform>();
        // Objects made without a RectTransform get one here when a size, anchor or pivot has to be
        // set.
        return rt != null ? rt : go.AddComponent<RectTransform>();
    }

    static string[] Frames(string name, int count)
    {
        string[] names = new string[count];
        for (int i = 0; i < count; i++)
            names[i] = name + "_" + i;
        return names;
    }

    /// <summary>
    /// A ScrollRect + ScrollRectEx list at path: its content, and its row template (inactive, with the row script).
    /// </summary>
    static GameObject ScrollList(GameObject screen, string path, Type rowScript, int viewCount, float rowHeight, params Type[] more)
    {
        // The list object gets ScrollRect, ScrollRectEx and then any extra scripts, in that order.
        GameObject view = N(screen, path, typeof(ScrollRect), typeof(ScrollRectEx));
        foreach (Type t in more)
            view.AddComponent(t);
        GameObject content = N(view, "Viewport/Content");
        // Only content is wired here; MainUI also sets the viewport for its list.
        view.GetComponent<ScrollRect>().content = Rect(content);
        // The row template sits beside Viewport, not in Content, is switched off, and keeps a
        // width of 600 with the given height.
        GameObject item = Off(N(view, "item", rowScript, Img, Btn));
        Rect(item).sizeDelta = new Vector2(600, rowHeight);
        ScrollRectEx ex = view.GetComponent<ScrollRectEx>();
        // GetComponent finds the row script only if rowScript is a ScrollRectItem type; otherwise
        // _item is null.
        ex._item = item.GetComponent<ScrollRectItem>();
        ex.viewCount = viewCount;
        return view;
    }

    // ---- scenes ----

    static void InitScene()
    {
        // One GameManager root carries every manager, added in this order.
        N((Transform)null, "GameManager", typeof(PlayerInfo), typeof(SceneSpawner),
            typeof(PlayerBaseManager), typeof(PointManager), typeof(PropManager), typeof(RankManager), typeof(RoleBaseManager),
            typeof(FlyGunManager), typeof(TaskManager), typeof(GunManager), typeof(HpBaseManager), typeof(SkillManager),
            typeof(JewelBaseManager), typeof(NpcGunManager), typeof(ShopManager), typeof(CheckInManager), typeof(MaskManager),
            typeof(BossSpeakManager), typeof(NameManager), typeof(BulletBaseManager));
        // The sound controller has two audio children, bg and but.
        GameObject sound = N((Transform)null, "SoundController", typeof(SoundController));
        N(sound, "bg", Audio);
        N(sound, "but", Audio);
        SdkManager sdk = N((Transform)null, "SdkManager", typeof(SdkManager)).GetComponent<SdkManager>();
        // The SDK manager's fields are set here in place of inspector values.
        sdk.version = "1.0";
        sdk.channel = "host";
        sdk.package = "host";
        sdk.bSDK = true;
        N((Transform)null, "UmengManager", typeof(UmengManager));
        N((Transform)null, "GuideManager", typeof(GuideManager));
    }

    static void LoadingScene()
    {
        GameObject canvas = UI("Canvas", typeof(Canvas), typeof(UILoading));
        // UILoading's progress field holds the object carrying the Slider, not the Slider itself.
        canvas.GetComponent<UILoading>().progress = N(canvas, "progress", typeof(Slider));
    }

    static void HomeScene()
    {
        GameObject canvas = UI("Canvas", typeof(Canvas), typeof(GraphicRaycaster), typeof(UICanvasSpawner));
        GameObject top = N(canvas, "TopUI", typeof(UITop));
        N(top, "money/Text", Txt); N(top, "money/but", Img, Btn);
        N(top, "mond/Text", Txt); N(top, "mond/but", Img, Btn);
        N(top, "phy/Text", Txt); N(top, "phy/but", Img, Btn); N(top, "phy/timebg/value", Txt);
        Pic(top, "backbut", "Common/back").AddComponent<Button>();
        // The back handler is a root of its own, outside the canvas.
        GameObject back = N((Transform)null, "GameAndroidBack", typeof(GameAndroidBack));
        // The dialog is loaded by the key Register maps to BackDialog.
        back.GetComponent<GameAndroidBack>().prefab = Resources.Load<GameObject>(BackDialogPath);
    }

    // ---- screens (Prefabs/UI/<name>, opened by UICanvasSpawner.CreateUIobj) ----

    static GameObject MainUI()
    {
        GameObject ui = UI("MainUI", typeof(UIMain), Anim);
        N(ui, "Top/iconbg/icon", Img); N(ui, "Top/iconbg/name", Txt);
        N(ui, "Top/iconbg/expbg/level", Txt); N(ui, "Top/iconbg/expbg/exp", Img);
        N(ui, "Top/pointName", Txt);
        N(ui, "Top/descbg/boss", Img); N(ui, "Top/descbg/boss/name", Txt); N(ui, "Top/descbg/desc", Txt);
        // The maintask red dot starts shown, while the task red dot starts switched off.
        N(ui, "Top/maintask", Img, Btn); Pic(ui, "Top/maintask/red", "Common/red"); N(ui, "Top/maintask/red/value", Txt);
        N(ui, "Mid/task", Img, Btn); Off(Pic(ui, "Mid/task/red", "Common/red")); N(ui, "Mid/task/red/value", Txt);
        N(ui, "Mid/map", Img, Btn);
        N(ui, "Mid/setting", Img, Btn);
        // The rank list is 6 * 105 - 5 = 625 high: six 100-high rows with five gaps of 5.
        GameObject rank = ScrollList(ui, "Mid/ScrollView", typeof(UIMainScrollItem), 6, 100, typeof(UIMainRank));
        // Six rows in view: the viewport fills the list, the content and the rows hang from the top.
        Rect(rank).sizeDelta = new Vector2(600, 6 * 105 - 5);
        RectTransform viewport = Rect(N(rank, "Viewport"));
        // Anchors from 0 to 1 with a zero sizeDelta make the viewport exactly the list's size.
        viewport.anchorMin = Vector2.zero; viewport.anchorMax = new Vector2(1, 1); viewport.sizeDelta = Vector2.zero;
        rank.GetComponent<ScrollRect>().viewport = viewport;
        RectTransform content = rank.GetComponent<ScrollRect>().content;
        // The chained assignment anchors content at its top centre and gives content and the row
        // template the same (0.5, 1) pivot, so rows lay out downward from the top.
        content.anchorMin = content.anchorMax = content.pivot = Rect(N(rank, "item")).pivot = new Vector2(0.5f, 1);
        content.anchoredPosition = Vector2.zero;
        // topitem and botitem are two extra rows inside the viewport, each with rank, icon, name
        // and integral parts like a list row.
        foreach (string row in new[] { "Viewport/topitem", "Viewport/botitem" })
        {
            GameObject r = N(rank, row, Img);
            N(r, "rank", Img); N(r, "rank/value", Txt); N(r, "rankIconbg/icon", Img); N(r, "rankIconbg/name", Txt); N(r, "integral/value", Txt);
        }
        N(ui, "Bot/start", Img, Btn, Audio);
        N(ui, "Bot/car", Img, Btn); Pic(ui, "Bot/car/red", "Common/red"); N(ui, "Bot/car/red/value", Txt);
        N(ui, "Bot/fly", Img, Btn);
        N(ui, "Bot/prop", Img, Btn);
        N(ui, "Bot/shop", Img, Btn);
        // These two buttons start hidden.
        Off(N(ui, "feixing", Img, Btn));
        Off(N(ui, "qingtianzhu", Img, Btn));
        // The main-quest popup starts hidden; its reward slots are named 0 up to the slot count
        // minus one.
        GameObject task = Off(N(ui, "maintask", Img, Btn));
        N(task, "bg/title", Txt); N(task, "bg/desc", Txt); N(task, "bg/detail", Txt); N(task, "bg/detail/value", Txt);
        for (int i = 0; i < MainTaskRewardSlots; i++)
            N(N(task, "bg/reward/" + i, Img), "value", Txt);
        Pic(task, "bg/but", "MainUI/get").AddComponent<Button>();
        return ui;
    }

    /// <summary>
    /// Slots of the main-quest popup: MainTask.TaskReward must list at least this many entries.
    /// </summary>
    const int MainTaskRewardSlots = 3;

    static GameObject NameUI()
    {
        GameObject ui = UI("NameUI", typeof(UIName));
        N(ui, "bg/namebg/name", Txt);
        N(ui, "bg/dice", Img, Btn);
        // Icons sit at x = -250, -150, -50, 50, 150, 250; the yes marker built after them starts
        // at -250, over icon0.
        for (int i = 0; i < 6; i++)
            N(ui, "bg/iconbg/icon" + i, Img, Btn).transform.localPosition = new Vector3(-250 + i * 100, 0, 0);
        // The last child of iconbg is the marker over the chosen icon.
        Pic(ui, "bg/iconbg/yes", "NameUI/yes").transform.localPosition = new Vector3(-250, 0, 0);
        N(ui, "bg/sure", Img, Btn);
        return ui;
    }

    static GameObject CheckInUI()
    {
        GameObject ui = UI("CheckInUI", typeof(UICheckIn));
        // Two reward items; only the first shows its choice image at start.
        for (int i = 0; i < 2; i++)
        {
            GameObject item = N(ui, "mid/item/" + i, Img, Btn);
            N(item, "prop", Img); N(item, "num", Txt);
            Pic(item, "item", "CheckInUI/choice", i == 0);
        }
        // Two preview slots, named 0 and 1.
        for (int i = 0; i < 2; i++)
            N(ui, "mid/nextItem/" + i, Img);
        N(ui, "bot/but", Img, Btn);
        return ui;
    }

    static GameObject ShopUI()
    {
        GameObject ui = UI("ShopUI", typeof(UIShop));
        GameObject content = N(ui, "Mid/ScrollView/Viewport/Content");
        // item1 to item6 sit inside Content; only item1 and item5 get a time label.
        for (int i = 1; i <= 6; i++)
        {
            GameObject item = N(content, "item" + i);
            if (i == 3 || i == 4)
            {
                // Shops 3..8, one a row, in order.
                for (int j = 0; j < 3; j++)
                    ShopBut(N(item, j.ToString(), Img, Btn), "but");
            }
            else
                ShopChild(item, i == 1 || i == 5);
        }
        // The two side panels each hold two untimed items.
        foreach (string part in new[] { "Mid/shopprop", "Mid/shopphy" })
        {
            ShopChild(N(ui, part + "/item1"), false);
            ShopChild(N(ui, part + "/item2"), false);
        }
        // nopay starts with its Image off.
        Pic(ui, "nopay", "ShopUI/nopay", false);
        N(ui, "Bot", Img, Btn);
        return ui;
    }

    static void ShopChild(GameObject item, bool timed)
    {
        // Each child is a button holding a price button named but.
        GameObject child = N(item, "child", Img, Btn);
        ShopBut(child, "but");
        if (timed)
            N(child, "time", Txt);
    }

    static void ShopBut(GameObject parent, string name)
    {
        // A price button carries a value text and a mond icon with its own value.
        GameObject but = N(parent, name, Img, Btn);
        N(but, "value", Txt);
        N(but, "mond", Img);
        N(but, "mond/value", Txt);
    }

    static GameObject UpLevelUI()
    {
        GameObject ui = UI("UpLevelUI", typeof(UIUpLevel), Audio, Anim);
        // Three slider images named slider1 to slider3.
        for (int i = 1; i <= 3; i++)
            N(ui, "bg/sliderbg/slider" + i, Img, Anim);
        N(ui, "bg/sliderbg/lv", Txt); N(ui, "bg/sliderbg/lv/value", Txt);
        // One reward slot per level of a group of ten.
        for (int i = 1; i <= 10; i++)
        {
            // Slots are named 1 to 10, not 0 to 9.
            GameObject r = N(ui, "bg/sliderbg/reward/" + i, Img);
            N(r, "value", Txt); N(r, "lv", Txt);
        }
        N(ui, "bg/sure", Img, Btn);
        return ui;
    }

    static GameObject TaskUI()
    {
        GameObject ui = UI("TaskUI", typeof(UITask), Anim);
        // The task panel and the no-task panel both start hidden; the task panel has three reward
        // values.
        GameObject im = Off(N(ui, "Top/taskimbg", Img));
        for (int i = 0; i < 3; i++)
            N(im, "reward/" + i + "/value/value", Txt);
        N(im, "but", Img, Btn);
        Off(N(ui, "Top/notaskimbg", Img));
        for (int i = 0; i < 3; i++)
        {
            // Three level items at y = 200, 0 and -200.
            GameObject item = N(ui, "Mid/level/item" + i, Img);
            item.transform.localPosition = new Vector3(0, 200 - i * 200, 0);
            GameObject finish = N(item, "finish");
            for (int j = 0; j < 3; j++)
                N(finish, "reward/" + j + "/value/value", Txt);
            N(finish, "but", Img, Btn);
            // Each item's timeout part starts hidden, with its finish part shown.
            GameObject timeout = Off(N(item, "timeout"));
            N(timeout, "par", Img); N(timeout, "time/time", Txt);
        }
        return ui;
    }

    static GameObject MapUI()
    {
        GameObject ui = UI("MapUI", typeof(UIMap), Anim);
        N(ui, "Top/databg/lv", Img); N(ui, "Top/databg/lvText/value", Txt); N(ui, "Top/databg/desc", Txt);
        N(ui, "Top/shoper", Img); N(ui, "Top/shoper/bossname", Txt);
        N(ui, "Top/titlebg/title", Txt);
        GameObject map = N(ui, "Mid/map", Img);
        // One marker a level, 169 apart.
        for (int i = 0; i < 5; i++)
        {
            // Markers are named 1 to 5 and sit at x = -338, -169, 0, 169, 338.
            GameObject on = N(map, "on/" + (i + 1), Img);
            on.transform.localPosition = new Vector3(-338 + i * 169, 0, 0);
            N(on, "level/wheel", Img);
        }
        return ui;
    }

    static GameObject SettingUI()
    {
        GameObject ui = UI("SettingUI", typeof(UISetting), Anim);
        // Both rows end in a button named musicbut, one under musicbg and one under soundbg; each
        // holds on and off images, both shown at start.
        foreach (string row in new[] { "bg/music/musicbg/musicbut", "bg/music/soundbg/musicbut" })
        {
            GameObject but = N(ui, row, Btn);
            Pic(but, "on", "SettingUI/on"); Pic(but, "off", "SettingUI/off");
        }
        return ui;
    }

    static GameObject CarUI()
    {
        GameObject ui = UI("CarUI", typeof(UICar), Anim);
        GameObject car = N(ui, "Top/role/car", Anim);
        // The swipe area: UICar gets its listener without adding one.
        GameObject swipe = N(car, "role", Img, typeof(GameEventTriggerListener));
        // The inner role under the swipe area is the centre car; the left and right roles are
        // buttons with the same three gun images.
        CarView(N(swipe, "role", Img, Anim));
        N(swipe, "role/anim/main", Img); N(swipe, "role/anim/scegun1", Img); N(swipe, "role/anim/scegun2", Img);
        CarView(N(car, "leftrole/role", Img, Btn));
        CarView(N(car, "rightrole/role", Img, Btn));
        N(ui, "Top/role/leftbut", Img, Btn); N(ui, "Top/role/rightbut", Img, Btn); N(ui, "Top/role/name", Txt);
        // Three upgrade rows, maingun, scegun and hp, each with a Slider, a level name and an
        // upgrade button with a red dot.
        foreach (string part in new[] { "maingun", "scegun", "hp" })
        {
            GameObject row = N(ui, "Mid/level/" + part);
            N(row, "lv", typeof(Slider)); N(row, "lvname/value", Txt);
            GameObject lvBut = N(row, "lvBut", Img, Btn, Audio);
            N(lvBut, "Image", Img); N(lvBut, "Text", Txt); Pic(lvBut, "red", "Common/red");
        }
        N(ui, "Mid/nolevel/item1/Text", Txt); N(ui, "Mid/nolevel/item2/Text", Txt);
        N(ui, "Bot/role", Img); N(ui, "Bot/role/data1/Text", Txt); N(ui, "Bot/role/data2/Text", Txt);
        N(ui, "Bot/noBuy/not", Txt);
        N(ui, "Bot/noBuy/buyBut", Img, Btn); N(ui, "Bot/noBuy/buyBut/Image", Img); N(ui, "Bot/noBuy/buyBut/Image/value", Txt);
        return ui;
    }

    static void CarView(GameObject role)
    {
        N(role, "maingun", Img); N(role, "scegun1", Img); N(role, "scegun2", Img);
    }

    static GameObject PropUI()
    {
        GameObject ui = UI("PropUI", typeof(UIProp), Anim);
        N(ui, "Top/titlebg/title", Txt);
        GameObject view = ScrollList(ui, "Mid/ScrollView", typeof(UIPropScrollItem), 6, 150);
        // N finds the template ScrollList made and adds the row's parts to it.
        GameObject item = N(view, "item");
        N(item, "gun", Img); N(item, "name", Txt); N(item, "name/name", Txt); N(item, "lv/value", Txt);
        N(item, "slider", typeof(Slider));
        N(item, "lvBut", Img, Btn); N(item, "lvBut/Text", Txt); Pic(item, "lvBut/red", "Common/red");
        N(view, "Scrollbar Vertical/Sliding Area/Handle", Img);
        return ui;
    }

    static GameObject FlyGunUI()
    {
        GameObject ui = UI("FlyGunUI", typeof(UIFlyGun), Anim);
        N(ui, "Top/titlebg/title", Txt);
        N(ui, "Top/chip/valuebg/value", Txt);
        GameObject view = ScrollList(ui, "Mid/ScrollView", typeof(UIFlyGunScrollItem), 6, 150);
        GameObject item = N(view, "item");
        // The row shows surei, an item button and a gun image before its name and level texts.
        Pic(item, "surei", "FlyGunUI/surei"); N(item, "item", Img, Btn); N(item, "gun", Img);
        N(item, "name", Txt); N(item, "name/name", Txt); N(item, "lv/value", Txt);
        // One pip a level (the types go to level 15), one lock a tier of five.
        for (int i = 0; i < 15; i++)
            Pic(item, "slider/mid/" + i, "FlyGunUI/pip");
        for (int i = 0; i < 3; i++)
            Pic(item, "slider/up/" + i, "FlyGunUI/pipLock");
        N(item, "lvBut", Img, Btn); N(item, "lvBut/Text", Txt); Pic(item, "lvBut/red", "Common/red");
        // notTouch and lock both start shown.
        Pic(item, "notTouch", "FlyGunUI/notTouch"); Pic(item, "lock", "FlyGunUI/lock");
        N(view, "Scrollbar Vertical/Sliding Area/Handle", Img);
        return ui;
    }

    // ---- popups ----

    static GameObject TipUI()
    {
        GameObject ui = UI("TipUI", typeof(UITip));
        N(ui, "mid", Img); N(ui, "mid/value", Txt);
        return ui;
    }

    static GameObject RewardBoxUI()
    {
        GameObject ui = UI("RewardBoxUI", typeof(UIRewardBox), Audio);
        // The whole background is a button.
        GameObject bg = N(ui, "bg", Img, Btn);
        // rewardeffect starts with its Image off.
        Pic(bg, "rewardeffect", "RewardBoxUI/rewardeffect", false);
        N(bg, "logo", Img);
        // A layout for each number of distinct rewards: item<k> holds k slots.
        for (int k = 1; k <= 6; k++)
        {
            // Each layout starts hidden; its slots are named 0 to k-1, so item3 holds 0, 1 and 2.
            GameObject layout = Off(N(bg, "reward/item" + k));
            for (int i = 0; i < k; i++)
                N(N(layout, i.ToString(), Img), "value", Txt);
        }
        N(bg, "effect", Img);
        return ui;
    }

    static GameObject MakeUI()
    {
        GameObject ui = UI("MakeUI");
        // The root has no script; bg is both animated and clickable.
        GameObject bg = N(ui, "bg", Img, Anim, Btn);
        foreach (string side in new[] { "left", "right" })
        {
            // Both speaker sides start hidden, as does the middle text.
            GameObject s = Off(N(bg, side, Img));
            N(s, "speak", Img); N(s, "speak/value", Txt); N(s, "role", Img);
        }
        GameObject mid = Off(N(bg, "mid", Img));
        N(mid, "value", Txt);
        return ui;
    }

    static GameObject BossSpeakUI()
    {
        GameObject ui = UI("BossSpeakUI");
        GameObject bg = N(ui, "bg", Anim);
        // The background Image starts off while the object itself stays active.
        bg.AddComponent<Image>().enabled = false;
        // Revealed in stages by BossSpeakManager: background, bubble, then portrait.
        foreach (string side in new[] { "left", "right" })
        {
            // Sides and portraits have their Images off but stay active; the speech bubbles are
            // shown.
            GameObject s = ImgOff(bg, side);
            N(s, "speak", Img); N(s, "speak/value", Txt);
            ImgOff(s, "role");
        }
        return ui;
    }

    static GameObject FlyGunBoxUI()
    {
        GameObject ui = UI("FlyGunBoxUI");
        N(ui, "bg", Img);
        N(ui, "bg/box", Img, Anim);
        // The prize panel and flybgnew start hidden; the button holds a chip count and a hidden
        // name.
        GameObject fly = Off(N(ui, "bg/flybg", Img, Anim));
        N(fly, "info/name", Txt); N(fly, "info/name/name", Txt); N(fly, "info/name/upid", Img); N(fly, "info/name/upid/value", Txt);
        N(fly, "fly", Img); N(fly, "btu", Img, Btn);
        Off(N(ui, "bg/flybgnew", Img));
        GameObject but = N(ui, "bg/but", Img, Btn);
        N(but, "chip", Txt);
        Off(N(but, "name", Txt));
        return ui;
    }

    static GameObject BuyCarUI()
    {
        GameObject ui = UI("BuyCarUI");
        GameObject fly = N(ui, "bg/flybg", Img);
        N(fly, "info/name", Txt); N(fly, "info/name/name", Txt);
        // The fly image is animated and btu is its button.
        N(fly, "fly", Img, Anim); N(fly, "btu", Img, Btn);
        return ui;
    }

    static GameObject WarEndUI()
    {
        GameObject ui = UI("WarEndUI", typeof(UIWarEnd), Audio);
        GameObject bg = N(ui, "bg", Img, Btn);
        N(bg, "exp", Img); N(bg, "exp/value", Txt); N(bg, "exp/value/value", Txt);
        N(bg, "top/money/value", Txt); N(bg, "top/mond/value", Txt);
        N(bg, "mid/Integral", Txt); N(bg, "mid/dis", Txt); N(bg, "mid/jewelCount", Txt); N(bg, "mid/car", Img);
        N(bg, "detil/Text", Txt);
        // win starts hidden.
        Off(N(bg, "win", Img));
        N(bg, "bot/icon", Img); N(bg, "bot/desc", Txt);
        return ui;
    }

    static GameObject WarRebirthUI()
    {
        GameObject ui = UI("WarRebirthUI", typeof(UIWarRebirht));
        GameObject bg = N(ui, "bg", Img, Btn);
        N(bg, "time", Txt); N(bg, "time/time", Txt);
        N(bg, "but", Img, Btn); N(bg, "but/value", Txt);
        return ui;
    }

    static GameObject BackDialog()
    {
        // The dialog root is named BackUI, though it is registered under BackDialogPath.
        GameObject ui = UI("BackUI");
        GameObject bg = N(ui, "bg", Img);
        N(bg, "title", Txt); N(bg, "title/title", Txt);
        N(bg, "sure", Img, Btn);
        N(bg, "cancel", Img, Btn);
        return ui;
    }
}
