using UnityEngine;

public class GameManager1 : MonoBehaviour
{
	// A stored "yes" means muted, as in main_menu.
	public static bool isSoundMute;
	public static bool isMusicMute;
	public AudioSource click_sound;
	public AudioSource music;

	void Awake ()
	{
		isSoundMute = PlayerPrefs.GetString("Sound")=="yes";
		isMusicMute = PlayerPrefs.GetString("Music")=="yes";
	}
	void Start ()
	{
		music.mute = isMusicMute;
		music.Play();
	}
	void Update ()
	{
		music.mute = isMusicMute;
	}
	// Sent by every menu button.
	void Click ()
	{
		if(!isSoundMute)
		{click_sound.Play();}
	}
}
