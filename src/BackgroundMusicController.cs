/*
 * Plays looping background music on one AudioSource that persists across scenes. Instance finds or
 * creates the component, and Awake keeps the first copy while destroying any later ones before
 * they touch audio. Setup makes sure an AudioSource exists. Play moves the object to the main
 * camera, sets the volume, and switches clips only when the requested clip differs from the
 * current one. The volume field remembers the level last set while music was on, so
 * CheckBGMusicState can restore it when the saved setting turns music back on.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{

    private static BackgroundMusicController instance;
    AudioSource audioSrc;
    /// <summary>
    /// Stays 0 until ChangePositionAndLoud runs with music on, and CheckBGMusicState treats 0 as
    /// "never set".
    /// </summary>
    float volume;
    public static BackgroundMusicController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;
                if (instance == null)
                {
                    // AddComponent runs Awake at once, while instance is still null, so Awake
                    // claims the new object and marks it to survive scene loads before this
                    // assignment stores the same reference.
                    instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
                }
            }
            return instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        Debug.Log("awake+++++++BackgroundMusicController");
        // 初始化代码放在这里，确保只执行一次
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Only the surviving instance reaches this, because duplicates return above before
        // building any audio source.
        Setup();
    }

    void Setup()
    {
        if (audioSrc == null)
        {
            audioSrc = gameObject.GetComponent<AudioSource>();
        }
        if (audioSrc == null)
        {
            // The saved on/off state is applied only to a freshly added source; a source already
            // on the object keeps its own volume.
            audioSrc = gameObject.AddComponent<AudioSource>();
            audioSrc.playOnAwake = false;
            audioSrc.loop = true;
            CheckBGMusicState();
        }
    }
    
    public void Play(AudioClip clip)
    {
        if (!audio.isPlaying)
        {
            ChangePositionAndLoud();
            audioSrc.clip = clip;
            audioSrc.Play();
        }
        else
        {
            ChangePositionAndLoud(); 
            // When the same clip is requested again, it keeps playing from where it is instead of
            // restarting.
            if (audio.clip != clip)
            {
                audioSrc.Stop();
                audioSrc.clip = clip;
                audioSrc.Play();
            }
        }
    }
    
    public void ChangePositionAndLoud()
    {
        // Needs an object tagged MainCamera; with none, camera is null and the next line throws.
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        this.gameObject.transform.position = camera.transform.position;
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
        {
            if (Application.loadedLevelName == "GameScene")
            {
                // Both scene branches give 0.4, and the level is stored in volume only while music
                // is on; when it is off, the source's volume is left untouched.
                audioSrc.volume = 0.4f;
            }
            else
            {
                audioSrc.volume = 0.4f;
            }
            volume = audioSrc.volume;
        }
    }

    public void ChangePosition()
    {
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        this.gameObject.transform.position = camera.transform.position;
    }

    public void CheckBGMusicState()
    {
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
        {
            // Music on and never played gives 0.3. After a Play with music on, volume holds 0.4
            // and is restored. Music off sets the source to 0 but keeps the stored 0.4 for the
            // next time music is turned on.
            if (volume == 0)
            {
                audioSrc.volume = 0.3f;
            }
            else
            {
                audioSrc.volume = volume;
            }
        }
        else
        {
            audioSrc.volume = 0;
        }
    }
}
