using UnityEngine;

public class Rotate : MonoBehaviour
{
	private void Start()
	{
		// The axis is set only here, so later changes to rotation are ignored.
		if (this.rotation == Rotate.direction.left)
		{
			this.rotateAround = Vector3.left;
		}
		else if (this.rotation == Rotate.direction.right)
		{
			this.rotateAround = Vector3.right;
		}
		else if (this.rotation == Rotate.direction.up)
		{
			this.rotateAround = Vector3.up;
		}
		else if (this.rotation == Rotate.direction.down)
		{
			this.rotateAround = Vector3.down;
		}
	}

	private void Update()
	{
		// Turns by speed degrees each frame, in local space.
		base.gameObject.transform.Rotate(this.rotateAround * this.speed);
	}

	public Rotate.direction rotation;

	private Vector3 rotateAround;

	public float speed;

	public enum direction
	{
		left,
		right,
		up,
		down
	}
}
