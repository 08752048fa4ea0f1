/*
 * Shows the player's gold, spawns floating +value tips, and can follow a target transform
 * vertically. Update rewrites the text only when the gold string changes. It moves the panel to
 * the target's y while keeping its own x, and never lets it drop below the y it had at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIGold : IFBaseComponent
{
    [BrinoRel.HeaderName("金币Text")]
    public Text mGoldText;
    [BrinoRel.HeaderName("金币提示组件")]
    public GameObject coinObject;
    [BrinoRel.HeaderName("金币提示组件父节点")]
    public Transform CoinParent;
    Vector3 mBottomPosition;
    [BrinoRel.HeaderName("组件跟随的位置")]
    public Transform mFollowTargetTransform;
    protected string mGoldCoin;

    void Start()
    {
        base.Start();
        // The starting position becomes the lowest y the follow logic allows.
        if(mBottomPosition == Vector3.zero)
        {
            mBottomPosition = this.transform.position;
        }
    }

    void Update()
    {
        if (mGoldText != null)
        {
            var text = DPlayerHelper.Instance.GoldcoinString;
            // Caching the last string avoids assigning the Text every frame while gold is
            // unchanged.
            if (mGoldCoin != text)
            {
                mGoldCoin = text;
                mGoldText.text = mGoldCoin;
            }
        }
        if(mFollowTargetTransform!= null)
        {
            var transform = this.transform;
            Vector3 position = transform.position;
            Vector3 followTargetPosition = mFollowTargetTransform.position;
            // With a bottom y of 100, a target at y 80 keeps the panel at 100; a target at 150
            // moves it to 150.
            if(followTargetPosition.y<mBottomPosition.y)
            {
                followTargetPosition.y = mBottomPosition.y;
            }
            position.x = transform.position.x;
            position.y = followTargetPosition.y;
            this.transform.position = position;
        }

    }

    public void AddCoinTip(string value)
    {
        // The coinObject prefab must carry a UIGoldTip with mGoldNum set; the tip removes itself
        // when its animation finishes.
        GameObject newObject = Instantiate(coinObject, CoinParent);
        UIGoldTip uiGoldTip = newObject.GetComponent<UIGoldTip>();
        uiGoldTip.mGoldNum.text = string.Format("+{0}", value);
    }
}
