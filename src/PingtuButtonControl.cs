using UnityEngine;

/// <summary>
/// Sends this tile's grid index to PingtuControl when it is clicked.
/// </summary>
public class PingtuButtonControl : MonoBehaviour {
	
	private GameObject Button;
	private int ButtonIndex;
	void OnMouseUp()
	{
		PingtuControl._instance.ButtonClick(ButtonIndex);
	}
	// Use this for initialization
	void Start () {
		Button = GetComponent<tk2dSprite>().gameObject;
		string digits = null;
		foreach(char c in Button.name)
		{
			// Keeps the digits from the object name; ':' is also accepted. Without any digit,
			// int.Parse fails on null.
			if(c >= '0' && c <= ':')
			{
				digits += c;
			}
		}
		int i = int.Parse(digits);
		// The name is button{row}{col}, both counted from 1. Example: "button23" gives 23, and 3 -
		// 1 + (2 - 1) * 5 = 7, matching PingtuControl's i/5+1, i%5+1 lookup.
		ButtonIndex = i%10-1+(i/10-1)*5;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
