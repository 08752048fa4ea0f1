/*
 * Serializable on/off flags, one per ad network field.
 */
using System;

[Serializable]
public class Ads_switch {
	public bool vivo;
	public bool toutiao;
}
