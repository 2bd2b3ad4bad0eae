/*
 * Every half second, checks whether the particle system, including its children, is still alive.
 * Once it is not, the object is deactivated or destroyed, depending on OnlyDeactivate.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
	}
	
	IEnumerator CheckIfAlive ()
    {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true)) {
				if(OnlyDeactivate) {
					this.gameObject.SetActive(false);
				} else {
					GameObject.Destroy(this.gameObject);
				}
				break;
			}
		}
	}
}
