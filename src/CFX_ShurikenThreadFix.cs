using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;
	
	/// <summary>
	/// Turns off emission on every particle system here and in children, then one frame later
	/// re-enables it and plays each one with its children.
	/// </summary>
	void OnEnable ()
	{
		systems = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem ps in systems) {
			ps.enableEmission = false;
		}
		StartCoroutine ("WaitFrame");
	}
	IEnumerator WaitFrame ()
	{
		yield return null;
		foreach (ParticleSystem ps in systems) {
			ps.enableEmission = true;
			ps.Play (true);
		}
	}
}
