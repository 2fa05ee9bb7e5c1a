/*
 * Sets up and runs one battle scene. Awake picks the mode from MyGameData, places the assembled
 * player car and builds the enemies: one random boss for a quick game, or every wave of a
 * challenge level read from a comma-separated text resource. Start resets the timers and state.
 * FixedUpdate moves the match from preStart to onGame after four seconds and calls checkLoseOrWin
 * each physics step. That check spawns the next prebuilt wave through addNewWave once
 * ai_gameObjects is empty. Most fields are static and are shared across scenes, which is why Start
 * resets them on every load.
 */
using UnityEngine;
using System.Collections;

public class BattleControlCenter : MonoBehaviour {
	public static bool isPaused = false;
	public static bool isGameStarted = false;
	
	public static Vector3 playerInitPos = new Vector3 (0, 1, -20);

	public static int level = 0;
	public static ArrayList allCars = new ArrayList();//用来保存游戏中所有的车辆的

	public static int enemy_count = 3;

	public static GameObject player;
	public static GameObject boss;
	public static ArrayList ai_cars;
	public static ArrayList ai_gameObjects;

	public static string[]nameOfAICars;
	public static Vector3[] posOfAICars;
	public static Vector3[] rotationOfAICars;
	public static BluePrint[] bluePirntOfAICars;


	/**
	*	pool 
	*/
	public static Transform pool;

	public static float playerHp;
	public static float playerTotalHp;
	public static MyCarControler myCarControler;
//****************************玩家属性*************************
	public static float totalTime = 0;
	public  static  float gameDaoJiShiTime = 120;
	public static float gameEndTime = 100000000;
	public static bool wudiMethod = false;

	public enum GameState
	{
		preStart,
		onGame,
		paused,
		lose,
		win
	}
	public static int nameCount = 0;
	
	/// <summary>
	/// Moves preStart → onGame in FixedUpdate, then onGame → win or lose in checkLoseOrWin; win and
	/// lose are final because checkLoseOrWin returns early on them.
	/// </summary>
	public static GameState myGameState = GameState.preStart;

	public static Transform shadowLight = null;

	public static void setGameStae(GameState state)
	{
		myGameState = state;
	}

	public car_hp myCarHps;

	/// <summary>
	/// Level file split into rows by '\r' and fields by ','; row 1 holds the player pose, row 2 the
	/// wave count, and row 3 + wave each wave's enemies.
	/// </summary>
	private string[][] levelData;
	/// <summary>
	/// One array per wave holding that wave's AI cars, all built up front by initGame and only
	/// moved and activated by addNewWave.
	/// </summary>
	private AiCar[][] totalAiCar;
	
