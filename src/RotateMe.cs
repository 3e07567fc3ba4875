using UnityEngine;

public class RotateMe : MonoBehaviour {
	public Vector3 dir = Vector3.forward;
	public float speed = 0.5f;
	/// <summary>
	/// The rotation is per frame, not per second, so it speeds up with frame rate. It turns about dir.
	/// </summary>
	void Update ()
	{this.transform.Rotate (dir * speed);
	}
}
