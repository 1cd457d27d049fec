// Stand-in of the game's Unity scenes and prefabs (not the real ones): plain GameObjects with the
// game's components and their inspector fields set. Art and sound are blank placeholders: clips,
// materials and objects that only have a name.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene and prefab in code, as plain GameObjects with the game's components and
/// hand-set fields. MakePrefabs has to run before any Build, since Init gives ResourceManager the
/// level and role prefabs that MakePrefabs stores in the static arrays.
/// </summary>
static class Scenes
{
    const int Roles = 5;
    static GameObject[] rolesShow, rolesPlay, levels;
    static GameObject wineEffect, transferParticle, rateUsPopup, levelButton;

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    static GameObject Obj(string name, Transform parent = null, Vector3 at = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = at;
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static Button Btn(string name, Transform parent, Action onClick = null)
    {
        var button = Add<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Box(Transform parent, string name, string tag, Vector3 at, Vector3 size, bool trigger)
    {
        var go = Obj(name, parent, at);
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>A 1-high trigger standing on the ground, its top at 1.75.</summary>
    static GameObject Trigger(Transform level, string tag, float x, float z, float width = 1, float depth = .5f) =>
        Box(level, tag, tag, V(x, 1.25f, z), V(width, 1, depth), true);

    /// <summary>Ground from (x0, z0) to (x1, z1), its top at 0.5.</summary>
    static void Ground(Transform level, float x0, float z0, float x1, float z1) =>
        Box(level, "Ground", "GROUND", V((x0 + x1) / 2, .25f, (z0 + z1) / 2), V(x1 - x0, .5f, z1 - z0), false);

    internal static void MakePrefabs()
    {
        rolesShow = new GameObject[Roles];
        rolesPlay = new GameObject[Roles];
        for (int i = 0; i < Roles; i++)
        {
            var show = Obj("RoleShow" + i);
            show.AddComponent<Animator>();
            Add<SkinnedMeshRenderer>("body", show.transform).material = new Material { name = "Role" + i };
            rolesShow[i] = Engine.Prefab(show);

            var play = Box(null, "RolePlay" + i, "Player", default, V(.5f, 1, .5f), false);
            play.GetComponent<BoxCollider>().center = V(0, .5f, 0);
            play.AddComponent<Rigidbody>();
            play.AddComponent<AudioSource>();
            play.AddComponent<Animator>();
            play.AddComponent<Player>();
            Add<SkinnedMeshRenderer>("body", play.transform).material = new Material { name = "Role" + i };
            rolesPlay[i] = Engine.Prefab(play);
        }
        wineEffect = Engine.Prefab(Obj("WineEffect"));
        transferParticle = Engine.Prefab(Obj("TransferParticle"));

        var popup = Obj("RateUsPopup");
        var rate = popup.AddComponent<RateUsControl>();
        rate.btn_yes = Btn("btn_yes", popup.transform);
        rate.btn_no = Btn("btn_no", popup.transform);
        rateUsPopup = Engine.Prefab(popup);

        var button = Obj("LevelButton");
        button.AddComponent<Button>();
        Add<Text>("Text", button.transform);
        var white = Obj("WHITE", Obj("Stars", button.transform).transform).transform;
        for (int s = 0; s < 3; s++) Add<Image>("Star" + s, white);
        levelButton = Engine.Prefab(button);

        levels = new[] { Level1(), Level2(), Level3(), Level4() }.Select(Engine.Prefab).ToArray();
    }

    /// <summary>The tutorial: up the z axis to the help, where a tap turns right toward the goal.</summary>
    static GameObject Level1()
    {
        var level = Obj("Level1").transform;
        Ground(level, 0, -3, 1, 6);
        Ground(level, 0, 4, 12, 6);
        Trigger(level, "HELP", .5f, 5);
        Trigger(level, "COMPLETE", 11.5f, 5, .5f, 2);
        return level.gameObject;
    }

    /// <summary>Two hearts and a door plate on the first leg, a corner at z 11 to 13, then right to the goal.</summary>
    static GameObject Level2()
    {
        var level = Obj("Level2").transform;
        Ground(level, 0, -3, 1, 13);
        Ground(level, 0, 11, 12, 13);
        Trigger(level, "HEART", .5f, 1).AddComponent<Heart>();
        Trigger(level, "HEART", .5f, 3).AddComponent<Heart>();
        var door = Obj("Door", level, V(.5f, 0, 5)).transform;
        var plate = Trigger(door, "Untagged", 0, 0);
        plate.name = "Plate";
        plate.AddComponent<AudioSource>();
        plate.AddComponent<MyDoor>();
        Box(door, "DOOR", "DOOR", V(0, 1.5f, 5), V(1, 2, .2f), false);
        Trigger(level, "COMPLETE", 11.5f, 12, .5f, 2);
        return level.gameObject;
    }

    /// <summary>Wine before the corner turns the tap left; past the remover a spring sends the runner
    /// back across the corner to the goal. A wall runs along the far side of the strip.</summary>
    static GameObject Level3()
    {
        var level = Obj("Level3").transform;
        Ground(level, 0, -3, 1, 8);
        Ground(level, -10, 6, 12, 8);
        Trigger(level, "WINE", .5f, 2).AddComponent<MyWine>();
        Trigger(level, "WINE_REMOVE", -4, 7, .5f, 2);
        var spring = Trigger(level, "MYSPRING", -9, 7, .5f, 2);
        spring.AddComponent<AudioSource>();
        spring.AddComponent<Animation>();
        spring.AddComponent<MySpring>();
        Box(level, "Wall", "WALL", V(1, 1.25f, 8.3f), V(22, 1, .2f), false);
        Trigger(level, "COMPLETE", 11.5f, 7, .5f, 2);
        return level.gameObject;
    }

    /// <summary>A transfer carries the runner to a strip heading right; a tap on its wide end turns it
    /// down a wide lane that a monster crosses, to the goal.</summary>
    static GameObject Level4()
    {
        var level = Obj("Level4").transform;
        Ground(level, 0, -3, 1, 4);
        Ground(level, 5, 9.5f, 17, 10.5f);
        Ground(level, 14, 0, 17, 10.5f);
        var from = Trigger(level, "TRANSFER", .5f, 3).AddComponent<MyTransfer>();
        var to = Trigger(level, "TRANSFER", 5.5f, 10).AddComponent<MyTransfer>();
        from.TransferTarget = to.transform;
        to.TransferTarget = from.transform;
        to.CurType = MyTransferType.Right;
        from.Particle = to.Particle = transferParticle;
        var points = Obj("Points", level).transform;
        Obj("Point0", points, V(14.25f, 1.25f, 5));
        Obj("Point1", points, V(16.75f, 1.25f, 5));
        var monster = Box(level, "Monster", "MONSTER", V(14.25f, 1.25f, 5), V(.5f, 1, .5f), false).AddComponent<MyMoveingMonster>();
        monster.transform.eulerAngles = V(0, 90, 0);
        monster.speed = 1.5f;
        monster.Points = points;
        monster.move_Reverse = true;
        Trigger(level, "COMPLETE", 15.5f, 1, 3);
        return level.gameObject;
    }

    internal static void Build(string name)
    {
        Console.WriteLine("scene " + name);
        switch (name)
        {
            case "Init": Init(); break;
            case "Home": Home(); break;
            case "Role": Role(); break;
            case "Level": Level(); break;
            case "Play": Play(); break;
        }
    }

    static void Init()
    {
        Obj("Screen_Init").AddComponent<Screen_Init>();
        var resource = Obj("Resource");
        var manager = resource.AddComponent<ResourceManager>();
        resource.AddComponent<Obj_NoRemove>();
        foreach (var field in typeof(ResourceManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(manager, new AudioClip { name = field.Name });
        manager.LEVELS = levels;
        manager.ROLES_SHOW = rolesShow;
        manager.ROLES_PLAY = rolesPlay;
        manager.DEBUFFER_WINE_TIME = 3;
        manager.DEBUFFER_WINE_EFFECT = wineEffect;
        manager.RATE_US_POPUP = rateUsPopup;
        var music = Obj("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>();
        music.AddComponent<DontDestory>();
        var sound = Obj("Sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        sound.AddComponent<DontDestory>();
        var ads = Obj("CYYGAMES_INIT").AddComponent<BRATALORGamesInit>();
        ads._GAMEKEY = "turn_runner";
        ads._PlatformType = PlatformType.Android;
    }

    static Transform RoleButton(Transform canvas, Action onClick)
    {
        var button = Btn("Btn_Role", canvas, onClick);
        button.gameObject.AddComponent<ShankeController>().enabled = false;
        return button.transform;
    }

    static void Home()
    {
        var canvas = Obj("Canvas").transform;
        var screen = Obj("ScreenControl").AddComponent<Screen_Home>();
        screen.Canvas = canvas;
        var music = Btn("Btn_Music", canvas, screen.Btn_Music).transform;
        screen.btn_music_on = Btn("btn_music_on", music);
        screen.btn_music_off = Btn("btn_music_off", music);
        screen.role_btn_transform = RoleButton(canvas, screen.Btn_Role);
        Btn("Btn_Rate", canvas, screen.Btn_Rate);
        Btn("Btn_Play", canvas, screen.Btn_Play);
        foreach (var type in new[] { BRATALORAdType.Banner, BRATALORAdType.Trigger })
        {
            var ad = Btn("Ad_" + type, canvas).gameObject;
            ad.AddComponent<Image>();
            ad.AddComponent<ContentSizeFitter>();
            ad.AddComponent<Ad>()._Type = type;
        }
    }

    static void Role()
    {
        var canvas = Obj("Canvas").transform;
        var screen = Obj("ScreenControl").AddComponent<Screen_Role>();
        screen.btn_next = Btn("btn_next", canvas, screen.Btn_Next);
        screen.btn_prev = Btn("btn_prev", canvas, screen.Btn_Prev);
        screen.btn_select_text = Add<Text>("btn_select_text", Btn("Btn_Select", canvas, screen.Btn_Select).transform);
        screen.text_price = Add<Text>("text_price", canvas);
        screen.text_coin_count = Add<Text>("text_coin_count", canvas);
        screen.text_role_name = Add<Text>("text_role_name", canvas);
        screen.blackMat = new Material { name = "blackMat" };
        screen.image_lock = Add<Image>("image_lock", canvas).gameObject;
        screen.Heaet = Add<Image>("Heaet", canvas).gameObject;
        screen.Roles = Obj("Roles").transform;
        Btn("Btn_Back", canvas, screen.Btn_Back);
    }

    static void Level()
    {
        var canvas = Obj("Canvas").transform;
        var screen = Obj("ScreenControl").AddComponent<Screen_Level>();
        screen.LevelButton = levelButton;
        screen.Role_Move_Points = Obj("Role_Move_Points").transform;
        Obj("Point0", screen.Role_Move_Points, V(-2, 0, 1));
        Obj("Point1", screen.Role_Move_Points, V(0, 0, 0));
        Obj("Point2", screen.Role_Move_Points, V(2, 0, 1));
        screen.LEVELS = Obj("LEVELS", canvas).transform;
        screen.LEVEL_CUBES = new Transform[2];
        for (int c = 0; c < 2; c++)
        {
            var cube = screen.LEVEL_CUBES[c] = Obj("Cube" + c).transform;
            for (int s = 0; s < 9; s++) Obj("Slot" + s, cube, V(s % 3 - 1, 3 - s / 3, 0));
        }
        screen.Btn_next = Btn("Btn_next", canvas, screen.Btn_Next);
        screen.Btn_prev = Btn("Btn_prev", canvas, screen.Btn_Prev);
        screen.role_btn_transform = RoleButton(canvas, screen.Btn_Role);
        screen.Text_coin_count = Add<Text>("Text_coin_count", canvas);
        Btn("Btn_Back", canvas, screen.Btn_Back);
        var camera = Obj("Main Camera", null, V(0, 2, -8));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void Play()
    {
        var canvas = Obj("Canvas").transform;
        var screen = Obj("ScreenControl").AddComponent<Screen_Play>();
        Transform Panel(string name)
        {
            var panel = Obj(name, canvas);
            panel.SetActive(false);
            return panel.transform;
        }
        screen.Text_coin_count = Add<Text>("Text_coin_count", canvas);

        var show = Panel("Menu_LevelShow");
        screen.Menu_LevelShow = show.gameObject;
        screen.Text_level_string = Add<Text>("Text_level_string", show);

        var play = Panel("Menu_Play");
        screen.Menu_Play = play.gameObject;
        screen.Text_play_move_time = Add<Text>("Text_play_move_time", play);
        screen.Text_play_eat_heart = Add<Text>("Text_play_eat_heart", play);
        Btn("Btn_Pause", play, screen.Btn_Pause);
        Btn("Btn_Skill", play, screen.Btn_Skill);

        var pause = Panel("Menu_Pause");
        screen.Menu_Pause = pause.gameObject;
        Btn("Btn_Goon", pause, screen.Btn_Goon);
        Btn("Btn_Replay", pause, screen.Btn_Replay);
        Btn("Btn_Home", pause, screen.Btn_Home);

        var over = Panel("Menu_Gameover");
        screen.Menu_Gameover = over.gameObject;
        over.gameObject.AddComponent<AndriodAd>();
        Btn("Btn_Replay", over, screen.Btn_Replay);
        Btn("Btn_Home", over, screen.Btn_Home);

        var win = Panel("Menu_Win");
        screen.Menu_Win = win.gameObject;
        win.gameObject.AddComponent<VideoAD>();
        screen.Image_Stars = new Image[3];
        for (int s = 0; s < 3; s++)
        {
            screen.Image_Stars[s] = Add<Image>("Star" + s, win);
            screen.Image_Stars[s].gameObject.AddComponent<Effect_Pop>().DelayTime = .2f * s;
        }
        screen.Text_time = Add<Text>("Text_time", win);
        screen.Text_herat = Add<Text>("Text_herat", win);
        screen.Text_win_coin_count = Add<Text>("Text_win_coin_count", win);
        Add<Effect_Rotate>("Shine", win);
        Btn("Btn_Next", win, screen.Btn_Next);
        Btn("Btn_Replay", win, screen.Btn_Replay);
        Btn("Btn_Home", win, screen.Btn_Home);

        screen.Menu_Help = Panel("Menu_Help").gameObject;

        var camera = Obj("Main Camera", null, V(0, 6, -6));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>().LOOKOFFSET = V(0, 6, -6);
    }
}
