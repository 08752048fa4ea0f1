/*
 * Serializable app config read from the remote JSON (DConfig.app_config): refetch interval, the
 * free-diamond video wait, the master ad switch and the ad ids and switches.
 */
using System;

[Serializable]
public class AppCfg {
	public int update_seconds;
	public int fdiamond_seconds;
	public bool ads_switch;
	public Ads_config ads_config;
}
