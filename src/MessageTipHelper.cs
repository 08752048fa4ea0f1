/*
 * Floating tip messages ("not enough gold" and the like): each call instantiates the DMessage
 * prefab under this object; the DMessage shows the text, rises and removes itself.
 */
using UnityEngine;

public class MessageTipHelper : MonoBehaviour
{
    private static MessageTipHelper _instance;
    public static MessageTipHelper Instance => _instance;

    [HeaderName("提示消息")]
    public GameObject mTipMessage;

    void Awake()
    {
        _instance = this;
    }

    public void ShowTipMessage(string message)
    {
        GameObject tipObject = GameObject.Instantiate(mTipMessage, transform);
        DMessage tip = tipObject.GetComponent<DMessage>();
        tip.SetText(message);
    }

    /// <summary>
    /// 猫爪币不足
    /// </summary>
    public void ShowTipNeedGoldMessage(string gold)
    {
        ShowTipMessage(string.Format("猫爪币不足，需要{0}猫爪币！", gold));
    }

    /// <summary>
    /// 钻石不足
    /// </summary>
    public void ShowTipNeedDiamondMessage(int diamond)
    {
        ShowTipMessage(string.Format("钻石不足，需要{0}钻石！", diamond));
    }
}
