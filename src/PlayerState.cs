// Online player states, sent as int; the order matters (>= Loaded means loading is done).
public enum PlayerState
{
	Idle,
	Waiting,
	Loading,
	Loaded,
	Ready,
	Alive,
	Dead
}
