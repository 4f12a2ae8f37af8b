using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes "Level" and "End", built in code in place of Unity's scene files, with blank
/// placeholder art and sound. The level runs north (+z): crystal, golem, zones, switch, doors, finish.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each builder is rerun on every load of its scene, so every object here is created fresh
        // each time.
        SceneManager.Register("Level", BuildLevel);
        SceneManager.Register("End", BuildEnd);
    }

    static void BuildLevel()
    {
        // One sprite is shared by Flags and the golem, and the bond tutorial test checks its name,
        // "Golem Icon".
        var golemIcon = new Sprite { name = "Golem Icon" };

        var gameController = GameController();
        gameController.AddComponent<Flags>().golemIcon = golemIcon;
        var audio = gameController.AddComponent<AudioController>();
        audio.Source = gameController.AddComponent<AudioSource>();
        audio.MusicSource = Make<AudioSource>("Music", gameController.transform, Vector3.zero);
        audio.MusicSource.clip = Clip("Golem Theme");
        audio.success1Clip = Clip("Success 1");
        audio.success2Clip = Clip("Success 2");

        var player = Make<PlayerController>("Player", null, Vector3.zero);
        player.gameObject.tag = "Player";
        player.gameObject.AddComponent<SphereCollider>();

        // The golem starts 25 units north of the player and 19 past the crystal at z = 6.
        var golem = Make<GolemController>("Golem", null, new Vector3(0, 0, 25));
        golem.gameObject.tag = "Golem";
        golem.gameObject.AddComponent<SphereCollider>();
        golem.icon = golemIcon;
        golem.animator = golem.gameObject.AddComponent<Animator>();
        golem.golemRenderers = new[] { golem.gameObject.AddComponent<Renderer>() };
        golem.lookController = golem.gameObject.AddComponent<HeadLookController>();
        golem.lookController.root = golem.transform;
        golem.lookController.head = Make<Transform>("Head", golem.transform, new Vector3(0, 2, 0));
        // This object is kept inactive as a template. GameObject.Find skips inactive objects, so
        // the tests find only its copy, "Golem Ragdoll(Clone)".
        var ragdoll = Make<Rigidbody>("Golem Ragdoll", null, Vector3.zero);
        ragdoll.gameObject.SetActive(false);
        ragdoll.mass = 50;
        var death = ragdoll.gameObject.AddComponent<AutoDeath>();
        death.Message = "The golem was smashed. Starting over...";
        // The restart test waits these 3 seconds plus the UI fade time plus 0.2 s.
        death.DieAfter = 3;
        golem.golemRagdoll = ragdoll.gameObject;

        var steps = golem.gameObject.AddComponent<FootstepPlayer>();
        steps.source = golem.gameObject.AddComponent<AudioSource>();
        steps.clips = new[] { Clip("Step 1"), Clip("Step 2") };
        steps.flag1Clips = new[] { Clip("Gravel Step 1"), Clip("Gravel Step 2") };
        // This is an inactive template, and its copies appear as "Dust(Clone)".
        steps.dustFx = new GameObject("Dust");
        steps.dustFx.SetActive(false);
        // The feet sit 0.4 units either side of the golem's centre, and dust is placed at one of
        // them.
        steps.dustFxPositionLeft = Make<Transform>("Left Foot", golem.transform, new Vector3(-0.4f, 0, 0));
        steps.dustFxPositionRight = Make<Transform>("Right Foot", golem.transform, new Vector3(0.4f, 0, 0));

        // Pitched 45° down from (0, 12, -12), the camera's view passes through the origin about 17
        // units away (12√2 ≈ 16.97).
        var camera = Make<CameraController>("Main Camera", null, new Vector3(0, 12, -12));
        camera.rotationEuler = new Vector3(45, 0, 0);
        camera.gameObject.tag = "MainCamera";
        camera.smoothness = 0.3f;

        // From the golem at (0, 0, 25) the first spot is about 6.7 away and the second about 7.8,
        // so the first is nearer.
        foreach (var spot in new[] { new Vector3(6, 0, 28), new Vector3(-5, 0, 31) })
        {
            Zone("Eating Spot", spot, 1).gameObject.layer = LayerMask.NameToLayer("EatingSpot");
        }
        Zone("Red Crystal", new Vector3(0, 0, 6), 0.5f).gameObject.tag = "RedCrystal";

        var eat = Zone<GolemTrigger>("Force Eat Zone", new Vector3(-9, 0, 22), 2);
        eat.ForceEat = true;
        eat.EatDistance = 12;
        Zone<GolemTrigger>("Bond 2 Zone", new Vector3(0, 0, 36), 2).SetBondLevel = 2;
        var fear = Zone<GolemTrigger>("Fear Zone", new Vector3(0, 0, 46), 2);
        fear.ForceFear = true;
        fear.PlayerFoodOverridesFear = true;
        // This zone is built after the fear zone because it refers to it. At z = 41 it lies before
        // the fear zone (z = 46) going north.
        Zone<GolemTrigger>("Calm Zone", new Vector3(0, 0, 41), 2).DisableOtherTrigger = fear;

        var doors = Make<Doors>("Doors", null, new Vector3(0, 0, 60));
        // The doors are turned 180° about y and children are placed in world space, so local x
        // flips. Left Door at world x = -1 gets local x = +1, and Right Door gets -1.
        doors.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        doors.left = Make<Transform>("Left Door", doors.transform, new Vector3(-1, 0, 60));
        doors.rght = Make<Transform>("Right Door", doors.transform, new Vector3(1, 0, 60));
        doors.moveDistance = 2;
        doors.openSound = Clip("Door Open");
        Zone<Switch>("Switch", new Vector3(5, 0, 54), 1).Doors = doors;

        // Turned 90° about y, the rock's forward is +x, which is the direction the smashed ragdoll
        // is sent.
        var rock = Zone<SmashingRock>("Smashing Rock", new Vector3(16, 0, 50), 1.5f);
        rock.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        Zone("Finish", new Vector3(0, 0, 66), 2).gameObject.tag = "Finish";
    }

    static void BuildEnd()
    {
        GameController();
        // This sprite is separate from the level's; only its name matches.
        Make<End>("End", null, Vector3.zero).golemIcon = new Sprite { name = "Golem Icon" };
    }

    /// <summary>
    /// The GameController-tagged object with the UI: info line, tutorial and fade.
    /// </summary>
    static GameObject GameController()
    {
        // UI.Instance finds the UI through this tag.
        var gameController = new GameObject("GameController") { tag = "GameController" };
        var ui = gameController.AddComponent<UI>();
        ui.infoText = Make<Text>("Info", gameController.transform, Vector3.zero);
        ui.tutorialTitle = Make<Text>("Tutorial Title", gameController.transform, Vector3.zero);
        ui.tutorialMessage = Make<Text>("Tutorial Message", gameController.transform, Vector3.zero);
        ui.tutorialIcon = Make<Image>("Tutorial Icon", gameController.transform, Vector3.zero);
        ui.fadeGroup = Make<CanvasGroup>("Fade", gameController.transform, Vector3.zero);
        return gameController;
    }

    /// <summary>
    /// A new object at a world position, under a parent if one is given, holding a T.
    /// </summary>
    static T Make<T>(string name, Transform parent, Vector3 position) where T : Component
    {
        var go = new GameObject(name);
        // The parent is set before the position, so the given position is in world space whatever
        // the parent.
        go.transform.SetParent(parent);
        go.transform.position = position;
        // A new object already holds a Transform, so Make<Transform> returns that one instead of
        // adding a second.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static SphereCollider Zone(string name, Vector3 position, float radius)
    {
        var zone = Make<SphereCollider>(name, null, position);
        // A trigger lets things pass through while still raising trigger messages on this object.
        zone.isTrigger = true;
        zone.radius = radius;
        return zone;
    }

    static T Zone<T>(string name, Vector3 position, float radius) where T : Component
    {
        // The behaviour goes on the collider's own object, which is where the trigger messages
        // arrive.
        return Zone(name, position, radius).gameObject.AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
