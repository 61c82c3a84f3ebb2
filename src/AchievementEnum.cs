// Achievement keys; each name is also the achievement's save and localisation key.
public enum AchievementEnum
{
	TotalCoins,
	TotalMeters,
	TotalItems,
	TotalItemDoubleCoins,
	TotalItemMagnet,
	TotalItemShield,
	TotalItemTreasureMap,
	CombinePlaneElement,
	GetPlaneElement,
	Star3,
	BuyHeadStart,
	BuyRevive
}
