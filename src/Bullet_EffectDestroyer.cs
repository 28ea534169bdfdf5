using UnityEngine;

public class Bullet_EffectDestroyer : MonoBehaviour
{
	
	
	// Use this for initialization
	void Start () 
	{
		// Removes the whole impact object 0.3 seconds after it first starts.
		Destroy (gameObject, 0.3f);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
