/*
 * Diamond marker type on TipIcon; GetItemTipHelper fetches it from the diamond icon prefab.
 */
using UnityEngine;
public class TipDiamond : TipIcon{}
