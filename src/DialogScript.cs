/*
 * Runs the in-mission interface on top of the firing logic in ZuenderScript. OnGUI draws one
 * dialog at a time (notice, save, load, portals, help or briefing), or else the icon bar and
 * firing box, and always draws the countdown on top. Update turns mouse clicks on the icon bar
 * into actions through MausRect hit tests, whose rectangles must match the ones GUI_LeisteIcons
 * draws. A notice opened through Init_Hinweis scores the result, records career status in
 * save/profil.dat, saves highlights and posts highscores. Replays are requested by writing
 * save/next_action and the PlayerPrefs key modus, which Start reads back.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Expects ZuenderScript, HiscoreScript and ScreenshotScript on the same GameObject and a
/// MissionData component on an object named _MAIN; Awake looks all of them up by name.
/// </summary>
public class DialogScript : MonoBehaviour {
	
	public GUISkin customSkin;
	public GUISkin zuendkastenSkin;
	
	private int eBreite = 150;
	/// <summary>
	/// Icons for explosive types 1 to 4 sit at indices 0 to 3, so type n is drawn from
	/// bmpSprengstoff[n-1].
	/// </summary>
	private Texture2D[] bmpSprengstoff;
	/// <summary>
	/// Index 1 is shown while alphaStatus is true (object fully opaque), index 0 after the alpha
	/// icon has switched it to half opacity.
	/// </summary>
	private Texture2D[] bmpAlpha;
	private bool alphaStatus = true;
	private Texture2D bmpReset;
	private Texture2D bmpLaden;
	private Texture2D bmpSpeichern;
	private Texture2D bmpPult;
	private Texture2D bmpVideoPlayer;
	private Texture2D bmpSpielerKamera;
	private Texture2D bmpEnde;
	private Texture2D bmpHilfe = Resources.Load("icons/btn_hilfe") as Texture2D;
	private Texture2D bmpPortale = Resources.Load("icons/btn_portale") as Texture2D;
	private Texture2D bmpBriefing = Resources.Load("icons/btn_briefing") as Texture2D;
	private Texture2D bmpQuote;
	private Texture2D bmpHighscore = Resources.Load("icons/btn_highscore") as Texture2D;
	/// <summary>
	/// Copied from ZuenderScript in Start and used to build file prefixes such as m07 and highscore
	/// keys such as mission_7.
	/// </summary>
	private int mission_nr = 99;
	/// <summary>
	/// Filled from index 1 by Init_Mission_Laden; index 0 stays empty and mission_count holds the
	/// last used index.
	/// </summary>
	private string[] mission_file;
	private int mission_count;
	/// <summary>
	/// Compared against karriere, hs_spiel and highlights throughout; read from the PlayerPrefs key
	/// modus in Start.
	/// </summary>
	private string mission_modus = "";
	
	// save/load
	private bool winMissionSpeichern = false;
	private bool winMissionLaden = false;
	/// <summary>
	/// Page numbers of the load dialog count from 1.
	/// </summary>
	private int seiteLaden = 1;
	private int seiteLadenMax = 1;
	private string mission_datei_eingabe = "";

	// profile	
	private string[] profil_name = new String[6];
	/// <summary>
	/// Profile slots 1 to 5 are used, matching the layout of save/profil.dat; slot 0 is never read
	/// or written.
	/// </summary>
	private int[] profil_status = new int[6];
	/// <summary>
	/// Index of the active profile slot, taken from PlayerPrefs in Start and overwritten whenever
	/// Read_Profile succeeds.
	/// </summary>
	private int akt_profil = 1;
	
	// HILFE
	private bool winHilfe = false;
	private Texture2D bmpHilfeSeite;
	private int hilfe_seite = 1;
	
	// BRIEFING
	private bool BriefingAn = false;
	private Texture2D bmpBriefingSeite;
	
	// ZÜNDKASTEN
	private Texture2D bmpZuendkasten;
	private bool winZuendkasten = true;

// COUNTDOWN
	private Texture2D bmpCountdown;
	/// <summary>
	/// Counts down from 5; countdown_timer holds the Time.time at which the next step is due.
	/// </summary>
	private int countdown_nr = 5;
	private bool winCountdown = false;
	private float countdown_timer = 0;
	
// HINWEIS
	private int hinweis_nr = 0;
	private string hinweis_dateiname = "";
	private string hinweis_hsname = "";
	private int hinweis_hspunkte = 0;	
// -------------------------------
	private String[] sprengstoff_typ = new String[] {"Typ 1","Typ 2","Typ 3","Typ 4"};
	/// <summary>
	/// Both selections count from 1, matching the type and circuit numbers used in ZuenderScript
	/// arrays.
	/// </summary>
	private int sel_sprengstoff = 1;
	private int sel_zuendkreis = 1;
	private int[] zuendkreis = new int[1000];
	//Skripte
	private ZuenderScript scriptZuender;
	private MissionData scriptData;
	private HiscoreScript scriptHighscore;
	private ScreenshotScript scriptScreenshot;
	
	//	Icons
	private bool leisteIcons = true;
	
	private String info_zeile = "";
	private bool has_focus = false;
	
	//	PORTALE
	private GameObject[] portal;
	private bool winPortale = false;
	private bool winKameras = false;
	private GameObject[] kamera;
	/// <summary>
	/// 1 to 3 are the fixed cameras under the kameras object and 4 is the player camera stored by
	/// Video_SetzeKamera; the value is also written into the video_player action.
	/// </summary>
	private int akt_kamera = 1;
	private Vector3 save_pos_spieler;
	private Quaternion save_rot_spieler;
	
	/// <summary>
	/// Video_Kamera(4) treats a zero position as not yet set.
	/// </summary>
	private Vector3 save_pos_kamera;
	private Quaternion save_rot_kamera;
	
	/// <summary>
	/// Set by Check_Replay; controls whether the video player and player camera icons are drawn and
	/// whether the video icon can be hit.
	/// </summary>
	private bool existReplay = false;
	/// <summary>
	/// Default targets for a highscore entry, switched by the toggles in the end notice.
	/// </summary>
	private bool world_eintrag = true;
	private bool lokal_eintrag = true;

	//---------------------------------
	
	public void Awake(){
		
		Debug.Log("**************************************************************");
		Debug.Log("**************************************************************");
		
		// Awake runs before Start, so these references are ready when Start reads
		// scriptZuender.mission_nr.
		scriptZuender = (ZuenderScript)GetComponent("ZuenderScript");
		scriptHighscore = (HiscoreScript)GetComponent("HiscoreScript");
		scriptScreenshot = (ScreenshotScript)GetComponent("ScreenshotScript");
		scriptData = (MissionData)GameObject.Find("_MAIN").GetComponent("MissionData");
			
		// Bitmaps vorladen
		bmpZuendkasten = Resources.Load("zuend_kasten2") as Texture2D;
		bmpSprengstoff = new Texture2D[4];
		bmpSprengstoff[0] = Resources.Load("icons/sprengstoff_1") as Texture2D;
		bmpSprengstoff[1] = Resources.Load("icons/sprengstoff_2") as Texture2D;
		bmpSprengstoff[2] = Resources.Load("icons/sprengstoff_3") as Texture2D;
		bmpSprengstoff[3] = Resources.Load("icons/sprengstoff_4") as Texture2D;
		
		bmpAlpha = new Texture2D[2];
		bmpAlpha[0] = Resources.Load("icons/alpha_0") as Texture2D;
		bmpAlpha[1] = Resources.Load("icons/alpha_100") as Texture2D;
		
		bmpReset = Resources.Load("icons/btn_reset") as Texture2D;
		bmpLaden = Resources.Load("icons/btn_laden") as Texture2D;
		bmpSpeichern = Resources.Load("icons/btn_speichern") as Texture2D;
		bmpPult = Resources.Load("icons/btn_pult") as Texture2D;
		bmpVideoPlayer = Resources.Load("video_player") as Texture2D;
		bmpSpielerKamera = Resources.Load("icons/btn_kamera") as Texture2D;
		bmpEnde = Resources.Load("icons/btn_ende") as Texture2D;
	}
	
	// Use this for initialization
	public void Start () {
		
		// Portals and cameras are collected first, and their marker renderers are hidden here.
		Hole_Portale();
		Hole_Kameras();
		
		mission_nr = scriptZuender.mission_nr;
		Debug.Log("PlayerPrefs: "+PlayerPrefs.GetString("modus"));
		mission_modus = PlayerPrefs.GetString("modus");
		akt_profil = PlayerPrefs.GetInt("akt_profil");
		
		// Career mode uses the quota icon that also carries the minimum quota text; the other
		// modes use the highscore variant.
		if(mission_modus=="karriere") bmpQuote = Resources.Load("icons/quote") as Texture2D;
		else bmpQuote = Resources.Load("icons/quote_hs") as Texture2D;
		
		Debug.Log("mission_modus: "+mission_modus);
		// Highlights playback skips the highscore check for this mission's list.
		if(mission_modus != "highlights") scriptHighscore.HS_Check("mission_"+mission_nr);
		Check_Replay();
		// Runs last, so a pending replay action starts only after the mode and replay state are
		// set up.
		Get_Next_Action();
	}
	
	// Update is called once per frame
	public void Update () {
		// Keys a to d pick explosive types 1 to 4 and keys 1 to 5 pick a firing circuit; unlike an
		// icon click, this path does not check that any of that type is available.
		if(Input.GetKey("a")) sel_sprengstoff = 1;
		if(Input.GetKey("b")) sel_sprengstoff = 2;
		if(Input.GetKey("c")) sel_sprengstoff = 3;
		if(Input.GetKey("d")) sel_sprengstoff = 4;
		
		if(Input.GetKey("1")) sel_zuendkreis = 1;
		if(Input.GetKey("2")) sel_zuendkreis = 2;
		if(Input.GetKey("3")) sel_zuendkreis = 3;
		if(Input.GetKey("4")) sel_zuendkreis = 4;
		if(Input.GetKey("5")) sel_zuendkreis = 5;
		// GetKey is true on every frame the key is held, so holding z restarts the countdown at 5
		// each frame until the key is released.
		if(Input.GetKey("z"))Init_Countdown();
		// Icon clicks are handled only while no dialog or notice is open, including the highscore
		// display owned by HiscoreScript.
		if(winMissionSpeichern==false && winMissionLaden==false && hinweis_nr==0 && winPortale != true && winHilfe != true && BriefingAn != true && scriptHighscore.anHighscore != true){
			has_focus = false;
			Update_LeisteIcons();
		}
	}
	
	public void OnGUI(){
		GUI.skin = customSkin;
		// Nothing is drawn while the screenshot script's make_screenshot flag is set.
		if(scriptScreenshot!=null && scriptScreenshot.make_screenshot == true) return;
		if (Screen.lockCursor == true) {
			GUI.Button(new Rect((Screen.width-400)/2,Screen.height-30,400,20),"Drücke die TAB Taste zum ein/auschalten des Menüs");
		}
		
		// Only one dialog is drawn per pass, in this priority order, which lets several dialogs
		// share window id 23 and lets save and load share 21.
		if(hinweis_nr>0 ) GUI_Hinweis();
		else if(winMissionSpeichern == true) GUI_Mission_Speichern();
		else if(winMissionLaden == true) GUI_Mission_Laden();
		else if(winPortale == true) GUI_Portale();
		else if(winHilfe == true) GUI_Hilfe();
		else if(BriefingAn == true) GUI_Briefing();
		else 	
		{
			if(leisteIcons == true) GUI_LeisteIcons();
			if(winZuendkasten == true) GUI_Zuendkasten();
			
		}
		// The countdown is drawn after, and so over, whatever else is shown; its timer advances
		// only while OnGUI runs.
		if(winCountdown == true) GUI_Countdown();
	}
	
	public void Mission_Ende(){
		// Career progress is recorded before the main menu scene is loaded; Update_Karriere checks
		// the quota itself.
		if(mission_modus=="karriere") Update_Karriere();
		Application.LoadLevel("_main_menue");
	}
	
	public int Berechne_Punkte(){

		// Example: quota 80 gives 80000; with count_sprengstoff[1] minus used_sprengstoff[1] equal
		// to 3 and no other differences, 300 is subtracted for 79700. Types 1 to 4 weigh 100, 200,
		// 500 and 1000 per unit, and a negative total is clamped to 0.
		int punkte = 0;
		punkte+= scriptZuender.erreichte_quote * 1000;
		punkte-= (scriptZuender.count_sprengstoff[1]-scriptZuender.used_sprengstoff[1]) * 100;
		punkte-= (scriptZuender.count_sprengstoff[2]-scriptZuender.used_sprengstoff[2]) * 200;
		punkte-= (scriptZuender.count_sprengstoff[3]-scriptZuender.used_sprengstoff[3]) * 500;
		punkte-= (scriptZuender.count_sprengstoff[4]-scriptZuender.used_sprengstoff[4]) * 1000;
	
		if (punkte<0) punkte = 0;
		
		return punkte;
	}

	public void Update_Karriere () {
		
		Debug.Log("Update_Karriere()");
		
		// A zero quota never counts as passed, even when the minimum quota is 0.
		if((scriptZuender.erreichte_quote < scriptZuender.mindest_quote || scriptZuender.erreichte_quote == 0))
			Debug.Log("Mindestquote "+scriptZuender.mindest_quote+" nicht erreicht: Derzeit:  "+scriptZuender.erreichte_quote);
		else {
			// Reloads the profile file first, so the write below keeps the other slots and names
			// as stored.
			Read_Profile();
			// Status in Profil updaten, wenn geeignet
			if(mission_nr > profil_status[akt_profil]) {
				profil_status[akt_profil] = mission_nr;
				Write_Profile();
				Debug.Log("Karrierestufe erhöht: "+profil_name[akt_profil]+"  "+profil_status[akt_profil]);
			}
			else Debug.Log("Karrierestufe nicht erhöht!");
		}
	}
	
	public void Naechste_Mission () {
		int max_miss = scriptData.mission_anzahl;
		// Build 3 caps the career at mission 4, whatever mission_anzahl holds.
		if(scriptData.build == 3) max_miss = 4;
		
		// Example: with 10 missions, mission 9 loads main_mission_datei[10], while mission 10
		// opens notice 80 instead.
		if(mission_nr < max_miss) {
			mission_nr+= 1;
			Application.LoadLevel(scriptData.main_mission_datei[mission_nr]);
		}
		else Init_Hinweis(80);
	}
	
	public void Write_Profile() {
		
		try {
			// Format: for slots 1 to 5 a name line and then a status line, followed by one line
			// with the active slot, eleven lines in all; Read_Profile reads them in the same
			// order.
			StreamWriter stream = new StreamWriter("save/profil.dat");
			
			for(int n=1; n<=5; n+=1){
				stream.WriteLine(profil_name[n]);
				stream.WriteLine(profil_status[n].ToString());
			}
			stream.WriteLine(akt_profil.ToString());
			
			stream.Close();
		} catch( Exception ) {
			Debug.Log("Konnte Profile nicht schreiben!");
		}
	}
	
	public void Read_Profile() {
		try {
			using StreamReader stream = new StreamReader("save/profil.dat");
			
			for(int n=1; n<=5; n+=1){
				profil_name[n] = stream.ReadLine();
				// The loop must follow Write_Profile's line order, or names and status numbers end
				// up swapped.
				profil_status[n] = UnityBuiltins.parseInt(stream.ReadLine());
			}
			akt_profil = UnityBuiltins.parseInt(stream.ReadLine());
			stream.Close();
		} catch( Exception ) {
			Debug.Log("Keine Profile für Karriere gefunden!");
		}
	}
	
	public IEnumerator Make_Action (string was) {
		
		Debug.Log("Make_Action: "+was);
		// The action string has the form kind;argument; for example, video_player;2; selects
		// camera 2 and highlight;m07_turm.hil loads that save.
		var part = was.Split(';');
		if (part.Length > 0) {
			// VIDEO PLAYER
			var what = part[0];
			if(what == "video_player"){
				var cam = UnityBuiltins.parseInt(part[1]);
				Debug.Log("action: video_player - cam:"+cam);
				// Rebuilds the layout from the replay save and places the view, then waits one
				// second before firing.
				scriptZuender.Load_Spielstand("replay");
				Video_Kamera(cam);
				yield return new WaitForSeconds(1);
				scriptZuender.Haupt_Zuendung();
			}
			// HIGHLIGHTS
			if(what == "highlight") {
				var save = part[1];
				scriptZuender.Load_Spielstand(save);
				// Copying the highlight into replay lets the video player run it again later
				// through the video_player action.
				scriptZuender.Save_Spielstand("replay");
				Video_Kamera(1);
				yield return new WaitForSeconds(1);
				scriptZuender.Haupt_Zuendung();
			}
			
		}
	}
	
	public void Get_Next_Action () {
		
		var action = "";
		try {
			StreamReader stream = new StreamReader("save/next_action");
			string action1 = stream.ReadLine();
			stream.Close();
			Debug.Log("Next_Action: "+action1);
			// The file is deleted as soon as it has been read, so each stored action runs only
			// once.
			Delete_Action();
			action = action1;
		}
		catch(Exception) {
			Debug.Log("Keine next_action vorhanden!");
		}
		
		// Make_Action is a coroutine because it waits before detonating.
		if(action != "") StartCoroutine(Make_Action(action));
	}
	
	public void Set_Next_Action (object was) {
		// The old action is removed first, so a failed write is only logged and leaves no action
		// behind.
		Delete_Action();
		try {
			StreamWriter stream = new StreamWriter("save/next_action");
			stream.WriteLine(was);
			stream.Close();
		}
		catch(Exception) {
			Debug.Log("Konnte next_action nicht schreiben!");
		}
	}
	
	public void Delete_Action () {
		// File.Delete raises no error when the file does not exist, so this can run
		// unconditionally.
		File.Delete("save/next_action");
	}
	
	public void Init_Zuendkasten() {
		
		// Toggles the firing box. The Pult icon calls this, and GUI_Countdown also closes the box
		// after firing.
		if(winZuendkasten == true) winZuendkasten = false;
		else {
			Debug.Log("Init_Zuendkasten()");
			
			winZuendkasten = true;
		}
	}
	
	public void GUI_Zuendkasten () {
		
		// The firing box is never shown during highlights playback.
		if(mission_modus == "highlights") return;
		
		GUI.skin = zuendkastenSkin;
		GUI.contentColor = Color.white;
		// Clearing the window backgrounds means the window draws no frame of its own behind
		// bmpZuendkasten.
		GUI.skin.window.normal.background = null;
		GUI.skin.window.onNormal.background = null;
		
		int xPos = (Screen.width-(512))/2;
		int yPos;
		// yPos is height minus 158 with a locked cursor and height minus 218 otherwise, for
		// example 442 or 382 on a 600 px screen.
		if(Screen.lockCursor == true) yPos = Screen.height-128-30;
		else yPos = Screen.height-128-90;
		
		GUI.Window(22,new Rect(xPos,yPos,512,150), id => eventZuendkasten(), bmpZuendkasten);
	}
	
	public void eventZuendkasten () {
		
		var rand = 50;
		var abstand = 90;
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		// Five circuits sit at x = 50 + (z-1)*90, so circuit 3 starts at 230; the selected
		// circuit's label is red.
		for(var z=1; z<=5; z+=1){
			if(z==sel_zuendkreis) GUI.skin.label.normal.textColor = Color.red;
			else GUI.skin.label.normal.textColor = Color.black;
			
			GUI.Label(new Rect(rand+(z-1)*abstand,20,45,20),"Kreis "+z);
			GUI.skin.label.normal.textColor = Color.black;
			GUI.Label(new Rect(rand+(z-1)*abstand,45,50,20),scriptZuender.zuendkreis_delay[z].ToString("f1")+" s");
			// Circuit 1 gets no arrows, so its delay is not edited here; each later value is the
			// gap to the circuit before it.
			if(z > 1) {
				if(GUI.Button(new Rect(rand-10+(z-1)*abstand,45,20,20),"<")){
					// Each click moves the delay by 0.1 s, and a step is taken only while the
					// value is above 0 (down) or below 5 (up).
					if(scriptZuender.zuendkreis_delay[z] > 0) scriptZuender.zuendkreis_delay[z]-= 0.1f;
				}
				if(GUI.Button(new Rect(rand+40+(z-1)*abstand,45,20,20),">")){
					if(scriptZuender.zuendkreis_delay[z] < 5) scriptZuender.zuendkreis_delay[z]+= 0.1f;
				}
			}
		}
		GUI.Label(new Rect(10,65,502,20),"( Die Werte geben den zeitmässigen Abstand zum vorherigen Zündkreis an. )");
		
		if(GUI.Button(new Rect(240,90,200,20),"Zündung")){
			Init_Countdown();
		}
		
		// Abbruch only hides the countdown. The box stays open, and Haupt_Zuendung is not reached
		// because GUI_Countdown no longer runs.
		if(GUI.Button(new Rect(70,90,100,20),"Abbruch")){
			winCountdown = false;
		}
	}
	
	public void Init_Countdown() {
		
		countdown_nr = 5;
		bmpCountdown = Resources.Load("countdown/"+countdown_nr) as Texture2D;
		// The first step is due one second from now, and a beep marks each step.
		countdown_timer = Time.time+1.0f;
		scriptZuender.Klang("beep",new Vector3(0,0,0),false,true);
		winCountdown = true;
	}
	
	public void GUI_Countdown () {
		
		GUI.skin = null;
		GUI.contentColor = Color.white;
		
		// Trace: Init sets 5, then each second the number drops to 4, 3, 2 and 1 with a new image
		// and beep. The fifth drop reaches 0, which hides the countdown, fires through
		// Haupt_Zuendung and closes the firing box, about five seconds after Init_Countdown.
		if(Time.time > countdown_timer) {
			countdown_nr-= 1;
			if(countdown_nr==0) {
				winCountdown = false;
				scriptZuender.Haupt_Zuendung();
				winZuendkasten = false;
			}
			else {
				bmpCountdown = Resources.Load("countdown/"+countdown_nr) as Texture2D;
				countdown_timer = Time.time+1.0f;
				scriptZuender.Klang("beep",new Vector3(0,0,0),false,true);
			}
		}

		// The image fills a 600 by 600 area centred on the screen.
		GUI.Label(new Rect((Screen.width-600)/2,(Screen.height-600)/2,600,600),bmpCountdown);
	}
	
	public void Init_Portale () {
		
		// nur wenn Portale vorhanden!!
		if(portal == null) return;
		// und auswählbare Portale vorhanden
		if (portal.Length == 1) return;
		
		// STANDPUNKT speichern
		var spieler = GameObject.Find("First Person Controller");
		// The pose saved here is what Letzte_Position restores.
		save_pos_spieler = spieler.transform.position;
		save_rot_spieler = spieler.transform.rotation;
		
		has_focus = true;
		winPortale = true;
	}
	
	public void GUI_Portale() {
		GUI.skin = customSkin;
		int xPos = (Screen.width-200)/2;
		int yPos = (Screen.height-350)/2;
		GUI.Window(23,new Rect(xPos,yPos,200,350), id => eventPortale(),"Portale");
	}
	
	public void eventPortale() {
		GUI.Label(new Rect(10,10,180,20),"Bitte wähle ein Portal");
		// The right mouse button and Escape close the dialog, as the beenden button does.
		if (Input.GetKey ("mouse 1") ) winPortale = false;
		if (Input.GetKey ("escape") ) winPortale = false;
		
		var start_y = 40;
		var pos_y = 0;
		// create buttons
		if(portal != null && portal.Length > 0) {
			for (var n=0; n<portal.Length; n+=1) {
				// Buttons are stacked 30 px apart from y = 40, in portal order.
				pos_y = start_y+n*30;
				if(GUI.Button(new Rect(10,pos_y,180,20),portal[n].name)) Set_Portal(n);
			}
		}
		if(GUI.Button(new Rect(10,start_y+pos_y,180,20),"letzte Position")) Letzte_Position();
		if(GUI.Button(new Rect(50,320,100,20),"beenden")) winPortale = false;
	}
	
	public void Set_Portal(int nr) {
		var spieler = GameObject.Find("First Person Controller");
		spieler.transform.position = portal[nr].transform.position;
		spieler.transform.rotation = portal[nr].transform.rotation;
		
		var pos = spieler.transform.position;
		// The player is lifted one unit above the portal, as Video_Kamera also does.
		pos.y = pos.y+1;
		spieler.transform.position = pos;
		
		// Yaw is turned by 180 degrees, so the player faces opposite the portal's forward
		// direction; a portal at yaw 90 leaves the player at yaw -90, which is 270.
		var rY = spieler.transform.rotation.eulerAngles.y-180;
		var aktRot1 = spieler.transform.rotation;
		var eul = aktRot1.eulerAngles;
		eul.y = rY;
		aktRot1.eulerAngles = eul;
		spieler.transform.rotation = aktRot1;
	}
	
	public void Letzte_Position () {
		Debug.Log("Letzte_Position()");
		var spieler = GameObject.Find("First Person Controller");
		// Restores the pose saved by the most recent Init_Portale.
		spieler.transform.position = save_pos_spieler;
		spieler.transform.rotation = save_rot_spieler;
	}
	
	public void Init_Briefing () {
		var datei = scriptZuender.mission_datei;
		Debug.Log("Init_Briefing: "+datei);
		// The briefing image is named after the mission file; if no such resource exists, the
		// texture is null and eventBriefing shows only the close button.
		bmpBriefingSeite = Resources.Load("briefing/"+datei) as Texture2D;
		
		BriefingAn = true;
		has_focus = true;
	}
	
	public void GUI_Briefing () {
		GUI.skin = customSkin;
		int xPos = (Screen.width-500)/2;
		int yPos = (Screen.height-390)/2;
		GUI.Window(23,new Rect(xPos,yPos,500,390), id => eventBriefing(),"");
	}
	
	public void eventBriefing () {
		if(bmpBriefingSeite != null) GUI.Label(new Rect(10,10,480,340),bmpBriefingSeite);
		if(GUI.Button(new Rect(150,360,200,20),"beenden")) BriefingAn = false;
	}
	
	public void Init_Hilfe(){
		hilfe_seite = 1;
		winHilfe = true;
		// Opens on the general page; the tabs in eventHilfe swap the texture in place.
		bmpHilfeSeite = Resources.Load("hilfe/hilfe_allgemein") as Texture2D;
	}
	
	public void GUI_Hilfe () {
		GUI.skin = customSkin;
		int xPos = (Screen.width-500)/2;
		int yPos = (Screen.height-450)/2;
		GUI.Window(23,new Rect(xPos,yPos,500,450), id => eventHilfe(),"");
	}
	
	public void eventHilfe () {

		// Ten tabs in two rows of five, each 92 px wide at a step of about 97 px; each one loads a
		// single help image from the hilfe resources.
		if(GUI.Button(new Rect(10,10,92,20),"Profile")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_profile") as Texture2D;
		if(GUI.Button(new Rect(10+97,10,92,20),"Karriere")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_karriere") as Texture2D;
		if(GUI.Button(new Rect(10+192+2,10,92,20),"Highscore")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_highscore") as Texture2D;
		if(GUI.Button(new Rect(10+192+97+2,10,92,20),"Highlights")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_highlights") as Texture2D;
		if(GUI.Button(new Rect(10+192+97+97+2,10,92,20),"Mission")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_mission") as Texture2D;
		
		if(GUI.Button(new Rect(10,40,92,20),"Vorbereitung")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_vorbereitung") as Texture2D;
		if(GUI.Button(new Rect(10+97,40,92,20),"Sprengstoff")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_sprengstoff") as Texture2D;
		if(GUI.Button(new Rect(10+192+2,40,92,20),"Sprengen")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_sprengen") as Texture2D;
		if(GUI.Button(new Rect(10+192+97+2,40,92,20),"Video")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_video") as Texture2D;
		if(GUI.Button(new Rect(10+192+97+97+2,40,92,20),"Tasten")) bmpHilfeSeite = Resources.Load("hilfe/hilfe_tasten") as Texture2D;
		
		if(bmpHilfeSeite != null) GUI.Label(new Rect(10,70,480,340),bmpHilfeSeite);
		if(GUI.Button(new Rect(150,420,200,20),"beenden")) winHilfe = false;
	}
	
	public void Init_Hinweis(int nr) {
		
		Debug.Log("hinweis: nr "+nr);
		// A notice already open takes precedence: later calls are ignored until the player closes
		// it, and highlights playback shows no notices.
		if(hinweis_nr > 0) return;
		if(mission_modus == "highlights") return;
		
		// The cursor is unlocked so the notice's buttons and text fields can be used.
		Screen.lockCursor = false;
		hinweis_nr = nr;
		hinweis_dateiname = "";
		// Highscore-Eintrag
		Read_Profile();
		hinweis_hsname = profil_name[akt_profil];
		hinweis_hspunkte = Berechne_Punkte();
		
		has_focus = true;
	}
	
	public void GUI_Hinweis () {
		
		GUI.skin = customSkin;
		int breite;
		int hoehe;
		// The end-of-detonation notice (90) needs the larger 400 by 300 window for its score table
		// and input fields.
		if(hinweis_nr == 90) {
			breite = 400;
			hoehe = 300;
		}
		else {
			breite = 300;
			hoehe = 200;
		}
		var xPos = (Screen.width-breite)/2;
		var yPos = (Screen.height-hoehe)/2;
		GUI.Window(23,new Rect(xPos,yPos,breite,hoehe), id => eventHinweis(),"");
	}
	
	public void eventHinweis () {
		
		// ueberschrift
		GUI.skin = customSkin;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		// Codes 1, 2 and 5 share the failure heading, and each gets its own reason below.
		switch(hinweis_nr){
			case 1 : GUI.Label(new Rect(10,10,280,20),"Die Mission ist leider gescheitert!"); break;
			case 2 : GUI.Label(new Rect(10,10,280,20),"Die Mission ist leider gescheitert!"); break;
			case 5 : GUI.Label(new Rect(10,10,280,20),"Die Mission ist leider gescheitert!"); break;
			case 80 : GUI.Label(new Rect(10,10,280,20),"Herzlichen Glückwunsch!"); break;
			case 90 : GUI.Label(new Rect(10,10,380,20),"Die Sprengung ist beendet!"); break;
		}
		// With the skin set to null, the label colour change applies to Unity's built-in skin,
		// which is used for the body text.
		GUI.skin = null;
		GUI.skin.label.normal.textColor = Color.white;
		switch(hinweis_nr){
			case 1 : GUI.Label(new Rect(10,40,280,120),"Einige Teile sind nach ausserhalb des Sperrzaunes geflogen!"); break;
			case 2 : GUI.Label(new Rect(10,40,280,120),"Du bist von einem Trümmerteil getroffen worden!"); break;
			case 5 : GUI.Label(new Rect(10,40,280,120),"Einige Trümmerteile sind ausserhalb der Zielfläche!"); break;
			case 80 : GUI.Label(new Rect(10,40,280,120),"Du hast den Karrieremodus erfolgreich beendet."); break;
			case 90 :
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				if(mission_modus=="karriere") {
					// The same quota comparison decides which buttons appear further down.
					if(scriptZuender.erreichte_quote >= scriptZuender.mindest_quote) {
						var g_hin = "Herzlichen Glückwunsch "+profil_name[akt_profil]+" !\n";
						g_hin+= "Du hast die Mindestquote dieser Mission erfüllt.\n\n";
						g_hin+= "Die nächste Karrierestufe wird freigeschaltet.";
						GUI.Label(new Rect(10,40,380,120),g_hin);
					}else{
						var s_hin = "Schade "+profil_name[akt_profil]+" !\n";
						s_hin+= "Du hast leider nicht die Mindestquote erfüllt.\n\n";
						s_hin+= "Versuche es doch gleich noch einmal!";
						GUI.Label(new Rect(10,40,380,120),s_hin);
					}
				}
				if(mission_modus=="hs_spiel") {
					GUI.skin.label.alignment = TextAnchor.MiddleLeft;
					// The left column names the terms and the right column lists their values in
					// Berechne_Punkte's order; the last line is the stored, clamped total.
					// Example: quota 80 and 3 spare of type A give 80000, 300 and a total of
					// 79700.
					var highscore_text = "Erreichte Prozent Punkte (x 1000)\n";
					highscore_text+= "- verwendeter Typ A (x 100)\n";
					highscore_text+= "- verwendeter Typ B (x 200)\n";
					highscore_text+= "- verwendeter Typ C (x 500)\n";
					highscore_text+= "- verwendeter Typ D (x 1000)\n";
					highscore_text+= "Gesamtpunkte:";
					GUI.Label(new Rect(10,20,200,120),highscore_text);
					
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
					
					highscore_text = (scriptZuender.erreichte_quote*1000)+"\n";
					highscore_text+= ((scriptZuender.count_sprengstoff[1]-scriptZuender.used_sprengstoff[1])*100)+"\n";
					highscore_text+= ((scriptZuender.count_sprengstoff[2]-scriptZuender.used_sprengstoff[2])*200)+"\n";
					highscore_text+= ((scriptZuender.count_sprengstoff[3]-scriptZuender.used_sprengstoff[3])*500)+"\n";
					highscore_text+= ((scriptZuender.count_sprengstoff[4]-scriptZuender.used_sprengstoff[4])*1000)+"\n";
					highscore_text+= hinweis_hspunkte;
					GUI.Label(new Rect(200,20,180,120),highscore_text);
				}
				// Eingabe highlights
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect(10,120,380,40),"Trage hier einen Dateinamen ein, wenn Du die Sprengung als Highlight speichern möchtest.");
				// The highlight name is limited to 20 characters and saved by Speicher_Highlight
				// when the notice is closed.
				hinweis_dateiname = GUI.TextField(new Rect(10,160,280,20),hinweis_dateiname, 20);
				
				// Eingabe Highscore
				if(mission_modus=="hs_spiel" && hinweis_hspunkte > 0 && scriptData.build != 3){
					GUI.Label(new Rect(10,190,380,40),"Trage hier einen Namen für die Highscoreliste ein und wähle wo Du eingetragen werden möchtest.");
					hinweis_hsname = GUI.TextField(new Rect(10,230,100,20),hinweis_hsname, 20);
					// Optionen
					GUI.contentColor = Color.white;
					lokal_eintrag = GUI.Toggle(new Rect(10+110,230,120,20),lokal_eintrag,"lokale Highscores");
					world_eintrag = GUI.Toggle(new Rect(10+110+120,230,200,20),world_eintrag,"weltweite Highscores");
				}
				// Eingabe Highscore wenn spielemodus Freeware
				if(mission_modus=="hs_spiel" && scriptData.build == 3){
				GUI.Label(new Rect(10,190,380,40),"Highscoreeintrag nur in der Vollversion.");
				}
				
			break;
		}
		GUI.skin = customSkin;
		GUI.contentColor = Color.white;
		
		
		// The size is recomputed because GUI_Hinweis's locals are not visible inside the window
		// function; both must agree for the buttons to sit at the bottom edge.
		int breite;
		int hoehe;
		if(hinweis_nr == 90) {
			breite = 400;
			hoehe = 300;
		}
		else {
			breite = 300;
			hoehe = 200;
		}
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		// Buttons bei 1 - 5
		if(hinweis_nr >= 1 && hinweis_nr <= 5 && GUI.Button(new Rect( (breite-100)/2,hoehe-30,100,20),"OK")) {
			if (hinweis_nr==1) scriptZuender.Reset_All(); 
			if (hinweis_nr==2) scriptZuender.Reset_All(); 
			if (hinweis_nr==5) scriptZuender.Reset_All();
			hinweis_nr = 0;
		}
		if(hinweis_nr == 80) {
			if(GUI.Button(new Rect( (breite-100)/2,hoehe-30,100,20),"OK")) hinweis_nr = 0;
		}
		if(hinweis_nr == 90) {
			if(mission_modus=="karriere"){
				// wenn quote ausreicht
				if(scriptZuender.erreichte_quote >= scriptZuender.mindest_quote) {
					if (GUI.Button(new Rect( 10,hoehe-30,100,20),"OK")) {
						Update_Karriere();
						Speicher_Highlight();
						hinweis_nr = 0;
					}
					if(GUI.Button(new Rect( breite-150,hoehe-30,140,20),"Nächste Mission")) {
						Update_Karriere();
						Speicher_Highlight();
						// hinweis_nr is cleared before Naechste_Mission, so that its call to
						// Init_Hinweis(80) at the end of the career is not blocked by this notice.
						hinweis_nr = 0;
						Naechste_Mission();
					}
				}
				else {
					if (GUI.Button(new Rect( (breite-100)/2,hoehe-30,100,20),"OK")) {
						Speicher_Highlight();
						hinweis_nr = 0;
					}
				}
			}
			// In highscore mode an entry is posted only with a positive score and a non-empty
			// name, to the local list, the world list or both, as toggled.
			if(mission_modus=="hs_spiel" && GUI.Button(new Rect( (breite-100)/2,hoehe-30,100,20),"OK")) {
				// neuer Highscore-Eintrag in lokale Liste
				if(hinweis_hspunkte > 0 && hinweis_hsname != "") {
					if(lokal_eintrag == true) scriptHighscore.HS_Make_Eintrag("mission_"+mission_nr,hinweis_hsname,hinweis_hspunkte);
					if(world_eintrag == true) scriptHighscore.StartCoroutine(scriptHighscore.HS_WorldEintrag(mission_nr,hinweis_hsname,hinweis_hspunkte));
				}
				Speicher_Highlight();
				hinweis_nr = 0;
			}
		}
	}
	
	
	
	public void Speicher_Highlight() {
		// Highlight speichern wenn ein Name eingegeben wurde
		if(hinweis_dateiname != "") {
			// Example: mission 7 and the name turm give m07_turm.hil; an empty name saves nothing.
			var datei = "m"+mission_nr.ToString("d2")+"_"+hinweis_dateiname+".hil";
			Debug.Log("Speichere Highlight: "+datei);
			scriptZuender.Save_Spielstand(datei);
		}
	}
	
	public void Video_Play() {
		// Stores the replay request and switches the saved mode to highlights; Start reads both
		// back through Get_Next_Action and PlayerPrefs.
		Set_Next_Action("video_player;"+akt_kamera+";");
		PlayerPrefs.SetString("modus", "highlights");
		scriptZuender.Reset_All();
	}
	
	public void Video_Stop() {
		scriptZuender.Reset_Objekte(false);
	}

	public void Video_Kamera(int nr) {
		// akt_kamera is stored even for numbers outside 1 to 4, which then move nothing.
		akt_kamera = nr;
		
		if(akt_kamera >= 1 && akt_kamera <= 3) {
			// Looks up the child named by the number under the kameras object, for example
			// kameras/2.
			var cam_objekt = GameObject.Find("kameras/"+nr);
			if(cam_objekt != null) {
				var spieler = GameObject.Find("First Person Controller");
				spieler.transform.position = cam_objekt.transform.position;
				var pos = spieler.transform.position;
				pos.y = pos.y+1;
				spieler.transform.position = pos;
				spieler.transform.rotation = cam_objekt.transform.rotation;
				// The player body and Main Camera are both turned toward spreng_objekt, which
				// overrides the rotation just copied.
				spieler.transform.LookAt(GameObject.Find("spreng_objekt").transform);
				GameObject.Find("Main Camera").transform.LookAt(GameObject.Find("spreng_objekt").transform);
			}
		}
		
		
		// Spieler Kamera einsetzen
		if(akt_kamera == 4) {
			// A zero position means Video_SetzeKamera has not run yet, so the method returns
			// before the log line.
			if(save_pos_kamera == new Vector3(0,0,0)) {
				return;
			}
			var spieler = GameObject.Find("First Person Controller");
			spieler.transform.position = save_pos_kamera;
			spieler.transform.rotation = save_rot_kamera;
			var pos = spieler.transform.position;
			pos.y = pos.y+1;
			spieler.transform.position = pos;
			// Turning yaw by 180 again undoes the turn stored by Video_SetzeKamera: yaw 30 is
			// saved as -150 and restored as -330, which is the same as 30.
			var rY = spieler.transform.rotation.eulerAngles.y-180;
			var rot1 = spieler.transform.rotation;
			var eul = rot1.eulerAngles;
			eul.y = rY;
			rot1.eulerAngles = eul;
			spieler.transform.rotation = rot1;
		}
		Debug.Log("Video_Kamera: "+nr);
	}
	
	public void Video_SetzeKamera() {
		var spieler = GameObject.Find("First Person Controller");
		save_pos_kamera = spieler.transform.position;
		save_rot_kamera = spieler.transform.rotation;
		// Stores the pose with yaw turned by 180 degrees, which Video_Kamera(4) turns back when
		// applying it; that apply also adds a one-unit lift, so the view ends one unit above the
		// stored point.
		var rY = save_rot_kamera.eulerAngles.y-180;
		var eul = save_rot_kamera.eulerAngles;
		eul.y = rY;
		save_rot_kamera.eulerAngles = eul;
	}
	
	public void Check_Replay() {
		// Only the presence of save/replay is tested: any failure to open or read it counts as no
		// replay.
		existReplay = false;
		try {
			StreamReader stream = new StreamReader("save/replay");
			stream.ReadLine();
			stream.Close();
			existReplay = true;
		}
		catch(Exception) {
			existReplay = false;
		}
	}
	
	public void GUI_LeisteIcons() {
		GUI.skin = null;
		var sW = Screen.width;
		var sH = Screen.height;
		var icon_size = 100;
		if (mission_modus != "highlights") {
			// The explosive column runs down the right edge with type n+1 at y = n*100. A type is
			// drawn half transparent unless selected and left out while its count is 0; the number
			// over it is used_sprengstoff for that type.
			for (var n=0; n<=3; n+=1) {
				var pos_y = n*icon_size;
				// Color
				var farbe = GUI.color;
				farbe.a = 0.5f;
				GUI.color = farbe;
				if(sel_sprengstoff == n+1) {
					farbe.a = 1.0f;
					GUI.color = farbe;
				}
				if(scriptZuender.count_sprengstoff[n+1] > 0) {
					GUI.Label(new Rect(sW-icon_size,pos_y,icon_size,icon_size),bmpSprengstoff[n]);
					customSkin.customStyles[0].normal.textColor = Color.white;
					GUI.Label(new Rect(sW-icon_size,pos_y+icon_size-50,icon_size,30),scriptZuender.used_sprengstoff[n+1].ToString(),customSkin.customStyles[0]);
				}
			}
		}
		// Restores full opacity, since the loop leaves GUI.color at 0.5 after an unselected type.
		var farbe1 = GUI.color;
		farbe1.a = 1.0f;
		GUI.color = farbe1;
		// These positions must match the hit rectangles in Update_LeisteIcons. The bottom row from
		// the right is alpha, load, save, reset and pult at 100 px steps; on the left are the 200
		// px video player and the player camera at the bottom, then portals, briefing and
		// highscores above, with end and help at the top.
		if (Screen.lockCursor == false && mission_modus != "highlights") {
			int bildindex;
			if(alphaStatus == true) bildindex = 1;
			else bildindex = 0;
			GUI.Label(new Rect(sW-icon_size,sH-icon_size,icon_size,icon_size),bmpAlpha[bildindex]);
			GUI.Label(new Rect(sW-(icon_size*4),sH-icon_size,icon_size,icon_size),bmpReset);
			GUI.Label(new Rect(sW-(icon_size*3),sH-icon_size,icon_size,icon_size),bmpSpeichern);
			GUI.Label(new Rect(sW-(icon_size*2),sH-icon_size,icon_size,icon_size),bmpLaden);
			GUI.Label(new Rect(sW-(icon_size*5),sH-icon_size,icon_size,icon_size),bmpPult);
			if(existReplay == true) {
				GUI.Label(new Rect(0,sH-icon_size,icon_size*2,icon_size),bmpVideoPlayer);
				GUI.Label(new Rect(icon_size*2,sH-icon_size,icon_size,icon_size),bmpSpielerKamera);
			}
			GUI.Label(new Rect(0,0,icon_size,icon_size),bmpEnde);
			
			GUI.Label(new Rect(icon_size,0,icon_size,icon_size),bmpHilfe);
			GUI.Label(new Rect(0,sH-icon_size*3,icon_size,icon_size),bmpBriefing);
			if(portal != null && portal.Length > 1) GUI.Label(new Rect(0,sH-icon_size*2,icon_size,icon_size),bmpPortale);
			if(mission_modus == "hs_spiel") GUI.Label(new Rect(0,sH-icon_size*4,icon_size,icon_size),bmpHighscore);
		}
		
		// Highlights playback shows only the video player and the end icon.
		if(mission_modus == "highlights"){
			GUI.Label(new Rect(0,sH-icon_size,icon_size*2,icon_size),bmpVideoPlayer);
			GUI.Label(new Rect(0,0,icon_size,icon_size),bmpEnde);
		}
		
		// The quota tile sits left of the explosive column; it always shows the destroyed
		// percentage, and the minimum quota only in career mode.
		GUI.Label(new Rect(sW-icon_size*2,0,icon_size,icon_size),bmpQuote);
		GUI.contentColor = Color.black;
		GUI.Label(new Rect(sW-icon_size*2,15,icon_size,40),scriptZuender.quote_zerstoert+" %",customSkin.customStyles[0]);
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		if(mission_modus=="karriere") GUI.Label(new Rect(sW-icon_size*2,70,icon_size,20),scriptZuender.mindest_quote+" %");
		
		GUI.skin = customSkin;
	}
	
	public void Update_LeisteIcons() {
		
		if(leisteIcons == false) return;
		
		var sW = Screen.width;
		var sH = Screen.height;
		var icon_size = 100;
		
		// Every test assigns hit, so where rectangles overlap, the later test wins.
		var hit="";
		if(MausRect(new Rect(sW-icon_size,sH-icon_size,icon_size,icon_size) )) hit="alpha";
		for (var n=0; n<=3; n+=1) {
			var pos_y = n*icon_size;
			if(MausRect(new Rect(sW-icon_size,pos_y,icon_size,icon_size)) && scriptZuender.count_sprengstoff[n+1] > 0) hit="sprengstoff"+(n+1);
		}
		if(MausRect(new Rect(sW-icon_size*4,sH-icon_size,icon_size,icon_size) )) hit="reset";
		if(MausRect(new Rect(sW-icon_size*3,sH-icon_size,icon_size,icon_size) )) hit="save";
		if(MausRect(new Rect(sW-icon_size*2,sH-icon_size,icon_size,icon_size) )) hit="load";
		if(MausRect(new Rect(sW-icon_size*5,sH-icon_size,icon_size,icon_size) )) hit="pult";
		if(existReplay == true) {
			// The video rectangle is tested only while a replay exists.
			if(MausRect(new Rect(0,sH-icon_size,icon_size*2,icon_size) )) hit="video";
		}
		if(MausRect(new Rect(icon_size*2,sH-icon_size,icon_size,icon_size) )) hit="spieler_kamera";
		if(MausRect(new Rect(0,0,icon_size,icon_size) )) hit="ende";
		if(MausRect(new Rect(icon_size,0,icon_size,icon_size) )) hit="hilfe";
		if(MausRect(new Rect(0,sH-icon_size*3,icon_size,icon_size) )) hit="briefing";
		if(MausRect(new Rect(0,sH-icon_size*2,icon_size,icon_size) )) hit="portale";
		if(MausRect(new Rect(0,sH-icon_size*4,icon_size,icon_size)) && mission_modus == "hs_spiel") hit="highscores";
		
		// During highlights playback only the video player and end icons respond.
		if(mission_modus == "highlights" && hit != "video" && hit != "ende") hit="";
		
		// GetButtonDown is true only on the frame the button goes down, so each click acts once.
		if(Input.GetButtonDown ("Fire1") && hit != "") {
			if(hit=="alpha") {
				var objekt = GameObject.Find("spreng_objekt");
				if(objekt!=null) {
					if(alphaStatus==true) {
						alphaStatus=false;
						// The alpha icon toggles the target object between half and full opacity.
						scriptZuender.Opacity(objekt.transform,0.5f);
					}else {
						alphaStatus=true;
						scriptZuender.Opacity(objekt.transform,1.0f);
					}
				} else Debug.Log("spreng_objekt nicht gefunden !!!");
			}
			
			// The hit strings sprengstoff1 to sprengstoff4 carry the type number as their twelfth
			// character.
			if(hit.Length>=11 && hit.Substring(0,11)=="sprengstoff") {
				var typ = UnityBuiltins.parseInt(hit.Substring(11,1));
				if (scriptZuender.count_sprengstoff[typ] > 0){
					sel_sprengstoff = typ;
				}					
			}
			// Reset
			if(hit=="reset") {
				Debug.Log("Reset Objekte");
				scriptZuender.Reset_All();
			}
			
			if(hit=="video") {
				var rectx = 0;
				var recty = sH-icon_size;
				// The video player icon is divided into fields whose coordinates are scaled by
				// 100/256, about 0.39 px per unit. For example, Play starts at 40 units, which is
				// 15 px from the icon's left after truncation, and is 66 px wide.
				var rect_w = icon_size/256f;
				var rect_h = icon_size/256f;
				// PLAY
				if(MausRect(new Rect((int)(rectx+40*rect_w),(int)(recty+40*rect_h),(int)(170*rect_w),(int)(80*rect_h)))) {
					Debug.Log("Play");
					Video_Play();
				}
				if(MausRect(new Rect((int)(rectx+40*rect_w),(int)(recty+140*rect_h),(int)(170*rect_w),(int)(80*rect_h)))) {
					Debug.Log("stop");
					Video_Stop();
				}
				
				if(MausRect(new Rect((int)(rectx+302*rect_w),(int)(recty+66*rect_h),(int)(87*rect_w),(int)(80*rect_h)))) {
					Debug.Log("1");
					Video_Kamera(1);
				}
				if(MausRect(new Rect((int)(rectx+390*rect_w),(int)(recty+68*rect_h),(int)(87*rect_w),(int)(80*rect_h)))) {
					Debug.Log("2");
					Video_Kamera(2);
				}
				if(MausRect(new Rect((int)(rectx+303*rect_w),(int)(recty+152*rect_h),(int)(87*rect_w),(int)(80*rect_h)))) {
					Debug.Log("3");
					Video_Kamera(3);
				}
				if(MausRect(new Rect((int)(rectx+390*rect_w),(int)(recty+152*rect_h),(int)(87*rect_w),(int)(80*rect_h)))) {
					// The fourth field applies the player camera stored through the spieler_kamera
					// icon.
					Debug.Log("S");
					Video_Kamera(4);
				}
				
			}
			if(hit == "spieler_kamera") {
				Video_SetzeKamera();
			}
			
			if(hit=="save") Init_Mission_Speichern();
			if(hit=="load") Init_Mission_Laden();
			if(hit=="pult") Init_Zuendkasten();
			if(hit=="ende") Mission_Ende();
			if(hit=="portale") Init_Portale();
			if(hit == "hilfe") Init_Hilfe();
			if(hit == "highscores") scriptHighscore.HS_Zeigen("mission_"+mission_nr,1);
			if(hit == "briefing") Init_Briefing();
		}
		
		if(hit != "") has_focus = true;
	}
	
	// SAVE
	public void Init_Mission_Speichern() {
		Debug.Log("Init_Mission_Speichern()");
		has_focus = true;
		// The name input is cleared each time the dialog opens.
		mission_datei_eingabe = "";
		
		winMissionSpeichern = true;
	}
	
	public void GUI_Mission_Speichern () {
		GUI.skin = customSkin;
		int xPos = (Screen.width-600)/2;
		int yPos = (Screen.height-300)/2;
		GUI.Window(21,new Rect(xPos,yPos,600,300), id => eventMissionSpeichern(),"");
	}
	public void eventMissionSpeichern () {
		GUI.Label(new Rect(10,10,580,20),"Bitte gib einen Namen für die Mission ein:");
		
		GUI.skin = null;
		GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
		// Names may be up to 40 characters long.
		mission_datei_eingabe = GUI.TextField(new Rect(30,80,540,40),mission_datei_eingabe, 40);
		GUI.skin = customSkin;
		// Buttons
		if(GUI.Button(new Rect(10,300-50,120,40),"abbrechen")) winMissionSpeichern=false;
		if(GUI.Button(new Rect(470,300-50,120,40),"speichern")){
			var anzahl = scriptZuender.anzahl_ladung;
			Debug.Log("speichern ... anzahl_ladung: "+anzahl);
			
			// Example: mission 7 and the name bruecke give m07_bruecke.txt; an empty name still
			// gives m07_.txt.
			var datei = "m"+mission_nr.ToString("d2")+"_"+mission_datei_eingabe+".txt";
			
			Debug.Log("Speichern: "+datei);
			scriptZuender.Save_Spielstand(datei);
			winMissionSpeichern = false;
		}
	}
	
	// LOAD
	public void Init_Mission_Laden() {
		Debug.Log("Init_Mission_Laden()");
		// A fresh 1000-slot list is built on every opening, so files added since the last opening
		// appear.
		mission_file = new String[1000];
		mission_count = 0;
		
		DirectoryInfo dirInfo;
		if(Application.platform == RuntimePlatform.WindowsPlayer) dirInfo = new DirectoryInfo("./save");
		else dirInfo = new DirectoryInfo("save");
		
		var fileInfo = dirInfo.GetFileSystemInfos();
		Debug.Log("infos: "+fileInfo.Length);
		
		for (var n=0; n<fileInfo.Length; n+=1) {
			var fName = fileInfo[n].Name;
			Debug.Log("FileName: "+fName);
			// Only layouts of the current mission qualify: names ending in txt and starting with m
			// plus the two-digit mission number, so .hil highlight files are not listed.
			if(fName.Substring(fName.Length-3)=="txt" 
			&& fName.Substring(0,3)=="m"+mission_nr.ToString("d2")) {
				Debug.Log("datei: "+fName);
				mission_count+=1;
				mission_file[mission_count] = fName;
			}
		}
		seiteLaden = 1;
		// Ten entries per page, rounded up: 23 files give 2 full pages plus 1, so 3 pages, and no
		// files still give one page.
		seiteLadenMax = mission_count/10;
		if(mission_count%10 > 0) seiteLadenMax+= 1;
		if(seiteLadenMax == 0) seiteLadenMax = 1;
		Debug.Log("Seiten: "+seiteLadenMax);
		
		has_focus = true;
		winMissionLaden = true;
	}
	
	public void GUI_Mission_Laden() {
		GUI.skin = customSkin;
		
		int xPos = (Screen.width-600)/2;
		int yPos = (Screen.height-500)/2;
		GUI.Window(21,new Rect(xPos,yPos,600,500), id => eventMissionLaden(),"Mission laden");
	}
	
	public void eventMissionLaden () {
		
		GUI.Label(new Rect(10,10,580,20),"Bitte wähle eine Mission aus:");
		GUI.skin.button.alignment = TextAnchor.MiddleLeft;
		for (var n=1; n<=10; n+=1) {
			// Page 2, row 3 shows entry 13; rows beyond mission_count show only their number.
			var nummer = (seiteLaden-1)*10+n;
			var name = nummer+". "+mission_file[nummer];
			if(GUI.Button(new Rect(10,40+((n-1)*40),580,30),name)) {
				Debug.Log("Lade_Mission: "+mission_file[nummer]);
				scriptZuender.Load_Spielstand(mission_file[nummer]);
				winMissionLaden = false;
			}
		}
		GUI.skin.button.alignment = TextAnchor.MiddleCenter;
		if(GUI.Button(new Rect(10,40+(10*40),50,30),"<")) {
			// Paging wraps: going back from page 1 leads to the last page, and going forward from
			// the last page leads to page 1.
			if(seiteLaden > 1) seiteLaden-= 1;
			else seiteLaden = seiteLadenMax;
		}
		if(GUI.Button(new Rect(580-40,40+(10*40),50,30),">")) {
			if(seiteLaden < seiteLadenMax) seiteLaden+= 1;
			else seiteLaden = 1;
		}
		
		if(GUI.Button(new Rect(240,500-50,120,40),"abbrechen")) winMissionLaden=false;
	}
	
	
	// WIN Portale
	public void Hole_Portale() {
		
		var objekt = GameObject.Find("portale");
		if (objekt != null) {
			Debug.Log("Hole Portale Anzahl: "+objekt.transform.childCount);
			// Portals are the children of the portale object, in hierarchy order. Their renderers
			// are switched off so the markers stay invisible while their poses remain usable.
			portal = new GameObject[objekt.transform.childCount];
			var n=0;
			foreach (Transform sub in objekt.transform){
				Debug.Log("Portal: "+sub.name);
				portal[n] = sub.gameObject;
				sub.gameObject.renderer.enabled = false;
				n+=1;
			}
		}
	}
	
	public void Hole_Kameras() {
		
		var objekt = GameObject.Find("kameras");
		if (objekt != null) {
			Debug.Log("Hole Kamera Anzahl: "+objekt.transform.childCount);
			// Collects the children of the kameras object the same way; Video_Kamera finds these
			// by name rather than through this array.
			kamera = new GameObject[objekt.transform.childCount];
			var n=0;
			foreach (Transform sub in objekt.transform){
				Debug.Log("kamera: "+sub.name);
				kamera[n] = sub.gameObject;
				sub.gameObject.renderer.enabled = false;
				n+=1;
			}
		}
	}
	
	public void Setze_Kamera (int nr) {

		// Uses a 0-based index into kamera and turns yaw by 180 degrees as Set_Portal does, but
		// adds no lift.
		var spieler = GameObject.Find("First Person Controller");
		spieler.transform.position = kamera[nr].transform.position;
		spieler.transform.rotation = kamera[nr].transform.rotation;
		
		var rY = spieler.transform.rotation.eulerAngles.y-180;
		var aktRot1 = spieler.transform.rotation;
		var eul = aktRot1.eulerAngles;
		eul.y = rY;
		aktRot1.eulerAngles = eul;
		spieler.transform.rotation = aktRot1;
	}

	// ---------------- Allgemein ---------------------
	public bool MausRect (Rect r){
		var mausX = Input.mousePosition.x;
		// Input.mousePosition counts y from the bottom, while GUI rectangles count from the top;
		// on a 600 px screen, a mouse y of 550 becomes 50.
		var mausY = Mathf.Abs(Input.mousePosition.y-Screen.height);
		// The strict comparisons leave out the rectangle's edge pixels.
		if (mausX > r.x && mausX < (r.x+r.width) && mausY > r.y && mausY < (r.y+r.height) ){
			return true;
		}
		else return false;
	}
}
