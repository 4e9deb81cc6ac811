/*
 * Plays one-shot sound effects through a single persistent AudioSource. The lazy Instance property
 * finds an existing controller in the scene, or creates one on a new GameObject. Awake keeps the
 * first instance across scene loads, loads the button click clip from Resources, and destroys
 * later duplicates before they set anything up. Before each play the object is moved to the main
 * camera's position. Effect volume follows the saved sound-effect setting in
 * PlayerPrefsController.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour 
{
	#region data
	private static EffectMusicController instance;
	private GameObject cameraTemp;

	private AudioSource audioSrc;
	private AudioClip buttonAudioClip;
	#endregion
	
	#region getter setter
	// Singleton instance return
	public static EffectMusicController Instance
	{
		get {
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof(EffectMusicController)) as EffectMusicController;
				
				// AddComponent runs Awake at once while instance is still null, so the new object
				// takes the first-instance branch, survives scene loads and loads the click clip.
				if (instance == null) instance = new GameObject("AudioController").AddComponent<EffectMusicController>();
			}
			return instance;
		}
	}
	#endregion
	
	
	
	void Awake ()
	{
		cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			buttonAudioClip = Resources.Load("button_click") as AudioClip;
		}
		else if (instance != this) 
		{
			// A second controller, such as one placed in a later scene, removes itself and skips
			// Setup, so one AudioSource plays all effects.
			Destroy(gameObject);
			return;
		}
		
		Setup();
	}
	
	/** Sets up the AudioSource of this object. If none is set
	 * then it will try to get one or add one if none exists. 
	 */
	void Setup ()
	{	
		if(audioSrc == null) audioSrc = gameObject.GetComponent<AudioSource>();
		// CheckSoundEffectState runs only when the AudioSource is added here; an AudioSource
		// already on the object keeps its own volume until the setting is toggled.
		if(audioSrc == null)
		{
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			CheckSoundEffectState();
		}
	}

	//安全播放音效
	//使用此方法则属性里的Minimum Distance无效
	public void Play(AudioClip clip) 
	{
		if (camera == null) 
		{
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}

		gameObject.transform.position = cameraTemp.transform.position;

		audioSrc.PlayOneShot(clip);
	}

	//停止音效
	public void Stop()
	{		
		audioSrc.Stop();
	}

	//点击音效
	public void PlayButtonAudio()
	{
		if (camera == null) 
		{
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}

		gameObject.transform.position = cameraTemp.transform.position;

		audioSrc.PlayOneShot(buttonAudioClip);
	}

	//检查音效播放状态
	public void CheckSoundEffectState()
	{
		if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn)
		{
			// Off is volume 0, so clips still play, silently.
			audioSrc.volume = 0.5f;
		}else{
			audioSrc.volume = 0f;
		}
	}
}
