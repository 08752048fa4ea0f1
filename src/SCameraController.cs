/*
 * Orthographic camera that pans by touch drag, eases toward a location or a followed cat, and
 * keeps its view inside the sprite bounds of the scene's camera collider. InputController calls
 * UpdateCamera each LateUpdate when no touchable object took the input; a press not over UI calls
 * OnTouchedScreen, which arms the drag state, and release clears it. While dragging, the world
 * point under the finger stays under it; otherwise the camera SmoothDamps toward a MoveToLocation
 * point or the target, plus a decaying fling from the last drag speed. The four bounds come from
 * OnUpdateCameraBound, which recomputes at most once per second.
 */
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.EventSystems;

public class SCameraController : MonoBehaviour
{
    private static SCameraController instance;

    /// <summary>
    /// Set by OnTouchedScreen and cleared by release or ClearTouchDown; selects the drag branch of
    /// UpdateCamera.
    /// </summary>
    private bool mTouchedDown = false;

    public static SCameraController Instance
    {
        get { return instance; }
    }

    [HeaderName("相机跟随目标")]
    public CatTouched target;

    float leftBound;
    float rightBound;
    float bottomBound;
    float topBound;

    public void FollowTargetCat(CatTouched target)
    {
        this.target = target;
    }

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Relies on InputController's Awake having run already so Instance is set.
        InputController.Instance.SetSCameraController(this);

