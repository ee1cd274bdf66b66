// The engine's part for a run without the engine: builds the objects that the game's scenes would hold,
// filling each object's fields before it is activated, as a scene does.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// "Ambience" and "ambience" are both listed; the lower-case test below makes both of them
    /// loop.
    /// </summary>
    static readonly string[] soundNames =
    {
        "Ambience", "ambience", "music_opening", "light_turn_on", "light_failed_spark", "connection_successful",
        "wire_insert_normal", "wire_insert_correct", "wire_insert_incorrect", "wire_unplug_normal", "wire_unplug_incorrect",
        "conversation_1", "conversation_2", "conversation_3", "conversation_4"
    };

    /// <summary>
    /// With these values the first call comes 3 to 5 seconds in, and each later call 3 to 5 seconds
    /// after the one before. Each call lasts 15 to 25 seconds. Five failed calls with no success
    /// reach the stress cap of 10 (5 × 2) and end the level before its 180 seconds.
    /// </summary>
    public static Level NewLevel()
    {
        Level level = ScriptableObject.CreateInstance<Level>();
        level.levelTimeLength = 180;
        level.levelStressCap = 10;
        level.stressChangeForCallSuccess = -1;
        level.stressChangeForCallFail = 2;
        level.numberOfWires = 6;
        level.numberOfChannels = 3;
        level.avgConnectionDuration = 20;
        level.connectionDurationDeviation = 5;
        level.avgIntervalBetweenConnections = 4;
        level.intervalDeviation = 1;
        level.totalCallsToReceive = 10;
        return level;
    }

    /// <summary>
    /// The object stays inactive while fill runs, so AddComponent does not Awake its behaviours
    /// yet. SetActive(true) then Awakes them all with their fields already set, as a loaded scene
    /// would.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Action<GameObject> fill)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        fill(go);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Adds the component and sets its fields in one step. When go is still inactive inside Make,
    /// the component's Awake waits until Make activates it.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> fill) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        fill(component);
        return component;
    }

    static Material Mat(string name) => new Material { name = name };

    /// <summary>
    /// Rises in a straight line from 0.2 at 1 to 1 at 3, so 2 gives 0.6. Below 1 it stays 0.2, and
    /// above 3 it stays 1.
    /// </summary>
    static AnimationCurve Resistance() => new AnimationCurve(new Keyframe(1, 0.2f), new Keyframe(3, 1));

    /// <summary>
    /// A child object carrying only a renderer. The stub's positions are world positions, so the
    /// child stays at the origin rather than following the parent.
    /// </summary>
    static MeshRenderer Renderer(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<MeshRenderer>();
    }

    /// <summary>The main scene and RoomProps: camera, sounds, fade, settings, sockets, top sockets, diary, board and the level.</summary>
    public static void Build(Level level)
    {
        // The order sets the layer indices: CableGrabSphere 1, Board 2, TopSocket 3 and Diary 4.
        // For example, GetMask("CableGrabSphere", "Diary") is 2 + 16 = 18. The names must be set
        // before any NameToLayer or GetMask call below.
        LayerMask.layerNames = new[] { "Default", "CableGrabSphere", "Board", "TopSocket", "Diary" };

        // The stub camera casts rays straight along +z from the mouse's x and y, one pixel to one
        // world unit. So "mouse 3 5" aims at top socket 1, and the 15° tilt does not change the
        // ray.
        Make("Main Camera", new Vector3(0, 0, -10), go =>
        {
            go.transform.rotation = Quaternion.Euler(15, 0, 0);
            go.AddComponent<Camera>();
            Add<CameraLook>(go, look =>
            {
                look.resistanceDropOffCurveHorizontal = Resistance();
                look.resistanceDropOffCurveVertical = Resistance();
                look.horizontalAngleBoundsLimit = 40;
                look.verticalAngleBounds = 20;
                look.rotateSpeed = 60;
            });
            Add<CursorBehaviour>(go, cursor =>
            {
                cursor.currentState = GameState.handFree;
                cursor.handFreeLayerMask = LayerMask.GetMask("CableGrabSphere", "Diary");
                cursor.cableInHandLayerMask = LayerMask.GetMask("Board");
                cursor.cableInHandClickLayerMask = LayerMask.GetMask("TopSocket");
                cursor.menuLayerMask = LayerMask.GetMask("Diary");
            });
        });
        // The EventSystem constructor makes itself current and it has no fields to fill, so it is
        // not built through Make.
        new GameObject("EventSystem").AddComponent<EventSystem>();

        Make("AudioManager", new Vector3(), go => Add<AudioManager>(go, manager =>
        {
            manager.audioFallOffSpeed = 2;
            // Each clip lasts one second, so a sound that does not loop stops playing after one
            // second of game time.
            manager.sounds = Array.ConvertAll(soundNames, soundName => new Sound
            {
                name = soundName,
                clip = new AudioClip { name = soundName, length = 1 },
                loop = soundName.ToLower() == "ambience"
            });
        }));
        Make("FadeCanvas", new Vector3(), go =>
        {
            // The image starts opaque black. FadeCanvas also starts with fade on, so the screen
            // stays black until something calls setFade(false).
            Image image = Add<Image>(go, i => i.color = new Color(0, 0, 0, 1));
            Add<FadeCanvas>(go, fade => { fade.fadeImage = image; fade.speed = 1; });
        });
        Make("GameStart", new Vector3(), go => Add<GameStart>(go, start => start.timeBeforeFadeIn = 2));

        // This object is cloned for each section. Instantiate points a clone's joint, body and
        // renderer at the clone's own components, not at these.
        GameObject sectionPrefab = Make("CableSection", new Vector3(), go => Add<CableSection>(go, section =>
        {
            section.joint = go.AddComponent<ConfigurableJoint>();
            section.sectionBody = go.AddComponent<Rigidbody>();
            section.meshRenderer = go.AddComponent<MeshRenderer>();
        }));
        CableManagerSettings cableManager = ScriptableObject.CreateInstance<CableManagerSettings>();
        cableManager.defaultCable = ScriptableObject.CreateInstance<CableSettings>();
        cableManager.defaultCable.cableName = "default";
        cableManager.defaultCable.sectionMaterial = Mat("cable");
        cableManager.defaultCable.sectionPrefab = sectionPrefab;
        cableManager.defaultCable.numberOfSections = 4;
        cableManager.defaultCable.heightOfSection = 0.5f;
        cableManager.defaultCable.grabSphereRadius = 0.3f;

        SocketControllerSettings socketSettings = ScriptableObject.CreateInstance<SocketControllerSettings>();
        socketSettings.lightOffMaterial = Mat("light off");
        socketSettings.validationOffMaterial = Mat("validation off");
        socketSettings.validationTrueMaterial = Mat("validation true");
        socketSettings.validationFalseMaterial = Mat("validation false");
        // All three channels are in play, since the level takes numberOfChannels = 3. The GUIDs
        // come from Guid.NewGuid, so unlike the seeded Random they change on every run.
        socketSettings.availableChannels = Array.ConvertAll(new[] { "red", "green", "blue" }, colour =>
        {
            SocketChannelSettings channel = ScriptableObject.CreateInstance<SocketChannelSettings>();
            channel.name = colour;
            channel.GUID = Guid.NewGuid().ToString();
            channel.channelSocketMaterial = Mat(colour + " light");
            channel.channelCableMaterial = Mat(colour + " cable");
            return channel;
        });
        // Built before the controller, which reads the static HayWiresSettings values when its
        // first Update starts the level.
        Make("HayWiresSettings", new Vector3(), go => Add<HayWiresSettings>(go, settings =>
        {
            settings.cableManagerInstance = cableManager;
            settings.socketSettingsInstance = socketSettings;
        }));

        // RoomProps: the cables hang from a row of sockets below a row of top sockets, in front of the board.
        for (int i = 0; i < 6; i++)
        {
            // Six sockets at x = 0, 2 … 10 register in creation order. The level's six wires take
            // all of them, with channels i % 3: red, green, blue, red, green, blue.
            Make("Socket " + i, new Vector3(2 * i, 0, 0), go => go.AddComponent<Socket>());
        }
        for (int i = 0; i < 4; i++)
        {
            // Top sockets sit at x = 0, 3, 6, 9 and y = 5 with radius 0.5. A ray from mouse (3.2,
            // 5) hits socket 1, while one from (1.5, 5) falls between sockets and hits none.
            Make("TopSocket " + i, new Vector3(3 * i, 5, 0), go =>
            {
                go.layer = LayerMask.NameToLayer("TopSocket");
                Add<SphereCollider>(go, collider => collider.radius = 0.5f);
                go.AddComponent<Rigidbody>().isKinematic = true;
                Add<TopSocket>(go, top =>
                {
                    top.lightRenderer = Renderer(go, "Light");
                    top.validationRenderer = Renderer(go, "Validation");
                });
            });
        }
        // The diary's box spans x from −5 to −3 and y from −1 to 1. Its open view starts inactive,
        // so the diary starts closed.
        Make("Diary", new Vector3(-4, 0, 0), go =>
        {
            go.layer = LayerMask.NameToLayer("Diary");
            Add<BoxCollider>(go, box => box.size = new Vector3(2, 2, 0.5f));
            GameObject openView = new GameObject("Diary open view");
            openView.SetActive(false);
            Add<Diary>(go, diary => { diary.openView = openView; diary.isActive = true; });
        });
        // The board lies behind everything at z = 1, and at 100 by 100 it catches a ray anywhere
        // near the sockets. Only the cable-in-hand mask includes its layer.
        Make("Board", new Vector3(0, 0, 1), go =>
        {
            go.layer = LayerMask.NameToLayer("Board");
            Add<BoxCollider>(go, box => box.size = new Vector3(100, 100, 0.2f));
        });
        // Built last, with its level set before activation, so Awake and the first Update see it.
        Make("IncomingConnectionController", new Vector3(), go => Add<IncomingConnectionController>(go, controller => controller.level = level));
    }
}
