/*
 * Stretches this object along local z to multiplier times its height above the hook: 0.25 times 20
 * gives 5.
 */
using UnityEngine;

public class BB_TrosScaler : MonoBehaviour 
{
	public GameObject Hook;

	public float multiplier = 0.25f;

	void Start ()
	{

	}

	void Update ()
	{
		transform.localScale = new Vector3 (1, 1, multiplier * (transform.position.y - Hook.transform.position.y));
	}
}
