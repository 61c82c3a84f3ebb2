/*
 * Serializable layout of a special road run for one game state: its start road, its finish road
 * and the roads between.
 */
using UnityEngine;

[System.Serializable]
public class SpecialRoadsModel {
	public GameStateEnum state;
	public SpecialRoadsType type; //特殊赛道类型
	public SceneAndRoad startRoad; //起点赛道
	public SceneAndRoad finishRoad; //终点赛道
    public int durationRoadCount = 5;  //持续时间赛道数量
	public SceneAndRoad[] playingRoad; //其余赛道
}
