/*
 * A popup that hides itself one second after Show: Show sets the countdown and activates the
 * object, and Update deactivates it once the countdown drops below zero.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIComfortTip : MonoBehaviour
{
    float mShowTime = 0;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        mShowTime -= Time.deltaTime;
        if(mShowTime<0)
        {
            gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        mShowTime = 1f;
        gameObject.SetActive(true);
    }
}
