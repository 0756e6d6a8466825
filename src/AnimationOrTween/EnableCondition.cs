/*
 * Three conditions numbered 0 to 2; DoNothing is the default zero.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
