// What an ICT does after it fires (see ICT.Invoke): Once closes it, Idle stops it, Loop restarts it.
public enum ICTType
{
	Once,
	Idle,
	Loop
}
