/*
 * At Start, picks a random normalized vector, keeps only the components scaled by axis and adds
 * baseDir. Each frame it then moves along that vector at speed units per second, in local space,
 * adding gravity if enabled.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public float speed	= 30;
	public bool gravity;
	private Vector3 dir;
	
	void Start ()
	{
		dir = new Vector3 (Random.Range (0.0f, 360.0f), Random.Range (0.0f, 360.0f), Random.Range (0.0f, 360.0f)).normalized;
		dir.Scale (axis);
		dir += baseDir;
	}

	void Update ()
	{
		transform.Translate (dir * speed * Time.deltaTime);
		if (gravity) {
			transform.Translate (Physics.gravity * Time.deltaTime);
		}
	}
}
