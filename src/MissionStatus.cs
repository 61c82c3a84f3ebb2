/// <summary>
/// Mission status fields, numbered 0 to 5 in declaration order.
/// </summary>
public enum MissionStatus
{
	LevelTag,
	LevelProgress,
	TotalComplete,
	NormalComplete,
	DailyComplete,
	DailyRemain
}
