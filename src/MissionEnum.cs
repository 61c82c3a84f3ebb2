// Mission keys; each name is also the mission's save and localisation key.
// MissionManager treats every key from DailyMissionItem1 on as a daily mission, so daily keys stay last.
public enum MissionEnum
{
	TotalCoins,
	OneCoins,
	TotalMeters,
	OneMeters,
	TotalItems,
	OneItems,
	TotalItemDoubleCoins,
	OneItemDoubleCoins,
	TotalItemMagnet,
	OneItemMagnet,
	TotalItemShield,
	OneItemShield,
	TotalItemTreasureMap,
	OneItemTreasureMap,
	BuyHeadStart,
	BuyRevive,
	CombinePlaneElement,
	GetPlaneElement,
	Star3,
	FacebookShare,
	FacebookInvite,
	DailyMissionItem1
}
