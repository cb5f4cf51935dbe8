using UnityEngine;

/// <summary>
/// Attaching this script to a camera turns it into a viewport camera.
/// Its screen rect follows the area between 2 specified bounds as seen by its source camera.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera used to project the bounds into screen space.
	/// Defaults to the main camera.
	/// </summary>
	public Camera sourceCamera;

	/// <summary>
	/// topLeft and bottomRight are the corners of the area this camera's viewport covers.
	/// </summary>
	public Transform topLeft;
	public Transform bottomRight;

	/// <summary>
	/// Multiplier applied to the viewport height to get the orthographic size.
	/// </summary>
	public float fullSize = 1.0f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		// The fallback is read once at start, so sourceCamera does not follow later changes to
		// Camera.main.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		// With either corner unset, the rect and size keep their last values. Screen y grows
		// upward, so bottomRight gives the rect's y, e.g. 1000x800 with corners
		// (100,600),(500,200) gives (0.1, 0.25, 0.4, 0.5).
		if ( topLeft != null && bottomRight != null )
		{
			// The top left and bottom right corners are transformed into screen space
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// The portion of the screen rect this camera should occupy
			Rect rect = new Rect( v0.x / Screen.width, v1.y / Screen.height, (v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height );

			// Orthographic size scaled by the viewport height
			float size = fullSize * rect.height;

			// Update the camera's rectangle
			if ( rect != mCam.rect ) mCam.rect = rect;

			// Update the camera's orthographic size
			if ( mCam.orthographicSize != size ) mCam.orthographicSize = size;
		}
	}
}
