/*
 * Runs a 5 by 5 swap puzzle. Each of 25 tiles is a tk2dSprite whose sprite name "level{n} ({k})"
 * marks the piece it shows, and the puzzle is solved when tile i shows piece i+1. begin, called
 * when a level card is opened, lays out the pieces in order and shuffles them. ButtonClick selects
 * one tile, swaps it with the next one clicked, then checks for a solution. Update fades tiles in
 * and out around the fade timestamps and pulses the selected tile. On a win, Over fades out and
 * calls LevelSelectControl.close.
 */
using UnityEngine;
using System.Collections;

public class PingtuControl : MonoBehaviour {
	
	private GameObject[] PingtuButton = new GameObject[25];
	GameObject PingtuUp;
	GameObject PingtuDown;
	/// <summary>
	/// Number of tiles checked by ok and oktest and number of swaps in MixUp; Start sets it to 25,
	/// the array size.
	/// </summary>
	private int changetime;
	private int level;
	private int LastIndex;
	private float twinkletime;
	/// <summary>
	/// fade0time and fade1time are Time.timeSinceLevelLoad stamps; each fade runs during the second
	/// after its stamp.
	/// </summary>
	public float fade0time;
	public float fade1time;
	public GameObject sprite;
	bool IsPlay;
	bool IsTwinkle;
	public static PingtuControl _instance;
	
	void Awake ()
	{
		_instance = this;
		IsTwinkle = false;
	}
	
