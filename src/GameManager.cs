using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Static, so the picked level outlives the scene load.
	/// </summary>
	public static int level_no;
}
