/*
 * Keeps a waypoint list for this object. When the tracked target moves, or the left mouse button
 * is released, it asks the scene's navigator for a path from the current position and stores it
 * through SetPath. Each frame the nearest waypoint is dropped once reached, and gizmos draw what
 * remains. Nothing here moves the transform, so the list shrinks only as something else moves the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClickToMoveTest : MonoBehaviour
{

	public List<Vector2> mRoadPoint;

	public Transform mRoadTarget;
	/// <summary>
	/// Last target position seen. A path is asked for only when it changes. It starts at zero, so a
	/// target sitting exactly at the origin triggers no request until it moves.
	/// </summary>
	protected Vector3 mCPosition;

	void Update()
	{

		if (mCPosition != mRoadTarget.position) {
			mCPosition = mRoadTarget.position;
			PolyNav2D navigator2d = PolyNav2D.current;
			if (navigator2d == null) {
				// Returning here also skips the waypoint pruning below for this frame.
				Debug.LogError ("No PolyNav2D in scene!");
				return;
			}


			Vector2 endPoint = new Vector2 (mCPosition.x, mCPosition.y);
			if (!navigator2d.PointIsValid (endPoint)) {

				// An unwalkable goal is swapped for the nearest edge point, so a request is still
				// made.
				endPoint = navigator2d.GetCloserEdgePoint (endPoint);
			}

			Vector2 startPoint = new Vector2 (transform.position.x, transform.position.y);
			navigator2d.FindPath (startPoint, endPoint, SetPath);
		}




		// Move to click point
		if (Input.GetMouseButtonUp (0)) {

			PolyNav2D navigator2d = PolyNav2D.current;
			if (navigator2d == null) {
				Debug.LogError ("No PolyNav2D in scene!");
				return;
			}

			// Only x and y of this world point are used.
			Vector3 mVector = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 endPoint = new Vector2 (mVector.x, mVector.y);
			if (!navigator2d.PointIsValid (endPoint)) {
            
				endPoint = navigator2d.GetCloserEdgePoint (endPoint);
			}

			Vector2 startPoint = new Vector2 (transform.position.x, transform.position.y);
			navigator2d.FindPath (startPoint, endPoint, SetPath);
		}

		if (mRoadPoint != null && mRoadPoint.Count > 0) {
        
			Vector2 lCP = new Vector2 (transform.position.x, transform.position.y);
			Vector2 lRP = mRoadPoint [0];
			Vector2 dCharacterPoint = lCP - lRP;    
			// This compares squared distance, so 0.1 means within about 0.32 units. At most one
			// waypoint is dropped per frame.
			if (dCharacterPoint.sqrMagnitude <= 0.1f) {
				mRoadPoint.RemoveAt (0);
			}
		}
	}

	/// <summary>
	/// Path callback. When pathFound is true, the list contents are replaced by the points, and an empty
	/// array leaves no waypoints. When pathFound is false, the previous route stays.
	/// </summary>
	private void SetPath(Vector2[] points, bool pathFound)
	{
		if (pathFound) {
			if (mRoadPoint == null) {
				mRoadPoint = new List<Vector2> ();              
			}
			mRoadPoint.Clear ();
			for (int i = 0; i < points.Length; i++) {
				mRoadPoint.Add (points [i]);
			}
		}
	}

	// Show drawn path
	void OnDrawGizmos()
	{
		// Draw agents current position
		Gizmos.color = new Color(1.0F, 1.0F, 1.0F, 0.1F);
		Gizmos.DrawWireSphere(transform.position, 0.7F);

		if (mRoadPoint == null || mRoadPoint.Count < 1) { return; }

		// Draw line from agent to first path point
		Gizmos.color = new Color(1, 1, 1, 0.75f);
		Gizmos.DrawLine(transform.position, mRoadPoint[0]);

		// Draw lines between path points
		for (int i = 0; i < mRoadPoint.Count; i++)
			Gizmos.DrawLine( mRoadPoint[i], mRoadPoint[i == mRoadPoint.Count - 1 ? i : i + 1]);
	}

}