        OnUpdateCameraBound();
    }

    protected bool mMoveToTarget;
    protected Vector3 mTargetPosition;
    /// <summary>
    /// Sets a point to ease toward; a later drag cancels it. The callback fires after 0.8 seconds
    /// of scaled time whether or not the camera has arrived.
    /// </summary>
    public void MoveToLocation(Transform transform, System.Action cb = null)
    {
        mTargetPosition = GameUtil.Instance.GetTransformCenterV3(transform);
        mMoveToTarget = true;

        StartCoroutine(Delay(cb));
    }

    private System.Collections.IEnumerator Delay(System.Action cb)
    {
        yield return new WaitForSeconds(0.8f);

        if (cb != null)
        {
            cb();
        }
    }

    protected float currentVelocity;
    protected float currentVelocityX;
    protected float currentVelocityY;

    /// <summary>
    /// World point under the finger at the moment the drag passed its 10-pixel threshold.
    /// </summary>
    protected Vector2 mCameraPosition;
    /// <summary>
    /// Finger position in world space relative to the camera, recomputed each drag frame.
    /// </summary>
    protected Vector2 mMousePositionMove;
    protected bool mMouseMove;
    protected Vector3 mMousePositionDefault = new Vector2();

    /// <summary>
    /// Screen-space lag between the finger and its smoothed copy CameraDirP; after release it
    /// decays to zero and keeps nudging the camera, giving a fling.
    /// </summary>
    protected Vector2 CameraDir;
    protected Vector2 CameraDirP = new Vector2();
    protected float CameraDirXCurrentVelocity;
    protected float CameraDirYCurrentVelocity;

    /// <summary>
    /// Real time before which OnUpdateCameraBound skips recomputing; it starts at zero so the first
    /// call after startup computes.
    /// </summary>
    protected float updateTick;

    public void UpdateCamera()
    {
        Camera main = Camera.main;

        // Release ends the drag before the branch is chosen, so the release frame already runs an
        // easing branch.
        if (GameUtil.Instance.IsTouchUp())
        {
            mTouchedDown = false;
        }

        if (mTouchedDown)
        {
            // Any drag cancels a pending MoveToLocation.
            mMoveToTarget = false;
            Vector2 touchScreenPoint;
            {
                touchScreenPoint = Input.mousePosition;
                // A finger on a touch screen overrides the mouse position.
                if (Input.touchCount > 0)
                {
                    touchScreenPoint = Input.GetTouch(0).position;
                }
                mMousePositionMove = (Vector2)(Camera.main.ScreenToWorldPoint(touchScreenPoint) - Camera.main.transform.position);

                // The lag is taken before CameraDirP is smoothed; with the touch at x 500 and
                // CameraDirP at 460, CameraDir.x becomes 40.
                float xd = touchScreenPoint.x - CameraDirP.x;
                float yd = touchScreenPoint.y - CameraDirP.y;
                CameraDirP.x = Mathf.SmoothDamp(CameraDirP.x, touchScreenPoint.x, ref CameraDirXCurrentVelocity, 0.1f);
                CameraDirP.y = Mathf.SmoothDamp(CameraDirP.y, touchScreenPoint.y, ref CameraDirYCurrentVelocity, 0.1f);
                CameraDir.x = xd;
                CameraDir.y = yd;

                if (!mMouseMove)
                {
                    float xDistance = touchScreenPoint.x - mMousePositionDefault.x;
                    float yDistance = touchScreenPoint.y - mMousePositionDefault.y;

                    float xAbsDistance = System.Math.Abs(xDistance);
                    float yAbsDistance = System.Math.Abs(yDistance);
                    // Panning starts only once the touch strays more than 10 pixels on either axis
                    // from where it went down, so the small jitter of a tap does not move the
                    // camera.
                    if (xAbsDistance > 10.0f || yAbsDistance > 10.0f)
                    {
                        mMouseMove = true;
                        GameUtil.Instance.TouchMove();
                        // Later frames place the camera at this point minus the finger's
                        // camera-relative offset, which keeps the point under the finger.
                        mCameraPosition = Camera.main.ScreenToWorldPoint(touchScreenPoint);
                    }
                }
                else
                {
                    Vector2 targetP = mCameraPosition - mMousePositionMove;
                    float x = Mathf.Clamp(targetP.x, leftBound, rightBound);
                    float y = Mathf.Clamp(targetP.y, bottomBound, topBound);
                    main.transform.position = new Vector3(targetP.x, y, main.transform.position.z);
                }
            }

            // A drag stops following the cat and closes its touch menu.
            if (target != null)
            {
                target.ClearTouchedMenu();
                target = null;
            }
        }
        else
        {
            if (mMoveToTarget)
            {
                mMouseMove = false;
                // A fresh press during a move still arms a drag; the next frame's drag branch then
                // cancels the move.
                if (GameUtil.Instance.IsTouchDown())
                {
                    if (!GameUtil.Instance.IsPointerOverGameObject())
                    {
                        GameUtil.Instance.TouchDown();
                        OnTouchedScreen();
                    }
                }

                {
                    float currentPositionX = main.transform.position.x;
                    float currentPositionY = main.transform.position.y;
                    float currentPositionLenZ = main.transform.position.z;
                    Vector3 pos = main.transform.position;

                    pos.x = mTargetPosition.x;
                    pos.y = mTargetPosition.y;

                    if (currentPositionX != pos.x)
                    {
                        // Each axis eases toward the target with a 0.5-second smoothing time and
                        // is clamped to the bounds after each step.
                        currentPositionX = Mathf.SmoothDamp(currentPositionX, pos.x, ref currentVelocityX, 0.5f);
                        currentPositionX = Mathf.Clamp(currentPositionX, leftBound, rightBound);
                    }

                    if (currentPositionY != pos.y)
                    {
                        currentPositionY = Mathf.SmoothDamp(currentPositionY, pos.y, ref currentVelocityY, 0.5f);
                        currentPositionY = Mathf.Clamp(currentPositionY, bottomBound, topBound);
                    }

                    CameraDir.x = Mathf.SmoothDamp(CameraDir.x, 0.0f, ref CameraDirXCurrentVelocity, 0.2f);
                    CameraDir.y = Mathf.SmoothDamp(CameraDir.y, 0.0f, ref CameraDirYCurrentVelocity, 0.2f);
                    // Fling: a CameraDir of 200 pixels shifts the camera 0.2 world units this
                    // frame, continuing the way the drag was moving it, while CameraDir shrinks
                    // toward zero with 0.2-second smoothing.
                    currentPositionX -= CameraDir.x * 0.001f;
                    currentPositionY -= CameraDir.y * 0.001f;
                    currentPositionY = Mathf.Clamp(currentPositionY, bottomBound, topBound);

                    // Horizontal excess beyond the bounds, as after a drag or fling, is eased back
                    // over about 0.1 seconds rather than cut off; the vertical position was
                    // already hard-clamped.
                    float _currentPositionX = Mathf.Clamp(currentPositionX, leftBound, rightBound);
                    if (currentPositionX != _currentPositionX)
                    {
                        currentPositionX = Mathf.SmoothDamp(currentPositionX, _currentPositionX, ref currentVelocity, 0.1f);
                    }

                    main.transform.position = new Vector3(currentPositionX, currentPositionY, currentPositionLenZ);
                }
                // mMoveToTarget stays set after arrival, so the camera keeps holding that point
                // and ignores the follow target until a drag clears it.
                return;
            }

            mMouseMove = false;
            if (GameUtil.Instance.IsTouchDown())
            {
                if (!GameUtil.Instance.IsPointerOverGameObject())
                {
                    GameUtil.Instance.TouchDown();
                    OnTouchedScreen();
                }
            }

            {
                float currentPositionX = main.transform.position.x;
                float currentPositionY = main.transform.position.y;
                float currentPositionLenZ = main.transform.position.z;

                // Without a target only the fling and the horizontal easing move the camera.
                if (target != null)
                {
                    Vector3 pos = main.transform.position;

                    pos.x = target.transform.position.x;
                    pos.y = target.transform.position.y;

                    if (currentPositionX != pos.x)
                    {
                        currentPositionX = Mathf.SmoothDamp(currentPositionX, pos.x, ref currentVelocityX, 0.5f);
                        currentPositionX = Mathf.Clamp(currentPositionX, leftBound, rightBound);
                    }

                    if (currentPositionY != pos.y)
                    {
                        currentPositionY = Mathf.SmoothDamp(currentPositionY, pos.y, ref currentVelocityY, 0.5f);
                        currentPositionY = Mathf.Clamp(currentPositionY, bottomBound, topBound);
                    }
                }

                CameraDir.x = Mathf.SmoothDamp(CameraDir.x, 0.0f, ref CameraDirXCurrentVelocity, 0.2f);
                CameraDir.y = Mathf.SmoothDamp(CameraDir.y, 0.0f, ref CameraDirYCurrentVelocity, 0.2f);
                currentPositionX -= CameraDir.x * 0.001f;
                currentPositionY -= CameraDir.y * 0.001f;
                currentPositionY = Mathf.Clamp(currentPositionY, bottomBound, topBound);

                float _currentPositionX = Mathf.Clamp(currentPositionX, leftBound, rightBound);
                if (currentPositionX != _currentPositionX)
                {
                    currentPositionX = Mathf.SmoothDamp(currentPositionX, _currentPositionX, ref currentVelocity, 0.1f);
                }

                main.transform.position = new Vector3(currentPositionX, currentPositionY, currentPositionLenZ);
            }
        }
    }

    public void OnTouchedScreen()
    {
        // The press point is the reference for the 10-pixel threshold; copying it to CameraDirP
        // makes the first drag frame's lag measure from the press.
        mMousePositionDefault = Input.mousePosition;
        if (Input.touchCount > 0)
        {
            mMousePositionDefault = Input.GetTouch(0).position;
        }

        CameraDirP = mMousePositionDefault;
        mMouseMove = false;
        mTouchedDown = true;

        OnUpdateCameraBound();
    }

    /// <summary>
    /// Called by InputController when a touchable object takes the press, so the camera does not
    /// also start dragging.
    /// </summary>
    public void ClearTouchDown()
    {
        mMouseMove = false;
        mTouchedDown = false;

        OnUpdateCameraBound();
    }

    public void OnUpdateCameraBound()
    {
        // Calls within a second of the last recompute keep the old bounds.
        if (Time.realtimeSinceStartup > updateTick)
        {
            updateTick = Time.realtimeSinceStartup + 1.0f;

            Bounds b = new Bounds();

            // With no collider sprite, b stays a zero-size box at the origin.
            SpriteRenderer sr = GameScene.instance.mCameraCollider;
            if (sr != null)
                b = sr.bounds;

            Camera c = Camera.main;
            float vertExtent = c.orthographicSize; // camera size        
            float horzExtent = c.aspect * vertExtent;
            // Insets the collider by half the view size so the view edges stay inside it;
            // orthographicSize 5 and aspect 2 give a half-width of 10, so a collider spanning x
            // -30 to 30 yields bounds -20 to 20.
            leftBound = b.min.x + horzExtent;
            rightBound = b.max.x - horzExtent;
            bottomBound = b.min.y + vertExtent;
            topBound = b.max.y - vertExtent;
        }
    }
}
