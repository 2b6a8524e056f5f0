/*
 * Values mirror Direction's signs: -1 pairs with Reverse, 1 with Forward, 0 disables nothing.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
