using UnityEngine;

/// <summary>
/// Cubic Bezier curves joined end to end: points 0-3 make the first curve, 3-6 the next, and so on,
/// relative to the spline's position; t runs from 0 to 1 along the whole spline.
/// </summary>
public class BezierSpline : MonoBehaviour {

	public Vector3[] points;

	public bool Loop;

	public Vector3 GetPoint(float t){
		int i = Curve (ref t);
		float u = 1f - t;
		return transform.position + u * u * u * points [i] + 3f * u * u * t * points [i + 1] + 3f * u * t * t * points [i + 2] + t * t * t * points [i + 3];
	}

	public Vector3 GetDirection(float t){
		int i = Curve (ref t);
		float u = 1f - t;
		return (3f * u * u * (points [i + 1] - points [i]) + 6f * u * t * (points [i + 2] - points [i + 1]) + 3f * t * t * (points [i + 3] - points [i + 2])).normalized;
	}

	// Turns t along the spline into t along one curve, and returns that curve's first point.
	int Curve(ref float t){
		int curves = (points.Length - 1) / 3;
		if (t >= 1f) {
			t = 1f;
			return (curves - 1) * 3;
		}
		t = Mathf.Clamp01 (t) * curves;
		int i = (int)t;
		t -= i;
		return i * 3;
	}
}
