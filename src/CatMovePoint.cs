/*
 * Keeps the most recently awakened instance in a static field and picks a random transform from
 * its assigned list of points.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatMovePoint : MonoBehaviour
{
    private static CatMovePoint _instance;
    public List<Transform> mCatMovePoint;
    public static CatMovePoint Instance => _instance; 
    
    private void Awake()
    {
        _instance = this;
    }
    public Transform GetRandomMovePoint(){
        if(mCatMovePoint != null && mCatMovePoint.Count > 0){
            // Unity's integer Range excludes the maximum, so n stays within 0 to Count minus one.
            int n = Random.Range(0, mCatMovePoint.Count);
            return mCatMovePoint[n];
        }
        return null;
    }
}
