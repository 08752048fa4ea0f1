/*
 * Serializable ad settings: one id set per ad format, plus the switches.
 */
using System;

[Serializable]
public class Ads_config {
	public Ads_id splash_id;
	public Ads_id interstitial_id;
	public Ads_id reward_id;

	public Ads_switch ads_switch;
}
