/*
 * Plays randomly chosen soundtracks on one object kept alive across scene loads, and saves the
 * music on/off choice in PlayerPrefs. Awake keeps the first object named MusicPlaying, while Start
 * loads the saved setting and records the static instance that ToggleMusic needs.
 */
using UnityEngine;

public class MusicKeeper : MonoBehaviour
{
    public GameObject musicPlayer;
    public AudioSource audio;
    public AudioClip[] soundtracks;
    public bool isOn = true;
    protected static MusicKeeper singleton;

    // Use this for initialization
    void Start()
    {
        // With no saved setting, music starts off.
        isOn = PlayerPrefs.GetInt("MusicOn", 0) == 1;

        if (isOn && !audio.playOnAwake)
        {
            audio.clip = soundtracks[Random.Range(0, soundtracks.Length)];
            audio.Play();
        }
            

        singleton = this;
    }

    public static void ToggleMusic()
    {
        // Turning music back on needs no Play call here, because Update then picks a random track.
        if (singleton.isOn)
            singleton.audio.Stop();
        singleton.isOn = !singleton.isOn;

        PlayerPrefs.SetInt("MusicOn", singleton.isOn ? 1 : 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Starts another random track whenever the current one finishes.
        if (isOn && !audio.isPlaying)
        {
            audio.clip = soundtracks[Random.Range(0, soundtracks.Length)];
            audio.Play();
        }
            
    }

    void Awake() 
    {
        musicPlayer = GameObject.Find ("MusicPlaying");
        if (musicPlayer == null) 
        {
            musicPlayer = gameObject;
            musicPlayer.name = "MusicPlaying";
            DontDestroyOnLoad(musicPlayer);
        }
        else if (gameObject.name != "MusicPlaying") 
        {
            Destroy(gameObject);
        }
    }
}
