/*
 * Checks about once a second whether area 2 is unlocked and, once it is, destroys this component's
 * GameObject.
 */
using UnityEngine;

public class Area2UnlockedCheck : MonoBehaviour
{
    float mCheckTick = 0f;
    private void Update()
    {
        mCheckTick -= Time.deltaTime;
        if (mCheckTick < 0f)
        {
            mCheckTick = 1f;
            bool unlocked = DPlayerHelper.Instance.IsUnlockedArea2();
            if (unlocked)
            {
                Destroy(gameObject);
            }
        }
    }
}
