/*
 * Coin marker type on TipIcon; GetItemTipHelper fetches it from the coin icon prefab.
 */
using UnityEngine;

public class TipCoin : TipIcon{}