	// Use this for initialization
	void Start () {
		fade0time  = fade1time = -1f;
		LastIndex = -1;
		twinkletime = 0f;
		IsPlay = false;
		for(int i = 0;i<25;i++)
		{
			// Tiles are found by name button{row}{column}, each from 1 to 5; index 7 finds
			// button23.
			PingtuButton[i] = GameObject.Find(string.Format("button{0}{1}",i/5+1,i%5+1));
		}
		PingtuUp = GameObject.Find("Up");
		PingtuDown = GameObject.Find("Down");
		changetime = 25;
		level = 7;
		PingtuUp.GetComponent<tk2dSprite>().spriteId = PingtuUp.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}Up",level));
		PingtuDown.GetComponent<tk2dSprite>().spriteId = PingtuDown.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}Down",level));
		// The first MixUp shuffles whatever sprites the tiles start with, ok lays out level 7's
		// pieces in order, and the second MixUp shuffles those.
		MixUp();
		ok();
		MixUp();
	}
	public void ButtonClick(int Num)
	{
		if(IsPlay)
		{
			// The first click stores the tile and starts its pulse; the second swaps it with the
			// stored tile. Clicking the same tile twice swaps it with itself, which only clears
			// the selection.
			if(LastIndex<0)
			{
				LastIndex = Num;
				IsTwinkle = true;
				twinkletime = 0f;
			}
			else
			{
				exchange(Num, LastIndex);
				LastIndex = -1;
			}
			// Once the puzzle is solved, play stops, so a later click does not end it again.
			oktest ();
		}
	}
	public void exchange(int Num,int LastIndex)
	{
		// Both names are read before either tile changes, and scale goes back to 1 to undo the
		// pulse.
		var temp = PingtuButton[LastIndex].GetComponent<tk2dSprite>().CurrentSprite.name;
		var temp1 = PingtuButton[Num].GetComponent<tk2dSprite>().CurrentSprite.name;
		PingtuButton[Num].GetComponent<tk2dSprite>().spriteId = PingtuButton[Num].GetComponent<tk2dSprite>().GetSpriteIdByName(temp);
		PingtuButton[LastIndex].GetComponent<tk2dSprite>().spriteId = PingtuButton[LastIndex].GetComponent<tk2dSprite>().GetSpriteIdByName(temp1);
		PingtuButton[Num].transform.localScale = new Vector3(1,1,1);
		PingtuButton[LastIndex].transform.localScale = new Vector3(1,1,1);
		IsTwinkle = false;
	}
	void MixUp()
	{
		IsPlay = true;
		for(int i = 0;i<changetime;i++)
		{
			// Truncates a float from 0 to 24.9 into a tile index 0 to 24; each pass swaps tile i
			// with a random tile j, which may be i itself.
			int j = (int)Random.Range(0f,24.9f);
			var temp = PingtuButton[j].GetComponent<tk2dSprite>().CurrentSprite.name;
			var temp1 = PingtuButton[i].GetComponent<tk2dSprite>().CurrentSprite.name;
			PingtuButton[i].GetComponent<tk2dSprite>().spriteId = PingtuButton[i].GetComponent<tk2dSprite>().GetSpriteIdByName(temp);
			PingtuButton[j].GetComponent<tk2dSprite>().spriteId = PingtuButton[j].GetComponent<tk2dSprite>().GetSpriteIdByName(temp1);
			PingtuButton[i].transform.localScale = new Vector3(1,1,0);
			PingtuButton[j].transform.localScale = new Vector3(1,1,0);
		}
	}
	void oktest()
	{
		bool IsOk = true;
		for(int i = 0;i<changetime;i++)
		{
		// Tile i must show piece i+1, e.g. tile 0 of level 3 needs sprite "level3 (1)".
		if(PingtuButton[i].GetComponent<tk2dSprite>().CurrentSprite.name != string.Format("level{0} ({1})",level,i+1))
		{
			IsOk = false;
			break;
		}
		}
		if(!IsOk)IsPlay = true;
		else
		{
			IsPlay = false;
			StartCoroutine(Over());
		}
	}
	IEnumerator Over()
	{
		// One second after the win, fade0time is stamped and the tiles fade out over the next
		// second; the second wait lets that fade end before close runs.
		yield return new WaitForSeconds(1f);  
		fade0time = Time.timeSinceLevelLoad;
		yield return new WaitForSeconds(1f);
		LevelSelectControl._instance.close();
		IsTwinkle = false;
	}
	public void begin(int Num)
	{
		sprite.SetActive(false);

		fade1time = Time.timeSinceLevelLoad;

		level = Num;
		IsTwinkle = false;
		// Levels 1 to 6 also show Up and Down images named for the level; for other levels their
		// renderers are turned off.
		if(Num>=1&&Num<=6)
		{
			PingtuUp.GetComponent<MeshRenderer>().enabled = true;
			PingtuDown.GetComponent<MeshRenderer>().enabled = true;
			PingtuUp.GetComponent<tk2dSprite>().spriteId = PingtuUp.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}Up",level));
			PingtuDown.GetComponent<tk2dSprite>().spriteId = PingtuDown.GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0}Down",level));
		}
		else
		{
			PingtuUp.GetComponent<MeshRenderer>().enabled = false;
			PingtuDown.GetComponent<MeshRenderer>().enabled = false;
		}
		ok();
		MixUp();
		// Clears any selection left from an earlier game.
		LastIndex = -1;
	}
	void ok()
	{
		for(int i = 0;i<changetime;i++)
		{
			PingtuButton[i].GetComponent<tk2dSprite>().spriteId = PingtuButton[i].GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("level{0} ({1})",level,i+1));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeSinceLevelLoad - fade0time >0f&&Time.timeSinceLevelLoad - fade0time<=1f)
		{
			for(int i = 0;i<25;i++)
			{

				Color temp = PingtuButton[i].GetComponent<tk2dSprite>().color;
				// Alpha falls from 1 to 0; e.g. 0.25 seconds after the stamp it is 0.75. Up and
				// Down take the same colour as the tiles.
				temp.a = 1f - Time.timeSinceLevelLoad+fade0time;
				PingtuButton[i].GetComponent<tk2dSprite>().color = temp;
				PingtuUp.GetComponent<tk2dSprite>().color = temp;
				PingtuDown.GetComponent<tk2dSprite>().color = temp;
			}
		}
		if(Time.timeSinceLevelLoad - fade1time >0f&&Time.timeSinceLevelLoad - fade1time<=1f)
		{
			for(int i = 0;i<25;i++)
			{
				
				Color temp = PingtuButton[i].GetComponent<tk2dSprite>().color;
				// Alpha rises from 0 to 1 over the second after fade1time.
				temp.a =  Time.timeSinceLevelLoad - fade1time;
				PingtuButton[i].GetComponent<tk2dSprite>().color = temp;
				PingtuUp.GetComponent<tk2dSprite>().color = temp;
				PingtuDown.GetComponent<tk2dSprite>().color = temp;
			}
		}
		if(IsTwinkle)
		{
			twinkletime+=Time.deltaTime;
			// The selected tile grows from 0 to full size each second and restarts, until exchange
			// clears IsTwinkle.
			if(twinkletime<=1f)
			{
				PingtuButton[LastIndex].transform.localScale = new Vector3(twinkletime,twinkletime,1);
			}
			else
			{
				twinkletime = 0;
			}
		}
	}
}
