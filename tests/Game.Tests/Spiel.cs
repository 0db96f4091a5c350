using System;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the levels that src/Start.cs sets up, frame by frame, in a fresh folder each test.
public abstract class Spiel
{
	protected Spiel()
	{
		string dir = Path.Combine(Path.GetTempPath(), "spiel_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		Directory.CreateDirectory("save");
		PlayerPrefs.DeleteAll();
		Screen.lockCursor = false;
		Environment.SetEnvironmentVariable("HS_WORLD_URL", "http://127.0.0.1:9/hiscore.php");
		Start.Register();
	}

	protected void Menue() { Engine.LoadNow("_main_menue"); Engine.Frame(); }

	// über das Menü, das save/profil.dat anlegt
	protected void Mission(int nr, string modus)
	{
		Menue();
		Starte(nr, modus);
	}

	// Name des Profils 1 über das Profilfenster des Menüs
	protected void Profilname(string name)
	{
		Menue();
		Do("click 262 718");
		Do("type 400 329 " + name);
		Do("click 512 489");
	}

	protected static void Starte(int nr, string modus)
	{
		PlayerPrefs.SetString("modus", modus);
		PlayerPrefs.SetInt("akt_profil", 1);
		Engine.LoadNow(new MissionData().main_mission_datei[nr]);
		Engine.Frame();
	}

	protected static void Do(string befehl) { Start.Befehl(befehl); }

	protected static bool Zeigt(string text) { return Engine.controls.Exists(c => c.Contains(text)); }

	protected static T Skript<T>() where T : Component { return GameObject.Find("_MAIN").GetComponent<T>(); }

	protected static object Feld(object o, string name) { return RuntimeServices.GetProperty(o, name); }

	// Ladung im Zielmodus: TAB, Blick auf das Teil, Klick
	protected static void Lade(string teil)
	{
		if (!Screen.lockCursor) Do("key tab");
		Vector3 p = GameObject.Find("spreng_objekt/" + teil).transform.position;
		Do("look " + p.x + " " + p.y + " " + p.z);
		Do("click 512 384");
	}

	// Ladungen Typ 1, Kreis 1 an die Teile, dann Taste z und der Countdown
	protected static void Sprenge(params string[] teile)
	{
		foreach (string teil in teile) Lade(teil);
		Do("key z");
		Do("wait 5.5");
	}
}