	void Awake () {
		// Requires a scene object named "pool" and one named "UI Root" with a car_hp component;
		// Find returns null otherwise and the dereference throws.
		pool = GameObject.Find("pool").transform;
		allCars = new ArrayList();
		
		if(AssembleCenter.player == null)
		{
			
			Debug.Log("AssembleCenter.player == null======================================================================");
			Application.LoadLevel("scene_main");
		}
		
		myCarHps = GameObject.Find("UI Root").GetComponent<car_hp>();
		
		Debug.Log("MyGameData.currentChallengeLevel: " + MyGameData.currentChallengeLevel);
		
		
		//关卡统计
		if(MyGameData.currentScreen == MyScreen.challenge)
		{
			
			Platform.Flurry_LevelTotalPlay(MyGameData.currentChallengeLevel);
		}
		//Business-component_002:单局进入率 & Business-component_003:单局胜率 & Business-component_004:单局败率 & B9_01_qte
		if(MyGameData.currentScreen == MyScreen.challenge  ||  MyGameData.currentScreen == MyScreen.test )
		{
			// Challenge levels come in blocks of 20 per arena, and the index passed on is relative
			// to the block: level 27 gives feichuan with index 7, which loads
			// data/levels/feichuan/level_8.
			if(MyGameData.currentChallengeLevel < 20)
			{
				initGame(MyGameData.currentChallengeLevel, "leitai");
			}
			else if(MyGameData.currentChallengeLevel < 40)
			{
				initGame(MyGameData.currentChallengeLevel-20, "feichuan");
			}
			else if(MyGameData.currentChallengeLevel < 60)
			{
				initGame(MyGameData.currentChallengeLevel-40, "jingjichang");
			}
		}
		else if(MyGameData.currentScreen == MyScreen.quick)
		{
			
			initQuickGame();
		}
		
		// Reports every filled weapon hole of the current blueprint for challenge and quick games;
		// a type ID of -1 marks an empty hole and is skipped.
		if(MyGameData.currentScreen == MyScreen.challenge  || MyGameData.currentScreen == MyScreen.quick )
		{
			//Business-component_005: 单局_配件消耗
			int holeNum = AssembleCenter.currentBluePrint.getCarBodyInfo().getHoleNum();
			for(int i=0; i<holeNum; i++)
			{
				int type_id = AssembleCenter.currentBluePrint.getWeaponTypeID(i);
				int object_id =  AssembleCenter.currentBluePrint.getItemID(i);
				if(type_id != -1)
				{
					
					int kind = int.Parse( MyGameData.getKindByTyoeId(type_id));
					
					// object_id indexes the player's item list of that kind, so the blueprint's
					// item ID must stay within that list's range.
					PlayerItemData playerNowData = MyGameData.playerItemManager.getDataListByType(kind)[object_id];
					Platform.Flurry_carComp_inter(playerNowData);
				}
			}
			
		}
		
	}
	void initQuickGame()
	{
		
		
		// The player starts at z = -25 and the boss at z = 25 turned 180 degrees, so the two begin
		// facing each other across the origin.
		Vector3 playerPos = new Vector3(0, 0, -25);
		Vector3 playerEluer = new Vector3(0, 0, 0);
		
		//添加我的赛车
		player = AssembleCenter.player;
		
		allCars.Add(player);
		
		
		player.rigidbody.useGravity = true;
		player.transform.localRotation = new Quaternion(0,0,0,0);
		AssembleCenter.car.transform.localPosition = new Vector3(0,0,0);
		AssembleCenter.car.transform.localRotation = Quaternion.identity;
		
		myCarControler = player.AddComponent("MyCarControler") as MyCarControler;
		
		player.transform.position = playerPos;
		player.transform.eulerAngles = playerEluer;
		
		CarFightData carData = player.AddComponent("CarFightData") as CarFightData;
		carData.setLayer(10);
		
		carData.setTotalHp(AssembleCenter.currentCarHp);
		carData.setHp(AssembleCenter.currentCarHp);
		playerHp = AssembleCenter.currentCarHp;
		
		Debug.Log("" + playerHp);
		playerTotalHp = AssembleCenter.currentCarHp;
		
		currentWave = 0;
		
		player_shadow = (GameObject)Instantiate(Resources.Load("yingZi_1")); 
		player_shadow.AddComponent("MyShadowControl");
		player_shadow.transform.parent = player.transform;
		player_shadow.transform.localPosition = new Vector3(0,0,0);		
		player_shadow.transform.localEulerAngles= new Vector3(0,0,0);
		player_shadow.name = "shadow";
		
		
		
		
		
		ai_cars = new ArrayList();
		ai_gameObjects = new ArrayList();
		
		Vector3 carPos = new Vector3(0, 1, 25);
		Vector3 carEluer = new Vector3(0, 180, 0);
		
		// Random.Range with ints excludes the upper bound, so any index of boosIDList can come
		// out; during the guide index 8 is forced, which is boss ID 11.
		int whichBoss = Random.Range(0,boosIDList.Length);
		
		Debug.Log("RANDOMNUM: " + whichBoss);
		
		if(NewPlayerGuide.isOnGuide)
		{
			whichBoss = 8;
		}
		
		
		int boss_id = boosIDList[whichBoss];
		
		int thisStage = setEnemyStageByCups(MyGameData.cup);
		
		Debug.Log("boss_id: " + boss_id);
		// thisStage selects both the blueprint stage here and the row of totalBodyItemData whose
		// field 7 gives the boss HP below.
		AiBluePrint aiBluePrint = new AiBluePrint(thisStage,100, 100, "data/boss/boss_" + boss_id);
		AiCar car = new AiCar(aiBluePrint, carPos, carEluer, "AI_CARS_"+0, false);
		
		boss = car.car;
		
		
		
		ai_cars.Add(car);
		
		ai_gameObjects.Add(boss);
		
		allCars.Add(boss);
		
		
		
		setCarLayer(ref boss, LayerMask.NameToLayer("enemy"));
		
		// ai_cars holds only the boss at this point, so this attaches exactly one shadow, to the
		// boss car.
		for(int j=0; j < ai_cars.Count;j++)
		{
			GameObject shadow = (GameObject)Instantiate(Resources.Load("yingZi_2")); 
			shadow.AddComponent("MyShadowControl");
			shadow.transform.parent = car.car.transform;
			shadow.transform.localPosition = new Vector3(0,0,0);		
			shadow.transform.localEulerAngles= new Vector3(0,0,0);
			shadow.name = "shadow";
		}
		
		
		boss.transform.position = carPos;
		boss.transform.eulerAngles =  carEluer;
		CarFightData bossData = boss.AddComponent("CarFightData") as CarFightData;
		bossData.setLayer(9);
		
		
		
		int bossTotalHp = int.Parse(MyGameData.totalBodyItemData[thisStage][7]);
		Debug.Log("enemyHp: " + bossTotalHp);
		bossData.setTotalHp(bossTotalHp);
		bossData.setHp(bossTotalHp);
		
		// A quick game is a single wave, so clearing the boss satisfies totalWave == currentWave +
		// 1 in checkLoseOrWin.
		totalWave = 1;
		currentWave = 0;
		MyGameData.setStageByCups();
		
		//Business-component_001: 体验关配件消耗(随机对手)
		Platform.Flurry_Quick_Game_Inter(MyGameData.stage);
		setCarLayer(ref player, LayerMask.NameToLayer("player"));
	}
	/// <summary>
	/// Puts the car and every descendant on the given layer, except objects with a ParticleSystem,
	/// which go to layer 0.
	/// </summary>
	void setCarLayer(ref GameObject car, int layer)
	{
		Transform[] children = car.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			
			if(child.GetComponent<ParticleSystem>() != null)
			{
				child.gameObject.layer = 0;
			}
			else
			{
				child.gameObject.layer = layer;
			}
			
		}
		
	}
	
	
	/// <summary>
	/// 设置阴影的作用， 临时处理方案，　为了透传会delete相应的shadowlist , lightlist 队列
	/// </summary>
	public static void setTotalShadow()
	{
		// Creates the shared lists on first use so the destroy loops below can run even if nothing
		// has registered yet.
		if(CharacterShadowtest_TalvoTor.shadowList == null)
		{
			CharacterShadowtest_TalvoTor.shadowList = new ArrayList();
		}
		if(CharacterShadowtest_TalvoTor.LightList == null)
		{
			CharacterShadowtest_TalvoTor.LightList = new ArrayList();
		}
		
		
		
		Debug.Log("setTotalShadow");
		
		
		foreach(GameObject so in CharacterShadowtest_TalvoTor.shadowList)
		{
			if(so != null)
			{
				DestroyImmediate(so.gameObject);
			}
		}
		foreach(CharacterShadowtest_TalvoTor cs in CharacterShadowtest_TalvoTor.LightList)
		{
			if(cs != null)
			{
				DestroyImmediate(cs.gameObject);
			}
		}
		
		CharacterShadowtest_TalvoTor.shadowList.Clear();
		CharacterShadowtest_TalvoTor.LightList.Clear();
		
		// shadowLight must be assigned before this call because its transform is repositioned
		// through cs2.lightTrans.
		totalShadows = new GameObject("totalShadows");
		totalShadows.transform.position = new Vector3(0,20,0);
		CharacterShadowtest_TalvoTor cs2 = totalShadows.AddComponent("CharacterShadowtest_TalvoTor") as CharacterShadowtest_TalvoTor;
		cs2.lightTrans = BattleControlCenter.shadowLight;
		
		cs2.lightTrans.localPosition = new Vector3(0,20,0);
		cs2.lightTrans.localEulerAngles= new Vector3(50,-30,0);
		
		// Bit masks from layer indices: player and enemy layers cast shadows, and only the land
		// layer receives them.
		cs2.shadowCasterLayer= 1 << LayerMask.NameToLayer("player") | 1 << LayerMask.NameToLayer("enemy");
		cs2.shadowReceiverLayer= 1 << LayerMask.NameToLayer("land");
		cs2.enabled=true;
		
		
		CharacterShadowtest_TalvoTor.LightList.Add(cs2);
	}
	
	
	private GameObject player_shadow;
	public int totalWave = 3;
	public int currentWave = 1;
	
	public static GameObject totalShadows;
	
	private int[] boosIDList = new int[]{1, 2, 3, 4, 5,6,7,10, 11, 12, 13, 14, 15, 16 , 20, 21, 22, 23, 24, 25, 30, 31, 32, 33 };
	
	
	
	
	/// <summary>
	/// Maps a cup count to an enemy stage with ±1 randomness (Random.Range(-1, 2) yields -1, 0 or
	/// 1). Examples: 80 cups gives 1 with no randomness; 250 gives 4, then 3 to 5; 600 gives 5 + 2
	/// = 7, then 6 to 8; 1500 gives 10 + 5 = 15, then 14 to 16, clamped to 14.
	/// </summary>
	private int setEnemyStageByCups(int cup)
	{
		int thisStage = 0;
		
		if(cup < 300)
		{
			Debug.Log("thisStage: " + thisStage);
			thisStage = cup/60 ;
			if(cup > 100)
			{
				int randNum = Random.Range(-1, 2);
				thisStage += randNum;
			}
		}
		else if(cup < 900)
		{
			thisStage = 5 + (cup-300)/120;
			int randNum = Random.Range(-1, 2);
			thisStage += randNum;
		}
		else
		{
			thisStage = 10 + (cup-900)/120;
			int randNum = Random.Range(-1, 2);
			thisStage += randNum;
			if(thisStage > 14)
			{
				thisStage = 14;
			}
		}
		return thisStage;
	}
	void initGame(int level, string changjing)
	{		
		
		string str = "data/levels/" + changjing + "/level_"+ (level+1);
		
		
		Debug.Log("path: " + str);
		TextAsset binAsset = Resources.Load(str,typeof(TextAsset)) as TextAsset;
		
		Debug.Log("binAsset: " + binAsset);
		// Splitting only on '\r' leaves any '\n' at the start of the next row, which lands in
		// field 0, a field never parsed.
		string[] lineArray = binAsset.text.Split("\r"[0]);
		
		
		
		levelData = new string[lineArray.Length][];
		for(int x=0; x<lineArray.Length; x++)
		{
			levelData[x] = lineArray[x].Split(',');
		}
		
		
		
		Vector3 playerPos = new Vector3(float.Parse(levelData[1][1]), float.Parse(levelData[1][2]), float.Parse( levelData[1][3]));
		Vector3 playerEluer = new Vector3(float.Parse(levelData[1][4]), float.Parse(levelData[1][5]), float.Parse( levelData[1][6]));
		
		
		//添加我的赛车
		player = AssembleCenter.player;
		
		allCars.Add(player);
		
		
		player.rigidbody.useGravity = true;
		player.transform.localRotation = new Quaternion(0,0,0,0);
		AssembleCenter.car.transform.localPosition = new Vector3(0,0,0);
		AssembleCenter.car.transform.localRotation = Quaternion.identity;
		
		myCarControler = player.AddComponent("MyCarControler") as MyCarControler;
		
		player.transform.position = playerPos;
		player.transform.eulerAngles = playerEluer;
		
		setCarLayer(ref player, LayerMask.NameToLayer("player"));
		
		
		// Field 1 of row 2 is the wave count; weaker phones are cut to one wave, and addNewWave
		// likewise uses only the first enemy of each wave.
		totalWave = int.Parse(levelData[2][1]);
		
		//机器不好的时候
		if(!MyGameData.isGoodPhone)
		{
			totalWave = 1;
		}
		
		totalAiCar = new AiCar[totalWave][];
		
		
		
		//类型
		int boss_stage = 0;
		
		// The arena name fixes the blueprint stage base: 0, 5 or 10, the same values
		// setEnemyStageByCups starts its bands at.
		if(changjing.Equals("leitai"))
		{
			boss_stage = 0;
		}
		else if(changjing.Equals("feichuan"))
		{
			boss_stage = 5;
		}
		else if(changjing.Equals("jingjichang"))
		{
			boss_stage = 10;
		}
		
		
		
		// Wave w reads row w + 3; each enemy takes seven fields starting at index 2 (name, x, y,
		// z, rotation x, y, z), so enemy 1 uses fields 9 to 15.
		for(int waveIdx=0; waveIdx<totalWave; waveIdx++)
		{
			int offest =waveIdx + 3;
			int num = int.Parse(levelData[offest][1]);
			
			totalAiCar[waveIdx] = new AiCar[num];
			nameOfAICars = new string[num];
			
			for(int j=0; j<num; j++)
			{
				Debug.Log("nameOfAICars[j]: " + nameOfAICars[j]);
				nameOfAICars[j] = levelData[offest][2+j*7];
				
				Debug.Log("boss_stage: " + boss_stage);
				
				AiBluePrint aiBluePrint = new AiBluePrint(boss_stage, float.Parse(MyGameData.totalLevelData[MyGameData.currentChallengeLevel][3]), float.Parse(MyGameData.totalLevelData[MyGameData.currentChallengeLevel][2]), "data/boss/" + nameOfAICars[j]);
				// Cars are parked below the arena at y = -20, -30 and so on and deactivated until
				// addNewWave places them.
				totalAiCar[waveIdx][j] = new AiCar(aiBluePrint, new Vector3(0, -20-j*10, 0), new Vector3(0, 0, 0), "AI_CARS_"+j, true);
				totalAiCar[waveIdx][j].car.SetActiveRecursively(false);
				
			}
			
		}
		
		CarFightData carData = player.AddComponent("CarFightData") as CarFightData;
		carData.setLayer(10);
		
		carData.setTotalHp(AssembleCenter.currentCarHp);
		carData.setHp(AssembleCenter.currentCarHp);
		playerHp = AssembleCenter.currentCarHp;
		
		playerTotalHp = AssembleCenter.currentCarHp;
		
		currentWave = 0;
		
		// Must run after totalAiCar is filled, since addNewWave takes its cars from
		// totalAiCar[currentWave].
		addNewWave(ref currentWave, MyGameData.currentChallengeLevel);
		
		
		
		
		
		player_shadow = (GameObject)Instantiate(Resources.Load("yingZi_1"));
		player_shadow.name = "shadow";
		player_shadow.AddComponent("MyShadowControl");
		player_shadow.transform.parent = player.transform;
		player_shadow.transform.localPosition = new Vector3(0,0,0);		
		player_shadow.transform.localEulerAngles= new Vector3(0,0,0);
		
	}
	
	
	
	
	/**
     * wave:波數, level:laberynth level 
     * */
	private void addNewWave(ref int wave, int level)
	{
		
		int offest = wave + 3;
		int numberOfEnemies = int.Parse(levelData[offest][1]);
		
		if(!MyGameData.isGoodPhone)
		{
			numberOfEnemies = 1;
		}
		
		nameOfAICars = new string[numberOfEnemies];
		posOfAICars = new Vector3[numberOfEnemies];
		rotationOfAICars = new Vector3[numberOfEnemies];
		
		
		for(int j=0; j<numberOfEnemies; j++)
		{
			
			nameOfAICars[j] = levelData[offest][2+j*7];
			
			
			
			float height = float.Parse( levelData[offest][4+j*7] );
			
			// Challenge levels 40 and above override the file height with 0.5.
			if(MyGameData.currentChallengeLevel >= 40)
			{
				height = 0.5f;
			}
			
			
			posOfAICars[j] = new Vector3(float.Parse(levelData[offest][3+j*7]), height ,float.Parse( levelData[offest][5+j*7]));
			rotationOfAICars[j] = new Vector3(float.Parse(levelData[offest][6+j*7]), float.Parse(levelData[offest][7+j*7]), float.Parse(levelData[offest][8+j*7]));
			
		}
		
		
		
		ai_cars = new ArrayList();
		ai_gameObjects = new ArrayList();
		
		
		
		
		
		for(int i=0; i < numberOfEnemies; i++)
		{
			Debug.Log("" + i);
			
			Vector3 pos = posOfAICars[i];
			Vector3 eluer = rotationOfAICars[i];
			
			// wave is passed by ref as currentWave, so both index the same wave here.
			AiCar ai_car = totalAiCar[currentWave][i];
			
			
			
			ai_cars.Add(ai_car);
			ai_gameObjects.Add(ai_car.car);
			allCars.Add(ai_car.car);
			
			CarFightData healthData = ai_car.car.AddComponent("CarFightData") as CarFightData;
			
			
			
			healthData.setTotalHp(float.Parse(MyGameData.totalLevelData[level][ 2]));
			healthData.setHp(float.Parse(MyGameData.totalLevelData[level][ 2]));
			
			
			
			
			healthData.setLayer(9);
			setCarLayer(ref ai_car.car, LayerMask.NameToLayer("enemy"));
			
			// The first wave appears immediately; later waves appear after 0.15 s, and each
			// enemy's shadow is created only once its car is active.
			float invokTime = 0;
			if(currentWave == 0)
			{
				invokTime = 0.0f;
			}
			else
			{
				invokTime = 0.15f;
			}
			StartCoroutine( DelayToInvoke.DelayToInvokeDo( ()=>{
				
				
				
				ai_car.car.transform.localPosition = pos;
				ai_car.car.transform.localEulerAngles = eluer;
				ai_car.car.SetActiveRecursively(true);	
				
				
				GameObject shadow = (GameObject)Instantiate(Resources.Load("yingZi_2")); 
				shadow.transform.position = new Vector3(0,-100,0);
				shadow.name = "shadow";
				shadow.AddComponent("MyShadowControl");
				shadow.transform.parent = ai_car.car.transform;
				shadow.transform.localPosition = new Vector3(0,0,0);		
				shadow.transform.localEulerAngles= new Vector3(0,0,0);
			}, invokTime));
			
		}
		// The HP UI is initialised after 0.15 s per enemy, for example 0.45 s for three enemies.
		StartCoroutine( DelayToInvoke.DelayToInvokeDo( ()=>{
			
			myCarHps.init();     
			
		},0.15f * numberOfEnemies ));
		
	}
	
	
	
	private void Start()
	{
		UI_battleButton.buttonIsPressed = false;
		
		isGameStarted = false;
		
		myGameState = GameState.preStart;
		
		
		
		totalTime = 0;
		gameDaoJiShiTime = 120;
		// These statics keep their values from the previous battle, so they are put back to the
		// initial values on every scene start.
		gameEndTime = 100000000;
		
		
		Camera.main.gameObject.AddComponent<PreBattleCamera>();
		
		initAudio();
	}
	
	
	private void initAudio()
	{
		if(MyGameData.currentScreen == MyScreen.challenge || MyGameData.currentScreen == MyScreen.test)
		{
			
			Debug.Log("MyGameData.currentChallengeLevel: " +MyGameData.currentChallengeLevel);
			
			if(MyGameData.currentChallengeLevel < 20)
			{
				
				AudioController.instance.play(AudioType.m_arena);
			}
			else if(MyGameData.currentChallengeLevel < 40)
			{
				AudioController.instance.play(AudioType.m_ship);
				
			}
			else if(MyGameData.currentChallengeLevel < 60)
			{
				AudioController.instance.play(AudioType.m_rome);
				
			}
			
		}
		else if(MyGameData.currentScreen == MyScreen.quick)
		{
			// quickSceneNum picks the music; any value other than 0, 1 or 2 reloads scene_leiTai.
			switch(AssembleCenter.quickSceneNum)
			{
			case 0:
				AudioController.instance.play(AudioType.m_arena);
				break;
			case 1:
				AudioController.instance.play(AudioType.m_ship);
				break;
			case 2:
				AudioController.instance.play(AudioType.m_rome);
				break;
			default:
				Application.LoadLevel("scene_leiTai");
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Scaled time, so it stops growing while pueseGame holds Time.timeScale at 0; FixedUpdate
		// uses it for the preStart timing.
		totalTime += Time.deltaTime;	
		
		if(Input.GetKeyDown(KeyCode.A))
		{
			if(!wudiMethod)
			{
				Debug.Log("斳0ģʽ");
				wudiMethod = true;
			}
			else
			{
				Debug.Log("取消斳0ģʽ");
				wudiMethod = false;
			}
		}
		
		
	}
	
	void FixedUpdate()
	{
		
		
		// The countdown only runs during onGame; during the guide it is held at 0, so the time-out
		// branch of checkLoseOrWin never fires.
		if(myGameState == GameState.onGame) 
		{
			gameDaoJiShiTime -= Time.fixedDeltaTime;
			if(NewPlayerGuide.isOnGuide && gameDaoJiShiTime <= 0)
			{
				gameDaoJiShiTime = 0;
			}
		}
		
		
		
		checkLoseOrWin();
		
		if(myGameState == GameState.preStart)
		{
			
			// At 3 s the intro camera hands over to the finger-controlled camera, which is added
			// only once; at 4 s play starts unless the guide is running.
			if(totalTime >= 3 && myGameState == GameState.preStart)
			{
				Camera.main.gameObject.GetComponent<PreBattleCamera>().enabled =false;
				if(Camera.main.gameObject.GetComponent<BattleCameraControlByFinger>() == null)
				{
					Camera.main.gameObject.AddComponent<BattleCameraControlByFinger>();
				}
				
			}
			
			if(totalTime >= 4 && !NewPlayerGuide.isOnGuide)
			{
				setGameStae(GameState.onGame);
			}
			
			
		}
	}
	
	
	public void checkLoseOrWin()
	{
		if(myGameState == GameState.win || myGameState == GameState.lose )
		{
			return;
		}
		
		

		// An empty ai_gameObjects is treated as the current wave being cleared.
		int ai_count = ai_gameObjects.Count;
		
		
		
		if(myGameState != GameState.win)
		{
			if(ai_count == 0)
			{
				Debug.Log("totalWave: " + totalWave);
				Debug.Log("currentWave: " + currentWave);
				// Waves are numbered from 0, so with totalWave 3, clearing wave 2 wins and
				// clearing waves 0 and 1 spawns the next one.
				if(totalWave == currentWave+1)
				{
					myGameState = GameState.win;
					
					gameEndTime = totalTime;
				}
				else
				{
					currentWave++;
					addNewWave(ref currentWave, MyGameData.currentChallengeLevel);
				}
			}
			else if(gameDaoJiShiTime < 0 && myGameState != GameState.lose && myGameState != GameState.win  && !NewPlayerGuide.isOnGuide)
			{
				
				myGameState = GameState.lose;
				
				// gameEndTime records the match clock when the result was decided, starting from
				// its large reset value.
				gameEndTime = totalTime;
			}
		}
		
	}
	
	public static void pueseGame()
	{
		isPaused = true;
		
		Time.timeScale = 0; 
	}
	
	public static void restartGame()
	{
		isPaused = false;
		
		Time.timeScale = 1; 
	}
	
}
