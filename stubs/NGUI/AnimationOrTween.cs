// Stand-in for NGUI's AnimationOrTween enums (outside library, absent here): play direction and enable condition.
namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
	public enum EnableCondition { DoNothing, EnableThenPlay }
}
