public enum GameStateEnum
{
	Starting,
	Ready,
	NormalGame,
	Gaming = NormalGame,	// the speed controller reads the normal run state under this name
	HeadStarting,
	SpecialEvent,
	Pause,
	Dead
}
