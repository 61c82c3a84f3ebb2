public enum GameStateEnum
{
	Starting,
	Ready,
	Gaming,
	NormalGame,
	HeadStarting,
	SpecialEvent,
	Pause,
	Dead
}
