/*
 * Exposes the fields of one FrameInfo as properties so other code can read and write hit results
 * through the component. SetMaxRange does nothing here; subclasses can override it.
 */
using UnityEngine;

public class WeaponRaycast : MonoBehaviour
{
	/// <summary>
	/// Every property reads and writes this one object, so changes made either way show in both.
	/// </summary>
	internal FrameInfo hitInfo = new FrameInfo();

	public Vector3 targetPoint
	{
		get { return this.hitInfo.targetPoint; }
		set { this.hitInfo.targetPoint = value; }
	}

	public Vector3 aimPoint
	{
		get { return this.hitInfo.aimPoint; }
		set { this.hitInfo.aimPoint = value; }
	}

	public bool hitSomething
	{
		get { return this.hitInfo.hitSomething; }
		set { this.hitInfo.hitSomething = value; }
	}

	public Rigidbody targetRigidbody
	{
		get { return this.hitInfo.targetRigidbody; }
		set { this.hitInfo.targetRigidbody = value; }
	}

	public virtual void SetMaxRange(float maxRange)
	{
	}
}
