/*
 * Draws the main menu with Unity's immediate-mode GUI and moves the player through settings, a
 * quit dialog, mission selection and level selection before a level starts. A set of boolean flags
 * holds which screen is showing. Buttons in OnGUI and the Escape handler in Update change those
 * flags, and OnGUI draws every panel whose flag is set. Sound, music, unlocked-level and
 * shield-count values are read from and written to PlayerPrefs. Picking a level sets
 * GameManager.level_no and the store component's is_store_selected flag, which makes OnGUI draw
 * nothing; start_play or the shield panel's play button then loads scene "1" asynchronously.
 */
using UnityEngine;
using System.Collections;
public class main_menu : MonoBehaviour
{

	/// <summary>
	/// Horizontal and vertical scale factors from the design size to the real screen, recomputed on
	/// each OnGUI call.
	/// </summary>
	float rx = 0f;
	float ry = 0f;
	bool is_level_selection =false;
	bool is_quit_dia =false;
	bool is_mission_selection = false;
	/// <summary>
	/// Every Rect below is authored in this 1280x800 design space; on a 1920x1200 screen rx and ry
	/// both become 1.5.
	/// </summary>
	float native_width = 1280;
	float native_height = 800;
	bool is_loading =false;
	store store_script;
	/// <summary>
	/// Static, so the value survives the scene load; it stays 0 unless a shield was selected before
	/// play.
	/// </summary>
	public static int shield_value =0;
	bool is_shield_selection=false;
	int max_type_of_shields=5;
	bool is_store_prompt=false;
	bool is_setting=false;
	public GUISkin skin;
	public Texture2D bg;
	public Texture2D title;
	public Rect title_R;
	public GUIStyle play_btn;
	public Rect play_btnR;
	public GUIStyle privacy_btn;
	public Rect privacy_btnR;
	public GUIStyle settings_btn;
	public Rect settings_btnR;
	public GUIStyle rate_us_btn;
	public Rect rate_us_btnR;
	public GUIStyle share_btn;
	public Rect share_btnR;
	public GUIStyle more_games_btn;
	public Rect more_games_btnR;
	public GUIStyle store_btn;
	public Rect store_btnR;
	public GUIStyle close_btn;
	public Rect close_btnR;
	public Texture2D down_bar;
	public Rect down_barR;
	public Texture2D header_bar;
	public Rect header_barR;
	public Texture2D quit_bg;
	public Rect quit_bgR;
	public GUIStyle yes_btn;
	public Rect yes_btnR;
	public GUIStyle no_btn;
	public Rect no_btnR;
	public GUIStyle quit_more_games_btn;
	public Rect quit_more_games_btnR;
	public GUIStyle quit_rate_us_btn;
	public Rect quit_rate_us_btnR;
	public GUIStyle[] hot_games_btn;
	public Rect[] hot_games_btnR;
	public Texture2D level_selection_bg;
	public Texture2D level_selection_title;
	public Rect level_selection_titleR;
	public GUIStyle level_btn;
	public GUIStyle level_locked_btn;
	public Rect[] level_btnR;
	public GUIStyle back_btn;
	public Rect back_btnR;
	public GUIStyle[] mission_selection_btn;
	public Rect[] mission_selection_btnR;
	public GUIStyle missionb_selection_locked_btn;
	public Texture2D mission_selection_bg;
	public Texture2D mission_selection_label;
	public Rect mission_selection_labelR;
	public Rect play_btn_onShieldR;
	public GUIStyle[] shield_btn;
	public Rect[] shield_btnR;
	public GUIStyle select_btn;
	public GUIStyle buy_btn;
	public Texture2D store_propmt_bg;
	public Rect store_prompt_bgR;
	/// <summary>
	/// Indexed in step with hot_games_btnR and hot_games_btn in the quit dialog loop.
	/// </summary>
	string[] links=new string[3]{"https://play.google.com/store/apps/details?id=com.example.app.one","https://play.google.com/store/apps/details?id=com.example.app.two", "https://play.google.com/store/apps/details?id=com.example.app.three"};
	/// <summary>
	/// Highest unlocked level number, at least 1 once Start has run.
	/// </summary>
	int levels_unlocked;
	GameObject ads_obj;
	GoogleAnalyticsV3 ana_script;

