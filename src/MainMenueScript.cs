/*
 * Runs the title menu. Start prepares the save folder, profiles, logo, skybox and background
 * sound. After that, Update and OnGUI pick what to drive and draw from the string main_modus, one
 * screen at a time. The bottom icon bar is hit-tested in Update and switches modes through the
 * Init_ methods, most of which load their data before the mode changes. Profiles are kept in
 * save/profil.dat, and highlight replays are found as .hil files in save. Starting a mission or
 * replay hands the choice to the next level through PlayerPrefs or save/next_action and then loads
 * that level.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Mission locking compares 1-based mission numbers with the active profile's career status plus
/// one.
/// </summary>
[Serializable]
public class MainMenueScript : MonoBehaviour
{
	/// <summary>
	/// Applied to the profile, mission and highlight windows; GUI.skin is set back to null in
	/// places so some controls draw with the default skin.
	/// </summary>
	public GUISkin customSkin;

	int winWidth = 300;
	int winHeight = 200;

	/// <summary>
	/// Time.time after which Dreh_Camera may turn the camera again.
	/// </summary>
	float dreh_timer = 0f;
	/// <summary>
	/// Selects the screen: "main_menu", "profile", "beruf" and "highlights" each have a branch in
	/// OnGUI, while "karriere" and "hs_spiel" match none, so only the mission window shows then.
	/// </summary>
	string main_modus = string.Empty;
	/// <summary>
	/// Taken from the _MAIN object in Start; supplies build, version, mission names, texts, counts
	/// and level file names.
	/// </summary>
	MissionData scriptData;
	HiscoreScript scriptHighscore;

	/// <summary>
	/// While true, OnGUI draws the mission choice window on every GUI pass, whatever main_modus
	/// holds.
	/// </summary>
	bool winMissionAn = false;
	/// <summary>
	/// "karriere" or "hs_spiel" as set by Init_Mission_Wahl; controls the heading, the lock labels,
	/// the info text and the PlayerPrefs "modus" value.
	/// </summary>
	string mission_wahl_modus = string.Empty;
	string mission_wahl_info = string.Empty;
	Texture2D mission_wahl_bmp;
	/// <summary>
	/// Highest unlocked mission number; Init_Karriere and Init_Highscore_Spiel recompute it before
	/// the mission window opens.
	/// </summary>
	int karriere_stufe = 9;

	Texture2D[] bmpIcon;
	Texture2D bmpLogo;

	int frameLogo = 0;
	float timerLogo = Time.time + 2f;

	Texture2D bmpMissionWahl;
	/// <summary>
	/// Current page, shared by the mission list and the highlight list; pages hold ten entries
	/// each.
	/// </summary>
	int seiteMission = 1;
	int seiteMissionMax = 1;
	int max_missionen;
	/// <summary>
	/// 1-based mission number whose text and preview are shown and which "starten" loads.
	/// </summary>
	int selMission = 1;

	Texture2D bmpBeruf;
	int seiteBeruf = 1;

	/// <summary>
	/// Profiles use indices 1 to 5, so index 0 is never read or written.
	/// </summary>
	string[] profil_name = new string[5 + 1];
	int[] profil_status = new int[5 + 1];
	int akt_profil = 1;
	
	bool winHighlightsAn = false;
	/// <summary>
	/// 1-based list filled by Hole_Highlights, with mission_count entries in use.
	/// </summary>
	string[] mission_file = new string[500];
	string[] mission_text = new string[500];
	int[] mission_nr = new int[500];
	int mission_count = 0;

	public void Awake()
	{
	}

	//---------------------------------------------------------------------------------------
	// ---------START------------- ---------START------------- ---------START------------- 
	//---------------------------------------------------------------------------------------
	public void Start()
	{
		// Save-Ordner anlegen falls noch nicht vorhanden
		Directory.CreateDirectory("save");
		Screen.lockCursor = false;

		// Icons initialisieren
		bmpIcon = new Texture2D[6];

		// Each icon is optional: a null slot is neither drawn nor clickable, but keeps its 100 px
		// place in the row.
		bmpIcon[0] = (Texture2D)Resources.Load("icons/btn_profile");
		bmpIcon[1] = (Texture2D)Resources.Load("icons/btn_karriere");
		bmpIcon[2] = (Texture2D)Resources.Load("icons/btn_hs_spiel");
		bmpIcon[3] = (Texture2D)Resources.Load("icons/btn_beste");
		bmpIcon[4] = (Texture2D)Resources.Load("icons/btn_beruf");
		bmpIcon[5] = (Texture2D)Resources.Load("icons/btn_ende");

		// ScriptInstanz für Script MissionData holen
		GameObject um = GameObject.Find("_MAIN");	// Game Object
		// Start needs a scene object named _MAIN carrying MissionData; scriptData is dereferenced
		// right after Read_Profile.
		scriptData = (MissionData)um.GetComponent("MissionData");// Script
		
		// HiscoreScript is expected on this same GameObject and is only used for the high-score
		// info text.
		scriptHighscore = (HiscoreScript)GetComponent("HiscoreScript");// Script Component

		// Datei save/replay + 
		System.IO.File.Delete("save/replay");
		// Removes any command left by an earlier highlight start, so a later level does not find a
		// stale save/next_action.
		System.IO.File.Delete("save/next_action");

		// Profile lesen
		Read_Profile();

		// Wenn Anzahl der max Missionen noch nicht eingestellt ist, -> DEMO 3
		if (Application.levelCount < 10 &&
			scriptData.build != 3)
			scriptData.build = 3;

		// Welche Build ist das ?
		if (scriptData.build == 1)
			bmpLogo = (Texture2D)Resources.Load("titel_logo");
		// Builds 1, 2 and 3 each get their own logo; with fewer than ten levels, build was already
		// forced to 3 just above, and any other value leaves bmpLogo null.
		if (scriptData.build == 2)
			bmpLogo = (Texture2D)Resources.Load("titel_logo2");
		if (scriptData.build == 3)
			bmpLogo = (Texture2D)Resources.Load("titel_demo");

		// Skybox
		Make_Skybox("stadt1");
		// Each call creates a new "bg audio" GameObject, so every run of Start adds one looping
		// source.
		Make_BG_Sound("city1");

		// Hauptmenüe starten
		Init_Menue();
	}
	//---------------------------------------------------------------------------------------
	//---------UPDATE------------ ---------UPDATE------------ ---------UPDATE------------ 
	//---------------------------------------------------------------------------------------
	public void Update()
	{
		// The icon bar only reacts to clicks on the main menu; other screens run their own buttons
		// inside OnGUI.
		if (main_modus == "main_menu")
			Update_MainMenue();

		// Runs in every mode, so the sky keeps turning behind all windows.
		Dreh_Camera();
	}
	//---------------------------------------------------------------------------------------
	//---------ONGUI------------ ----------ONGUI----------- ---------ONGUI------------ 
	//---------------------------------------------------------------------------------------
	public void OnGUI()
	{
		// Drawn before the mode switch below, so the mission window can stay open while main_modus
		// is "karriere" or "hs_spiel".
		if (winMissionAn) GUI_Mission_Wahl();
		
		if (main_modus == "main_menu") GUI_MainMenue();
		else
			if (main_modus == "beruf") GUI_Beruf();
			else
				if (main_modus == "profile") GUI_Profile();
				else
					if (main_modus == "highlights") GUI_Highlights();
	}
	//---------------------------------------------------------------------------------------
	//---------INIT_MENUE-------- ---------INIT_MENUE------- ---------INIT_MENUE------- 
	//---------------------------------------------------------------------------------------
	public void Init_Menue()
	{
		// Only switches the mode; windows that close themselves clear their own flags before
		// calling this.
		main_modus = "main_menu";
	}
	//---------------------------------------------------------------------------------------
	//---------UPD_MM------------ ----------UPD_MM----------- ---------UPD_MM------------ 
	//---------------------------------------------------------------------------------------
	public void Update_MainMenue()
	{
		string cmd = string.Empty;
		// Six 100 px icons centred in a row at the bottom edge: at 1024 px width x0 is (1024 -
		// 600) / 2 = 212, so icon 3 spans x 512 to 612.
		int b = 100;

		// Startposition bestimmen
		int x0 = (Screen.width - 6 * b) / 2;
		int y0 = Screen.height-b;

		// Jeden Button testen
		for (int i = 0; i <= 5; ++i)
		{
			if (bmpIcon[i] != null)
			{
				// The rects do not overlap, so at most one icon sets cmd; "icon" plus the index
				// maps to the branches below.
				if (MausRect(new Rect(x0 + i * b, y0, b, b))) cmd = "icon" + i;
			}
		}

		// Wurde ein Button angeklickt ?
		if (Input.GetButtonDown("Fire1") && cmd != string.Empty)
		{
			if (cmd == "icon0" ) { Debug.Log("Profile"); Init_Profile();}
			if (cmd == "icon1" ) { Debug.Log("Karriere"); Init_Karriere(); }
			if (cmd == "icon2" ) { Debug.Log("Highscore Spiel"); Init_Highscore_Spiel(); }
			if (cmd == "icon3" ) { Debug.Log("Beste Sprengungen"); Init_Highlights(); }
			if (cmd == "icon4" ) { Debug.Log("Berufinfos"); Init_Beruf(); }
			// The demo build shows the _splashende scene instead of quitting.
			if (cmd == "icon5" )
			{
				Debug.Log("ENDE");
				if (scriptData.build != 3)
 					Application.Quit();
 				else
 					Application.LoadLevel("_splashende");
			}
		}
	}
	//---------------------------------------------------------------------------------------
	//---------GUI_MainMenue----- ---------GUI_MainMenue-- ---------GUI_MainMenue---
	//---------------------------------------------------------------------------------------
	public void GUI_MainMenue()
	{
		int winX = (Screen.width - winWidth) / 2;
		int winY = (Screen.height - winHeight) / 2;

		// Version
		GUI.Label(new Rect(Screen.width-40,10,40,20),scriptData.version);

		// Titelbild
		int bx,by,b2;
		
		if (Screen.width > 1024) b2 = 1024;
		else b2 = Screen.width;
		// The logo is at most 1024 px wide, centred, and a quarter as tall as wide: at 800 px
		// width b2 is 800, bx 0 and the height 200.
		bx = (Screen.width - b2) / 2;
		by = 10;
		
		GUI.Label(new Rect(bx,by,b2, b2/4),bmpLogo);

		// Startposition bestimmen
		int b = 100;
		// Must match the layout in Update_MainMenue, which hit-tests the same rects.
		int x0 = (Screen.width - 6 * b) / 2;
		int y0 = Screen.height-b;

		// Icons
		for (int i = 0; i <= 5; ++i)
		{
			if (bmpIcon[i] != null)
			{
				GUI.Label(new Rect(x0 + i * b, y0, b, b), bmpIcon[i]);
			}
		}

		// Profilname
		GUI.contentColor = Color.black;
		
		// This changes the shared label style of the current skin, so later labels drawn with that
		// skin are centred too.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		// Centred in a 100 by 150 rect from the first icon's corner, so the name sits 25 px below
		// the middle of the profile icon.
		GUI.Label(new Rect(x0, y0, b, b+50), profil_name[akt_profil]);

		GUI.contentColor = Color.white;

	}
	//---------------------------------------------------------------------------------------
	//---------PROFILE----------- ---------PROFILE--------- ---------PROFILE---
	//---------------------------------------------------------------------------------------
	public void Init_Profile()
	{
		Debug.Log("Init_Profile()");
		// Reloads from disk, so the window starts from the saved names and status.
		Read_Profile();
		main_modus = "profile";
	}

	public void GUI_Profile()
	{
		// Skin wählen
		GUI.skin = customSkin;

		// Fenster zentrieren
		int win_Width = 400;
		int win_Height = 270;

		int winX = (Screen.width - win_Width) / 2;
		int winY = (Screen.height - win_Height) / 2;

		// The window lambda ignores its id argument and just runs eventProfile.
		GUI.Window(13, new Rect(winX, winY, win_Width, win_Height), id => eventProfile(), string.Empty);
	}

	public void eventProfile()
	{
		// Title
		GUI.Label(new Rect(10, 10, 380, 20), "Derzeit gewähltes Profil: " + profil_name[akt_profil]);
		GUI.Label(new Rect(10, 40, 380, 20), "Der Karrieremodus wird im gewählten Profil gespeichert.");

		// Activate
		for (int i = 1; i <= 5; ++i)
		{
			// Name
			GUI.skin = null;
			// Drawn with the default skin and limited to 20 characters; the edit is written into
			// profil_name at once but reaches the file only through OK.
			profil_name[i] = GUI.TextField(new Rect(10, 70 + (i - 1) * 30, 200, 20), profil_name[i], 20);
			GUI.skin = customSkin;
			
			if (GUI.Button(new Rect(220, 70 + (i - 1) * 30, 160, 20), "wählen"))
			{
				// Besides this menu, the choice is pushed to MainVarScript on the MAIN_VAR object,
				// which must exist when a profile is picked.
				akt_profil = i;

				GameObject refObj = GameObject.Find("MAIN_VAR");
				MainVarScript v = (MainVarScript)refObj.GetComponent("MainVarScript");
				v.akt_profil = akt_profil;
			}
		}

		// Ok Button
		if (GUI.Button(new Rect(150, 230, 100, 20), "OK"))
		{
			// Saves the names, statuses and current profile before going back.
			Write_Profile();
			Init_Menue();
		}
	}
	//---------------------------------------------------------------------------------------
	//---------WRITE_PROFIL-- ---------WRITE_PROFIL--- ---------WRITE_PROFIL---
	//---------------------------------------------------------------------------------------
	public void Write_Profile()
	{
		// Zugriff abfangen
		try
		{
			// Datei neu öffnen
			using StreamWriter sw = new StreamWriter("save/profil.dat");

			// Profile
			for (int i = 1; i <= 5; ++i)
			{
				// Name + Status
				sw.WriteLine(profil_name[i]);
				// The file holds 11 lines: name and status for profiles 1 to 5 in turn, then the
				// current profile number.
				sw.WriteLine(profil_status[i].ToString());
			}

			// akt Profil
			sw.WriteLine(akt_profil.ToString());

			// Datei neu schliessen
			sw.Close();
		}
		catch (Exception)
		{
			Debug.Log("Konnte Profile nicht schreiben!");
		}
	}
	//---------------------------------------------------------------------------------------
	//---------READ_PROFIL----- ---------READ_PROFIL---- ---------READ_PROFIL----
	//---------------------------------------------------------------------------------------
	public void Read_Profile()
	{
		// Zugriff abfangen
		try
		{
			// Datei neu öffnen
			using StreamReader sr = new StreamReader("save/profil.dat");

			// Profile
			for (int i = 1; i <= 5; ++i)
			{
				// Name + Status
				profil_name[i] = sr.ReadLine();
				// Reads in the same order Write_Profile writes, so the two formats must change
				// together.
				profil_status[i] = UnityScript.Lang.UnityBuiltins.parseInt(sr.ReadLine());
			}

			// akt Profil
			akt_profil = UnityScript.Lang.UnityBuiltins.parseInt(sr.ReadLine());

			// Datei neu schliessen
			sr.Close();
		}
		catch (Exception)
		{
			// Neues Profil
			Debug.Log("Lege Profil neu an");
			// Any read or parse failure, including a missing file, rewrites the file with
			// defaults.
			Profil_Reset();
		}
	}
	//---------------------------------------------------------------------------------------
	//---------PROFILRESET----- ---------PROFILRESET---- ---------PROFILRESET----
	//---------------------------------------------------------------------------------------
	public void Profil_Reset()
	{
		// The arrays and akt_profil get defaults only if the file can be opened; otherwise they
		// keep their values and the error is swallowed.
		try
		{
			// Datei neu öffnen
			StreamWriter sw = new StreamWriter("save/profil.dat");

			// Profile
			for (int i = 1; i <= 5; ++i)
			{
				// Name + Status
				sw.WriteLine("Spieler " + i);
				profil_name[i] = "Spieler " + i;
				// Status 0 gives career level 1, so only mission 1 is unlocked.
				sw.WriteLine("0");
				profil_status[i] = 0;
			}

			// akt Profil
			akt_profil = 1;
			sw.WriteLine("1");

			// Datei neu schliessen
			sw.Close();
		}
		catch (Exception)
		{
		}
	}
	//---------------------------------------------------------------------------------------
	//---------INIT_HIGHLIGHTS- ---------INIT_HIGHLIGHTS ---------INIT_HIGHLIGHTS
	//---------------------------------------------------------------------------------------
	public void Init_Highlights()
	{
        Hole_Highlights();
        // Page count rounds up: 23 highlights give 23 / 10 = 2, plus 1 for the remainder, so 3
        // pages.
        seiteMissionMax = mission_count / 10;
        if (mission_count % 10 > 0 || mission_count == 0) seiteMissionMax++;
        seiteMission = 1;
        selMission = 1;
        winHighlightsAn = true;
		main_modus = "highlights";
	}
	// __GUI_Highlights_ _GUI_Highlights_ _GUI_Highlights_ _GUI_Highlights_
	public void GUI_Highlights()
	{
		// Skin wählen
		GUI.skin = customSkin;

		// Fenster zentrieren
		int win_Width = 600;
		int win_Height = 540;

		int winX = (Screen.width - win_Width) / 2;
		int winY = (Screen.height - win_Height) / 2;
		GUI.Window(11, new Rect(winX, winY, win_Width, win_Height), id => eventHighlights(), string.Empty);
	}

	public void eventHighlights()
	{
        // Lists ten files per page, each button starting its replay.
        GUI.Label(new Rect(10, 10, 580, 20), "Deine gespeicherten besten Sprengungen");

		// Alignment der Buttons links
        GUI.skin.button.alignment = TextAnchor.MiddleLeft;

		// Highlight-Mission Titel anzeigen
		for (int i = 1; i <= 10; ++i)
		{
            // Page 2 shows entries 11 to 20; slots beyond mission_count stay empty.
            int mis_nr = (seiteMission - 1) * 10 + i;
            if (mis_nr <= mission_count)
            {
                // The label is the mission text for the number taken from the file name, then the
                // file name itself.
                string s = scriptData.main_mission_text[mission_nr[mis_nr]] + ": " + mission_file[mis_nr];
                
                if (GUI.Button(new Rect(10, 40 + (i - 1) * 40, 580, 30), s))
                    Starte_Highlight(mis_nr);
            }
		}

		// Alignment der Buttons zurück auf zentriert
		GUI.skin.button.alignment = TextAnchor.MiddleCenter;

		// Button Seitennavigation
		if (GUI.Button(new Rect(10, 440, 50, 30), "<"))
		{
			// Paging wraps: "<" on page 1 jumps to the last page, and ">" on the last page jumps
			// to page 1.
			if (seiteMission > 1)
				seiteMission--;
			else
				seiteMission = seiteMissionMax;
		}

		if (GUI.Button(new Rect(590 - 50, 440, 50, 30), ">"))
		{
			if (seiteMission < seiteMissionMax)
				seiteMission++;
			else
				seiteMission = 1;
		}

		// Ende Highlights
		if (GUI.Button(new Rect(240, 490, 120, 40), "abbrechen"))
		{
            winHighlightsAn = false;
			Init_Menue();
		}
	}

	/// <summary>
	/// nr is the 1-based index into the highlight arrays.
	/// </summary>
	public void Starte_Highlight(int nr)
	{
        string cmd = "highlight;" + mission_file[nr]+";";
        Debug.Log("Starte Highlight: " + cmd);
		System.IO.File.Delete("save/next_action");
		
		// Command Datei schreiben
		StreamWriter sw;
		try
		{
			sw = new StreamWriter("save/next_action");
			sw.WriteLine(cmd);
			sw.Close();
		}
		catch (Exception)
		{
			Debug.Log("Konnte next_action nicht schreiben!");
			return;
		}

        // The "modus" key tells the loaded level that it runs a highlight replay.
        PlayerPrefs.SetString("modus", "highlights");
        
		// The level to load is the one stored for the mission number parsed from the file name.
		Application.LoadLevel(scriptData.main_mission_datei[mission_nr[nr]]);
	}
 
	//Hole_Highlights Hole_Highlights Hole_Highlights Hole_Highlights Hole_Highlights
    public void Hole_Highlights()
    {
        Debug.Log("Hole_Highlights()..");
        
        // The list is rebuilt on every call, so deleted or new files show up the next time the
        // list is opened.
        mission_file = new string[1000];
        mission_count = 0;

        // Dateien holen
        DirectoryInfo des;
        if (Application.platform == RuntimePlatform.WindowsPlayer)
            des = new DirectoryInfo("./save");
        else
            des = new DirectoryInfo("save");

        // Lists every entry in save; only names ending in ".hil" are kept below.
        FileSystemInfo[] fils = des.GetFileSystemInfos();
        

        // alle Dateien mit *.hil holen
        for (int i = 0; i < fils.Length; ++i)
        {
            string fn = fils[i].Name;

            // endet mit *.hil ?
            if (fn.Substring(fn.Length - 4) == ".hil")
            {
                mission_count++;

                // Counting starts at 1 before the first store, so slot 0 stays unused, matching
                // the 1-based paging.
                mission_file[mission_count] = fn;
                // Drops the first four and the last four characters, the last four being ".hil".
                mission_text[mission_count] = fn.Substring(4, fn.Length - 8);
                // The two characters at indices 1 and 2 give the mission number, which indexes
                // MissionData's mission arrays.
                mission_nr[mission_count] = UnityScript.Lang.UnityBuiltins.parseInt(fn.Substring(1, 2));

                Debug.Log("Highlight: " + mission_file[mission_count] + " " + mission_nr[mission_count]);
            }
        }
    }
	//---------------------------------------------------------------------------------------
	//---------MW_INIT----------- ---------MW_INIT-------- ---------MW_INIT-------- 
	//---------------------------------------------------------------------------------------
	public void Init_Mission_Wahl(string modus)
	{
		mission_wahl_modus = modus;
		seiteMission = 1;
        // Same round-up as for highlights: 25 missions give 2 + 1 = 3 pages.
        seiteMissionMax = scriptData.mission_anzahl / 10;
		if (scriptData.mission_anzahl % 10 > 0)
			seiteMissionMax = seiteMissionMax + 1;

		Debug.Log("seiteMissionMax: " + seiteMissionMax);

		max_missionen = scriptData.mission_anzahl;
		selMission = 1;

		// Fills the info text and preview for mission 1 before the window first draws.
		Make_Infodaten();
		winMissionAn = true;
	}
	//---------------------------------------------------------------------------------------
	//---------MW_GUI_WAHL------- ---------MW_GUI_WAHL----- ---------MW_GUI_WAHL-----
	//---------------------------------------------------------------------------------------
	public void GUI_Mission_Wahl()
	{
		// Skin wählen
		GUI.skin = customSkin;
		
		// Fenster zentrieren
		int win_Width = 600;
		int win_Height = 540;
		
		int winX = (Screen.width - win_Width) / 2;
		int winY = (Screen.height - win_Height) / 2;
		// Uses window id 11, the same id as the highlight window.
		GUI.Window(11, new Rect(winX, winY, win_Width, win_Height), id => eventMissionWahl(), string.Empty);

		// Resets the skin so later GUI drawing in this pass uses the default skin.
		GUI.skin = null;
	}
	
	public void eventMissionWahl()
	{
		// Centres labels of the skin in use, so the heading is centred.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;

		if (mission_wahl_modus == "karriere")
			GUI.Label(new Rect(10, 10, 580, 20), "Bitte wähle eine Mission in der Karriere und klicke dann auf starten");
			
		if (mission_wahl_modus == "hs_spiel")
			GUI.Label(new Rect(10, 10, 580, 20), "Bitte wähle eine Mission für ein Highscorespiel und klicke dann auf starten");

		if (mission_wahl_modus == "highlights")
			GUI.Label(new Rect(10, 10, 580, 20), "Bitte wähle aus der Liste Deiner besten Sprengungen aus");

		// Alignment der Buttons links
		GUI.skin.button.alignment = TextAnchor.MiddleLeft;

		// Mission Title anzeigen
		for (int i = 1; i <= 10; ++i)
		{
			int n = (seiteMission - 1) * 10 + i;
			if (n <= max_missionen)
			{
				string s;
				
				// A mission counts as free when its number is at most karriere_stufe: with
				// karriere_stufe 3, missions 1 to 3 read "(frei)" and 4 onward "(gesperrt)".
				if ((mission_wahl_modus == "karriere") || (mission_wahl_modus == "hs_spiel"))
				{
					// Locked ?
					if (karriere_stufe >= n)
					{
						s = n + ". " + scriptData.main_mission_name[n] + " (frei)";
					}
					else
					{
						s = n + ". " + scriptData.main_mission_name[n] + " (gesperrt)";
					}
				}
				else
				{
					s = n + ". " + scriptData.main_mission_name[n];
				}

				// Selecting a locked mission still shows its info and preview; only "starten"
				// checks the lock.
				if (GUI.Button(new Rect(10, 40 + (i - 1) * 40, 300, 30), s))
				{
					selMission = n;
					Make_Infodaten();
				}
			}
		}

		// Alignment der Buttons zurück auf zentriert
		GUI.skin.button.alignment = TextAnchor.MiddleCenter;

		if (GUI.Button(new Rect(10, 440, 50, 30), "<"))
		{
			if (seiteMission > 1) 
				seiteMission--;
			else
				seiteMission = seiteMissionMax;
		}
		
		if (GUI.Button(new Rect(310 - 50, 440, 50, 30), ">"))
		{
			if (seiteMission < seiteMissionMax)
				seiteMission++;
			else
				seiteMission = 1;
		}

		GUI.skin = null;
		
		// The preview is drawn with the default skin, centred in a 270 px square.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(320, 40, 270, 270), mission_wahl_bmp);

		// Skin wählen
		GUI.skin = customSkin;

		// Shows the mission text or the top-three list built by Make_Infodaten.
		GUI.Box(new Rect(320, 320, 270, 70), mission_wahl_info);
			
		if (GUI.Button(new Rect(10, 490, 120, 40), "abbrechen"))
		{
			winMissionAn = false;
			Init_Menue();
		}
		// When selMission is above karriere_stufe, the button does nothing; otherwise the choice
		// goes to PlayerPrefs and the level loads.
		if (GUI.Button(new Rect(470, 490, 120, 40), "starten"))
		{
			// locked ?
			if (selMission > karriere_stufe) return;
			
			// laden ...
			PlayerPrefs.SetString("modus", mission_wahl_modus);
            // The loaded level reads these keys to know the mode, mission and profile.
            PlayerPrefs.SetInt("mission_nr", selMission);
            PlayerPrefs.SetInt("akt_profil", akt_profil);
			Application.LoadLevel(scriptData.main_mission_datei[selMission]);
		}
	}
	//---------------------------------------------------------------------------------------
	//---------MW_MAKE_INFO------ ---------MW_MAKE_INFO--- ---------MW_MAKE_INFO---
	//---------------------------------------------------------------------------------------
	public void Make_Infodaten()
	{
		// Text
		mission_wahl_info = string.Empty;
		// Any other mode leaves the info text empty.
		if (mission_wahl_modus == "karriere") mission_wahl_info = scriptData.main_mission_text[selMission];
		
		// Highscore
		if (mission_wahl_modus == "hs_spiel")
		{
			// HS_Check is called first so the hs_name, hs_punkte and hs_datum slots 1 to 3 belong
			// to this mission's table.
			scriptHighscore.HS_Check("mission_" + selMission);
			mission_wahl_info = "Die besten 3 Plätze:\n";

			for (int i = 1; i <= 3; ++i)
			{
				// Each row is rank, name, points and date, followed by a line break.
				mission_wahl_info = mission_wahl_info + (i + ".  " + scriptHighscore.hs_name[i] + "    " + scriptHighscore.hs_punkte[i] + "    " + scriptHighscore.hs_datum[i] + "\n");
			}
		}

		// Missionsbilder
		string s = "vorschau" + "/" + scriptData.main_mission_datei[selMission];
		Debug.Log("Load Resource Datei: " + s);
		// The preview is looked up under vorschau with the mission's level file name; if none
		// loads, mission_wahl_bmp is null.
		mission_wahl_bmp = (Texture2D)Resources.Load(s);
	}
	//---------------------------------------------------------------------------------------
	//---------INIT_KARRIERE----- ---------INIT_KARRIERE---- ---------INIT_KARRIERE--
	//---------------------------------------------------------------------------------------
	public void Init_Karriere()
	{
		// Karrierestufe
		karriere_stufe = profil_status[akt_profil] + 1;
		// Career level is the stored status plus one: status 2 unlocks missions 1 to 3.
		Debug.Log("Init_Karriere karriere_stufe: " + karriere_stufe);

		// modus karriere
		main_modus = "karriere";
		Init_Mission_Wahl("karriere");
	}

	/// <summary>
	/// Uses the same unlock rule as the career, so high-score games are limited to missions reached
	/// in the career.
	/// </summary>
	public void Init_Highscore_Spiel()
	{
		// Karrierestufe freie Missionen einstellen für HS-Zufalls-Missionen
		karriere_stufe = profil_status[akt_profil] + 1;

		// modus
		main_modus = "hs_spiel";

		// Spiel starten
		Init_Mission_Wahl("hs_spiel");
	}
	//---------------------------------------------------------------------------------------
	//---------INIT_BERUF------ ---------INIT_BERUF--- ---------INIT_BERUF--
	//---------------------------------------------------------------------------------------
	public void Init_Beruf()
	{
		// Always shows image 1 on entry, while seiteBeruf keeps the value it had before.
		bmpBeruf = (Texture2D)Resources.Load("beruf/beruf_1");
		main_modus = "beruf";
	}

	public void GUI_Beruf()
	{
		// Skalieren
		int b = 1024;
		// The image is a square as large as fits in 1024 px and the screen: at 1280 by 720 it is
		// 720 px, placed at x 280, y 0.
		if (Screen.width < 1024) b = Screen.width;
		if (b > Screen.height) b = Screen.height;

		// Position zentrieren
		int px = (Screen.width - b) / 2;
		int py = (Screen.height - b) / 2;

		if (bmpBeruf != null) GUI.Label(new Rect(px, py, b, b), bmpBeruf);

		// Weiterblättern
		int x = Screen.width / 2;
		int y = Screen.height - 50;

		// There are three pages; "<<" shows only above page 1 and ">>" only below page 3, each
		// loading that page's image.
		if (seiteBeruf > 1)
			if (GUI.Button(new Rect(x - 300, y, 100, 40), "<<"))
			{
				seiteBeruf--;
				bmpBeruf = (Texture2D)Resources.Load("beruf/beruf_" + seiteBeruf);
			}

		if (GUI.Button(new Rect(x - 50, y, 100, 40), "zurück")) Init_Menue();
		
		if (seiteBeruf < 3)
			if (GUI.Button(new Rect(x + 200, y, 100, 40), ">>"))
			{
				seiteBeruf++;
				bmpBeruf = (Texture2D)Resources.Load("beruf/beruf_" + seiteBeruf);
			}
	}

	/// <summary>
	/// Cycles frameLogo through 0, 1 and 2, holding frames 0 and 1 for one second and frame 2 for
	/// fifteen.
	/// </summary>
	public void Update_Logo()
	{
		// Zeit abgelaufen ?
		if (Time.time > timerLogo)
		{
			// Bild wählen
			frameLogo++;
			if (frameLogo > 2) frameLogo = 0;

			// Rahmen setzen
			if (frameLogo == 2)	timerLogo = Time.time + 15f;
			else timerLogo = Time.time + 1f;
		}
	}

	/// <summary>
	/// Adds 0.05 degrees of yaw at most every 0.05 seconds, about 1 degree per second, or one full
	/// turn in roughly six minutes; at fewer than 20 frames per second it turns more slowly.
	/// </summary>
	public void Dreh_Camera()
	{
		// Zeit abgelaufen ?
		if (Time.time > dreh_timer)
		{
			// Needs a scene object named "Camera"; Make_Skybox uses the same object.
			GameObject cam = GameObject.Find("Camera");
			float yaw = cam.transform.rotation.eulerAngles.y + 0.05f;

			Vector3 angles = cam.transform.rotation.eulerAngles;
			angles.y = yaw;
			// Only the yaw changes; pitch and roll are taken over from the current rotation.
			cam.transform.rotation = Quaternion.Euler(angles);

			// Rahmen setzen
			dreh_timer = Time.time + 0.05f;
		}
	}

	//---------------------------------------------------------------------------------------
	//---------SKYBOX------------ ---------SKYBOX------------ ---------SKYBOX-------------
	//---------------------------------------------------------------------------------------
	public void Make_Skybox(object was)
	{
		Debug.Log("Make Skybox: " + was);

		// Skybox-Auf
		Skybox skybox = (Skybox)GameObject.Find("Camera").GetComponent(typeof(Skybox));
		// The front face is loaded first only to test that this skybox's textures exist.
		UnityEngine.Object load = Resources.Load("skybox/" + was + "/f 0002");
		// existiert ein Skybox-Objekt und die Dateien ?
		
		if (skybox != null && load)
		{
			Texture2D tex_front = (Texture2D)Resources.Load("skybox/" + was + "/f 0002");
			Texture2D tex_back = (Texture2D)Resources.Load("skybox/" + was + "/f 0004");
			Texture2D tex_left = (Texture2D)Resources.Load("skybox/" + was + "/f 0003");
			Texture2D tex_right = (Texture2D)Resources.Load("skybox/" + was + "/f 0001");
			Texture2D tex_up = (Texture2D)Resources.Load("skybox/" + was + "/f 0005");
			Texture2D tex_down = (Texture2D)Resources.Load("skybox/" + was + "/f 0006");

			// Clamp wrapping stops the face edges from sampling the opposite edge, which would
			// show up along the cube seams.
			tex_front.wrapMode = TextureWrapMode.Clamp;
			tex_back.wrapMode = TextureWrapMode.Clamp;
			tex_left.wrapMode = TextureWrapMode.Clamp;
			tex_right.wrapMode = TextureWrapMode.Clamp;
			tex_up.wrapMode = TextureWrapMode.Clamp;
			
			skybox.material.SetTexture("_FrontTex", tex_front);
			skybox.material.SetTexture("_BackTex", tex_back);
			skybox.material.SetTexture("_LeftTex", tex_left);
			skybox.material.SetTexture("_RightTex", tex_right);
			skybox.material.SetTexture("_UpTex", tex_up);
			
			// The down face is optional; the other five are set without a null check.
			if (tex_down != null)
			{
				skybox.material.SetTexture("_DownTex", tex_down);
				tex_down.wrapMode = TextureWrapMode.Clamp;
			}
		}
		else
		{
			Debug.Log("Skybox Objekt Main Camera nicht gefunden!!!!");
		}

		// Sichtweite einstellen 
		GameObject cam2 = GameObject.Find("Camera");
		// The far plane is set whether or not the skybox was changed.
		cam2.camera.farClipPlane = 10000;
	}
	//---------------------------------------------------------------------------------------
	//-----------BG_SOUND--------- -----------BG_SOUND------------ -----------BG_SOUND--------
	//---------------------------------------------------------------------------------------
	public void Make_BG_Sound(object datei)
	{
		// A missing clip leaves a silent AudioSource on the new object.
		AudioClip audioClip = null;

		// Neues Objekt
		GameObject new_audio_obj = new GameObject("bg audio");
		// audio Eigenschaft
		AudioSource aS = (AudioSource)new_audio_obj.AddComponent(typeof(AudioSource));

		// Datei
		audioClip = (AudioClip)Resources.Load("bg_sound/" + datei);

		// Sound Eigenschaften zuweisen
		if (audioClip != null)
		{
			aS.clip = audioClip;
			// Plays quietly at 0.3 volume and loops until the scene ends.
			aS.volume = 0.3f;
			aS.loop = true;
			aS.Play();
		}
	}

	public bool MausRect(Rect r)
	{
		float x, y;
		
		x = Input.mousePosition.x;
		// Input.mousePosition counts y from the bottom while GUI rects count from the top; for y
		// inside the screen this gives Screen.height minus the mouse y.
		y = Mathf.Abs(Input.mousePosition.y - Screen.height);
		
		// The comparisons are strict, so a point exactly on a rect edge counts as outside.
		if (x > r.x && x < r.x + r.width && y > r.y && y < r.y + r.height) return true; else return false;
	}
}
