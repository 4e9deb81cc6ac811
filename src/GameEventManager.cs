/*
 * Static publish points for game start and game over: handlers subscribe to the events, and each
 * trigger method invokes them only when at least one handler is attached.
 */
using UnityEngine;

//游戏事件管理器
public class GameEventManager {

	//声明一个委托
	public delegate void GameEvent ();
	
	//声明两个事件，各自传入上面定义的委托类
	public static event GameEvent GameStart;
	public static event GameEvent GameOver;
	
	// Trigger an event
	public static void triggerGameStart () {
		if (GameStart != null) {
			GameStart();
		}
	}

	//触发游戏事件
	public static void triggerGameOver () {
		if (GameOver != null) {
			GameOver();
		}
	}
	
	public static event GameEvent gameStart;

	// Trigger an event
	public static void triggergameStart () {
		if (gameStart != null) {
			gameStart();
		}
	}
}
