/*
 * die_viaBarel queues this script's whole game object for destruction.
 */
using UnityEngine;

public class enemy_controller : MonoBehaviour
{
	public void die_viaBarel ()
	{
		Destroy(gameObject);
	}
}
