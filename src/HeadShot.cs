using UnityEngine;

public class HeadShot : MonoBehaviour
{

	public GameObject parent_;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Relays a head hit to parent_, which needs a damage method.
	/// </summary>
	void damage()
	{
		parent_.SendMessage("damage");
	}

}
