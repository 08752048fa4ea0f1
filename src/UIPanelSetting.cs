/*
 * Settings panel that binds the music, sound and volume controls to IFSoundManager and checks
 * redeem codes. Its OnBtnOperPanel routes test ops from a GM button list, which is visible only in
 * the editor or when GMainGame.MSHOW_GM_BUTTON is set. The test ops add cats, items, diamonds and
 * gold, unlock furniture, clear saved data or guide progress, and trigger ad load/show calls on
 * SDKManager. Start copies the current sound state into the controls before attaching handlers.
 */
using BrinoRel.Event;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static BrinoRel.Event.EventKit;

public class UIPanelSetting : IFUIPanel
{
    [HeaderName("音乐开关")]
    public IFUISelectButton mBtnMusic;
    [HeaderName("音效开关")]
    public IFUISelectButton mBtnSound;
    [HeaderName("音量")]
    public Slider mSliderSound;
    [HeaderName("兑换码输入框")]
    public InputField mInputField_XCode;
    [HeaderName("兑换按钮")]
    public IFUIButton mBtnExchange;

    [HeaderName("GM按钮")]
    public GameObject mGMButtonList;

    protected new void Start()
    {
        base.Start();
        // Controls take the current values before their handlers are set.
        mBtnMusic.Select= IFSoundManager.Instance.EnableMusic;
        mBtnSound.Select = IFSoundManager.Instance.EnableSound;
        mSliderSound.value= IFSoundManager.Instance.SoundVolume;
        // Clears old listeners so running Start again cannot stack duplicate handlers.
        mSliderSound.onValueChanged.RemoveAllListeners();
        mSliderSound.onValueChanged.AddListener((v) =>
        {
            // The slider value is truncated to int, so 0.7 becomes 0.
            IFSoundManager.Instance.SoundVolume = (int)v;
        });
        mBtnMusic.SetSelectedChangedHandle((selected) =>
        {
            IFSoundManager.Instance.EnableMusic = selected;
        });
        mBtnSound.SetSelectedChangedHandle((selected) =>
        {
            IFSoundManager.Instance.EnableSound = selected;
        });
        mGMButtonList.SetActive(Application.isEditor || GMainGame.MSHOW_GM_BUTTON);

        mBtnExchange.SetButtonOnClickedCallBack((obj) =>
        {
            OnExchange();
        });
    }

    /// <summary>
    /// An empty field shows a prompt. One fixed code grants 2000 diamonds and clears the field, so
    /// the same input is not redeemed twice by repeated taps. Any other text shows the invalid-code
    /// tip.
    /// </summary>
    private void OnExchange()
    {
        string xcode = mInputField_XCode.text;
        if (xcode.Length < 1)
        {
            MessageTipHelper.Instance.ShowTipMessage("请输入兑换码");
        }else if (xcode.Equals("Whosyourdaddy"))
        {
            GetItemTipHelper.Instance.TipGetDiamond(2000);
            DPlayerHelper.Instance.AddDiamond(2000);
            mInputField_XCode.text = "";
        }
        else
        {
            MessageTipHelper.Instance.ShowTipMessage("兑换码无效");
        }
    }

    public void Show(Action cb = null)
    {
        base.Show(cb);
    }
    public override void Close(Action cb = null)
    {
        base.Close(cb);
    }
    protected new void Update()
    {
        base.Update();
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "touch_test_addcat")
        {
            // Random.Range with int arguments excludes the maximum, so the cat id is
            // 100001–100010.
            int catid = 100000 + UnityEngine.Random.Range(1, 10 + 1);
            DPlayerHelper.Instance.AddNewCat(catid);
            GameScene.instance.UpdateNavItems();
            evt.Done();
        }
        else if (op == "touch_test_clear")
        {
            DPlayerHelper.Instance.ClearData();
            // Reloads the active scene so all objects rebuild from the cleared data.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else if (op == "touch_test_clearguide")
        {
            GuideHelper.Instance.ClearData();
        }
        else if (op == "touch_test_unlockfurniture")
        {
            // Covers only level-1 furniture the player lacks. It ensures a save entry exists
            // (creating the list if null and adding lv 1 only when no entry has that id), then
            // spawns the object in the scene and activates it.
            List<CD3Furniture> cd3furnitureList = CfgDataHelper.Instance.CfgCD3FurnitureList;
            for (int i = 0; i < cd3furnitureList.Count; i++)
            {
                CD3Furniture cd3furnitureItem = cd3furnitureList[i];
                if (cd3furnitureItem.lv == 1 && !DPlayerHelper.Instance.HaveFurniture(cd3furnitureItem.id))
                {
                    var p = DPlayerHelper.Instance.Data;
                    if (p.mDFurnitureList == null)
                    {
                        p.mDFurnitureList = new List<DFurniture>();
                    }
                    DFurniture? df = p.mDFurnitureList.FirstOrDefault(d => d.id == cd3furnitureItem.id);
                    if (df == null)
                    {
                        p.mDFurnitureList.Add(new DFurniture()
                        {
                            id = cd3furnitureItem.id,
                            lv = 1,
                        });
                    }
                    FurnitureObject fo = GameScene.instance.AddFurniture(cd3furnitureItem.id);
                    if(fo != null)
                    {
                        fo.gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (op == "touch_test_getitem")
        {
            List<CD2Item> cd2ItemList = CfgDataHelper.Instance.CfgCD2ItemList;
            for(int i=0;i< cd2ItemList.Count; i++)
            {
                CD2Item cd2Item = cd2ItemList[i];
                // Most items get 1000; types 101 and 102 get 10, and type 601 gets 5.
                int itemCount = 1000;
                if(cd2Item.it==101 || cd2Item.it == 102)
                {
                    itemCount = 10;
                }
                else if(cd2Item.it == 601)
                {
                    itemCount = 5;
                }
                GetItemTipHelper.Instance.TipGetItem(cd2ItemList[i].id ,itemCount);
                DPlayerHelper.Instance.AddItem(cd2ItemList[i].id, itemCount);
            }
        }
        else if (op == "touch_test_getdiamond")
        {
            GetItemTipHelper.Instance.TipGetDiamond(1000);
            DPlayerHelper.Instance.AddDiamond(1000);
        }
        else if (op == "touch_test_ad1get")
        {
            SDKManager.Instance.BDLoadNativeIntersititialAd();
        }
        else if (op == "touch_test_ad1show")
        {
            SDKManager.Instance.BDShowNativeIntersititialAd();
        }
        else if (op == "touch_test_ad2get")
        {
            SDKManager.Instance.BDLoadFullScreenVideoAd();
        }
        else if (op == "touch_test_ad2show")
        {
            SDKManager.Instance.BDShowFullScreenVideoAd();
        }
        else if (op == "touch_test_ad3get")
        {
            SDKManager.Instance.BDLoadRewardAd();
        }
        else if (op == "touch_test_ad3show")
        {
            SDKManager.Instance.BDShowRewardAd();
        }
        else if (op == "touch_test_getcoin")
        {
            // 1e5 casts exactly to 100000 gold.
            System.Numerics.BigInteger cn = new System.Numerics.BigInteger((System.UInt64)1e5);
            DPlayerHelper.Instance.AddGold(cn);
            GetItemTipHelper.Instance.TipGetCoin(cn);
        }
    }

}
