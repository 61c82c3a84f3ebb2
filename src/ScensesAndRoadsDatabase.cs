/*
 * Holds the scene and road models set up in the editor and exposes them through static lookups.
 * The lookups all go through the single instance stored in Awake, so they only work once that has
 * run. Scene themes are picked at random while avoiding a repeat of the previous theme. Road lists
 * for each difficulty are cached after the first lookup. Special-event road sequences are built
 * fresh on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScensesAndRoadsDatabase : MonoBehaviour {
	public static ScensesAndRoadsDatabase database;
	
	public List<ScenesModel> scenes;  // 仅用于编辑器
	public List<RoadsModel> roads;  // 仅用于编辑器
    public List<Material> roadMaterials;  // 仅用于编辑器
    public SceneAndRoad startRoad;  // 会加入到普通事件，所以单独提出来

	public SpecialRoadsModel[] specialRoadModel;


	/// <summary>
	/// Indexed by the difficulty enum's int value. A slot stays null until GetRoads finds a
	/// matching model, so a difficulty with no model is searched again on every call and returns
	/// null.
	/// </summary>
	private List<SceneAndRoad>[] normalGameRoadsCache = new List<SceneAndRoad>[4];  // 第一个会被空的枚举项占用

	public static SceneAndRoad StartRoad {
		get {
			return database.startRoad;
		}
	}
	
	private void Awake() {
		database = this;
	}

	// 返回随机场景，排除了CommonScene，SceneSwitcher和previousType（previousType是唯一的主题时除外）
	public static List<SceneAndRoad> GetRandomScenes(ref SceneTypes previousType) {
		List<SceneAndRoad> randomScenes = null;
		System.Predicate<ScenesModel> allowed = s => s.type != SceneTypes.Last_Do_Not_Use && s.type != SceneTypes.CommonScene && s.type != SceneTypes.SceneSwicher;
		SceneTypes previous = previousType;
		// If every allowed theme equals the previous one, the previous type is reset to None so
		// the loop below can accept that same theme instead of rejecting it forever.
		if (!database.scenes.Exists(s => allowed(s) && s.type != previous)) {
			previousType = SceneTypes.None;
		}
		while (randomScenes == null) {
			int random = Random.Range(0, database.scenes.Count);
			ScenesModel scene = database.scenes[random];
			if (allowed(scene) && scene.type != previousType) {
				randomScenes = scene.scenes;
				// Writes the chosen theme back through the ref parameter so the caller can pass it
				// in next time to avoid a repeat.
				previousType = scene.type;
			}
		}
		
		return randomScenes;
	}

    // 显示随机的场景切换
    public static SceneAndRoad GetRandomSceneSwitcher() {
		ScenesModel scene = null;
		for (int i = 0; i < database.scenes.Count; i++){
			
			if(database.scenes[i].type == SceneTypes.SceneSwicher){
				scene = database.scenes[i];
				break;
			}
		}
		
		if(scene == null){
			return null;
		}
		
		// The integer overload of Random.Range excludes its max, so the index always falls within
		// the list.
		int randIndex = Random.Range(0, scene.scenes.Count);
		return scene.scenes[randIndex];
    }
    
	// 返回特定困难度的地形
	public static List<SceneAndRoad> GetRoads(RoadsDifficulty difficulty) {
		if (database.normalGameRoadsCache[(int)difficulty] == null) {
			for (int i = 0; i < database.roads.Count; i++) {
				if ( database.roads[i].difficulty == difficulty) {
					database.normalGameRoadsCache[(int)difficulty] = database.roads[i].roads;
					break;
				}
			}
		}
		
		return database.normalGameRoadsCache[(int)difficulty];
	}


    // 返回一个随机的材质
    public static Material GetRandomRoadMaterial() {
		if (database.roadMaterials == null) {
			return null;
		}
		
		int random = Random.Range(0, database.roadMaterials.Count);
		return database.roadMaterials[random];
    }

	public static List<SceneAndRoad> GetRoads(GameStateEnum gameState, SpecialRoadsType type) {
		// The first model with a matching type wins. For example, a durationRoadCount of 3 gives
		// five roads: start, three random playing roads, then finish. If no model matches, the
		// result is null.
		foreach (SpecialRoadsModel model in database.specialRoadModel) {
			if (model.type == type) {
				List<SceneAndRoad> list = new List<SceneAndRoad>();
				list.Add(model.startRoad);
				
				int count = model.playingRoad.Length;
				if(count > 0){
					for (int i = 0; i < model.durationRoadCount; i++) {
						list.Add(model.playingRoad[Random.Range(0, count)]);
					}
				}
				
				list.Add(model.finishRoad);
				
				return list;
			}
		}
		return null;
	}
}
