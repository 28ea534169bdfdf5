using UnityEngine;

public class store : MonoBehaviour
{
	// Set by main_menu when a level is picked; while set, the store owns the screen.
	public bool is_store_selected;
	public Texture2D store_bg;
	public GUIStyle store_play_btn;
	public Rect store_play_btnR;

	void OnGUI ()
	{
		if(!is_store_selected)
		{return;}
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3((float)Screen.width/1280,(float)Screen.height/800,1));
		GUI.DrawTexture(new Rect(0,0,1280,800),store_bg);
		if(GUI.Button(store_play_btnR,"",store_play_btn))
		{Camera.main.SendMessage("Click");
			// main_menu's loading label takes the screen from here.
			is_store_selected=false;
			GetComponent<main_menu>().start_play();}
	}
}
