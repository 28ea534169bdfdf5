// Stand-in for the device's share sheet: it prints that the sheet was asked for.
using UnityEngine;

public class Share : MonoBehaviour
{
	public void CallToShare() => print("Share sheet");
}
