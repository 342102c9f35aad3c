using UnityEngine;

/// <summary>
/// The properties read and write hitInfo directly. SetMaxRange does nothing here; subclasses may
/// override it.
/// </summary>
public class WeaponRaycast : MonoBehaviour
{
	internal FrameInfo hitInfo = new FrameInfo();

	public Vector3 targetPoint
	{
		get { return this.hitInfo.qbt; }
		set { this.hitInfo.qbt = value; }
	}

	public Vector3 aimPoint
	{
		get { return this.hitInfo.qbu; }
		set { this.hitInfo.qbu = value; }
	}

	public bool hitSomething
	{
		get { return this.hitInfo.qbv; }
		set { this.hitInfo.qbv = value; }
	}

	public Rigidbody targetRigidbody
	{
		get { return this.hitInfo.qbw; }
		set { this.hitInfo.qbw = value; }
	}

	public virtual void SetMaxRange(float maxRange)
	{
	}
}
