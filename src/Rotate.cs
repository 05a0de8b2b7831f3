/*
 * Turns its GameObject each frame by speed degrees about one axis, which Start picks once from
 * rotation.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	private void Start()
	{
		if (rotation == direction.left)
		{
			rotateAround = Vector3.left;
		}
		else if (rotation == direction.right)
		{
			rotateAround = Vector3.right;
		}
		else if (rotation == direction.up)
		{
			rotateAround = Vector3.up;
		}
		else if (rotation == direction.down)
		{
			rotateAround = Vector3.down;
		}
	}

	private void Update()
	{
		gameObject.transform.Rotate(rotateAround * speed);
	}

	public direction rotation;

	/// <summary>
	/// Left zero if rotation matches no listed direction, so the object never turns.
	/// </summary>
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
