/*
 * Drives the title and level-select screens: three level cards form a carousel over levels 1 to
 * 11, and opening a card starts the puzzle in PingtuControl. CurState records the screen: 0 is the
 * title, 1 the carousel, and 2 an open puzzle. Escape in Update steps back one state, or quits
 * from the title. Cards slide 12.8 units per step with iTween. After the slide, a coroutine moves
 * whichever card ended off-screen to the other side and gives it the next level's sprite, so three
 * cards can show eleven levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LevelSelectControl : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; PingtuControl calls close through it after a solved puzzle.
	/// </summary>
	public static LevelSelectControl _instance;
	public AudioClip bgMusic;
	public AudioClip ClickMusic;
	
	void Awake ()
	{
		_instance = this;
	}

	private GameObject levelSelect1;
	private GameObject levelSelect2;
	private GameObject levelSelect3;
	GameObject PingtuUp;
	GameObject LeftButton;
	GameObject RightButton;
	GameObject title;
	/// <summary>
	/// Level on the centre card, from 1 to 11.
	/// </summary>
	private int CurLevel;
	private int CurState;
	public float MoveSpeed;
	public Vector3 originalposition;
	/// <summary>
	/// Seconds since the last slide started; Update adds Time.deltaTime every frame and the arrow
	/// methods reset it to 0.
	/// </summary>
	private float lastclick;
	private bool isMouseDown;
	private Vector3 startPos; 
	private Vector3 LastMousePostion;
	Vector3 vector;
	Vector3 offset; 
	Vector3 endPos; 
	
	public GameObject sprite;
	// Use this for initialization
	void Start () {
		BackgroundMusicController.Instance.Play(bgMusic);
		CurState = 0;
		// Starting at 1 lets the first slide through once Update has added just over 0.1 seconds.
		lastclick = 1f;
		levelSelect1 = transform.FindChild("levelSelect1").gameObject;
		levelSelect2 = transform.FindChild("levelSelect2").gameObject;
		levelSelect3 = transform.FindChild("levelSelect3").gameObject;
		LeftButton = transform.FindChild("leftbutton").gameObject;
		RightButton = transform.FindChild("rightbutton").gameObject;
		title = transform.FindChild("title").gameObject;

		CurLevel = 1;

		PingtuUp = GameObject.Find("Up");
		// Open sets this z to -0.2 and the close methods restore 0.2.
		PingtuUp.transform.position = new Vector3(0,5.97f,0.2f);
		// Scale 0 on x and y hides the cards without disabling them; choose and the close methods
		// restore scale 1.
		levelSelect1.transform.localScale = new Vector3(0,0,1f);
		levelSelect2.transform.localScale = new Vector3(0,0,1f);
		levelSelect3.transform.localScale = new Vector3(0,0,1f);
		LeftButton.SetActive(false);
		RightButton.SetActive(false);

	}
	/// <summary>
	/// Leaves the title for the carousel: the title shrinks over 0.5 seconds while cards and arrows
	/// appear at once.
	/// </summary>
	public void choose()
	{
		EffectMusicController.Instance.Play(ClickMusic);
		CurState = 1;
		iTween.ScaleTo(title,iTween.Hash("x",0,"y",0,"time",0.5f));
		levelSelect1.transform.localScale = new Vector3(1f,1f,1f);
		levelSelect2.transform.localScale = new Vector3(1f,1f,1f);
		levelSelect3.transform.localScale = new Vector3(1f,1f,1f);
		LeftButton.SetActive(true);
		RightButton.SetActive(true);

	}
	public void BackToTitle()
	{
		EffectMusicController.Instance.Play(ClickMusic);
		CurState = 0;
		lastclick = 1f;
		iTween.ScaleTo(title,iTween.Hash("x",1,"y",1,"time",0.5f));
		levelSelect1.transform.localScale = new Vector3(0,0,1f);
		levelSelect2.transform.localScale = new Vector3(0,0,1f);
		levelSelect3.transform.localScale = new Vector3(0,0,1f);
		LeftButton.SetActive(false);
		RightButton.SetActive(false);
	}
	/// <summary>
	/// Hides the carousel and starts the puzzle for CurLevel; PingtuControl.begin fades the pieces
	/// in and shuffles them.
	/// </summary>
	public void Open()
	{
		EffectMusicController.Instance.Play(ClickMusic);
		CurState = 2;
		
		levelSelect1.transform.localScale = new Vector3(0,0,1f);
		levelSelect2.transform.localScale = new Vector3(0,0,1f);
		levelSelect3.transform.localScale = new Vector3(0,0,1f);
		LeftButton.SetActive(false);
		RightButton.SetActive(false);
		Debug.Log("Open");
		PingtuUp.transform.position = new Vector3(0,5.97f,-0.2f);
		PingtuControl._instance.begin(CurLevel);
	}
	/// <summary>
	/// Called by PingtuControl after a solved puzzle has faded out: shows the carousel again,
	/// passes a fixed share message to the share call, and calls RightButtonDown, which moves on to
	/// the next level when no slide is in progress.
	/// </summary>
	public void close()
	{
		CurState = 1;

		EasySDK.CallShare ("#锦绣缘#我在锦绣缘拼图中成功过关咯！快去手机游戏市场下载锦绣缘拼图，比玩游戏#黄晓明##陈乔恩#粉丝必玩的手机游戏，和我一起玩吧！");

		levelSelect1.transform.localScale = new Vector3(1f,1f,1f);
		levelSelect2.transform.localScale = new Vector3(1f,1f,1f);
		levelSelect3.transform.localScale = new Vector3(1f,1f,1f);
		LeftButton.SetActive(true);
		RightButton.SetActive(true);
		Debug.Log("close");
		PingtuUp.transform.position = new Vector3(0,5.97f,0.2f);
		sprite.SetActive(true);
		RightButtonDown();
	}
	/// <summary>
	/// Escape from an open puzzle: stamping fade0time makes PingtuControl fade the pieces out over
	/// one second, and the carousel returns without changing level.
	/// </summary>
	public void close0()
	{
		EffectMusicController.Instance.Play(ClickMusic);
		PingtuControl._instance.fade0time = Time.timeSinceLevelLoad;
		CurState = 1;
		levelSelect1.transform.localScale = new Vector3(1f,1f,1f);
		levelSelect2.transform.localScale = new Vector3(1f,1f,1f);
		levelSelect3.transform.localScale = new Vector3(1f,1f,1f);
		LeftButton.SetActive(true);
		RightButton.SetActive(true);
		Debug.Log("close");
		PingtuUp.transform.position = new Vector3(0,5.97f,0.2f);
		sprite.SetActive(true);
	}
	
	public void LeftButtonDown()
	{
		EffectMusicController.Instance.Play(ClickMusic);
		// The 1.1-second gate outlasts the 1-second slide, so a press during a slide is ignored
		// apart from the click sound.
		if(lastclick>1.1f)
		{
			lastclick = 0f;
			if(CurLevel>1)
				CurLevel--;
			else
			{
				// Wraps from 1 to 11: CurLevel 1 becomes 0, then 11.
				CurLevel--;
				CurLevel+=11;
			}
			// Moving every card right by 12.8 brings the card on the left into the centre.
			iTween.MoveAdd(levelSelect1,iTween.Hash("x",12.8f,"time",1f));
			iTween.MoveAdd(levelSelect2,iTween.Hash("x",12.8f,"time",1f));
			iTween.MoveAdd(levelSelect3,iTween.Hash("x",12.8f,"time",1f));
			StartCoroutine(LeftChange());
		}
	}
	public void RightButtonDown()
	{
		EffectMusicController.Instance.Play(ClickMusic);
		if(lastclick>1.1f)
		{
			if(CurLevel<11)
				CurLevel++;
			else
			{
				// Wraps from 11 to 1: CurLevel 11 becomes 12, then 1.
				CurLevel++;
				CurLevel-=11;
			}
			lastclick = 0f;
			iTween.MoveAdd(levelSelect1,iTween.Hash("x",-12.8f,"time",1f));
			iTween.MoveAdd(levelSelect2,iTween.Hash("x",-12.8f,"time",1f));
			iTween.MoveAdd(levelSelect3,iTween.Hash("x",-12.8f,"time",1f));
			StartCoroutine(RightChange());
		}
	}
	IEnumerator LeftChange()
	{
		// Waits just past the 1-second slide so the positions read below are final.
		yield return new WaitForSeconds(1.01f);
		// The card with the largest x has left on the right; it moves to x -12.8 and shows the
		// level before CurLevel, e.g. CurLevel 1 gives level11 and CurLevel 5 gives level4. Each
		// branch ends the coroutine, so at most one card moves.
		if(levelSelect1.transform.position.x>levelSelect2.transform.position.x)
			if(levelSelect1.transform.position.x>levelSelect3.transform.position.x)
		{
			levelSelect1.transform.position = new Vector3(-12.8f,0f,-0.11f);
			levelSelect1.GetComponent<tk2dSprite>().spriteId = levelSelect1.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}",CurLevel>1?CurLevel-1:CurLevel+10));
			yield break;
		}
		if(levelSelect2.transform.position.x>levelSelect1.transform.position.x)
			if(levelSelect2.transform.position.x>levelSelect3.transform.position.x)
		{
			levelSelect2.transform.position = new Vector3(-12.8f,0f,-0.11f);
			levelSelect2.GetComponent<tk2dSprite>().spriteId = levelSelect2.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}",CurLevel>1?CurLevel-1:CurLevel+10));
			yield break;
		}
		if(levelSelect3.transform.position.x>levelSelect1.transform.position.x)
			if(levelSelect3.transform.position.x>levelSelect2.transform.position.x)
		{
			levelSelect3.transform.position = new Vector3(-12.8f,0f,-0.11f);
			levelSelect3.GetComponent<tk2dSprite>().spriteId = levelSelect3.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}",CurLevel>1?CurLevel-1:CurLevel+10));
		}
	}
	IEnumerator RightChange()
	{
		yield return new WaitForSeconds(1.01f);
		// The card with the smallest x moves to x 12.8 and shows the level after CurLevel, so
		// CurLevel 11 gives level1 and CurLevel 3 gives level4.
		if(levelSelect1.transform.position.x<levelSelect2.transform.position.x)
			if(levelSelect1.transform.position.x<levelSelect3.transform.position.x)
		{
			levelSelect1.transform.position = new Vector3(12.8f,0f,-0.11f);
			levelSelect1.GetComponent<tk2dSprite>().spriteId = levelSelect1.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}",CurLevel < 11 ?CurLevel +1 :CurLevel-10));
			yield break;
		}
		if(levelSelect2.transform.position.x<levelSelect1.transform.position.x)
			if(levelSelect2.transform.position.x<levelSelect3.transform.position.x)
		{
			levelSelect2.transform.position = new Vector3(12.8f,0f,-0.11f);
			levelSelect2.GetComponent<tk2dSprite>().spriteId = levelSelect2.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}",CurLevel < 11 ?CurLevel +1 :CurLevel-10) );
			yield break;
		}
		if(levelSelect3.transform.position.x<levelSelect1.transform.position.x)
			if(levelSelect3.transform.position.x<levelSelect2.transform.position.x)
		{
			levelSelect3.transform.position = new Vector3(12.8f,0f,-0.11f);
			levelSelect3.GetComponent<tk2dSprite>().spriteId = levelSelect3.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}",CurLevel < 11 ?CurLevel +1 :CurLevel-10));
		}
	}
	
	// Update is called once per frame
	void Update () {
		lastclick += Time.deltaTime;
		// A press starts a swipe only on the carousel, and only more than 2.2 world units above or
		// below the centre; the release is handled in any state once a press was recorded.
		if(CurState == 1)
		if(Camera.main.ScreenToWorldPoint(Input.mousePosition).y>2.2f||Camera.main.ScreenToWorldPoint(Input.mousePosition).y<-2.2f)
		if (Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
			startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			LastMousePostion = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		if (Input.GetMouseButtonUp(0)&&isMouseDown)
		{
			isMouseDown = false;
			
			endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			offset = endPos - startPos;
			// A drag right of more than 0.5 units acts as the left arrow; e.g. press at x 1.0,
			// release at x 2.0 gives offset 1.0 and calls LeftButtonDown.
			if(offset.x>0.5f)
			{
				LeftButtonDown();	
			}
			else if(offset.x<-0.5f)
			{
				RightButtonDown();
			}
		}
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			switch(CurState)
			{
			case 0:
				Application.Quit();break;
			case 1:
				BackToTitle();break;
			case 2:
				close0();break;
			}
		}
	}
}
