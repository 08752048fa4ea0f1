/*
 * Component with empty Start and Update; adding it to an object changes nothing.
 */
using BrinoRel.Util;
using UnityEngine;

public class FixedLoader : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
