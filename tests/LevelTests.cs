/*
 * Drives whole game sessions through Game.Play, which opens a sublevel with the main menu's own
 * commands, and Game.Then, which goes on with the same session, and checks the scene between
 * calls. The asserts read live objects: the ball structure and config on Game.Controller, texts
 * found by path under Canvas, the main camera, saved PlayerPrefs and printed output. Screen and
 * Click turn a ball's world position into a click command, so a test can aim a shot at that ball.
 */
using System.Linq;
using ObvaTo.Interfaces;
using ObvaTo.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static ObvaTo.Utils.RandomMaterial;

public class LevelTests
{
    /// <summary>
    /// With no data path, Game.Play makes a new temporary folder, so each call here starts with no
    /// saved progress.
    /// </summary>
    static string Play(int level, int sublevel = 1, string commands = "", string platform = "LinuxPlayer") => Game.Play(level, sublevel, commands, platform);

    static GameController Controller => Game.Controller;

    /// <summary>
    /// A path that finds no object, or an object without a Text, ends the test with a null
    /// reference instead of a failed assertion.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    static Vector3 Screen(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

    static string Click(Vector3 point) => "click " + point.x + " " + point.y + "\n";

    static void Frames(int count) => Game.Then("frames " + count);

    /// <summary>
    /// Instantiate names a copy after its source plus "(Clone)", and a bare name finds only an
    /// active object, so this gives the first such live ball or null.
    /// </summary>
    static GameObject ShotBall() => GameObject.Find("standard_ball(Clone)");

