/*
 * Reward row that also sets a localized title label after the base row is filled.
 */
using UnityEngine;
using MIRORIA;

public class SlateListItemSubReward : SlateListItemReward
{
	public UISysFontLabel labelTitle;

	public override void Init(SlateRewardInfo info)
	{
		base.Init(info);
		labelTitle.Text = Localization.Localize ("SLATE_003");
	}
}
