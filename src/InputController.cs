/*
 * Per-frame touch router that decides whether a press goes to a touchable scene object or to the
 * camera. A press not over UI is raycast into 2D colliders; a hit on a TouchedAbleGameObject
 * claims the gesture and clears the camera's drag, release fires its OnTouchUp, and moving the
 * touch cancels it. When no object claims the frame, control passes to
 * SCameraController.UpdateCamera, which the camera registers through SetSCameraController in its
 * Start.
 */
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour
{
    private static InputController mInputController;

    public static InputController Instance
    {
        get { return mInputController; }
    }

    private void Awake()
    {
        // The last instance to wake becomes Instance; SCameraController reads it in Start, which
        // runs after Awake for objects loaded together.
        mInputController = this;
    }

    void Start()
    {

    }

    protected SCameraController mSCameraController;
    public void SetSCameraController(SCameraController c)
    {
        mSCameraController = c;
    }

    /// <summary>
    /// Set when a press lands on a touchable object and cleared only on release, so after a cancel
    /// no new object can be pressed until the finger lifts.
    /// </summary>
    protected bool mTouchedDown = false;

    protected TouchedAbleGameObject mCurrentTouchedGameObject;

    void Update()
    {
    }

    void LateUpdate()
    {
        Camera main = Camera.main;

        // Release with an object held: the object gets OnTouchUp and the camera is skipped this
        // frame.
        if (GameUtil.Instance.IsTouchUp())
        {
            mTouchedDown = false;
            if (mCurrentTouchedGameObject != null)
            {
                mCurrentTouchedGameObject.OnTouchUp();
                mCurrentTouchedGameObject = null;
                return;
            }
        }

        if (mTouchedDown)
        {
            // Dragging off an object cancels it instead of firing its tap; later frames of the
            // same gesture fall through to the camera.
            if (GameUtil.Instance.IsTouchMove())
            {
                GameUtil.Instance.TouchMove();
                if (mCurrentTouchedGameObject != null)
                {
                    mCurrentTouchedGameObject.OnTouchCancel();
                    mCurrentTouchedGameObject = null;
                    return;
                }
            }
        }
        else
        {
            if (GameUtil.Instance.IsTouchDown())
            {
                if (!GameUtil.Instance.IsPointerOverGameObject())
                {
                    GameUtil.Instance.TouchDown();
                    Vector2 touchWorldPoint = main.ScreenToWorldPoint(Input.mousePosition);
                    // A zero direction makes the cast test only the collider under the touch
                    // point.
                    RaycastHit2D hit = Physics2D.Raycast(touchWorldPoint, Vector2.zero);

                    if (hit.collider != null)
                    {
                        TouchedAbleGameObject touchedObject = hit.collider.GetComponent<TouchedAbleGameObject>();
                        if (touchedObject != null)
                        {
                            mCurrentTouchedGameObject = touchedObject;
                            mCurrentTouchedGameObject.OnTouchDown();
                            mTouchedDown = true;
                            // Stops the camera from treating this press as the start of a drag.
                            if (mSCameraController != null)
                            {
                                mSCameraController.ClearTouchDown();
                            }
                            return;
                        }
                    }

                }
            }
        }


        // Reached when nothing was claimed or released this frame, including presses on empty
        // space, which the camera then begins dragging.
        if (mSCameraController != null)
        {
            mSCameraController.UpdateCamera();
        }
    }
}
