/*
 * Builds the high-score text for five levels from each level's stored position in PlayerPrefs and
 * the top entry of its saved list. It shows the result in scoreText and keeps a plain copy in
 * txtSend. The best position across levels switches star badges on and adds a rating line to
 * txtSend. ShareHighscore sends txtSend, so it depends on ShowScore having run in Start, and
 * SelectLevel replaces the text with one level's ranked list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObvaTo.Highscore;


public class HighScoreController : MonoBehaviour {

    public Text scoreText;
    private String txtSend;

    void Start() {
        ShowScore();
    }

    void ShowScore() {
        String text = string.Empty;
        txtSend = string.Empty;
        String[] levelNames = new String[] { "Blob", "Long Island", "Fluidic Space", "Dance of Atoms", "Rotating Blob" };
        // Starts at 1, the same default GetInt returns for a level with no stored position, so
        // bestlevel never drops below 1.
        int bestlevel = 1;
        // Loop levels
        for (int level = 0; level < 5; level++) {
            // Get highscore
            int levelPos = PlayerPrefs.GetInt("LevelPos" + (level + 1), 1);
            if (levelPos > bestlevel) {
                bestlevel = levelPos;
            }
            // List keys run from "level1" to "level5", and getResults returns highest points
            // first, so index 0 is the best entry.
            ObvaTo.Highscore.HighScoreList list = ObvaTo.Highscore.HighScoreList.loadResults("level" + (level + 1));
            List<Result> results = list.getResults();
            // The bold tags are Unity rich text for the on-screen Text, and txtSend gets the same
            // line without them for sharing.
            text += "<b>" + levelNames[level] + "</b> @" + levelPos + "\n";
            txtSend += levelNames[level] + " @" + levelPos + "\n";
            if (results.Count > 0) {
                var result = results[0];
                var str = string.Format("{0} ({1})\n\n", result.getName(), result.getPoints());
                text += str;
                txtSend += str;
            } else {
                text += "No name\n\n";
                txtSend += "No name\n\n";
            }
        }

        // Sterren in het scherm aan en uit zetten die je hebt
        GameObject.Find("Canvas/Star10").SetActive(bestlevel > 10);
        GameObject.Find("Canvas/Star25").SetActive(bestlevel > 25);
        GameObject.Find("Canvas/Star50").SetActive(bestlevel > 50);
        GameObject.Find("Canvas/Star75").SetActive(bestlevel > 75);
        GameObject.Find("Canvas/Star100").SetActive(bestlevel > 100);
        GameObject.Find("Canvas/Star125").SetActive(bestlevel >= 125);
        // Only txtSend gets the rating, and its thresholds match the stars. Example: bestlevel 60
        // turns on Star10, Star25 and Star50 and appends "Nice!", while 20 turns on Star10 only
        // and appends nothing.
        if (bestlevel >= 125) {
            txtSend += "Chiznick!\n\n";
        } else if(bestlevel > 100) {
            txtSend += "Awesome!\n\n";
        } else if (bestlevel > 75) {
            txtSend += "Great!\n\n";
        } else if (bestlevel > 50) {
            txtSend += "Nice!\n\n";
        } else if (bestlevel > 25) {
            txtSend += "Good!\n\n";
        }
        scoreText.text = text;
    }

    /// <summary>
    /// Builds an ACTION_SEND intent of type text/plain with a subject and the shared text, then
    /// starts it from Unity's current activity through Android Java interop, which exists only in
    /// Android players.
    /// </summary>
    public void ShareHighscore() {
        String subject = "Highscore in ObvaTo";
        String text = "Check out my highscore in ObvaTo:\n\n" + txtSend + "Get it: http://game.example";
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void SelectLevel(string levelName) {
        changeScoreList(levelName);
    }

    /// <summary>
    /// The level string is used directly as the file key, so it must match names such as "level1"
    /// that ShowScore loads. Entries are numbered from 1 in descending points.
    /// </summary>
    private void changeScoreList(string level) {
        ObvaTo.Highscore.HighScoreList list = ObvaTo.Highscore.HighScoreList.loadResults(level);
        List<Result> results = list.getResults();
        if(results.Count == 0) {
            scoreText.text = "The highscore list is empty.";
        } else {
            string text = string.Empty;
            for (int i = 0; i < results.Count; i++) {
                var result = results[i];
                text += string.Format("{0}. {1} ({2})\n", (i + 1), result.getName(), result.getPoints());
            }
            scoreText.text = text;
        }

    }

}
