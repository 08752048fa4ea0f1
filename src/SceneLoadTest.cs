/*
 * Start runs as a coroutine: three seconds after the object starts, it asks ScreenUtil to load the
 * scene named Level1, then logs a marker line.
 */
using System.Collections;
using System.Collections.Generic;
using BrinoRel.Util;
using UnityEngine;

public class SceneLoadTest : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        ScreenUtil.LoadScene("Level1");
        Debug.Log("~~~~~~~~~~");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
