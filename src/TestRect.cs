/*
 * Test that places a RectTransform at (100,100) with size 100x100. Holding an arrow key then
 * changes its height or width by one unit per frame.
 */
using UnityEngine;

public class TestRect : MonoBehaviour 
{
    protected RectTransform mRectTransform;

    int x = 100;
    int y = 100;
    int w = 100;
    int h = 100;
    // Use this for initialization
    void Start () 
    {
        mRectTransform = GetComponent<RectTransform>();
        mRectTransform.SetX(x).SetY(y).SetSize(w,h);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Up shrinks the height and Down grows it. Left and Right do the same for the width.
            // Because a held key acts every frame, the rate depends on the frame rate.
            h--;
            mRectTransform.SetHeight(h);
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            h++;
            mRectTransform.SetHeight(h);
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            w--;
            mRectTransform.SetWidth(w);
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            w++;
            mRectTransform.SetWidth(w);
        }
    }
}
