/*
 * Walks the cat in a straight line to the point that SpineCatAnimationController.ChangeState
 * picks for STATE_Move/STATE_Run, at the speed it sets (world units per second).
 * MoveToLocation is called from inside ChangeState, before the controller has stored the new
 * state, so the walk begins on the next Update: the cat turns towards the point and, unless the
 * controller already counts as moving, Move() is called (it may pick walk or run and with that a
 * new point and speed; the walk then begins again the frame after). On arrival StopMove() puts
 * the cat back to standing. When something else changes the cat to a state other than move or
 * run, the walk is dropped.
 */
using UnityEngine;

public class SpineCatMoveController : MonoBehaviour
{
    protected SpineCatAnimationController mSpineCatAnimationController;

    protected float mMoveSpeed = 1f;
    protected Vector2 mTargetLocation;

    /// <summary>
    /// 有移动目标
    /// </summary>
    protected bool mHasTarget = false;

    /// <summary>
    /// 已开始移动(已转向)
    /// </summary>
    protected bool mMoveStarted = false;

    void Start()
    {
        mSpineCatAnimationController = GetComponent<SpineCatAnimationController>();
    }

    /// <summary>
    /// 移动到指定位置(世界坐标)
    /// </summary>
    public void MoveToLocation(Vector2 worldPos)
    {
        mTargetLocation = worldPos;
        mHasTarget = true;
        mMoveStarted = false;
    }

    /// <summary>
    /// 移动速度(每秒)
    /// </summary>
    public void SetMoveSpeed(float speed)
    {
        mMoveSpeed = speed;
    }

    void Update()
    {
        if (!mHasTarget)
        {
            return;
        }

        CatAniState state = mSpineCatAnimationController.catstate;
        if (state != CatAniState.STATE_Move && state != CatAniState.STATE_Run)
        {
            mHasTarget = false;
            return;
        }

        Vector3 position = transform.position;
        float dx = mTargetLocation.x - position.x;
        float dy = mTargetLocation.y - position.y;

        if (!mMoveStarted)
        {
            mMoveStarted = true;
            if (dx < 0)
            {
                mSpineCatAnimationController.TurnLeft();
            }
            else if (dx > 0)
            {
                mSpineCatAnimationController.TurnRight();
            }
            if (!mSpineCatAnimationController.moving)
            {
                mSpineCatAnimationController.Move();
            }
            return;
        }

        float distance = (float)System.Math.Sqrt(dx * dx + dy * dy);
        float step = mMoveSpeed * Time.deltaTime;
        if (step >= distance)
        {
            position.x = mTargetLocation.x;
            position.y = mTargetLocation.y;
            transform.position = position;

            //到达
            mHasTarget = false;
            mSpineCatAnimationController.StopMove();
        }
        else
        {
            position.x += dx / distance * step;
            position.y += dy / distance * step;
            transform.position = position;
        }
    }
}