	//----setting option------
	public Texture2D settings_bg;
	public Rect settings_bgR;
	bool isSoundMute;
	bool isMusicMute;
	public GUIStyle sound_btn;
	public Rect soundR;
	public GUIStyle music_btn;
	public Rect music_btnR;
	public Rect settings_backR;
	public Share share_script;

	//----new level selection----
	int selected_mission;
	public Texture2D down_texture_level;
	public Rect down_texture_levelR;
	public Texture2D header_texture_level;
	public Rect header_texture_levelR;
	/// <summary>
	/// Per-type counts read from the PlayerPrefs keys "shield_0" to "shield_4" by
	/// get_shield_count_array.
	/// </summary>
	int[] shield_count_array;
	/// <summary>
	/// -1 means no shield chosen (Awake sets it); set_btn_display stores the chosen index.
	/// </summary>
	int shield_selected =0;
	/// <summary>
	/// Static, so the analytics session starts only once per run even if this menu scene is loaded
	/// again.
	/// </summary>
	public static bool isSessionStart;

	/// <summary>
	/// A stored "yes" means muted; the button's normal state is swapped to its active style when
	/// muted or its focused style when not, so the icon matches the saved state.
	/// </summary>
	void Awake ()
	{
		// The static value would otherwise carry over from an earlier visit to the menu.
		shield_value=0;
		shield_selected=-1;
		get_shield_count_array();
		if(PlayerPrefs.GetString("Music")=="yes")
		{
			isMusicMute=true;
			music_btn.normal=music_btn.active;
		}
		else
		{
			isMusicMute=false;
			music_btn.normal=music_btn.focused;
		}
		if(PlayerPrefs.GetString("Sound")=="yes")
		{
			isSoundMute=true;
			sound_btn.normal=sound_btn.active;
		}
		else
		{
			isSoundMute=false;
			sound_btn.normal=sound_btn.focused;
		}
	}
	void Start ()
	{
		// The store component must sit on this same GameObject, because OnGUI reads it with no
		// null check.
		store_script = gameObject.GetComponent<store>();
		// On first launch, level 1 is unlocked.
		if(!PlayerPrefs.HasKey("levels_unlocked"))
		{PlayerPrefs.SetInt("levels_unlocked",1);}

		levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");
		if(GameObject.FindGameObjectWithTag("ads_obj")!=null)
		{ads_obj = GameObject.FindGameObjectWithTag("ads_obj");}
		show_Banner();
		if(GameObject.FindGameObjectWithTag("ana_obj")!=null)
		{
			ana_script = GameObject.FindGameObjectWithTag("ana_obj").GetComponent<GoogleAnalyticsV3>();
			DontDestroyOnLoad(GameObject.FindGameObjectWithTag("ana_obj"));
		}
		else
		{
			print("unable to find the analytics scruipt");
		}
		// With ads off, the bottom-row buttons sit flush with the bottom edge of the design area;
		// a button 120 high gets y = 800 - 120 = 680.
		if(!purchase_succeeded.should_show_ads)
		{
			play_btnR.y = native_height - play_btnR.height;
			settings_btnR.y = native_height - settings_btnR.height;
			rate_us_btnR.y = native_height - rate_us_btnR.height;
			share_btnR.y = native_height - share_btnR.height;
			more_games_btnR.y = native_height - more_games_btnR.height;
		}

		if(ana_script!=null)
		{
			if(!isSessionStart)
			{
				ana_script.StartSession();
				isSessionStart=true;
			}
			ana_script.LogScreen("MainMenu");
		}
	}
	
