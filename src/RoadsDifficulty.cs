// Values index ScensesAndRoadsDatabase's road cache, which holds four entries.
public enum RoadsDifficulty
{
	Easy,
	Hard,
	Coin,
	SpecialCoin
}
