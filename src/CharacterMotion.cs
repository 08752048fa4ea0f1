/*
 * Turns the character to face left or right by the sign of horizontal input and sends the input's
 * size to the Animator's "Forward" parameter.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour {

	Animator animator;

	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update ()
	{
		float move = Input.GetAxis("Horizontal");

		var currRot = transform.localEulerAngles;

		// Zero input leaves the facing as it was.
		if (move < 0)
		{
			currRot.y = 180;

		} else if (move > 0)
		{
			currRot.y = 0;
			
		};

		transform.localRotation = Quaternion.Euler( currRot);
		
		animator.SetFloat("Forward", Mathf.Abs(move));
	}
}
