/*
 * Shows a gun shot as either a brief light flash or one particle emission, chosen by isLight,
 * whenever ShowGunShotEffect is called.
 */
using UnityEngine;

public class GunShotEffect : MonoBehaviour {

	ParticleEmitter pe;
	Light lt;
	public bool isLight;
	bool showLight = true;


	// Use this for initialization
	void OnEnable () {

		if (isLight) {
			lt = GetComponent<Light> ();
		} else {
			pe = GetComponent<ParticleEmitter> ();
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ShowGunShotEffect()
	{
					if (isLight) {
						ShowLight ();
					} else {
						EmitParticlesOnCall ();
					}
	}


	void EmitParticlesOnCall()
	{
		if(pe == null)
		{
				pe = GetComponent<ParticleEmitter>();
				if (pe != null)
					EmitParticlesOnCall();
		}
		else
		pe.Emit ();
	}

	void ShowLight()
	{
		if (showLight) {
			lt.enabled = true;
			showLight = false;
			// Cancelling first restarts the 0.2-second timer on rapid shots; the delayed call then
			// takes the else branch and turns the light off.
			CancelInvoke ("ShowLight");
			Invoke ("ShowLight", 0.2f);
				
		} else {
			lt.enabled = false;
			showLight = true;
			CancelInvoke ("ShowLight");
		}
	}
}
