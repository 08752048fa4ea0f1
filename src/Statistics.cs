/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class Statistics : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
