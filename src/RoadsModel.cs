/*
 * Serializable pairing of a road difficulty with its list of scene-and-road entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoadsModel {
	public RoadsDifficulty difficulty;
	public List<SceneAndRoad> roads;
}
