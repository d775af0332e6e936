/*
 * Builds each scene's objects in code when the host loads it, and registers the ball prefab and
 * the colour materials under their Resources paths. Register must run before the first scene load,
 * because the order of the AddScene calls gives the build indexes that LoadScene uses. Each
 * builder creates objects with Add, tags some of them and fills script fields right after
 * AddComponent. The host builds a scene inside a frame before it runs Awake and Start, so those
 * scripts already see their fields filled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ObvaTo.Utils;

/// <summary>
/// The host's part of the Unity player: the objects, tags, wiring and assets that the scene and asset
/// files would hold, built in code. Art and sound are blank placeholders with names.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Eight colours, each in a color_ and a colort_ form, loaded as Materials/ followed by the
    /// name.
    /// </summary>
    static readonly string[] materialNames = {
        "color_red", "color_blue", "color_green", "color_yellow", "color_pink", "color_cyan", "color_black", "color_gray",
        "colort_red", "colort_blue", "colort_green", "colort_yellow", "colort_pink", "colort_cyan", "colort_black", "colort_gray"
    };

    /// <summary>Adds the scenes in build order (0 MainMenu, 1-5 level1-level5, 6 Highscore) and the assets.</summary>
    public static void Register()
    {
        Host.AddScene("MainMenu", MainMenu);
        for (var level = 1; level <= 5; level++)
        {
            // The copy gives each lambda its own value; capturing level itself would give all five
            // lambdas the 6 that ends the loop.
            var number = level;
            Host.AddScene("level" + number, () => Level(number));
        }
        Host.AddScene("Highscore", Highscore);

        // As an asset, the prefab stays outside every scene, so it is neither shown nor sent
        // messages; ShootBall gets it through Resources.Load.
        Host.AddAsset("Prefabs/standard_ball", new GameObject("standard_ball", typeof(SphereCollider), typeof(Rigidbody), typeof(Renderer), typeof(StandardBall)));
        foreach (var name in materialNames)
        {
            Host.AddAsset("Materials/" + name, new Material(name));
        }
    }

    static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // A null parent makes the object a root of the scene.
        go.transform.parent = parent?.transform;
        return go;
    }

    static GameObject Tagged(string tag, GameObject go)
    {
        go.tag = tag;
        // Returns the object so that tagging can wrap an Add call.
        return go;
    }

    static void MainMenu()
    {
        Tagged("MainCamera", Add("Main Camera", null, typeof(Camera)));

        var music = Add("MusicPlayer", null, typeof(AudioSource));
        music.GetComponent<AudioSource>().playOnAwake = false;
        var keeper = music.AddComponent<MusicKeeper>();
        keeper.audio = music.GetComponent<AudioSource>();
        keeper.soundtracks = new[] { new AudioClip("soundtrack1"), new AudioClip("soundtrack2") };

        var canvas = Add("Canvas", null, typeof(UIController), typeof(LevelSelectMngr));
        var select = canvas.GetComponent<LevelSelectMngr>();
        select.levelSelect = Add("LevelSelect", canvas);
        select.sublevelSelect = Add("SublevelSelect", canvas);
        Add("Up", select.sublevelSelect);
        Add("Down", select.sublevelSelect);
        for (var i = 1; i <= 25; i++)
        {
            // Twenty-five entries named 01 to 25, each an Image with a child Text.
            Add("Text", Add(i.ToString("00"), select.sublevelSelect, typeof(Image)), typeof(Text));
        }
        // Deactivated after its children are added; Show leaves it and them out while it stays
        // inactive.
        select.sublevelSelect.SetActive(false);

        Add("SettingsButton", canvas, typeof(RectTransform));
        Add("ExitButton", canvas, typeof(RectTransform));
        var settings = Add("Settings", canvas, typeof(SettingsController)).GetComponent<SettingsController>();
        settings.resolutionDropdown = Add("Resolution", settings.gameObject, typeof(Dropdown)).GetComponent<Dropdown>();
        settings.fullscreenToggle = Add("Fullscreen", settings.gameObject, typeof(Toggle)).GetComponent<Toggle>();
    }

    static void Level(int level)
    {
        var game = new GameObject("GameObject");
        // Levels 1 to 4 get their own controller, and any other number gets the Level5 one; the
        // cast gives the chain the common type GameController.
        GameController controller =
            level == 1 ? game.AddComponent<ObvaTo.Level1.Level1Controller>() :
            level == 2 ? game.AddComponent<ObvaTo.Level2.Level2Controller>() :
            level == 3 ? game.AddComponent<ObvaTo.Level3.Level3Controller>() :
            level == 4 ? game.AddComponent<ObvaTo.Level4.Level4Controller>() :
            (GameController)game.AddComponent<ObvaTo.Level5.Level5Controller>();

        // OrbitCamera for level 2, RotateCamera_always for level 5, RotateCamera for the rest.
        var rig = Add("Camera_Orbit", null, level == 2 ? typeof(OrbitCamera) : level == 5 ? typeof(RotateCamera_always) : typeof(RotateCamera));
        // The MainCamera tag makes it Camera.main, as Show's Renderer lines need.
        var camera = Tagged("MainCamera", Add("Main Camera", rig, typeof(Camera), typeof(ShootBall), typeof(ZoomCamera)));
        // In level3 and level4 StandardBall removes a free ball past radius 10, so the camera that
        // shoots from its own place stands inside that radius.
        camera.transform.localPosition = new Vector3(0, 0, level == 3 || level == 4 ? -9 : -20);
        var shoot = camera.GetComponent<ShootBall>();
        // Register must have run first, or Load gives null.
        shoot.ball = (GameObject)Resources.Load("Prefabs/standard_ball");
        shoot.structure = game;
        Add("PopSound", rig, typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip("pop");
        Add("BumpSound", rig, typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip("bump");

        var canvas = Add("Canvas", null, typeof(UIController));
        var ui = canvas.GetComponent<UIController>();
        ui.skymap1 = new Material("skymap1");
        ui.skymap2 = new Material("skymap2");
        ui.skymap3 = new Material("skymap3");
        ui.skymap4 = new Material("skymap4");
        controller.scoreText = Add("Score", canvas, typeof(Text)).GetComponent<Text>();
        controller.levelText = Add("Level", canvas, typeof(Text)).GetComponent<Text>();
        // GameMenu goes on the message and the play button, HighScore on the name field; Show
        // prints each tag in brackets.
        controller.messageGameText = Tagged("GameMenu", Add("Message", canvas, typeof(Text))).GetComponent<Text>();
        Tagged("GameMenu", Add("PlayButton", canvas));
        Add("PauseButton", canvas);
        Tagged("HighScore", Add("ScoreOwnerField", canvas, typeof(InputField)));

        var panel = Add("BallPanel", canvas, typeof(BallPanel)).GetComponent<BallPanel>();
        // Each slot also carries a CanvasRenderer, so Show prints its colour twice, once for the
        // Image and once for the CanvasRenderer.
        panel.firstBall = Add("First", panel.gameObject, typeof(Image), typeof(CanvasRenderer)).GetComponent<Image>();
        panel.secondBall = Add("Second", panel.gameObject, typeof(Image), typeof(CanvasRenderer)).GetComponent<Image>();
        panel.thirdBall = Add("Third", panel.gameObject, typeof(Image), typeof(CanvasRenderer)).GetComponent<Image>();
        panel.circleStripes = new Sprite("circle_stripes");
    }

    static void Highscore()
    {
        Tagged("MainCamera", Add("Main Camera", null, typeof(Camera)));
        var canvas = Add("Canvas", null, typeof(UIController), typeof(HighScoreController));
        canvas.GetComponent<HighScoreController>().scoreText = Add("Scores", canvas, typeof(Text)).GetComponent<Text>();
        // Six bare objects with no components; Show lists only their paths.
        foreach (var star in new[] { "Star10", "Star25", "Star50", "Star75", "Star100", "Star125" })
        {
            Add(star, canvas);
        }
    }
}
