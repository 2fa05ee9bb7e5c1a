/*
 * Drives a battle through the example's scene. Each test lays the scene and garage with
 * BattleScene.Lay, adds BattleControlCenter with BattleScene.Begin, steps the engine's loop with
 * BattleScene.Run, and then checks the static battle state, the scene's objects and the captured
 * console output. Time moves only inside Run, so an assertion between two Run calls sees the state
 * after exactly the frames run so far. The Flurry lines and any "Exception in" lines come from
 * Debug.Log, which writes to the console, so the redirected writer also serves as the battle's
 * log.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle state is static: these run one at a time, each on the example's scene and garage.
public class BattleTests
{
	/// <summary>
	/// Holds everything written to the console during one test, so tests can search it for Flurry
	/// and exception lines.
	/// </summary>
	StringWriter log = new StringWriter();

	public BattleTests()
	{
		// xUnit makes a new instance for each test, so each test starts with an empty log.
		Console.SetOut(log);
		// These statics are changed by some tests and outlive a test, so each test sets them back
		// before it lays the scene.
		NewPlayerGuide.isOnGuide = false;
		MyGameData.isGoodPhone = true;
	}

	/// <summary>
	/// Begin only adds the component, so its Awake runs at once but Start and the updates wait for
	/// the first Run.
	/// </summary>
	static BattleControlCenter Battle(string screen, int n, int scene = 0)
	{
		BattleScene.Lay(screen, n, scene);
		return BattleScene.Begin();
	}

	static Transform Part(GameObject car, string name)
	{
		// Searches the car and all of its descendants, active or not, and returns the first
		// Transform with that name, or null if there is none.
		return car.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name);
	}

	static string Music()
	{
		AudioSource source = AudioController.instance.GetComponent<AudioSource>();
		// Gives null when no AudioSource was ever added or the source is not playing. The instance
		// getter makes the controller if it is missing, so the call itself never sees a null
		// controller.
		return source != null && source.isPlaying ? source.clip.name : null;
	}

	/// <summary>
	/// A tolerance of 0.05 either way, for countdowns that sum many float frame steps.
	/// </summary>
	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.05f, expected + 0.05f); }

	[Fact]
	public void ChallengeBattlePlacesThePlayerAndWaveZero()
	{
		BattleControlCenter battle = Battle("challenge", 0);
		GameObject player = AssembleCenter.player;
		Assert.Equal("(0, 0.5, -20)", player.transform.position.ToString());
		Assert.True(player.rigidbody.useGravity);
		Assert.NotNull(player.GetComponent<MyCarControler>());
		Assert.Equal(10, player.GetComponent<CarFightData>().layer);
		Assert.Equal(1000, player.GetComponent<CarFightData>().hp);
		Assert.Equal(new[]{10, 10, 0}, new[]{player.layer, AssembleCenter.car.layer, Part(player, "exhaust").gameObject.layer});
		Assert.NotNull(Part(player, "shadow"));
		Assert.Equal(2, battle.totalWave);

		// 0.5 s is Math.Round(0.5 / 0.02) = 25 frames.
		BattleScene.Run(0.5f);
		Assert.Equal(new[]{"(-5, 1, 10)", "(5, 1, 10)"}, BattleControlCenter.ai_gameObjects.Cast<GameObject>().Select(e => e.transform.position.ToString()));
		foreach(GameObject enemy in BattleControlCenter.ai_gameObjects)
		{
			Assert.True(enemy.activeSelf);
			Assert.Equal(100, enemy.GetComponent<CarFightData>().totalHp);
			Assert.Equal(9, enemy.layer);
			Assert.NotNull(Part(enemy, "shadow"));
		}
		Assert.Equal("m_arena", Music());
		// Three entries: the player plus the two enemies of wave zero.
		Assert.Equal(3, GameObject.Find("UI Root").GetComponent<car_hp>().carDatas.Count);
		// The garage's first hole is empty: it is skipped, and the filled one is reported once.
		string[] lines = log.ToString().Split('\n');
		Assert.DoesNotContain(lines, l => l.StartsWith("Exception"));
		// Split('\n') leaves a trailing '\r' where lines end in "\r\n", and Trim removes it before
		// the comparison.
		Assert.Equal(new[]{"Flurry_LevelTotalPlay level 0", "Flurry_carComp_inter type 3 id 11"}, lines.Where(l => l.StartsWith("Flurry")).Select(l => l.Trim()));
	}

	[Theory]
	[InlineData(20, "feichuan", "m_ship", 2f, 500)]
	[InlineData(40, "jingjichang", "m_rome", 0.5f, 900)]
	public void LevelBandsPickFileMusicAndHeight(int level, string file, string music, float height, float hp)
	{
		Battle("test", level);
		BattleScene.Run(0.5f);
		Assert.Contains("path: data/levels/" + file + "/level_1", log.ToString());
		Assert.Equal(music, Music());
		GameObject enemy = (GameObject)BattleControlCenter.ai_gameObjects[0];
		// The expected height is compared exactly as a float, with no tolerance.
		Assert.Equal(height, enemy.transform.position.y);
		Assert.Equal(hp, enemy.GetComponent<CarFightData>().hp);
		// The blueprints read the challenge level's own row, not the stage-local index's.
		Assert.Equal(hp, ((AiCar)BattleControlCenter.ai_cars[0]).bluePrint.hp);
		Assert.DoesNotContain("Flurry", log.ToString());
	}

	[Fact]
	public void WeakDeviceGetsOneWaveOfOneEnemy()
	{
		MyGameData.isGoodPhone = false;
		BattleControlCenter battle = Battle("challenge", 0);
		Assert.Equal(1, battle.totalWave);
		Assert.Single(BattleControlCenter.ai_gameObjects);
	}

	[Fact]
	public void QuickBattleBringsOneBoss()
	{
		BattleControlCenter battle = Battle("quick", 50);
		GameObject boss = BattleControlCenter.boss;
		Assert.Equal(new[]{boss}, BattleControlCenter.ai_gameObjects.Cast<GameObject>());
		Assert.Equal("(0, 1, 25)", boss.transform.position.ToString());
		Assert.Equal(180, boss.transform.eulerAngles.y);
		Assert.Equal(500, boss.GetComponent<CarFightData>().hp);
		Assert.Equal(9, boss.layer);
		Assert.NotNull(Part(boss, "shadow"));
		Assert.Matches("^data/boss/boss_(1|2|3|4|5|6|7|10|11|12|13|14|15|16|20|21|22|23|24|25|30|31|32|33)$", ((AiCar)BattleControlCenter.ai_cars[0]).bluePrint.path);
		Assert.Equal(1, battle.totalWave);
		// With 50 trophies the bands of setStageByCups give 50/60 = 0.
		Assert.Equal(0, MyGameData.stage);
		Assert.Contains("Flurry_Quick_Game_Inter stage 0", log.ToString());
		Assert.Contains("Flurry_carComp_inter type 3 id 11", log.ToString());
	}

	// The boss's HP is column 7 of its stage's row: 500 + 100 * stage.
	[Theory]
	[InlineData(100, 1, 1, 1)]
	[InlineData(299, 3, 5, 4)]
	[InlineData(660, 7, 9, 8)]
	[InlineData(2000, 14, 14, 14)]
	public void TrophiesPickTheBossStage(int cups, int lowest, int highest, int stage)
	{
		// The expected stage follows setStageByCups: 299/60 = 4, 5 + (660-300)/120 = 8, and 10 +
		// (2000-900)/120 = 19, which is capped at 14. The HP range allows one stage either side,
		// so for 299 it runs from 800 to 1000.
		Battle("quick", cups);
		Assert.InRange(BattleControlCenter.boss.GetComponent<CarFightData>().hp, 500 + 100 * lowest, 500 + 100 * highest);
		Assert.Equal(stage, MyGameData.stage);
	}

	[Theory]
	[InlineData(1, "m_ship")]
	[InlineData(2, "m_rome")]
	[InlineData(7, null)]
	public void BattleStartResetsTimersAndPlaysTheSceneMusic(int scene, string music)
	{
		// These are set to values that the battle start must overwrite, so the assertions show a
		// reset and not leftovers.
		BattleControlCenter.gameDaoJiShiTime = 3;
		BattleControlCenter.setGameStae(BattleControlCenter.GameState.win);
		Battle("quick", 0, scene);
		// A single frame of 0.02 s, enough for Start and one round of updates.
		BattleScene.Run(0.02f);
		Assert.Equal(BattleControlCenter.GameState.preStart, BattleControlCenter.myGameState);
		Assert.Equal(120, BattleControlCenter.gameDaoJiShiTime);
		Assert.True(Camera.main.GetComponent<PreBattleCamera>().enabled);
		Assert.Equal(music, Music());
		// Scene 7 is expected to play no music and to ask for scene_leiTai instead.
		Assert.Equal(music == null ? "scene_leiTai" : null, Application.levelToLoad);
	}

	[Fact]
	public void CountdownHandsOverTheCameraThenStartsTheGame()
	{
		Battle("challenge", 0);
		// 3.1 s is 155 frames. By then the camera has been handed over, but the state is still
		// expected to be preStart.
		BattleScene.Run(3.1f);
		Assert.False(Camera.main.GetComponent<PreBattleCamera>().enabled);
		Assert.NotNull(Camera.main.GetComponent<BattleCameraControlByFinger>());
		Assert.Equal(BattleControlCenter.GameState.preStart, BattleControlCenter.myGameState);
		BattleScene.Run(1);
		Assert.Equal(BattleControlCenter.GameState.onGame, BattleControlCenter.myGameState);
		BattleScene.Run(1);
		Near(118.94f, BattleControlCenter.gameDaoJiShiTime);
	}

	[Fact]
	public void GuideTakesBossElevenHoldsTheStateAndTheCountdown()
	{
		NewPlayerGuide.isOnGuide = true;
		Battle("quick", 0);
		Assert.Equal("data/boss/boss_11", ((AiCar)BattleControlCenter.ai_cars[0]).bluePrint.path);
		// The test runs past the point where the plain challenge battle has reached onGame, yet
		// the guide keeps the state at preStart.
		BattleScene.Run(4.5f);
		Assert.Equal(BattleControlCenter.GameState.preStart, BattleControlCenter.myGameState);
		BattleControlCenter.setGameStae(BattleControlCenter.GameState.onGame);
		// With 0.1 s left, a full second of frames is expected to stop the countdown at exactly 0,
		// with the state left as onGame.
		BattleControlCenter.gameDaoJiShiTime = 0.1f;
		BattleScene.Run(1);
		Assert.Equal(0, BattleControlCenter.gameDaoJiShiTime);
		Assert.Equal(BattleControlCenter.GameState.onGame, BattleControlCenter.myGameState);
	}

	[Fact]
	public void ClearedWavesBringTheNextThenTheWin()
	{
		BattleControlCenter battle = Battle("challenge", 0);
		BattleScene.Run(4.5f);
		// Emptying the list stands for every enemy of the wave being gone.
		BattleControlCenter.ai_gameObjects.Clear();
		BattleScene.Run(0.1f);
		Assert.Equal(1, battle.currentWave);
		GameObject next = (GameObject)BattleControlCenter.ai_gameObjects[0];
		// The next wave's enemy is expected to be placed inactive first and to be switched on
		// within the next 0.1 s.
		Assert.False(next.activeSelf);
		BattleScene.Run(0.1f);
		Assert.True(next.activeSelf);
		Assert.Equal("(0, 1, 15)", next.transform.position.ToString());
		Assert.Equal(BattleControlCenter.GameState.onGame, BattleControlCenter.myGameState);
		BattleControlCenter.ai_gameObjects.Clear();
		BattleScene.Run(0.1f);
		Assert.Equal(BattleControlCenter.GameState.win, BattleControlCenter.myGameState);
	}

	[Fact]
	public void TimeRunningOutWithEnemiesLeftLoses()
	{
		BattleControlCenter battle = Battle("challenge", 0);
		BattleScene.Run(123.9f);
		Assert.Equal(BattleControlCenter.GameState.onGame, BattleControlCenter.myGameState);
		// The extra 0.2 s runs out the countdown. Clearing the enemies afterwards must neither
		// turn the loss into a win nor advance the wave.
		BattleScene.Run(0.2f);
		Assert.Equal(BattleControlCenter.GameState.lose, BattleControlCenter.myGameState);
		BattleControlCenter.ai_gameObjects.Clear();
		BattleScene.Run(1);
		Assert.Equal(BattleControlCenter.GameState.lose, BattleControlCenter.myGameState);
		Assert.Equal(0, battle.currentWave);
	}

	[Fact]
	public void PauseFreezesTheCountdownAndResumeRestartsIt()
	{
		Battle("challenge", 0);
		BattleScene.Run(5);
		BattleControlCenter.pueseGame();
		float countdown = BattleControlCenter.gameDaoJiShiTime;
		BattleScene.Run(1);
		// The frozen countdown is compared exactly, since no frame may change it while paused.
		Assert.Equal(countdown, BattleControlCenter.gameDaoJiShiTime);
		BattleControlCenter.restartGame();
		BattleScene.Run(1);
		Near(countdown - 1, BattleControlCenter.gameDaoJiShiTime);
	}

	[Fact]
	public void EachPressOfAFlipsInvincibility()
	{
		Battle("challenge", 0);
		bool before = BattleControlCenter.wudiMethod;
		// Engine.Press holds the key for one frame only, because Frame clears the pressed keys at
		// its end, so each press flips the flag once even across the five frames of Run(0.1).
		Engine.Press(KeyCode.A);
		BattleScene.Run(0.1f);
		Assert.Equal(!before, BattleControlCenter.wudiMethod);
		Engine.Press(KeyCode.A);
		BattleScene.Run(0.02f);
		Assert.Equal(before, BattleControlCenter.wudiMethod);
	}

	[Fact]
	public void SharedShadowReplacesTheOldOnes()
	{
		Battle("challenge", 0);
		BattleControlCenter.shadowLight = new GameObject("light").transform;
		BattleControlCenter.setTotalShadow();
		GameObject first = BattleControlCenter.totalShadows;
		GameObject oldShadow = new GameObject("old shadow");
		CharacterShadowtest_TalvoTor.shadowList.Add(oldShadow);
		BattleControlCenter.setTotalShadow();
		// Destroyed objects compare equal to null through Object's == operator, so this checks
		// that both the earlier shared shadow and the listed old one were destroyed.
		Assert.True(first == null && oldShadow == null);
		GameObject shadows = GameObject.Find("totalShadows");
		Assert.Equal("(0, 20, 0)", shadows.transform.position.ToString());
		CharacterShadowtest_TalvoTor cs = shadows.GetComponent<CharacterShadowtest_TalvoTor>();
		Assert.Equal(new object[]{cs}, CharacterShadowtest_TalvoTor.LightList.ToArray());
		Assert.Same(BattleControlCenter.shadowLight, cs.lightTrans);
		Assert.Equal("(0, 20, 0) (50, -30, 0)", cs.lightTrans.localPosition + " " + cs.lightTrans.localEulerAngles);
		// The caster mask covers layer 10 (player) and layer 9 (enemies), 1024 | 512 = 1536. The
		// receiver mask is layer 8, 256.
		Assert.Equal(new[]{1 << 10 | 1 << 9, 1 << 8}, new[]{cs.shadowCasterLayer, cs.shadowReceiverLayer});
	}

	[Fact]
	public void NoAssembledCarAsksForTheMainScene()
	{
		BattleScene.Lay("challenge", 0, 0);
		// Clearing the player between Lay and Begin stands for a battle entered with no assembled
		// car.
		AssembleCenter.player = null;
		BattleScene.Begin();
		Assert.Equal("scene_main", Application.levelToLoad);
	}

	[Fact]
	public void ViewportFollowsItsCorners()
	{
		Battle("challenge", 0);
		BattleScene.viewport.fullSize = 2;
		BattleScene.Run(0.02f);
		// On the 1000x500 screen with a size-5 main camera at z -10, a world unit is 50 pixels.
		// The corners (-8,3) and (-4,-3) then fall at (100,400) and (300,100), so the expected
		// rect is x 0.1, y 0.2, width 0.2 and height 0.6, and 1.2 equals fullSize 2 times that
		// height.
		Assert.Equal(new Rect(0.1f, 0.2f, 0.2f, 0.6f), BattleScene.viewport.camera.rect);
		Assert.Equal(1.2f, BattleScene.viewport.camera.orthographicSize, 4);
	}
}
