/*
 * The start: plays the engine's part. Registers the levels, builds each scene's objects as
 * Unity's inspector would, loads _main_menue and reads one command a line from standard input.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Start
{
	// je Mission: Mindestquote und Vorrat der Typen 1 - 4
	static readonly int[] mindest_quote = { 0, 50, 60, 70, 80 };
	/// <summary>
	/// Row n is mission n and column t-1 is explosive type t, with row 0 unused. Mission 3, for
	/// instance, gets 8, 5, 3 and 1 charges of types 1 to 4 and, from mindest_quote, needs a quota
	/// of 70.
	/// </summary>
	static readonly int[,] vorrat = { { 0, 0, 0, 0 }, { 6, 4, 2, 1 }, { 6, 4, 2, 1 }, { 8, 5, 3, 1 }, { 8, 6, 3, 2 } };

	public static void Register()
	{
		Engine.RegisterLevel("_main_menue", Baue_Menue);
		// It is built with new rather than AddComponent, so Engine never registers it; only its
		// field initializers are read for the level names.
		MissionData daten = new MissionData();
		for (int n = 1; n <= daten.mission_anzahl; n++)
		{
			// Each pass gets its own copy because the lambdas run later. If they captured n, every
			// level would see the final value mission_anzahl + 1, which is past the end of the
			// array.
			int nr = n;
			Engine.RegisterLevel(daten.main_mission_datei[n], () => Baue_Mission(nr, daten.main_mission_datei[nr]));
		}
		Engine.RegisterLevel("_splashende", () => { });
	}

	static void Baue_Menue()
	{
		GameObject main = new GameObject("_MAIN");
		main.AddComponent<MissionData>();
		main.AddComponent<MainMenueScript>().customSkin = new GUISkin();
		main.AddComponent<HiscoreScript>().customSkin = new GUISkin();
		new GameObject("MAIN_VAR").AddComponent<MainVarScript>();
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<Skybox>();
	}

	static void Baue_Mission(int nr, string datei)
	{
		GameObject main = new GameObject("_MAIN");
		main.AddComponent<MissionData>();
		DialogScript dialog = main.AddComponent<DialogScript>();
		dialog.customSkin = new GUISkin();
		dialog.zuendkastenSkin = new GUISkin();
		ZuenderScript zuender = main.AddComponent<ZuenderScript>();
		zuender.mission_nr = nr;
		zuender.mission_datei = datei;
		zuender.mindest_quote = mindest_quote[nr];
		// Index 0 of count_sprengstoff stays 0. For mission 4, types 1 to 4 receive 8, 6, 3 and 2.
		for (int typ = 1; typ <= 4; typ++) zuender.count_sprengstoff[typ] = vorrat[nr, typ - 1];
		HiscoreScript hs = main.AddComponent<HiscoreScript>();
		hs.customSkin = new GUISkin();
		// Only a non-empty HS_WORLD_URL replaces the script's own hs_world_url value.
		string url = Environment.GetEnvironmentVariable("HS_WORLD_URL");
		if (!string.IsNullOrEmpty(url)) hs.hs_world_url = url;
		main.AddComponent<ScreenshotScript>();

		GameObject spieler = Objekt("First Person Controller", null, new Vector3(0, 1, 0), false);
		Objekt("Main Camera", spieler, new Vector3(0, 0.8f, 0), false).AddComponent<Camera>();
		GameObject ziel = Objekt("spreng_objekt", null, new Vector3(0, 0, 20), false);
		// Four visible parts sit at local x = (i - 2.5) * 4, that is -6, -2, 2 and 6, two units
		// up, under spreng_objekt at z = 20.
		for (int i = 1; i <= 4; i++) Objekt("teil_" + i, ziel, new Vector3((i - 2.5f) * 4, 2, 0), true);
		GameObject portale = Objekt("portale", null, new Vector3(0, 0, 0), false);
		Objekt("Portal Nord", portale, new Vector3(0, 0, 40), true);
		Objekt("Portal Süd", portale, new Vector3(0, 0, -10), true);
		GameObject kameras = Objekt("kameras", null, new Vector3(0, 0, 0), false);
		// The cameras are named 1 to 3 and placed at x = -15, 0 and 15, so paths such as kameras/2
		// find them.
		for (int k = 1; k <= 3; k++) Objekt(k.ToString(), kameras, new Vector3((k - 2) * 15, 3, 0), true);
	}

	static GameObject Objekt(string name, GameObject vater, Vector3 pos, bool sichtbar)
	{
		GameObject o = new GameObject(name);
		if (vater != null) o.transform.parent = vater.transform;
		o.transform.localPosition = pos;
		// Only visible objects get a Renderer, and ZuenderScript hides destroyed parts through it.
		if (sichtbar) o.AddComponent<Renderer>();
		return o;
	}

	public static void Main()
	{
		Register();
		Engine.LoadNow("_main_menue");
		// This frame runs Start and the first OnGUI before any input is read, so the menu's
		// controls exist for the first command.
		Engine.Frame();
		string zeile;
		while (!Engine.quit && (zeile = Console.ReadLine()) != null)
			Befehl(zeile.Trim());
	}

	static float Zahl(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Befehl(string zeile)
	{
		// The split gives at most four parts, so text after the coordinates keeps its spaces: type
		// 400 359 Max Muster gives w[3] = Max Muster.
		string[] w = zeile.Split(' ', 4);
		switch (w[0])
		{
			case "click": Engine.click = new Vector2(Zahl(w[1]), Zahl(w[2])); break;
			case "key": Engine.key = zeile.Substring(4); break;
			case "type": Engine.typePoint = new Vector2(Zahl(w[1]), Zahl(w[2])); Engine.typeText = w.Length > 3 ? w[3] : ""; break;
			// Wait runs its own frames until the time has passed, so it skips the two frames at
			// the end.
			case "wait": Engine.Wait(Zahl(w[1])); return;
			case "look":
				Vector3 ziel = new Vector3(Zahl(w[1]), Zahl(w[2]), Zahl(w[3]));
				GameObject spieler = GameObject.Find("First Person Controller");
				GameObject cam = GameObject.Find("Main Camera");
				// The player turns first because the camera is its child, and the camera's
				// rotation setter works against the parent's current rotation.
				if (spieler != null) spieler.transform.LookAt(ziel);
				if (cam != null) cam.transform.LookAt(ziel);
				break;
			// Prints the controls of the last OnGUI pass without running a frame.
			case "show": foreach (string c in Engine.controls) Console.WriteLine(c); return;
			case "quit": Engine.quit = true; return;
			case "": return;
			default: Console.WriteLine("unbekannter Befehl: " + zeile); return;
		}
		// Eingabe-Frame, dann ein Frame, der ihr Ergebnis zeichnet
		Engine.Frame();
		Engine.Frame();
	}
}
