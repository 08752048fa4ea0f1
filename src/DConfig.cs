/*
 * Serializable outer wrapper of the remote config: app_config is a second JSON document that
 * holds an AppCfg.
 */
using System;

[Serializable]
public class DConfig {
	public string app_config;
}
