// Screens of the main menu. UI3DCameraControl indexes its camera points and panels by the value;
// a negative value means the main camera point. Names match the camera points' object names.
public enum UIIdentifier
{
	Unknown = -2,
	Main = -1,
	Hangar = 0,
	Bank,
	Constractor,
	Details,
	Online,
	Rank
}
