/*
 * Keeps one persistent player component: the first instance survives scene loads and loads player
 * data in Start, later instances destroy their GameObject, and each frame hands itself to
 * DPlayerHelper.Update.
 */
using BrinoRel;
using UnityEngine;

public class DPlayerComponent : MonoBehaviour
{
    static private DPlayerComponent _instance;

    private void Start()
    {
        // A second copy removes its whole GameObject, so only the first loads data and drives
        // updates.
        if (_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        //加载数据
        DPlayerHelper.Instance.LoadDPlayer();
    }

    private void Update()
    {
        DPlayerHelper.Instance.Update(this);
    }
}
