using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part of a battle and no more. It lays out the battle scene's objects, sets
/// what the garage leaves behind, adds BattleControlCenter and steps the engine's loop.
/// Usage: dotnet run --project example -- SCREEN N [SCENE]  (SCREEN challenge, test or quick; N the level,
/// or the trophies for quick; SCENE the quick game's scene number, 0 by default)
/// </summary>
public static class BattleScene {
	public static UIViewport viewport;

	public static void Lay(string screen, int n, int scene)
	{
		Engine.Reset();
		Screen.SetResolution(1000, 500, false);
		new GameObject("pool");
		new GameObject("UI Root").AddComponent<car_hp>();
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0, 0, -10);
		// Seen by the main camera (size 5) at screen (100,400) and (300,100).
		viewport = new GameObject("Viewport Camera").AddComponent<UIViewport>();
		viewport.topLeft = child(viewport.gameObject, "topLeft", new Vector3(-8, 3, 0));
		viewport.bottomRight = child(viewport.gameObject, "bottomRight", new Vector3(-4, -3, 0));

		// The garage's car: a body whose first weapon hole is empty and whose second holds the player's
		// second part of type 3.
		GameObject player = new GameObject("player");
		player.AddComponent<Rigidbody>();
		AssembleCenter.player = player;
		AssembleCenter.car = child(player, "car", new Vector3(0, 0.3f, 0)).gameObject;
		child(AssembleCenter.car, "exhaust", new Vector3(0, 0, -1)).gameObject.AddComponent<ParticleSystem>();
		AssembleCenter.currentBluePrint = new BluePrint(new CarBodyInfo(2), new int[]{-1, 3}, new int[]{0, 1});
		AssembleCenter.currentCarHp = 1000;
		MyGameData.playerItemManager = new PlayerItemManager();
		int kind = int.Parse(MyGameData.getKindByTyoeId(3));
		MyGameData.playerItemManager.getDataListByType(kind).Add(new PlayerItemData(3, 10));
		MyGameData.playerItemManager.getDataListByType(kind).Add(new PlayerItemData(3, 11));

		MyGameData.currentScreen = (MyScreen)Enum.Parse(typeof(MyScreen), screen);
		MyGameData.currentChallengeLevel = n;
		MyGameData.cup = n;
		AssembleCenter.quickSceneNum = scene;
	}

	static Transform child(GameObject parent, string name, Vector3 localPosition)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent.transform;
		t.localPosition = localPosition;
		return t;
	}

	public static BattleControlCenter Begin()
	{
		return new GameObject("BattleControlCenter").AddComponent<BattleControlCenter>();
	}

	public static void Run(float seconds)
	{
		for(int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
		{
			Engine.Frame(Time.fixedDeltaTime);
		}
	}

	static void Main(string[] args)
	{
		Lay(args[0], int.Parse(args[1]), args.Length > 2 ? int.Parse(args[2]) : 0);
		BattleControlCenter battle = Begin();
		for(int second = 1; second <= 6; second++)
		{
			Run(1);
			Console.WriteLine("== " + second + " s: state " + BattleControlCenter.myGameState + ", countdown " + BattleControlCenter.gameDaoJiShiTime
				+ ", wave " + (battle.currentWave + 1) + " of " + battle.totalWave);
			foreach(GameObject enemy in BattleControlCenter.ai_gameObjects)
			{
				Console.WriteLine("   enemy " + enemy.name + " at " + enemy.transform.position + (enemy.activeSelf ? ", active" : ", inactive"));
			}
			AudioSource music = AudioController.instance.GetComponent<AudioSource>();
			GameObject main = Camera.main.gameObject;
			Console.WriteLine("   music " + (music != null && music.isPlaying ? music.clip.name : "none") + (Application.levelToLoad == null ? "" : ", scene asked for " + Application.levelToLoad)
				+ "; main camera: PreBattleCamera " + (main.GetComponent<PreBattleCamera>().enabled ? "on" : "off")
				+ ", BattleCameraControlByFinger " + (main.GetComponent<BattleCameraControlByFinger>() != null ? "added" : "not yet")
				+ "; viewport rect " + viewport.camera.rect + ", size " + viewport.camera.orthographicSize);
		}
	}
}
