/*
 * Shows a floating text message that cleans itself up. SetText must run before Start. Finishing
 * the intro clip starts the outro clip straight away, and the outro then deactivates and destroys
 * the object.
 */
using System;
using BrinoRel.UI.Ani;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DMessage : IFAnimatorPlayer
{
    protected string mText;
    new protected void Start()
    {
        base.Start();
        TextMeshProUGUI t = GetComponentInChildren<TextMeshProUGUI>();
        
        if (t != null)
        {
            // If no text was set before Start, or there is no child text component, the message
            // destroys itself instead of showing.
            if (mText == null)
            {
                Destroy(gameObject);
                return;
            }
            t.text = mText;
        } else Destroy(gameObject);  
        
    }

    // Update is called once per frame
    new protected void Update()
    {
        base.Update();
        Vector3 p = this.transform.position;
        // Moves up 128 units per second whatever the frame rate.
        p.y += Time.deltaTime * 128f;
        this.transform.position = p;
    }
    public void SetText(string message)
    {
        mText = message;
    }
    public override void PlayClipIn(Action cb = null)
    {
        base.PlayClipIn(() =>
        {
            if (cb != null) cb();
            PlayClipOut();
        });
    }
    public override void PlayClipOut(Action cb = null)
    {
        base.PlayClipOut(() =>
        {
            if (cb != null) cb();
            gameObject.SetActive(false);
            Destroy(gameObject);
        });
    }
}
