using UnityEngine;
using System.Collections;

public class LevelBandControl : MonoBehaviour {
	
	public static LevelBandControl _instance;
	// Use this for initialization
	void Awake ()
	{
		_instance = this;
	}
	
	Vector3 TargetPos;
	public GameObject LevelBand;
	// Use this for initialization
	void Start () {
		TargetPos = LevelBand.transform.position;
	}
	IEnumerator TweenComplete()
	{
		// Waits 1.1 s, longer than the 1 s tween, then snaps to the exact target so MoveAdd drift
		// does not build up.
		yield return new WaitForSeconds(1.1f);  
		LevelBand.transform.position = TargetPos;

	}
	public void TweenDeltaPos(float DeltaX)
	{
		// The target accumulates every delta and always forces z to -0.11.
		TargetPos = new Vector3(TargetPos.x+DeltaX,TargetPos.y,-0.11f);
		iTween.MoveAdd(LevelBand,iTween.Hash("x",DeltaX,"time",1f));
		StartCoroutine(TweenComplete());
	}
	// Update is called once per frame
	void Update () {
	
	}
}
