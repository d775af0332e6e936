/*
 * Runs the two-step level menu. Choosing a level reads that level's saved progress from the
 * PlayerPrefs key "LevelPos"+level, opens the page that holds it, and swaps the level panel for a
 * panel of 25 sublevel buttons. The static level, page and sublevel fields carry the choice into
 * the next scene, which is loaded by build index equal to the level number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectMngr : MonoBehaviour
{
	public static int level;
	public static int page;
	public static int sublevel;
	public GameObject levelSelect;
	public GameObject sublevelSelect;
	private int eastereggClickCount = 0;

	public void LevelSelect(int i)
	{
		level = i;
		var levelPos = PlayerPrefs.GetInt("LevelPos" + level, 1);
		// Example: a saved progress of 30 gives (30-1)/25 = page 1, so the panel opens on
		// sublevels 26–50.
		page = (levelPos - 1) / 25;
		levelSelect.SetActive(false);
		sublevelSelect.SetActive(true);
		PageSelect(0);
	}

	public void PageSelect(int direction)
	{
		page += direction;
		var up = GameObject.Find("Canvas/SublevelSelect/Up");
		var down = GameObject.Find("Canvas/SublevelSelect/Down");
		up.SetActive(page > 0);
		// Five pages of 25 cover sublevels 1–125, so the up arrow hides on page 0 and the down
		// arrow hides on page 4.
		down.SetActive(page < 4);

		var levelPos = PlayerPrefs.GetInt("LevelPos" + level, 1);

		for (int i = 1; i <= 25; i++)
		{
			string canvasGroup = i.ToString("00");
			Image image = GameObject.Find("Canvas/SublevelSelect/" + canvasGroup).GetComponent<Image>();
			Text text = GameObject.Find("Canvas/SublevelSelect/" + canvasGroup + "/Text").GetComponent<Text>();
			int j = i + page * 25;
			// Buttons up to the saved progress are white; later ones are grey and SublevelSelect
			// will not load them.
			if (j <= levelPos)
			{
				image.color = Color.white;
			}
			else
			{
				image.color = Color.grey;
			}
			text.text = j.ToString("00");
		}
	}

	public void SublevelSelect(int i)
	{
		sublevel = i + page * 25;
		var levelPos = PlayerPrefs.GetInt("LevelPos" + level, 1);
		if (sublevel > levelPos)
		{
			// The counter is never reset, so only the eighth click ever made on locked sublevel 42
			// sets this level's progress to 125.
			if (sublevel == 42)
			{
				eastereggClickCount++;
				if (eastereggClickCount == 8)
				{
					PlayerPrefs.SetInt("LevelPos" + level, 125);
				}
			}
			return;
		}
		SceneManager.LoadScene(level);
	}

	public void BackButton()
	{
		levelSelect.SetActive(true);
		sublevelSelect.SetActive(false);
	}
}
