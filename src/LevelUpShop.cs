/*
 * Ties this shop item to the "LevelUp" billing id each time it is enabled.
 */
using Studio;

public class LevelUpShop : InAppItem
{
	private void OnEnable()
	{
		base.OnEnable();
		string skuReference = "LevelUp";
		SetBillingId(skuReference);
	}
}
