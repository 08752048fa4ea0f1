/*
 * Calls methods on the current Android activity from C# through the UnityPlayer class.
 * SetU3DGameObjectName passes a name this way, and InitSDK does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidSDK
{
    public void SetU3DGameObjectName(string name)
    {
        Cs2Java("SetU3DGameObjectName", name);
    }

    public void InitSDK()
    {

    }

    public void Cs2Java(string funcName, params object[] pas)
    {
        // Both Java handles are disposed when the using blocks end. The call is skipped when there
        // is no activity.
        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                if (currentActivity != null)
                    currentActivity.Call(funcName, pas);
            }
        }
    }
}
