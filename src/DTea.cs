/*
 * Serializable holder for a single app id string.
 */
using System;

[Serializable]
public class DTea {
    public string tea_appid;
}
