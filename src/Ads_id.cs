/*
 * Serializable holder of two ad unit id strings, one per field.
 */
using System;

[Serializable]
public class Ads_id {
	public string toutiao;
    public string vivo;
}
