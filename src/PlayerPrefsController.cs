/*
 * Holds the player's saved settings for background music, sound effects and a review flag, loaded
 * from PlayerPrefs the first time Instance is read. Keys missing from PlayerPrefs are written with
 * defaults: both audio states on and review off. Each audio toggle flips its state, saves it and
 * tells the matching audio controller to apply it. As a plain class, not a MonoBehaviour, the
 * instance lasts for the whole session once created.
 */
using UnityEngine;

public class PlayerPrefsController {
	
	//BG Music Play State
	private const string Game_BGMusicState = "Game_BGMusicState";
	
	//Sound Effect Play State
	private const string Game_SoundEffectState = "Game_SoundEffectState";
	
	private const string Game_ReviewState = "Game_ReviewState";
	
	//BG Music Play State
	public AudioState bgMusicState;
	//Sound Effect Play State
	public AudioState soundEffectState;
	
	public ReviewState reviewState;
	
	private static PlayerPrefsController instance;
	
	public static PlayerPrefsController Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = new PlayerPrefsController();
				instance.GetAllPrefs();
			}
			
			return instance;
		}
	}
	
	//Get all data in the PlayerPrefs
	private void GetAllPrefs()
	{
		if (PlayerPrefs.HasKey(Game_BGMusicState)) 
		{
			// The stored int is cast back to AudioState; a value matching no member is kept, and
			// EffectMusicController treats anything other than turnOn as silent.
			bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
		}else{
			bgMusicState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);	
		}
		
		if (PlayerPrefs.HasKey(Game_SoundEffectState))
		{
			soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);
		}else{
			soundEffectState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);	
		}
		
		if (PlayerPrefs.HasKey(Game_ReviewState)) 
		{
			reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState);
		}else{
			reviewState = ReviewState.Off;
			PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
		}
	}
	
	//change bg music play state
	public void ChangeBgMusicState()
	{
		if (bgMusicState == AudioState.turnOn)
		{
			bgMusicState = AudioState.turnOff;
		}else{
			bgMusicState = AudioState.turnOn;
		}

		// SetInt alone does not call PlayerPrefs.Save; Unity writes the value to disk when it
		// saves prefs, such as on quit.
		PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);
		
		BackgroundMusicController.Instance.CheckBGMusicState ();
	}
	
	//change sound effect play state
	public void ChangeSoundEffectState()
	{
		if (soundEffectState == AudioState.turnOn)
		{
			soundEffectState = AudioState.turnOff;
		}else{
			soundEffectState = AudioState.turnOn;
		}

		Debug.Log (soundEffectState);

		PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
		
		EffectMusicController.Instance.CheckSoundEffectState ();
	}
	
	//change review state
	public void ChangeReviewState()
	{
		// The flag only moves from Off to On; once it is On, this method does nothing, and nothing
		// in this class turns it off.
		if (reviewState == ReviewState.Off)
		{
			reviewState = ReviewState.On;
			PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
			
		}
	}
}
