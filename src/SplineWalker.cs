/*
 * Moves this object along a Bezier spline over `duration` seconds, flattened onto the y = 0 plane.
 * Each Update advances `progress` (0 to 1) by the frame's share of the duration. It then applies
 * the end-of-path rule for `mode`, samples the spline at that point, and can turn the object to
 * face along the curve.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour {
	
	public BezierSpline spline;
	
	public float duration;
	
	public bool lookForward;
	
	public SplineWalkerMode mode;
	
	private float progress;
	/// <summary>
	/// In the mode that is neither Once nor Loop, this flag flips at each end so progress runs back
	/// and forth.
	/// </summary>
	private bool goingForward = true;
	
	void Update () {
        // Zeroes the y component of the current rotation quaternion each frame, before any LookAt
        // below.
        transform.rotation = new Quaternion(transform.rotation.x, 0, transform.rotation.z, transform.rotation.w);
        if (goingForward) {
			progress += Time.deltaTime / duration;
			// Past the end: Once clamps to 1; Loop wraps (1.03 becomes 0.03); the other mode
			// reflects (1.03 becomes 0.97) and reverses.
			if (progress > 1f) {
				if (mode == SplineWalkerMode.Once) {
					progress = 1f;
				}
				else if (mode == SplineWalkerMode.Loop) {
					progress -= 1f;
				}
				else {
					progress = 2f - progress;
					goingForward = false;
				}
			}
		}
		else {
			progress -= Time.deltaTime / duration;
			if (progress < 0f) {
				// Reflects an undershoot the same way, e.g. -0.02 becomes 0.02, then heads forward
				// again.
				progress = -progress;
				goingForward = true;
			}
		}

        Vector3 position = spline.GetPoint(progress);

        // Height is dropped, so the walker stays on y = 0 in its parent's space whatever the
        // spline's height.
        position = new Vector3(position.x, 0, position.z);
        transform.localPosition = position;
		if (lookForward) {

			Vector3 direction = spline.GetDirection(progress);
            // The tangent is flattened too, so LookAt only turns the object about the vertical.
            direction = new Vector3(direction.x, 0, direction.z);
            transform.LookAt(position + direction);
		}
	}
}
