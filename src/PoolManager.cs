/*
 * Component with empty Start and Update; attaching it has no effect.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour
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
