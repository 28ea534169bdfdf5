// The start: builds the scene as Unity's scene file would (placeholder styles and textures named
// after their fields, non-overlapping rects, no art), reads typed commands, runs frames and prints
// the last frame's draws. The tests build the scene through the same code.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	static GameObject explosion;
	static GunShotEffect[] gun;
	static int cell;

	public static void Main()
	{
		Build();
		Do("wait 0.1");
		for (string line; (line = Console.ReadLine()) != null;) Do(line);
	}

	public static void Build()
	{
		Loop.Reset();
		cell = 0;
		var camera = new GameObject("Main Camera", "MainCamera");
		camera.AddComponent<Camera>();
		var manager = camera.AddComponent<GameManager1>();
		manager.click_sound = camera.AddComponent<AudioSource>();
		manager.click_sound.name = "click";
		manager.music = camera.AddComponent<AudioSource>();
		manager.music.name = "music";
		new GameObject("ana_obj", "ana_obj").AddComponent<GoogleAnalyticsV3>();
		new GameObject("ads_obj", "ads_obj").AddComponent<UnityAdsHelper>();
		var menu = new GameObject("menu");
		var main = menu.AddComponent<main_menu>();
		Fill(main);
		Fill(menu.AddComponent<store>());
		main.share_script = menu.AddComponent<Share>();
		main.skin = new GUISkin { customStyles = Enumerable.Range(0, 10).Select(i => new GUIStyle { name = "custom" + i }).ToArray() };

		// A prefab: not in the scene until instantiated.
		explosion = new GameObject("explosion");
		Loop.scene.Remove(explosion);
		var flash = new GameObject("gun_flash");
		flash.AddComponent<Light>().enabled = false;
		var particles = new GameObject("gun_particles");
		particles.AddComponent<ParticleEmitter>();
		gun = new[] { flash.AddComponent<GunShotEffect>(), particles.AddComponent<GunShotEffect>() };
		gun[0].isLight = true;
	}

	// Each style and texture is named after its field; each rect takes the next 128x100 cell of the
	// 1280x800 layout. Level buttons are indexed 1 to 10, shields number 5, the rest 3.
	static void Fill(MonoBehaviour script)
	{
		foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			int n = f.Name.StartsWith("level") ? 11 : f.Name.StartsWith("shield") ? 5 : 3;
			if (f.FieldType == typeof(Texture2D)) f.SetValue(script, new Texture2D { name = f.Name });
			else if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle { name = f.Name });
			else if (f.FieldType == typeof(Rect)) f.SetValue(script, Cell());
			else if (f.FieldType == typeof(GUIStyle[])) f.SetValue(script, Enumerable.Range(0, n).Select(i => new GUIStyle { name = f.Name + i }).ToArray());
			else if (f.FieldType == typeof(Rect[])) f.SetValue(script, Enumerable.Range(0, n).Select(i => Cell()).ToArray());
		}
	}

	static Rect Cell() => new Rect(cell % 10 * 128, cell++ / 10 * 100, 120, 80);

	public static void Do(string line)
	{
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
		int frames = 1;
		switch (a.FirstOrDefault())
		{
			case "click":
				Loop.click = (F(1), F(2));
				// One more frame shows what the click led to.
				frames = 2;
				break;
			case "esc":
				Loop.escape = true;
				break;
			case "wait":
				frames = Math.Max(1, Loop.Frames(F(1)));
				break;
			case "enemy":
				var enemy = new GameObject("enemy", "enemy_soldier");
				enemy.transform.position = new Vector3(F(1), F(2), F(3));
				enemy.AddComponent<Collider>();
				enemy.AddComponent<enemy_controller>();
				break;
			case "barrel":
				var barrel = new GameObject("barrel");
				barrel.transform.position = new Vector3(F(1), F(2), F(3));
				barrel.AddComponent<BarelExplosion>().ref_explosion = explosion;
				break;
			case "impact":
				new GameObject("impact").AddComponent<Bullet_EffectDestroyer>();
				break;
			case "shot":
				foreach (var g in gun) g.ShowGunShotEffect();
				break;
			default:
				Console.WriteLine("commands: click X Y, esc, wait S, enemy X Y Z, barrel X Y Z, impact, shot");
				break;
		}
		for (int i = 0; i < frames; i++) Loop.Frame();
		foreach (var d in Loop.draws) Console.WriteLine(d);
	}
}
