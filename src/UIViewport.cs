/*
 * Each frame, keeps this camera's viewport on the screen area between the topLeft and bottomRight
 * transforms as seen by sourceCamera, which defaults to Camera.main.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;

	Camera mCam;
	
	void Start ()
	{
		mCam = camera;
		
		if(sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}    

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Viewport rects start at the bottom left: tl (100, 500) and br (300, 200) on a
			// 1000×1000 screen give rect (0.1, 0.2, 0.2, 0.3), with size 0.3 × fullSize.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			float screenSize = fullSize * rect.height;
			if (rect != mCam.rect) mCam.rect = rect;

			if ( mCam.orthographicSize != screenSize )
			{
				mCam.orthographicSize = screenSize ;
			}

		}
	}
}
