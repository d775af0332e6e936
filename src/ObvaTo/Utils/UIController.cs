/*
 * Runs menus, pause state, scene loading, occasional video ads and the camera backdrop. Pause is a
 * static flag kept in step with Time.timeScale; togglePause flips both, shows the GameMenu-tagged
 * objects while paused, and enables the ball distribution and the camera's ShootBall only while
 * running. Start collects the tagged menu and high-score objects while they are still active, then
 * unpauses, so a scene begins running with its menu hidden. Reload, MainMenuMaybeShowAd and
 * StartNextSublevel each roll a 20% chance of an ad after requesting a load; LoadLevel rolls only
 * for scene names starting with "level".
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ObvaTo.Highscore;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace ObvaTo.Utils
{
    public class UIController : MonoBehaviour
    {
        /// <summary>
        /// Static, so shared by all instances and refilled by each Start; togglePause and
        /// viewHighScoreObjects need these arrays filled first.
        /// </summary>
        private static GameObject[] menuObjects;
        private static GameObject[] highScoreObjects;
        
        /// <summary>
        /// Kept in step with Time.timeScale: Start sets 0 and true together, and each toggle flips
        /// both.
        /// </summary>
        private static bool gamePaused;

        /// <summary>
        /// Skyboxes for sublevel bands 1 to 4, chosen in Start.
        /// </summary>
        public Material skymap1;
        public Material skymap2;
        public Material skymap3;
        public Material skymap4;
        /// <summary>
        /// Indexed by the stored Theme preference, which changeTheme keeps within 0 to 4.
        /// </summary>
        private Color[] themeColors = {
            new Color(1f, 1f, 1f, 1f),
            new Color(0.88f, 0.88f, 1f, 1f),
            new Color(1f, 0.9f, 0.59f, 1f),
            new Color(1f, 0.82f, 0.82f, 1f),
            new Color(0.68f, 1f, 0.63f, 1f)
        };

        void Start()
        {
            // Starting from the paused state makes the togglePause call below unpause: timeScale
            // becomes 1 - 0 = 1 and gamePaused false, with the menu hidden and game components
            // enabled.
            Time.timeScale = 0;
            gamePaused = true;

            // FindGameObjectsWithTag returns only active objects, so the menu must be collected
            // before togglePause hides it, or a later pause could not show it again.
            menuObjects = GameObject.FindGameObjectsWithTag("GameMenu");
            togglePause();

            // Collected while still active, then kept hidden until viewHighScoreObjects(true) is
            // called.
            highScoreObjects = GameObject.FindGameObjectsWithTag("HighScore");
            viewHighScoreObjects(false);

            // hideSettings looks up ExitButton with GameObject.Find, which does not see inactive
            // objects, so it must run before hideExitButton.
            hideSettings();
            hideExitButton();

            setupDontShootOnPauseButtonClick();

            // With no stored value, 2 selects the third theme colour.
            int themeIndex = PlayerPrefs.GetInt("Theme", 2);
            Camera c = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            c.clearFlags = CameraClearFlags.SolidColor;
            if(GameController.GetActiveLevel() > 0){
                // Sublevels change backdrop every 5 and cycle every 25: sublevel 6 gives (5/5)%5 =
                // 1, so skymap1; sublevels 1 to 5, 26 to 30 and so on keep the solid colour.
                int i = ((LevelSelectMngr.sublevel - 1) / 5) % 5;
                if(i == 1){
                    c.clearFlags = CameraClearFlags.Skybox;
                    RenderSettings.skybox = skymap1;
                }
                else if(i == 2){
                    c.clearFlags = CameraClearFlags.Skybox;
                    RenderSettings.skybox = skymap2;
                }
                else if(i == 3){
                    c.clearFlags = CameraClearFlags.Skybox;
                    RenderSettings.skybox = skymap3;
                }
                else if(i == 4){
                    c.clearFlags = CameraClearFlags.Skybox;
                    RenderSettings.skybox = skymap4;
                }
            }
                
            // Applied whether or not a skybox was chosen above; it only shows while the clear flag
            // is SolidColor.
            c.backgroundColor = themeColors[themeIndex];
        }

        void Update()
        {
            // Keyboard pause toggling is skipped on Android.
            if (Application.platform != RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape))
                {
                    togglePause();
                }
            }

            // Looked up by path every frame; when the button is absent or inactive, no pulse is
            // applied.
            GameObject go = GameObject.Find("Canvas/PlayButton");
            if (go != null)
            {
                // scale swings between 0.1875 and 0.3125 with a period of 2 / 0.75, about 2.67 s;
                // at t = 0 it is 0.25, giving localScale 1.25 and position (61.9, 166.25).
                // Time.time stops while timeScale is 0, so the pulse freezes while paused.
                float scale = 0.25f + Mathf.Sin(Mathf.PI * Time.time * 0.75f) / 16;
                go.transform.localScale = new Vector3(1 + scale, 1 + scale, 1);
                go.transform.localPosition = new Vector3(49.4f + (50 * scale), 160f + (25.0f * scale), 0);
            }
        }

        /// <summary>
        /// Reloads the current scene by name through LoadLevel, then makes its own 20% ad roll; for
        /// scene names starting with "level", LoadLevel has already rolled once, so two independent
        /// rolls happen.
        /// </summary>
        public void Reload()
        {
            LoadLevel(SceneManager.GetActiveScene().name);
            
            {
                System.Random rnd = new System.Random();
                // NextDouble is in [0, 1), so <= 0.2 passes about one time in five; this runs in
                // the current frame because SceneManager.LoadScene completes on the next frame.
                if(rnd.NextDouble() <= 0.2){
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                    Analytics.CustomEvent("defaultVideoAdReady");
                }else{
                    Analytics.CustomEvent("defaultVideoAdNotReady");
                }
            }
            }
        }

        /// <summary>
        /// Only names starting with "level" get the ad roll, so "MainMenu", which storeScore
        /// passes, never does.
        /// </summary>
        public void LoadLevel(string level)
        {
            SceneManager.LoadScene(level);
            
            if(level.StartsWith("level")){
                {
                System.Random rnd = new System.Random();
                if(rnd.NextDouble() <= 0.2){
                    if (Advertisement.IsReady())
                    {
                        Advertisement.Show();
                        Analytics.CustomEvent("defaultVideoAdReady");
                    }else{
                        Analytics.CustomEvent("defaultVideoAdNotReady");
                    }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same 20% ad roll as Reload, made after requesting the main menu.
        /// </summary>
        public void MainMenuMaybeShowAd(){
            SceneManager.LoadScene("MainMenu");
            
                {
                System.Random rnd = new System.Random();
                if(rnd.NextDouble() <= 0.2){
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                    Analytics.CustomEvent("defaultVideoAdReady");
                }else{
                    Analytics.CustomEvent("defaultVideoAdNotReady");
                }
            }
            }
        }
        
        /// <summary>
        /// Advances the shared sublevel counter; past 125 it wraps to 1 and moves to the next
        /// level, with level 5 wrapping to 1. At level 2, sublevel 7, it loads "level2" at sublevel
        /// 8; at level 5, sublevel 125, it loads "level1" at sublevel 1. It calls SceneManager
        /// directly, so only the one roll below applies.
        /// </summary>
        public void StartNextSublevel(){
            int activeLevel = GameController.GetActiveLevel();
            LevelSelectMngr.sublevel++;
            if(LevelSelectMngr.sublevel > 125){
                LevelSelectMngr.sublevel = 1;
                activeLevel++;
                if(activeLevel > 5){
                    activeLevel = 1;
                }
            }
            SceneManager.LoadScene("level" + activeLevel);
            
                {
                System.Random rnd = new System.Random();
                if(rnd.NextDouble() <= 0.2){
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                    Analytics.CustomEvent("defaultVideoAdReady");
                }else{
                    Analytics.CustomEvent("defaultVideoAdNotReady");
                }
            }
            }
        }

        /// <summary>
        /// The flag must flip before toggleComputation, which reads IsGamePaused; Start must
        /// already have filled menuObjects.
        /// </summary>
        public static void togglePause()
        {
            toggleTimeAndPausedState();

            setMenuObjectsVisibility(gamePaused);

            toggleComputation();
        }

        /// <summary>
        /// Instance-method form of the static togglePause.
        /// </summary>
        public void pauseControl()
        {
            togglePause();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // No executional logic should be added for now, since even iPhone devices (presumably) trigger this function.
        }

        /// <summary>
        /// 1 - timeScale alternates only between 0 and 1; a scale of 0.5 stays 0.5 while the flag
        /// still flips.
        /// </summary>
        static void toggleTimeAndPausedState()
        {
            Time.timeScale = 1 - Time.timeScale;
            gamePaused = !gamePaused;
        }

        /// <summary>
        /// Both components are enabled only while not paused; a missing object named "GameObject"
        /// or a missing AbstractBallDistribution or ShootBall component is skipped.
        /// </summary>
        static void toggleComputation()
        {
            GameObject generator = GameObject.Find("GameObject");
            if (generator != null)
            {
                AbstractBallDistribution bd = generator.GetComponent<AbstractBallDistribution>();
                if (bd != null)
                {
                    bd.enabled = !IsGamePaused();
                }
            }
            ShootBall currentBall = Camera.main.GetComponent<ShootBall>();
            if (currentBall != null) currentBall.enabled = !IsGamePaused();
        }

        public static bool IsGamePaused()
        {
            return gamePaused;
        }

        /// <summary>
        /// Cycles the stored theme through 0 to 4 (4 becomes 5, which wraps to 0), forces a solid
        /// clear colour that replaces any sublevel skybox, and stores the choice for the next
        /// Start.
        /// </summary>
        public void changeTheme()
        {
            int themeIndex = PlayerPrefs.GetInt("Theme", 2);
            themeIndex++;
            if (themeIndex >= themeColors.Length)
            {
                themeIndex = 0;
            }
            Camera c = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            c.clearFlags = CameraClearFlags.SolidColor;
            c.backgroundColor = themeColors[themeIndex];
            PlayerPrefs.SetInt("Theme", themeIndex);
        }

        public void toggleMusic()
        {
            MusicKeeper.ToggleMusic();
        }

        public void exitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Each link method opens an external page and records a matching analytics event.
        /// </summary>
        public void facebook()
        {
            Application.OpenURL("https://facebook.com/examplestudio");
            Analytics.CustomEvent("openFacebook");
        }
        public void twitter()
        {
            Application.OpenURL("https://twitter.com/examplestudio");
            Analytics.CustomEvent("openTwitter");
        }
        public void youtube()
        {
            Application.OpenURL("https://youtube.com/examplestudio");
            Analytics.CustomEvent("openYoutube");
        }
        public void obvaTo()
        {
            Application.OpenURL("http://studio.example");
            Analytics.CustomEvent("openWebSite");
        }

        static void setMenuObjectsVisibility(bool visibility)
        {
            foreach (GameObject go in menuObjects)
            {
                go.SetActive(visibility);
            }
        }

        /// <summary>
        /// Uses the array collected in Start; before Start has run the array is null.
        /// </summary>
        public static void viewHighScoreObjects(bool visible)
        {
            foreach (GameObject go in highScoreObjects)
            {
                go.SetActive(visible);
            }
        }

        /// <summary>
        /// Appends the typed owner name, possibly empty, and the current points to the high-score
        /// list stored under the active scene's name, and saves it before requesting the main menu.
        /// That load is only requested, so the analytics event below is still sent in this frame.
        /// </summary>
        public void storeScore()
        {
            InputField ownerInputField = GameObject.Find("ScoreOwnerField").GetComponent<InputField>();
            GameController gameController = GameObject.Find("GameObject").GetComponent<GameController>();
            string owner = ownerInputField.text;
            int points = gameController.points.getPoints();

            HighScoreList results = HighScoreList.loadResults(SceneManager.GetActiveScene().name);
            results.addResult(new Result(owner, points));
            results.saveResults();

            LoadLevel("MainMenu");

            Analytics.CustomEvent("storeScore", new Dictionary<string, object>
                {
                    { "points", points }
                });
        }

        /// <summary>
        /// Outside the Windows standalone player, moves the exit button to the settings button's
        /// position and hides the settings button; nothing happens if SettingsButton is missing or
        /// inactive.
        /// </summary>
        void hideSettings()
        {
            if(Application.platform == RuntimePlatform.WindowsPlayer) return;
            GameObject go = GameObject.Find("SettingsButton");
            if (go == null) return;

            RectTransform exitButton = GameObject.Find("ExitButton").GetComponent<RectTransform>();
            Vector3 position;
            position.x = go.GetComponent<RectTransform>().position.x;
            position.y = go.GetComponent<RectTransform>().position.y;
            position.z = go.GetComponent<RectTransform>().position.z;
            exitButton.position = position;
            go.SetActive(false);
        }

        void hideExitButton()
        {
            GameObject go = GameObject.Find("ExitButton");
            if (go != null) go.SetActive(false);
        }

        /// <summary>
        /// While the pointer is over PauseButton the camera's ShootBall is disabled; on leaving it
        /// is re-enabled only if the game is not paused, matching toggleComputation. Each run adds
        /// another EventTrigger.
        /// </summary>
        void setupDontShootOnPauseButtonClick()
        {
            GameObject go = GameObject.Find("PauseButton");
            if (go == null) return;

            EventTrigger eventTrigger = go.AddComponent<EventTrigger>();

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerEnter;
            entry.callback.AddListener((data) => { setShootBallEnablement(false); });
            eventTrigger.triggers.Add(entry);

            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerExit;
            entry.callback.AddListener((data) => { setShootBallEnablement(!IsGamePaused()); });
            eventTrigger.triggers.Add(entry);
        }

        /// <summary>
        /// Unlike toggleComputation, this expects the main camera to carry a ShootBall component.
        /// </summary>
        void setShootBallEnablement(bool enabled)
        {
            Camera.main.gameObject.GetComponent<ShootBall>().enabled = enabled;
        }
    }
}