    [Fact]
    public void EachLevelStartsWithItsSublevelStructureTextsBackdropAndZoom()
    {
        // Each factory is asked for sublevel 31 directly, so its config can be compared with the
        // one the controller got through the menu.
        var factories = new SublevelFactoryInterface[] {
            new ObvaTo.Level1.Level1SublevelFactory(), new ObvaTo.Level2.Level2SublevelFactory(), new ObvaTo.Level3.Level3SublevelFactory(),
            new ObvaTo.Level4.Level4SublevelFactory(), new ObvaTo.Level5.Level5SublevelFactory() };
        for (var level = 1; level <= 5; level++)
        {
            // Sublevel 31 sits on the second page: Game.Play saves position 31, asks the menu to
            // move 1 - 30 / 25 = 0 pages and presses button 31 - 25 = 6.
            Play(level, 31);
            var config = factories[level - 1].CreateSublevel(31);
            Assert.Equal(config, Controller.levelConfig);
            Assert.Equal(config.initialAmount, Controller.gameStructure.Count);
            var first = Controller.gameStructure[0];
            Assert.True(first.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(Vector3.zero, first.transform.position);
            // Assert.Same needs the very material object the lookup returns, not an equal one.
            Assert.All(Controller.gameStructure, b => Assert.Same(GetMaterialByMaterialCode(b.GetComponent<StandardBall>().color), b.GetComponent<Renderer>().material));
            Assert.Equal("Score: 25", Text("Canvas/Score"));
            Assert.Equal("Level: 31", Text("Canvas/Level"));
            Assert.Equal(CameraClearFlags.Skybox, Camera.main.clearFlags);
            Assert.Equal("skymap1", RenderSettings.skybox.name);
            Frames(60);
            // After 60 frames the view is expected to have zoomed to about 62.25 in levels 1 and 5
            // and to 90 elsewhere; precision 1 compares to one decimal place.
            Assert.Equal(level == 1 || level == 5 ? 62.25f : 90f, Camera.main.fieldOfView, 1);
        }

        Play(1, 26);
        Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
        Assert.Equal(new Color(1f, 0.9f, 0.59f, 1f), Camera.main.backgroundColor);
    }

    static float MeanDistance() => Controller.gameStructure.Average(b => b.transform.position.magnitude);

    [Fact]
    public void BallsMoveAsEachLevelDrawsThem()
    {
        foreach (var level in new[] { 1, 5 })
        {
            Play(level);
            var start = MeanDistance();
            Frames(200);
            Assert.True(MeanDistance() < start / 2);
            Assert.All(Controller.gameStructure, b => Assert.True(b.GetComponent<Rigidbody>().isKinematic));
            var drifting = Controller.gameStructure[1];
            // A ball put 51 units up is expected to be dropped from the structure after one frame.
            drifting.transform.position = new Vector3(0, 51, 0);
            Frames(1);
            Assert.DoesNotContain(drifting, Controller.gameStructure);
        }

        Play(2, 1, "frames 200");
        var xs = Controller.gameStructure.Select(b => b.transform.position.x).ToList();
        var ys = Controller.gameStructure.Select(b => b.transform.position.y).ToList();
        Assert.True(xs.Max() - xs.Min() > 3 * (ys.Max() - ys.Min()));

        Play(3);
        Assert.All(Controller.gameStructure, b => Assert.NotNull(b.GetComponent<GravityBall>()));
        var before = Controller.gameStructure.ToDictionary(b => b, b => b.transform.position);
        Frames(30);
        // The ContainsKey check skips balls added during the 30 frames, which have no start
        // position to compare.
        Assert.Contains(Controller.gameStructure, b => before.ContainsKey(b) && b.transform.position != before[b]);

        foreach (var level in new[] { 3, 4 })
        {
            Play(level);
            var turning = Controller.gameStructure[1];
            var leaving = Controller.gameStructure[2];
            turning.transform.position = new Vector3(8, 0, 0);
            turning.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
            leaving.transform.position = new Vector3(0, 11, 0);
            Frames(1);
            Assert.True(turning.GetComponent<Rigidbody>().velocity.x < 0);
            Assert.DoesNotContain(leaving, Controller.gameStructure);
            // The stub's == counts a destroyed object as null, so this checks that the ball was
            // destroyed, not only dropped from the list.
            Assert.True(leaving == null);
        }

        // 640, 360 is the centre of the 1280 x 720 screen that Screen.Reset sets.
        Play(4, 1, Click(new Vector3(640, 360, 0)));
        Assert.NotNull(ShotBall().GetComponent<AttractorBall>());
        Assert.Null(Controller.gameStructure[1].GetComponent<AttractorBall>());
    }

    [Fact]
    public void AShotOfTheFirstPreviewColourJoinsAndPopsItsConnectedColourElseBumps()
    {
        Play(1, 1, "frames 200");
        var shot = FindNextMaterialCode(0);
        // This always differs from shot: codes 0 to 3 step to the next one, 3 wrapping to 0, and
        // any higher code falls below 4.
        var other = (MaterialCode)(((int)shot + 1) % 4);
        var odd = Controller.gameStructure.Last();
        foreach (var ball in Controller.gameStructure)
        {
            ball.GetComponent<StandardBall>().color = ball == odd ? other : shot;
        }
        var count = Controller.gameStructure.Count;
        var target = Controller.gameStructure[0].transform.position;
        var camera = Camera.main.transform.position;

        Game.Then(Click(Screen(Controller.gameStructure[0])));
        var flying = ShotBall();
        Assert.Equal(shot, flying.GetComponent<StandardBall>().color);
        Assert.Equal(camera, flying.transform.position);
        Assert.True(Vector3.Distance(flying.GetComponent<Rigidbody>().velocity.normalized, (target - camera).normalized) < 0.01f);
        Assert.Equal("Score: 24", Text("Canvas/Score"));

        var output = Game.Then("frames 90");
        Assert.Contains("Collided!", output);
        Assert.Equal(new[] { odd }, Controller.gameStructure);
        // The score must rise by count, the ball total before the shot; the growth test finds 10
        // balls before frame 300, which would give Score: 34.
        Assert.Equal("Score: " + (24 + count), Text("Canvas/Score"));
        Assert.True(GameObject.Find("Camera_Orbit/PopSound").GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain(shot, new[] { FindNextMaterialCode(0), FindNextMaterialCode(1), FindNextMaterialCode(2) });
        Assert.Equal(GetColorByMaterialCode(FindNextMaterialCode(1)), GameObject.Find("Canvas/BallPanel/Second").GetComponent<CanvasRenderer>().GetColor());

        Game.Then(Click(Screen(odd)) + "frames 90");
        // Two balls afterwards means the second shot joined the odd ball without a pop, and the
        // bump sound is expected to play.
        Assert.Equal(2, Controller.gameStructure.Count);
        Assert.True(GameObject.Find("Camera_Orbit/BumpSound").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BallPanelStripesTheFirstPreviewOfAStripedCode()
    {
        // Sublevel 101 lies on page 100 / 25 = 4, as button 101 - 100 = 1.
        Play(1, 101);
        var striped = 0;
        for (var shots = 0; shots < 12; shots++)
        {
            var first = GameObject.Find("Canvas/BallPanel/First");
            striped += first.GetComponent<Image>().overrideSprite == null ? 0 : 1;
            // Codes from TRed upward, in the enum's order, must show the striped sprite, and all
            // others none.
            Assert.Equal(FindNextMaterialCode(0) >= MaterialCode.TRed ? "circle_stripes" : null, first.GetComponent<Image>().overrideSprite?.name);
            Assert.Equal(GetColorByMaterialCode(FindNextMaterialCode(0)), first.GetComponent<CanvasRenderer>().GetColor());
            // Each shot and its 20 frames move the queue on to the next code.
            Game.Then("click 1 1\nframes 20");
        }
        // At least one striped and at least one plain preview among the 12 shots.
        Assert.InRange(striped, 1, 11);
    }

    [Fact]
    public void StructureGrowsEvery300FramesOfPlayButNotInLevel4()
    {
        Play(1, 1, "frames 290");
        Assert.Equal(10, Controller.gameStructure.Count);
        // Frames 291 to 310 pass frame 300, where the count must go from 10 to 14.
        Frames(20);
        Assert.Equal(14, Controller.gameStructure.Count);
        // Paused frames must not count: 310 + 250 = 560 played frames stays short of the next
        // growth at 600.
        Game.Then("key P\nframes 400\nkey P\nframes 250");
        Assert.Equal(14, Controller.gameStructure.Count);

        Play(4, 1, "frames 320");
        Assert.Equal(10, Controller.gameStructure.Count);
    }

    static void PopAll() => Game.PopAll();

    [Fact]
    public void AnEmptyStructureWinsAndUnlocksTheNextSublevel()
    {
        Play(1);
        PopAll();
        Assert.Equal("You won!", Text("Canvas/Message"));
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Canvas/PlayButton"));
        Assert.NotNull(GameObject.Find("ScoreOwnerField"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelPos1", 1));

        Play(2, 125);
        Controller.gameStructure.ForEach(b => b.GetComponent<StandardBall>().alive = false);
        var output = Game.Then("frames 1");
        Assert.Contains("Analytics finishGame level=2, sublevel=125, win=1", output);
        Assert.Equal(125, PlayerPrefs.GetInt("LevelPos2", 1));

        // The second Play reuses the first one's folder, so LevelPos3 is already 50: Math.Max
        // keeps it, the menu moves 0 - 49 / 25 = -1 page, and a win at sublevel 1 must not lower
        // it.
        Game.Play(3, 50);
        Game.Play(3, 1, data: Application.persistentDataPath);
        PopAll();
        Assert.Equal(50, PlayerPrefs.GetInt("LevelPos3", 1));
    }

    [Fact]
    public void PastCriticalMassOrAtScoreZeroLosesAndOnlyTheFirstMessageShows()
    {
        var output = Play(1, 1, "frames 950");
        // Growth of 4 at frames 300, 600 and 900 is expected to take the 10 starting balls to 22
        // by the loss.
        Assert.Equal(22, Controller.gameStructure.Count);
        Assert.Contains("Analytics finishGame level=1, sublevel=1, win=0", output);
        Assert.Equal("You lost!", Text("Canvas/Message"));
        Assert.Equal(0, Time.timeScale);

        // Twenty-five shots at one point each take the score from 25 to 0, which must lose.
        output = Play(5, 1, string.Concat(Enumerable.Repeat("click 1 1\nframes 20\n", 25)));
        Assert.Equal("Score: 0", Text("Canvas/Score"));
        Assert.Equal("You lost!", Text("Canvas/Message"));
        Assert.Contains("win=0", output);
        PopAll();
        Assert.Equal("You lost!", Text("Canvas/Message"));
    }

    static bool Paused(bool paused)
    {
        Assert.Equal(paused ? 0 : 1, Time.timeScale);
        // A bare name finds only active objects, so the message and play button must show exactly
        // while paused.
        Assert.Equal(paused, GameObject.Find("Message") != null && GameObject.Find("PlayButton") != null);
        Assert.Equal(!paused, Camera.main.GetComponent<ShootBall>().enabled);
        Assert.Equal(!paused, GameObject.Find("GameObject").GetComponent<AbstractBallDistribution>().enabled);
        return paused;
    }

    [Fact]
    public void PauseTogglesByKeyAndButtonAndThePauseButtonFiresNoBall()
    {
        Play(1, 1, "frames 10\nkey P");
        Paused(true);
        Game.Then("click 640 360\nframes 5");
        Assert.Null(ShotBall());
        Game.Then("key P");
        Paused(false);
        Game.Then("key Escape");
        Paused(true);
        Game.Then("send Canvas pauseControl");
        Paused(false);

        // A click with the pointer over the pause button must fire nothing; point with no path is
        // used to leave it before a click that fires.
        Game.Then("point Canvas/PauseButton\nclick 640 360");
        Assert.Null(ShotBall());
        Game.Then("point\nclick 640 360");
        Assert.NotNull(ShotBall());
        Game.Then("point Canvas/PauseButton\nsend Canvas pauseControl\npoint");
        Paused(true);

        Play(1, 1, "frames 10\nkey P", "Android");
        Paused(false);
    }

    static Transform Rig => GameObject.Find("Camera_Orbit").transform;

    [Fact]
    public void CamerasTurnSlideSpinAndZoomByKeysAndTouchesButNotWhilePaused()
    {
        Play(1, 1, "hold UpArrow 10");
        Assert.Equal(Quaternion.Euler(10, 0, 0) * new Vector3(0, 0, -20), Camera.main.transform.position);
        Game.Then("touch Began 100 100\ntouch Moved 120 100");
        // 20 pixels of horizontal drag give 10 degrees about y, half a degree a pixel.
        Assert.Equal(Quaternion.Euler(10, 0, 0) * Quaternion.Euler(0, 10, 0) * new Vector3(0, 0, -20), Camera.main.transform.position);
        Game.Then("key P\nhold D 10\nkey P\ntouch Began 640 360\ntouch Ended 640 360");
        Assert.Equal(Camera.main.transform.position, ShotBall().transform.position);

        Play(2, 1, "hold W 2\nhold A 4");
        // In level 2 the camera keeps its tilted offset of 20 from the rig, and A held for 4
        // slides the rig 2 units along its own negative x.
        Assert.Equal(Quaternion.Euler(10, 0, 0) * new Vector3(0, 0, -20), Camera.main.transform.position - Rig.position);
        Assert.Equal(Rig.rotation * new Vector3(-2, 0, 0), Rig.position);
        Game.Then("touch Began 0 300\ntouch Moved 1280 300");
        // Dragging across the full 1280-pixel width adds 14 more units, from -2 to -16.
        Assert.Equal(Rig.rotation * new Vector3(-16, 0, 0), Rig.position);

        Play(5, 1, "frames 60");
        var height = Camera.main.transform.position.y;
        Assert.True(height > 10);
        Game.Then("key UpArrow\nframes 30");
        Assert.True(Camera.main.transform.position.y < height - 5);
        Game.Then("touch Moved 400 300\ntouch Moved 440 300\nframes 30");
        Assert.True(Mathf.Abs(Camera.main.transform.position.x) > 5);
        Game.Then("key P");
        var position = Camera.main.transform.position;
        Game.Then("frames 30");
        Assert.Equal(position, Camera.main.transform.position);

        Play(1, 1, "hold Q 200");
        Assert.Equal(150, Camera.main.fieldOfView, 1);
        Game.Then("hold E 300");
        Assert.Equal(20, Camera.main.fieldOfView, 1);
        Game.Then("scroll -2\nframes 60");
        Assert.Equal(60, Camera.main.fieldOfView, 1);
        Game.Then("touch Began 560 360 720 360\ntouch Moved 600 360 680 360\nframes 60");
        // The fingers go from 160 pixels apart to 80, and the view is expected to widen from 60 to
        // 140.
        Assert.Equal(140, Camera.main.fieldOfView, 1);
        Game.Then("key P\nhold E 30");
        Assert.Equal(140, Camera.main.fieldOfView, 1);
    }

    [Fact]
    public void NavigationLoadsTheSceneAndTheNextSublevelAndRollsForAnAd()
    {
        Play(1, 1, "click 1 1\nsend Canvas Reload");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        // The shot at 1, 1 cost a point, so 25 shows that the reload restarted the score.
        Assert.Equal("Score: 25", Text("Canvas/Score"));
        Game.Then("send Canvas StartNextSublevel");
        Assert.Equal("Level: 2", Text("Canvas/Level"));
        Game.Then("send Canvas LoadLevel level3");
        Assert.Equal("level3", SceneManager.GetActiveScene().name);

        Play(2, 125, "send Canvas StartNextSublevel");
        // After sublevel 125 of level 2 comes sublevel 1 of level 3, and level 5 wraps to level 1.
        Assert.Equal("level3", SceneManager.GetActiveScene().name);
        Assert.Equal("Level: 1", Text("Canvas/Level"));
        Play(5, 125, "send Canvas StartNextSublevel");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);

        // Each call rolls a 20% chance of an ad; the stand-in network is never ready.
        var output = Game.Then(string.Concat(Enumerable.Repeat("send Canvas MainMenuMaybeShowAd\n", 60)));
        // All 60 rolls missing has a chance of 0.8 to the 60th, about 1.5 in a million, so the
        // not-ready event is expected at least once.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("Analytics defaultVideoAdNotReady", output);
        Assert.DoesNotContain("Advertisement.Show", output);
    }
}
