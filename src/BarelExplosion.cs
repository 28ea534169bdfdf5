/*
 * On start, spawns the explosion effect, kills each enemy_soldier-tagged collider within 15 units
 * via die_viaBarel, then hides itself and destroys itself four seconds later.
 */
using UnityEngine;

public class BarelExplosion : MonoBehaviour {

	public GameObject ref_explosion;

	void Awake () {

	}

	void Start () {
		Instantiate(ref_explosion,gameObject.transform.position,Quaternion.identity);
		Collider[] colliders = Physics.OverlapSphere(transform.position,15);
		foreach (Collider hit in colliders){
				if(hit.transform.gameObject.CompareTag("enemy_soldier"))
				hit.GetComponent<enemy_controller>().die_viaBarel();	
		}
		// Hiding takes the barrel out of the scene at once, while the Destroy call removes it
		// later.
		gameObject.SetActive(false);
		Destroy(gameObject,4f);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
