// Scenery kinds. The theme values are the ones drawn at random; CommonScene, SceneSwicher and
// Last_Do_Not_Use never are.
public enum SceneTypes
{
	None,
	CommonScene,
	SceneSwicher,
	Theme1,
	Theme2,
	Last_Do_Not_Use
}
