/*
 * Builds the game's scene objects and blank placeholder assets in code and registers them with
 * Host. Register must run first, because every builder reads the shared Skin and Rooms it creates.
 * Register makes the menu skin, one 1x1 texture per image path, a player model with four
 * per-player materials, ten junk prefabs and three room prefabs, and then adds one builder per
 * scene. Host calls a builder when its scene loads. BuildHouse joins the level cameras, floors,
 * the inactive game controller and the room prefabs through a single EnableLevel component.
 */
using UnityEngine;

/// <summary>
/// The host's part of the game's scenes: builds in code what the engine's scene files would hold,
/// with only what the scripts look up, attach to or read, and registers blank placeholder assets.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each path is registered under an "Images/" prefix as a texture whose name is that full path,
    /// so a recorded drawing shows which image was asked for.
    /// </summary>
    static readonly string[] ImagePaths =
    {
        "Buttons/Controller/large_dpad_leftright", "Buttons/Controller/large_dpad_updown", "Buttons/Controller/large_face_a",
        "Buttons/Controller/large_face_b", "Buttons/Controller/large_face_x", "Buttons/Controller/large_start",
        "Buttons/Options/button_interact", "Buttons/Options/button_normal", "Buttons/Options/button_over",
        "Buttons/Options/quality_interact", "Buttons/Options/quality_normal", "Buttons/Options/quality_over",
        "Buttons/Options/slider", "Buttons/Options/sound_interact", "Buttons/Options/sound_normal", "Buttons/Options/sound_over",
        "Buttons/Setup/box", "Buttons/credits", "Buttons/creditsOver", "Buttons/exit", "Buttons/exitOver",
        "Buttons/howToPlay", "Buttons/howToPlayOver", "Buttons/options", "Buttons/optionsOver", "Buttons/play", "Buttons/playOver",
        "Loadingscreen/bar_background", "Loadingscreen/bar_filling", "Note1", "Note3", "Note4",
        "Skin1", "Skin2", "Skin3", "Skin4", "blackboard", "blackboard_large", "blue_pin", "bulletin_board",
        "how_to_play", "overlay_bg", "red_pin", "whiteboard_large", "whiteboard_lines"
    };

    // Spawn points with a margin around them, and the level's camera pose.
    static readonly Vector3[] FloorCenters = { new Vector3(0f, 0f, 0f), new Vector3(10.6f, 0f, 0.4f), new Vector3(8.6f, 0f, 10.65f) };
    /// <summary>
    /// A room's collider plane is one unit larger than its floor in x and z; for example, 9 by 9
    /// becomes 10 by 10.
    /// </summary>
    static readonly Vector3[] FloorSizes = { new Vector3(9f, 0.1f, 9f), new Vector3(7.5f, 0.1f, 8.5f), new Vector3(10f, 0.1f, 7.5f) };
    /// <summary>
    /// BuildHouse turns each camera to look at the floor centre with the same index.
    /// </summary>
    static readonly Vector3[] CameraPositions = { new Vector3(0f, 10f, 8f), new Vector3(2f, 10f, 0.4f), new Vector3(8.6f, 12f, 18.5f) };
    // Where EnableLevel puts each room.
    static readonly Vector3[] RoomPositions = { new Vector3(4.55f, 0f, -4f), Vector3.zero, Vector3.zero };

    /// <summary>
    /// Skin and Rooms are set only by Register and stay null until it runs, so a builder called
    /// before Register would pass null along.
    /// </summary>
    static GUISkin Skin;
    static GameObject[] Rooms;

    public static void Register()
    {
        // Scripts fetch these nine styles by name, from "Style0" to "Style8", through
        // GUISkin.GetStyle; each one draws in white.
        Skin = new GUISkin { name = "MenuSkin", customStyles = new GUIStyle[9] };
        for (int i = 0; i < 9; i++)
        {
            Skin.customStyles[i] = new GUIStyle { name = "Style" + i };
            Skin.customStyles[i].normal.textColor = Color.white;
        }
        foreach (string path in ImagePaths) Host.AddAsset("Images/" + path, Texture("Images/" + path));

        // The model is created in the scene, and AddAsset then turns it into a prefab by taking it
        // and its parts out of the scene's objects.
        GameObject model = new GameObject("Model1");
        Part("Body", model, Vector3.zero, new Vector3(0.6f, 0.4f, 0.8f));
        Part("Nozzle", model, new Vector3(0f, 0f, 0.55f), new Vector3(0.3f, 0.25f, 0.3f));
        Host.AddAsset("Players/Model1", model);
        // Gives four materials, at "Players/Model1/1/Body" through "Players/Model1/4/Body".
        for (int id = 1; id <= 4; id++) Host.AddAsset("Players/Model1/" + id + "/Body", new Material { name = "Player" + id + "Body" });

        for (int type = 0; type < 10; type++)
        {
            GameObject junk = new GameObject("junkType" + type);
            junk.AddComponent<Renderer>();
            junk.AddComponent<Rigidbody>();
            // Types 1, 4 and 9 become shootable, with a 0.1 sphere collider and a Shootable
            // script; the other seven become suckable, with a 0.2 box collider.
            if (type == 1 || type == 4 || type == 9)
            {
                junk.tag = "ShootableObject";
                junk.AddComponent<SphereCollider>().radius = 0.1f;
                junk.AddComponent<Shootable>();
            }
            else
            {
                junk.tag = "SuckableObject";
                junk.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
            }
            Host.AddAsset("Junk/junkType" + type, junk);
        }

        string[] roomNames = { "LivingRoom", "Kitchen", "Garage" };
        Rooms = new GameObject[3];
        for (int level = 0; level < 3; level++)
        {
            Rooms[level] = new GameObject(roomNames[level]);
            GameObject plane = new GameObject("Plane");
            plane.transform.parent = Rooms[level].transform;
            // Places the plane so that its world position is the floor centre one unit lower once
            // the room stands at its RoomPositions entry; for level 0, (0,0,0) - (4.55,0,-4) +
            // (0,-1,0) gives (-4.55,-1,4).
            plane.transform.localPosition = FloorCenters[level] - RoomPositions[level] + new Vector3(0f, -1f, 0f);
            plane.transform.localScale = FloorSizes[level] + new Vector3(1f, 0f, 1f);
            plane.AddComponent<BoxCollider>();
            Host.AddAsset("Rooms/" + roomNames[level], Rooms[level]);
        }

        // Host matches a load by name when one is given, and otherwise by index. Scene 0 can
        // therefore be loaded only by index, the splash and pause scenes only by name, and
        // MainMenu either way.
        Host.AddScene(0, null, BuildStart);
        Host.AddScene(-1, "SplashScreen_mADE", BuildSplash);
        Host.AddScene(5, "MainMenu", BuildMenu);
        Host.AddScene(6, null, BuildHouse);
        Host.AddScene(8, null, BuildLoading);
        Host.AddScene(-1, "PauseMenu", BuildPause);
    }

    static Texture2D Texture(string name)
    {
        // The size is only nominal; the name is what appears in Host.Drawn.
        return new Texture2D(1, 1) { name = name };
    }

    /// <summary>
    /// Gives each source a new blank clip named after the clip argument.
    /// </summary>
    static AudioSource Sound(GameObject owner, string clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    /// <summary>
    /// Creates a child part with a renderer, placed and scaled relative to its parent.
    /// </summary>
    static GameObject Part(string name, GameObject parent, Vector3 position, Vector3 scale)
    {
        GameObject part = new GameObject(name);
        part.transform.parent = parent.transform;
        part.transform.localPosition = position;
        part.transform.localScale = scale;
        part.AddComponent<Renderer>();
        return part;
    }

    static void BuildStart()
    {
        GameObject main = new GameObject("ScriptMain");
        // Scene 0 holds only the main script, with the shared skin, and a menu music source.
        main.AddComponent<MainGame>().MenuSkin = Skin;
        Sound(main, "Music/menu");
    }

    static void BuildSplash()
    {
        new GameObject("SplashScreen").AddComponent<SplashScreen>();
        new GameObject("Vacuum").AddComponent<RotatePlayer>();
        GameObject flying = new GameObject("FlyingJunk");
        // The flying junk starts 10 units ahead and 1 unit up, with a rigidbody for the Force
        // script to act on.
        flying.transform.position = new Vector3(0f, 1f, 10f);
        flying.AddComponent<Rigidbody>();
        flying.AddComponent<Force>();
    }

    static void BuildMenu()
    {
        GameObject menu = new GameObject("MainMenu");
        MainMenu_v2 script = menu.AddComponent<MainMenu_v2>();
        script.MenuSkin = Skin;
        script.Logo = Texture("logo");
        Sound(menu, "Sounds/button");
    }

    static void BuildHouse()
    {
        GameObject overview = new GameObject("OverviewCamera");
        overview.AddComponent<Camera>();
        overview.AddComponent<MenuBGScript>();

        string[] cameraNames = { "LivingroomCamera", "KitchenCamera", "GarageCamera" };
        GameObject[] cameras = new GameObject[3];
        GameObject[] floors = new GameObject[3];
        for (int level = 0; level < 3; level++)
        {
            cameras[level] = new GameObject(cameraNames[level]);
            cameras[level].transform.position = CameraPositions[level];
            cameras[level].transform.LookAt(FloorCenters[level]);
            cameras[level].AddComponent<Camera>();
            Sound(cameras[level], "Music/level");
            // Host skips behaviours on inactive objects, so nothing on these cameras runs until
            // something activates them.
            cameras[level].SetActive(false);

            floors[level] = new GameObject("Floor" + (level + 1));
            floors[level].transform.position = FloorCenters[level];
            floors[level].transform.localScale = FloorSizes[level];
            floors[level].AddComponent<Renderer>();
        }

        GameObject controller = new GameObject("GameController");
        controller.AddComponent<GameInit>();
        HUD hud = controller.AddComponent<HUD>();
        // The HUD and Scoreboard start disabled, and the whole controller is made inactive below,
        // so none of its scripts start yet.
        hud.enabled = false;
        hud.TexP1 = Texture("hud/p1");
        hud.TexP2 = Texture("hud/p2");
        hud.TexP3 = Texture("hud/p3");
        hud.TexP4 = Texture("hud/p4");
        hud.TexTimer = Texture("hud/timer");
        hud.TexBubble = Texture("hud/bubble");
        hud.theFont = new Font { name = "hud" };
        Scoreboard scoreboard = controller.AddComponent<Scoreboard>();
        scoreboard.enabled = false;
        scoreboard.MenuSkin = Skin;
        SpawnJunk spawn = controller.AddComponent<SpawnJunk>();
        spawn.floor = floors;
        spawn.checkPlane = new GameObject[3];
        controller.SetActive(false);

        // EnableLevel receives the three room prefabs, the three level cameras, the overview
        // camera and the inactive controller.
        EnableLevel enable = new GameObject("Level").AddComponent<EnableLevel>();
        enable.LivingRoomPrefab = Rooms[0];
        enable.KitchenPrefab = Rooms[1];
        enable.GaragePrefab = Rooms[2];
        enable.LivingRoomCamera = cameras[0];
        enable.KitchenCamera = cameras[1];
        enable.GarageCamera = cameras[2];
        enable.OverviewCamera = overview;
        enable.GameController = controller;

        Sound(new GameObject("HitSound"), "Sounds/hit");
        Sound(new GameObject("ShootingSound"), "Sounds/shoot");
        Sound(new GameObject("StuckedSound"), "Sounds/stuck");
    }

    static void BuildLoading()
    {
        // Like the pause menu below, the loading screen needs only the shared skin.
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>().MenuSkin = Skin;
    }

    static void BuildPause()
    {
        new GameObject("PauseMenu").AddComponent<PauseMenu>().MenuSkin = Skin;
    }
}
