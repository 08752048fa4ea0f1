/*
 * Base for scene objects that InputController can press: OnTouchDown marks the touch,
 * OnTouchCancel clears it, and OnTouchUp calls the empty OnTouched hook only while the mark is
 * still set, so a cancelled press never counts as a tap.
 */
using UnityEngine;

public abstract class TouchedAbleGameObject : MonoBehaviour
{
    protected bool mTouched;

    public virtual void OnTouchDown()
    {
        mTouched = true;
    }

    public virtual void OnTouchCancel()
    {
        mTouched = false;
    }

    public virtual void OnTouchUp()
    {
        if (mTouched)
        {
            mTouched = false;

            OnTouched();
        }
    }

    public virtual void OnTouched()
    {

    }
}
