using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour {
	public int preloadSceneCount = 2; // How many scenes you would like to preload
	public int preloadRoadCount = 3; // How many roads you would like to preload

	private int specialEventCount; // the number of special event types 

	public int scenesCountPerTheme = 6; // How many scenes to show before a new theme comes up
	public int roadDificulitySpan = 5; // Difficulity change after how many rounds
	
	private volatile Stack<SceneAndRoad> scenesStack = new Stack<SceneAndRoad>(); // Scensen随机Stack
	private volatile Stack<SceneAndRoad> roadsStack = new Stack<SceneAndRoad>();  // Road随机Stack

	private List<SceneAndRoad> loadedScenes = new List<SceneAndRoad>();  // Loaded Scenes
	private List<SceneAndRoad> loadedRoads = new List<SceneAndRoad>();  // Loaded Roads

	public Vector3 scenesPosition;  
	public Vector3 roadPosition;  
	
	private float currentRoadZ; // Where the next new road will be created
	private float currentSceneZ; // Where the next Scene will be created

	private static SceneLoader loader;

	private bool willEnterSpecialEvent;
	public int specialEventTrigger = 10;  // road count trigger for special event per X/occurence rates

	public static SceneLoader Loader {
		get {
			return loader;
		}
	}
	
	private void Awake() {
		loader = this;


		Messenger.AddListener("Restart", Restart);

		// 当游戏退出road special event之后，把普通事件clear掉，要不human and ghost stone会出问题
		GamingManager.SpecialRoadEventDelegate += delegate(bool isEnter, SpecialRoadsType type) {
			if(!isEnter){
				// restart road after special event
				roadsStack.Clear();
				GenerateRoadRandomStack();
			}else{
				willEnterSpecialEvent = false;
			}
		};
	}
	private void Start() {
		willEnterSpecialEvent = false;
		// set current road count to 1
		GamingManager.LoadedRoadCount = 1;


		specialEventCount = 0;

		// 生成随机场景和随机路
		GenerateScenesRandomStack();  
		GenerateRoadRandomStack();

		// Instantiate the first Start Scene
		SceneAndRoad randomScene = scenesStack.Pop();
		Transform scene = Instantiate(randomScene.SceneRoadTransform, scenesPosition, randomScene.SceneRoadTransform.localRotation) as Transform;
		loadedScenes.Add(scene.GetComponent<SceneAndRoad>());
		currentSceneZ = scene.position.z + randomScene.length; // set the z position for the next scene

		// Instantiate the first Start Road
		SceneAndRoad startRoad = ScensesAndRoadsDatabase.StartRoad;
		Transform road = PoolManager.Pools["Roads"].Spawn(startRoad.SceneRoadTransform, roadPosition, startRoad.SceneRoadTransform.localRotation);
		loadedRoads.Add(road.GetComponent<SceneAndRoad>());
		currentRoadZ = road.position.z + startRoad.length; // set the z position for the next road
		

		for (int cc = 1; cc < preloadSceneCount; cc++) {
			StartCoroutine("InstantilateNextScene");
		}

		for (int rc = 1; rc < preloadRoadCount; rc++) {
			StartCoroutine("InstantilateNextRoad");
		}
	}

	private void Update() {
		// 当玩家到达已有路的尽头的时候加载更多人物和路
		float playerZ = GamingManager.Plane.position.z;
		if (loadedScenes.Count >= preloadSceneCount) {
			if(playerZ - loadedScenes[0].SceneRoadTransform.position.z > loadedScenes[0].length)
			{
				LoadNextScene();
			}
		}
		
		if (loadedRoads.Count >= preloadRoadCount) {
			if(playerZ - loadedRoads[0].SceneRoadTransform.position.z > loadedRoads[0].length)
			{
				LoadNextRoad();
			}
		}
	}

	public void Restart() {
		foreach(SceneAndRoad obj in loadedRoads){
			PoolManager.Pools["Roads"].Despawn(obj.SceneRoadTransform);
		}
		
		foreach(SceneAndRoad obj in loadedScenes){
			Destroy(obj.SceneRoadTransform.gameObject);
		}
		loadedScenes.Clear();
		loadedRoads.Clear();
		scenesStack.Clear();
		roadsStack.Clear();
		
		Start();
	}
	
	private void GenerateScenesRandomStack() {
		

		// populating the floors list for that level
		if (scenesStack.Count < 1) {

			// 先添加一个场景转换场景，然后添加一个场景主题，坚持一段之后
			scenesStack.Push(ScensesAndRoadsDatabase.GetRandomSceneSwitcher());
			
			SceneTypes type = GamingManager.CurrentSceneType;
			List<SceneAndRoad> randomScenes = ScensesAndRoadsDatabase.GetRandomScenes(ref type);
			GamingManager.CurrentSceneType = type;
			
			for (int i = 0; i < scenesCountPerTheme; i++) {
				int random = Random.Range(0, randomScenes.Count);
				scenesStack.Push(randomScenes[random]);
			}
		}
	}

	// 每隔5条路选择一条困难路
	private void GenerateRoadRandomStack() {
		
		if (roadsStack.Count < 1) {
			
			// 能否进入牛屎 或者 龙来临
			int switchCount = GamingManager.LoadedRoadCount / specialEventTrigger;
			if(specialEventCount < switchCount){
				specialEventCount = switchCount;
				willEnterSpecialEvent = true;
			}
			
			
			// 随机选择下一个特殊事件，暂时只有两种
			if (willEnterSpecialEvent) {
				List<SceneAndRoad> randomSpecialRoads = null;
				
				float random = Random.Range(0f, 1f);
				if(random < 0.5f){
					randomSpecialRoads = ScensesAndRoadsDatabase.GetRoads(GameStateEnum.SpecialEvent, SpecialRoadsType.BossBattle);
				}else{
					randomSpecialRoads = ScensesAndRoadsDatabase.GetRoads(GameStateEnum.SpecialEvent, SpecialRoadsType.Dradon);
				}
				
				
				if(randomSpecialRoads != null){
					int count = randomSpecialRoads.Count;
					if(count > 0){
						count--;
						for (; count >= 0; count--){
							roadsStack.Push(randomSpecialRoads[count]);
						}
						return;
					}
				}
			}


			// 金币事件
			if(GamingManager.CurrentRoadType == RoadsDifficulty.Coin){
				List<SceneAndRoad> coinRoads = ScensesAndRoadsDatabase.GetRoads(RoadsDifficulty.SpecialCoin);
				for (int i = 0; i < roadDificulitySpan; i++) {
					int random = Random.Range(0, coinRoads.Count);
					roadsStack.Push(coinRoads[random]);
				}
				return;
			}

			// 普通事件 1,simple-3 + hard-2

			for (int i = 0; i < roadDificulitySpan; i++) {
				List<SceneAndRoad> roads = null;
				if (i % 2 == 0) {
					// 放金币
					roads = ScensesAndRoadsDatabase.GetRoads(RoadsDifficulty.Coin);
					
				} else {
					int roll = Random.Range(0,100);
					if((GamingManager.LoadedRoadCount / roadDificulitySpan) > roll){
						roads = ScensesAndRoadsDatabase.GetRoads(RoadsDifficulty.Hard);
					}else{
						roads = ScensesAndRoadsDatabase.GetRoads(RoadsDifficulty.Easy);
					}
				}
				
				int random = Random.Range(0, roads.Count);
				roadsStack.Push(roads[random]);
			}
		}
	}
	
	// Human and Ghost 出现特殊的Road结构，如果有一半是Hard，就会不合理
	public static void ResetRoadRandomStack(){
		if(!loader.willEnterSpecialEvent){
			print("clear road");
			loader.roadsStack.Clear();
			loader.GenerateRoadRandomStack();
		}
	}
	
	public void LoadNextScene() {
		// Get rid of the oldest scene AFTER 2secs
		Destroy(loadedScenes[0].SceneRoadTransform.gameObject, 2);
		loadedScenes.RemoveAt(0);

		// Instantiate Next Scene
		StartCoroutine(InstantilateNextScene());
	}
	
	public void LoadNextRoad() {
		// Get rid of the oldest road after 2 secs
		PoolManager.Pools["Roads"].Despawn(loadedRoads[0].SceneRoadTransform, 2);
		loadedRoads.RemoveAt(0);
		
		// Instantiate Next Road
		StartCoroutine(InstantilateNextRoad());
	}

	IEnumerator InstantilateNextScene() {
		// Instantiate Next Scene
		SceneAndRoad randomScene = scenesStack.Pop();
		Transform nextScene = Instantiate(randomScene.SceneRoadTransform, new Vector3(scenesPosition.x, scenesPosition.y, currentSceneZ), randomScene.SceneRoadTransform.localRotation) as Transform;
		
		loadedScenes.Add(nextScene.GetComponent<SceneAndRoad>());
		currentSceneZ += randomScene.length;
		
		
		GenerateScenesRandomStack();
		yield return nextScene;
	}
	
	IEnumerator InstantilateNextRoad() {
		// Instantiate Next Road
		SceneAndRoad randomRoad = roadsStack.Pop();
		Transform nextRoad = PoolManager.Pools["Roads"].Spawn(randomRoad.SceneRoadTransform, new Vector3(roadPosition.x, roadPosition.y, currentRoadZ), randomRoad.SceneRoadTransform.localRotation);
		
		loadedRoads.Add(nextRoad.GetComponent<SceneAndRoad>());
		currentRoadZ += randomRoad.length;
		
		
		// on load road, increace count
		GamingManager.LoadedRoadCount++;
		
		GenerateRoadRandomStack();
		yield return nextRoad;
	}
	
}