	/// <summary>
	/// Escape closes one layer at a time, checked in order: settings, level selection, mission
	/// selection. Otherwise it toggles the quit dialog and requests an ad, so Escape on the open
	/// dialog closes it and also requests an ad.
	/// </summary>
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(is_setting)
			{
				is_setting=false;
			}
			else if(is_level_selection)
			{
				is_level_selection=false;
			}
			else if (is_mission_selection)
			{
				is_mission_selection=false;
			}
			else
			{
				is_quit_dia=!is_quit_dia;
				UnityAdsHelper.ShowAd();
			}
		}
	}

	void OnGUI ()
	{
		if(is_loading)
		{
			GUI.Label(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 20, 0f, 0f), "Loading...", skin.customStyles[3]);
			skin.customStyles[3].fontSize = 52;
		}
		else
		{
			// While the store flag is set, the menu draws nothing at all.
			if(store_script.is_store_selected)
			{return;}

			rx = Screen.width/native_width;
			ry = Screen.height/native_height;
			// Stretches design coordinates to the screen on each axis separately, so aspect ratio
			// is not kept.
			GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(rx,ry,1));
			// The main menu shows only when no other panel's flag is set.
			if(!is_level_selection && !is_quit_dia && !is_mission_selection && !is_store_prompt&& !is_setting)
			{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
				GUI.DrawTexture(down_barR,down_bar);
				GUI.DrawTexture(header_barR,header_bar);
				GUI.DrawTexture(title_R,title);
				if(GUI.Button(play_btnR,"",play_btn))
				{Camera.main.SendMessage("Click");
					is_mission_selection=true;
				}
				if(GUI.Button(privacy_btnR,"",privacy_btn))
				{Camera.main.SendMessage("Click");
					Application.OpenURL("http://www.studio.example/privacypolicy.html");
				}
				if(GUI.Button(settings_btnR,"",settings_btn))
				{Camera.main.SendMessage("Click");
					is_setting=true;
				}
				if(GUI.Button(rate_us_btnR,"",rate_us_btn))
				{Camera.main.SendMessage("Click");
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app.main");
				}
				if(GUI.Button(more_games_btnR,"",more_games_btn))
				{Camera.main.SendMessage("Click");
					Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
				}
				if(GUI.Button(share_btnR,"",share_btn))
				{Camera.main.SendMessage("Click");
					share_script.CallToShare();
				}
				if(GUI.Button(close_btnR,"",close_btn))
				{Camera.main.SendMessage("Click");
					is_quit_dia=true;
					UnityAdsHelper.ShowAd();}
				
			}
			if(is_setting)
			{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
				GUI.DrawTexture(settings_bgR,settings_bg);
				if(GUI.Button(soundR,"",sound_btn))
				{
					// Each toggle updates the local flag, the PlayerPrefs string ("yes" or "no")
					// and GameManager1's static flag together, so the setting persists and also
					// reaches the game.
					if(!isSoundMute)
					{
						Camera.main.SendMessage("Click");
						sound_btn.normal=sound_btn.active;
						isSoundMute=true;
						PlayerPrefs.SetString("Sound","yes");
						GameManager1.isSoundMute=true;
					}
					else
					{
						Camera.main.SendMessage("Click");
						sound_btn.normal=sound_btn.focused;
						isSoundMute=false;
						PlayerPrefs.SetString("Sound","no");
						GameManager1.isSoundMute=false;
					}
				}
				if(GUI.Button(music_btnR,"",music_btn))
				{
					if(!isMusicMute)
					{
						Camera.main.SendMessage("Click");
						music_btn.normal=music_btn.active;
						isMusicMute=true;
						PlayerPrefs.SetString("Music","yes");
						GameManager1.isMusicMute=true;
					}
					else
					{
						Camera.main.SendMessage("Click");
						music_btn.normal=music_btn.focused;
						isMusicMute=false;
						PlayerPrefs.SetString("Music","no");
						GameManager1.isMusicMute=false;
					}
				}
				if(GUI.Button(settings_backR,"",back_btn))
				{Camera.main.SendMessage("Click");
					is_setting=false;
				}
			}
			// Drawn without a full-screen background, over whatever is behind it; the main menu
			// itself is hidden by the check above.
			if(is_quit_dia)
			{
				GUI.DrawTexture(quit_bgR,quit_bg);
				if(GUI.Button(yes_btnR,"",yes_btn))
				{Camera.main.SendMessage("Click");
					Application.Quit();}
				if(GUI.Button(no_btnR,"",no_btn))
				{Camera.main.SendMessage("Click");
					is_quit_dia=false;}
				if(GUI.Button(quit_more_games_btnR,"",quit_more_games_btn))
				{Camera.main.SendMessage("Click");
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");}
				if(GUI.Button(quit_rate_us_btnR,"",quit_rate_us_btn))
				{Camera.main.SendMessage("Click");
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app.main");}
				// The loop count comes from hot_games_btnR, but the same index reads hot_games_btn
				// and links, so those arrays need at least as many entries; links holds three.
				for(int i=0;i<hot_games_btnR.Length;i++)
				{
					if(GUI.Button(hot_games_btnR[i],"",hot_games_btn[i]))
					{Camera.main.SendMessage("Click");
						Application.OpenURL(links[i]);
					}
				}
			}

			//***MISSION SELECTION****
			if(is_mission_selection)
			{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),mission_selection_bg);
				GUI.DrawTexture(header_texture_levelR,header_texture_level);
				GUI.DrawTexture(down_texture_levelR,down_texture_level);
				for(int i=0;i<mission_selection_btnR.Length;i++)
				{
					// Mission i opens once levels_unlocked is greater than i*10: mission 0 is
					// always open, mission 1 needs 11, mission 2 needs 21.
					if(levels_unlocked>i*10)
					{
						if(GUI.Button(mission_selection_btnR[i],"",mission_selection_btn[i]))
						{Camera.main.SendMessage("Click");
							selected_mission=i;
							is_mission_selection=false;
							is_level_selection=true;
							UnityAdsHelper.ShowAd();}}
					else
					{
						if(GUI.Button(mission_selection_btnR[i],"",missionb_selection_locked_btn))
						{Camera.main.SendMessage("Click");}
					}
				}
				if(GUI.Button(back_btnR,"",back_btn))
				{Camera.main.SendMessage("Click");
					is_mission_selection=false;
					is_level_selection=false;}
				
				// This runs on every OnGUI event while the panel is open, not once per visit.
				if(ana_script!=null)
				{
					ana_script.LogScreen("MissionSelection");
				}
			}
			
			//******LEVEL SELECTION******
			if(is_level_selection)
			{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),level_selection_bg);
				GUI.DrawTexture(header_texture_levelR,header_texture_level);
				GUI.DrawTexture(down_texture_levelR,down_texture_level);
				// m is the absolute level number. For mission 2, buttons labelled 1 to 10 map to
				// levels 21 to 30.
				int m=1+selected_mission*10;
				// i runs from 1 to 10 and indexes level_btnR directly, so that array needs at
				// least 11 entries.
				for(int i=1;i<=10;i++)
				{
					if(levels_unlocked>=m)
					{if(GUI.Button(level_btnR[i],"",level_btn))
						{Camera.main.SendMessage("Click");
							GameManager.level_no=m;
							// From the next OnGUI call, the early return above hides the whole
							// menu.
							store_script.is_store_selected=true;
						}
						GUI.Label(level_btnR[i],i.ToString(),skin.customStyles[2]);
					}
					else
					{if(GUI.Button(level_btnR[i],"",level_locked_btn))
						{Camera.main.SendMessage("Click");}}
					m++;
				}
				if(GUI.Button(back_btnR,"",back_btn))
				{Camera.main.SendMessage("Click");
					is_level_selection=false;
					is_mission_selection=true;}
				
				if(ana_script!=null)
				{
					ana_script.LogScreen("LevelSelection");
				}
			}
			// Each shield shows its count. A Buy button appears when the count is 0 or less,
			// otherwise a Select button; both sit 270 units below the shield button.
			if(is_shield_selection)
			{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
				for(int i = 0;i<shield_count_array.Length;i++)
				{
					if(GUI.Button(shield_btnR[i],"",shield_btn[i]))
					{Camera.main.SendMessage("Click");
					}
					GUI.Label(shield_btnR[i],shield_count_array[i].ToString(),skin.customStyles[9]);
					if(shield_count_array[i]<=0)
					{
						if(GUI.Button(new Rect(shield_btnR[i].x,shield_btnR[i].y+270,250,60),"",buy_btn))
						{Camera.main.SendMessage("Click");}
					}
					else
					{
						if(GUI.Button(new Rect(shield_btnR[i].x,shield_btnR[i].y+270,250,60),"",select_btn))
						{Camera.main.SendMessage("Click");
							set_btn_display(i);}
					}
				}
				if(GUI.Button(play_btn_onShieldR,"",play_btn))
				{Camera.main.SendMessage("Click");
					is_loading=true;
					show_ads();
					if(shield_selected !=-1)
					{
						// Shield index 0 gives 100 and index 2 gives 140; with nothing selected,
						// shield_value keeps the 0 set in Awake.
						shield_value=100+shield_selected*20;
					}
					StartCoroutine(load_level());
				}
			
				if(ana_script!=null)
				{
					ana_script.LogScreen("Store");
				}
			}
			// Yes and No both return to mission selection; Yes also sets the store flag, which
			// hides the menu.
			if(is_store_prompt)
			{
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
				GUI.DrawTexture(store_prompt_bgR,store_propmt_bg);
				if(GUI.Button(yes_btnR,"",yes_btn))
				{Camera.main.SendMessage("Click");
					is_store_prompt=false;
					is_mission_selection=true;
					store_script.is_store_selected=true;}
				if(GUI.Button(no_btnR,"",no_btn))
				{Camera.main.SendMessage("Click");
					is_store_prompt=false;is_mission_selection=true;}
			}
		}
	}
	/// <summary>
	/// is_loading is set before this starts, so the loading label shows until the scene switch.
	/// </summary>
	IEnumerator load_level()
	{
		AsyncOperation async = Application.LoadLevelAsync("1");
		yield return async;
	}
	/// <summary>
	/// Missing keys are written as 0 first, so every type has a stored count from then on.
	/// </summary>
	public void get_shield_count_array()
	{
		shield_count_array = new int[max_type_of_shields];
		for(int i=0;i<max_type_of_shields;i++)
		{
			if(!PlayerPrefs.HasKey("shield_"+i.ToString()))
			{PlayerPrefs.SetInt("shield_"+i.ToString(),0);}
			shield_count_array[i] = PlayerPrefs.GetInt("shield_"+i.ToString());
		}
	}
	/// <summary>
	/// The chosen shield gets its focused style and all the others their active style, so exactly
	/// one looks selected.
	/// </summary>
	public void set_btn_display(int selected_item)
	{
		for(int i=0;i<shield_count_array.Length;i++)
		{
			if(i == selected_item)
			{
				shield_btn[i].normal = shield_btn[i].focused;
				shield_selected=i;
			}
			else
			{
				shield_btn[i].normal = shield_btn[i].active;
			}
		}
	}
	/// <summary>
	/// level_no falls back to levels_unlocked when it is 0 or when level selection is not open.
	/// Outside that panel, the highest unlocked level is the one that plays.
	/// </summary>
	public void start_play()
	{
		if(GameManager.level_no==0)
		{GameManager.level_no=levels_unlocked;}
		if(!is_level_selection)
		{GameManager.level_no=levels_unlocked;}
		
		is_loading=true;
		show_ads();
		StartCoroutine(load_level());
	}
	/// <summary>
	/// Does nothing when no object tagged "ads_obj" was found in Start.
	/// </summary>
	public void show_ads()
	{
		if(ads_obj!=null)
		{ads_obj.SendMessage("ShowInterstitial");}
	}
	public void show_Banner()
	{
		if(ads_obj!=null)
		{
			ads_obj.SendMessage("ShowBanner");
		}
	}
}
