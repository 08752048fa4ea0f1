/*
 * Loops the image material's _GrayscaleAmount from 0 up to 1 once per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUIEffect : MonoBehaviour {
    public Image mTestImage;

    public float t = 0;
	void Start ()
    {
        mTestImage = GetComponent<Image>();
        // A copy is made so the change does not alter the shared material used by other images.
        mTestImage.material = Instantiate(mTestImage.material);
    }
	
	void Update ()
    {
        t += Time.deltaTime;
        if (t > 1)
        {
            t = 0;
        }
        mTestImage.material.SetFloat("_GrayscaleAmount", t);
    }
}
