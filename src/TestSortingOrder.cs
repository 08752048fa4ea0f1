/*
 * Sorts the SortObjects in place every frame with a selection-style pass and then gives each one
 * its rank through OnUpdateSortObject. For each slot, it walks the items after it and keeps
 * whichever beats the current pick, where items higher up or further left tend to come first.
 */
using System.Collections.Generic;
using BrinoRel.IFSprite;
using UnityEngine;

public class TestSortingOrder : MonoBehaviour 
{
    public List<SortObject> mSortingList;
	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
    void Update () 
    {
        // The field's list is sorted in place, so the order carries over from one frame to the
        // next.
        for (int i = 0; i < mSortingList.Count; i++) 
        {
            SortObject mSortI = mSortingList [i];
            Transform mCurrentTransform = mSortI.gameObject.transform;
            Transform mTargetTransform = null;
            // If mSortParentTransform is set, its position is compared instead of the object's
            // own.
            if (mSortI.mSortParentTransform != null) 
            {
                mCurrentTransform = mSortI.mSortParentTransform;
            }
            int mCurrentIndex = i;

            for (int j = i + 1; j < mSortingList.Count; j++) 
            {
                SortObject mSortJ = mSortingList[j];
                mTargetTransform = mSortJ.gameObject.transform;
                if (mSortJ.mSortParentTransform != null) 
                {
                    mTargetTransform = mSortJ.mSortParentTransform;
                }
                // A higher item wins if it is to the left, or if it is to the right by less than
                // half the vertical gap. For example, with the current pick at (0,0), (1,4) wins
                // because 2 > 1, but (3,4) does not.
                if (mTargetTransform.position.y > mCurrentTransform.position.y) 
                {
                    if (mTargetTransform.position.x < mCurrentTransform.position.x) 
                    {
                        mCurrentIndex = j;
                        mCurrentTransform = mTargetTransform;
                    } 
                    else 
                    {
                        float distance = mTargetTransform.position.x - mCurrentTransform.position.x;
                        if ((mTargetTransform.position.y - mCurrentTransform.position.y) * 0.5f > distance) 
                        {
                            mCurrentIndex = j;
                            mCurrentTransform = mTargetTransform;
                        }
                    }
                } 
                else if (mTargetTransform.position.y < mCurrentTransform.position.y && mTargetTransform.position.x < mCurrentTransform.position.x) 
                {
                    float distance = mCurrentTransform.position.x - mTargetTransform.position.x;
                    if ((mCurrentTransform.position.y - mTargetTransform.position.y) * 0.5f < distance) 
                    {
                        mCurrentIndex = j;
                        mCurrentTransform = mTargetTransform;
                    }
                }
            }

            // Swaps the winner into slot i.
            if (mCurrentIndex != i) 
            {
                SortObject temp = mSortingList[i];
                mSortingList [i] = mSortingList [mCurrentIndex];
                mSortingList [mCurrentIndex] = temp;
            }
        }

        for (int i = 0; i < mSortingList.Count; i++) 
        {
            // Rank 0 goes to the first item picked.
            mSortingList[i].OnUpdateSortObject(i);
        }
    }
}
