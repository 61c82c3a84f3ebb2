/*
 * Serializable pairing of a scene type with its list of scene-and-road entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScenesModel {
	public SceneTypes type;
	public List<SceneAndRoad> scenes;
}
