/*
 * Plain bonus container for a plane, with every value starting at zero. HangarModel.PlaneStats
 * gets one from InvStat.CaculateStatsModel after adding up its parts' stats.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class  PlaneStatsModel
{
	//首冲礼包减免率
	public float headStartPrice = 0 ;
	//复活价格减免率
	public float revivalPrice = 0 ;
	//增加磁铁持续时间
	public float increaseMagnetTime = 0;
	//增加宝图时间比率
	public float increaseTreasureMapTime = 0;
	//增加双倍时间比率
	public float increaseX2Time = 0;
	//增加盾持续时间比率
	public float increaseShieldTime = 0;
	//金钱获取增加%
	public float increaseGoldCoinPencentage = 0;
	//道具刷新增加%
	public float increaseItemPencentage = 0;
	//基础速度增加
	public float increasePlaneBaseSpeed = 0;
	//飞机刹车速度增加%
	public float increasePlaneBreak = 0;
	//飞机加速度增加%
	public float increasePlaneAcceleration = 0;
}
