/*
 * Stores guide progress as a serializable list of string key/value pairs that GuideHelper turns
 * into JSON, with lookup, insert-or-update and clear. Alongside it sit an empty marker component,
 * which GuideLv1 looks for inside a button to place the arrow, and a panel button that hides
 * itself when clicked.
 */
using System;
using System.Linq;
using BrinoRel.UI.Component;
using UnityEngine;

public class GuidePosition : MonoBehaviour
{
}

public class GuideTextPanel : IFUIButton
{
    protected override void OnButtonClickedListenerCB()
    {
        gameObject.SetActive(false);
    }
}

[Serializable]
public class GuideData
{
    public string GetData(string key)
    {
        if (mGuideDataList == null)
        {
            // The list is created on first use, so a fresh store answers lookups instead of
            // throwing.
            mGuideDataList = new System.Collections.Generic.List<GuideDataItem>();
        }
        var item = mGuideDataList.FirstOrDefault(d =>
            {
                return d.key == key;
            });
        if (item != null)
        {
            return item.value;
        }
        // A key that is not in the list gives the empty string.
        return "";
    }

    public void SetData(string key, string value)
    {
        if (mGuideDataList == null)
        {
            mGuideDataList = new System.Collections.Generic.List<GuideDataItem>();
        }
        var item = mGuideDataList.FirstOrDefault(d =>
            {
                return d.key == key;
            });
        if (item == null)
        {
            item = new GuideDataItem();
            item.key = key;
            mGuideDataList.Add(item);
        }
        item.value = value;
    }

    public void ClearData()
    {
        if (mGuideDataList != null)
        {
            mGuideDataList.Clear();
        }
    }

    public System.Collections.Generic.List<GuideDataItem> mGuideDataList;
}

[Serializable]
public class GuideDataItem
{
    public string key;
    public string value;
}
