/*
 * A singleton that drives the on-screen guide: a pointing hand, a text box placed above or below
 * it, and a full-screen click layer whose callback moves a guide forward. It also keeps guide
 * progress as a GuideData that is cached in memory and stored in PlayerPrefs as JSON. Reads load
 * the cache on first use. Writes only change the cache and raise a dirty flag, and Update later
 * writes it out. GetGuideData should run before SaveGuideData, because a save on an unloaded cache
 * starts from an empty store and the next flush replaces what was stored.
 */
using System;
using DG.Tweening;
using BrinoRel.Engine;
using BrinoRel.Network.Data;
using BrinoRel.UI.Component;
using BrinoRel.UI.Window;
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.UI;

public class GuideHelper : MonoBehaviour
{
    private static GuideHelper _instance;
    public static GuideHelper Instance => _instance;

    [HeaderName("引导的手")]
    public GameObject mGuideHand;

    [HeaderName("引导的文字组件")]
    public GameObject mGuideTextObject;

    [HeaderName("引导的文字说明")]
    public Text mGuideText;

    [HeaderName("引导的文字中间位置")]
    public Transform mGuideTextPositionMiddle;

    [HeaderName("引导的文字上面位置")]
    public Transform mGuideTextPositionTop;

    [HeaderName("引导的文字下面位置")]
    public Transform mGuideTextPositionBottom;

    [HeaderName("引导的点击层")]
    public IFUIButton mGuideClickPanel;

    private void Awake()
    {
        _instance = this;

        mGuideClickPanel.SetButtonHandleCustom();
    }

    private static readonly string GuideKey = "GuideData";
    /// <summary>
    /// This flag is static and never written to PlayerPrefs, so it is false on every launch until
    /// GuideLv1 calls AllDone again.
    /// </summary>
    private static bool mGuideAllDone = false;
    public static bool GuideAllDone=>mGuideAllDone;
    public static void AllDone()
    {
        mGuideAllDone = true;
    }

    private float mSaveTick;
    private bool mNeedSave;
    private GuideData mGuideData;
    private void Update()
    {
        mSaveTick += Time.deltaTime;
        // mSaveTick only grows and is never reset, so once the first second has passed any pending
        // change is written on the next frame.
        if (mNeedSave && mSaveTick > 1f)
        {
            mNeedSave = false;
            SaveData();
        }
    }

    public void ShowHandArrow(Transform target)
    {
        mGuideHand.transform.position = target.position;
        mGuideHand.SetActive(true);
    }

    public void ShowText(string str)
    {
        mGuideTextObject.SetActive(true);
        mGuideText.text = str;

        UpdateTextObjectPosition();
    }

    public void HideAll()
    {
        mGuideHand.SetActive(false);
        mGuideTextObject.SetActive(false);

        mGuideClickPanel.gameObject.SetActive(false);
    }

    public void HideArrow()
    {
        mGuideHand.SetActive(false);
    }

    public void HideText()
    {
        mGuideTextObject.SetActive(false);
    }

    public void HideClickPanel()
    {
        mGuideClickPanel.gameObject.SetActive(false);
    }

    public void UpdateTextObjectPosition()
    {
        // While the hand is hidden, the text keeps its last position.
        if (mGuideHand.activeInHierarchy)
        {
            var pos = mGuideHand.transform.position;
            pos.x = 0f;
            // A hand below the middle marker puts the text at the top marker; otherwise the text
            // goes to the bottom marker, which keeps the two apart.
            if (mGuideHand.transform.position.y < mGuideTextPositionMiddle.position.y)
            {
                pos.y = mGuideTextPositionTop.transform.position.y;
            }
            else
            {
                pos.y = mGuideTextPositionBottom.transform.position.y;
            }
            mGuideTextObject.transform.position = pos;
            // x is zeroed again in local space so the text is centered in its parent rather than
            // placed at world x 0.
            var localPos = mGuideTextObject.transform.localPosition;
            localPos.x = 0f;
            mGuideTextObject.transform.localPosition = localPos;
        }
    }

    public void SetClickCallBack(Action<GameObject> cb)
    {
        mGuideClickPanel.SetButtonOnClickedCallBack(cb);
        mGuideClickPanel.gameObject.SetActive(true);
    }

    private void SaveData()
    {
        if (mGuideData != null)
        {
            string data = JsonUtility.ToJson(mGuideData);
            PlayerPrefs.SetString(GuideKey, data);
        }
    }

    /// <summary>
    /// Any parse failure or null result falls back to an empty store. That store is then cached, so
    /// later calls skip PlayerPrefs.
    /// </summary>
    public string GetGuideData(string key)
    {
        if (mGuideData != null)
        {
            return mGuideData.GetData(key);
        }
        var data = PlayerPrefs.GetString(GuideKey,"");
        GuideData store = null;
        try
        {
            store = JsonUtility.FromJson<GuideData>(data);
        }
        catch
        {

        }
        if (store == null)
        {
            store = new GuideData();
        }
        mGuideData = store;
        return store.GetData(key);
    }

    public int GetGuideDataInt(string guideKey)
    {
        string value = GetGuideData(guideKey);
        if (value != null)
        {
            try
            {
                // Empty or non-numeric text throws and the exception is caught; for example, "12"
                // gives 12 and "" gives 0.
                return Int32.Parse(value);
            }
            catch
            {
            }
        }
        return 0;
    }

    public float GetGuideDataFloat(string guideKey)
    {
        string value = GetGuideData(guideKey);
        if (value != null)
        {
            try
            {
                return Single.Parse(value);
            }
            catch
            {
            }
        }
        return 0f;
    }

    public void SaveGuideData(string key, string value)
    {
        if (mGuideData == null)
        {
            mGuideData = new GuideData();
        }
        mGuideData.SetData(key, value);
        mNeedSave = true;
    }

    public void ClearData()
    { 
        if (mGuideData != null)
        {
            // Only the cache is emptied here. The change reaches PlayerPrefs on a later Update,
            // and GuideAllDone is left unchanged.
            mGuideData.ClearData();

            HideAll();
            mNeedSave = true;
        }
    }
}
