/*
 * Turns its object toward the highest-depth perspective camera every frame. It can optionally add
 * a half turn about Y and keep only the yaw.
 */
using UnityEngine;

/// <summary>
///     Billboard helper script. Make the attached game object always face the specified camera.
/// </summary>
public sealed class LookAtCamera : MonoBehaviour
{
	public bool flipAroundYAxis = true;

	public bool lockY = false;

	private Transform CameraT;
	private Transform T;

	// Use this for initialization
	private void Start()
	{
		// Orthographic cameras are ignored. The first perspective camera found is taken, and a
		// later one replaces it only when its depth is greater.
		float depth = 0;
		foreach (Camera current in Camera.allCameras)
		{
			if (!current.orthographic)
			{
				if (this.CameraT == null || current.depth > depth)
				{
					this.CameraT = current.transform;
					depth = current.depth;
				}
			}
		}
		this.T = base.transform;
	}

	// Update is called once per frame
	private void Update()
	{
		this.T.LookAt(this.CameraT);
		if (this.flipAroundYAxis)
		{
			this.T.rotation = Quaternion.Euler(0f, 180f, 0f)*this.T.rotation;
		}
		if (lockY)
		{
			this.T.rotation = Quaternion.Euler(0, this.T.rotation.eulerAngles.y, 0);
		}
	}
}
