/*
 * Plays whole missions through the Spiel base class. Each test loads a level through the menu or
 * Starte, then drives it with input commands through Do. It checks what is shown with Zeigt,
 * script fields with Skript and Feld, and files under save/. Every test starts in a fresh folder
 * with cleared PlayerPrefs, so files a test writes before the mission starts are found by the
 * start routine. Sprenge already waits out the countdown, so result dialogs are up when a test
 * continues.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MissionTests : Spiel
{
	static Vector3 Spieler() { return GameObject.Find("First Person Controller").transform.position; }

	[Fact]
	public void Start_legt_Highscore_an_prueft_Replay_und_fuehrt_next_action_aus()
	{
		Menue();
		// The replay holds a five-number first line and one charge line on teil_4; it and
		// next_action exist before the mission starts.
		File.WriteAllLines("save/replay", new[] { "0;0;0;0;0", "teil_4;1;1" });
		File.WriteAllText("save/next_action", "video_player;2;\n");
		Starte(1, "hs_spiel");
		// A new highscore file has 300 lines; at three lines per entry (name, score, date, as the
		// paging test writes them) that is 100 entries.
		Assert.Equal(300, File.ReadAllLines("save/mission_1.dat").Length);
		Assert.True(Zeigt("\"icons/quote_hs\""));
		Assert.True(Zeigt("Image 0,668,200,100 \"video_player\""));
		// next_action is consumed on start: its video_player image is shown and the file is gone.
		Assert.False(File.Exists("save/next_action"));
		Do("wait 1.1");
		Assert.Equal(25, Skript<ZuenderScript>().quote_zerstoert);
		Assert.Equal(new Vector3(0, 4, 0), Spieler());
	}

	[Fact]
	public void Typ_und_Kreis_per_Taste_und_Icon()
	{
		Mission(1, "karriere");
		DialogScript d = Skript<DialogScript>();
		// Letter keys choose the type and number keys the circuit: c gives type 3 and 4 gives
		// circuit 4.
		Do("key c");
		Do("key 4");
		Assert.Equal(3, Feld(d, "sel_sprengstoff"));
		Assert.Equal(4, Feld(d, "sel_zuendkreis"));
		Do("click 974 150");
		Assert.Equal(2, Feld(d, "sel_sprengstoff"));
		// With count_sprengstoff[1] at 0 the click at 974 50 is refused and type 2 stays selected.
		Skript<ZuenderScript>().count_sprengstoff[1] = 0;
		Do("click 974 50");
		Assert.Equal(2, Feld(d, "sel_sprengstoff"));
	}

	[Fact]
	public void Zuendkasten_Verzoegerung_Zuendung_Abbruch_und_Pult()
	{
		Mission(1, "karriere");
		ZuenderScript z = Skript<ZuenderScript>();
		// Two clicks on one button and one on the other leave circuit 2's delay at 0.1 s, compared
		// to three decimals.
		Do("click 446 605");
		Do("click 446 605");
		Do("click 396 605");
		Assert.Equal(0.1f, z.zuendkreis_delay[2], 3);
		Do("click 596 650");
		Assert.True(Zeigt("\"countdown/5\""));
		// Aborting the countdown means nothing fires, so after 6 s no hint is open (hinweis_nr 0).
		Do("click 376 650");
		Do("wait 6");
		Assert.Equal(0, Feld(Skript<DialogScript>(), "hinweis_nr"));
		// Left alone, the countdown shows 1 after 4.5 s and the result hint 90 is up one second
		// later.
		Do("click 596 650");
		Do("wait 4.5");
		Assert.True(Zeigt("\"countdown/1\""));
		Do("wait 1");
		Assert.Equal(90, Feld(Skript<DialogScript>(), "hinweis_nr"));
		// OK closes the result without a "Zündung" control on screen; the click at 574 740 shows
		// it again.
		Do("click 512 514");
		Assert.False(Zeigt("\"Zündung\""));
		Do("click 574 740");
		Assert.True(Zeigt("\"Zündung\""));
	}

	[Fact]
	public void Karriere_Naechste_Mission_hebt_Status()
	{
		Mission(1, "karriere");
		Sprenge("teil_1", "teil_2");
		Assert.True(Zeigt("Du hast die Mindestquote dieser Mission erfüllt."));
		Do("click 632 514");
		Assert.Equal("1", File.ReadAllLines("save/profil.dat")[1]);
		Assert.Equal("m02_wasserturm", Engine.loadedLevel);
	}

	[Fact]
	public void Karriere_unter_Quote_zeigt_nur_OK()
	{
		Mission(1, "karriere");
		Sprenge("teil_1");
		// One part falls short: no next-mission button, the status stays 0 and OK clears the hint.
		Assert.True(Zeigt("Du hast leider nicht die Mindestquote erfüllt."));
		Assert.False(Zeigt("\"Nächste Mission\""));
		Do("click 512 514");
		Assert.Equal("0", File.ReadAllLines("save/profil.dat")[1]);
		Assert.Equal(0, Feld(Skript<DialogScript>(), "hinweis_nr"));
	}

	[Fact]
	public void Ende_der_Karriere_zeigt_Hinweis_80()
	{
		Mission(4, "karriere");
		Sprenge("teil_1", "teil_2", "teil_3", "teil_4");
		Do("click 632 514");
		// Mission 4 with four parts ends the career: status 4 and a closing message, dismissed by
		// OK at 512 464.
		Assert.Equal("4", File.ReadAllLines("save/profil.dat")[1]);
		Assert.True(Zeigt("Du hast den Karrieremodus erfolgreich beendet."));
		Do("click 512 464");
		Assert.Equal(0, Feld(Skript<DialogScript>(), "hinweis_nr"));
	}

	[Fact]
	public void Highscore_Spiel_Punkte_und_lokaler_Eintrag()
	{
		Profilname("Max");
		Starte(1, "hs_spiel");
		Sprenge("teil_1", "teil_2");
		// The result shows 50000 and 200 and the total 49800, that is 50000 − 200.
		Assert.True(Zeigt("50000\n200\n0\n0\n0\n49800"));
		Assert.True(Zeigt("\"Highscoreeintrag nur in der Vollversion.\""));
		Assert.False(Zeigt("\"lokale Highscores\""));
		Do("click 512 514");
		string[] liste = File.ReadAllLines("save/mission_1.dat");
		Assert.Equal(new[] { "Max", "49800" }, liste[0..2]);
		Assert.Equal("---", liste[3]);
	}

	[Fact]
	public void Highlight_Name_speichert_hil()
	{
		Mission(1, "karriere");
		Sprenge("teil_3");
		Do("type 400 404 turm");
		Do("click 512 514");
		Assert.Equal("teil_3;1;1", File.ReadAllLines("save/m01_turm.hil")[1]);
	}

	[Fact]
	public void Speichern_und_Laden_mit_Seiten()
	{
		Mission(1, "karriere");
		Lade("teil_2");
		Do("key tab");
		Do("click 774 718");
		Do("type 500 334 plan");
		Do("click 742 504");
		Assert.Equal("teil_2;1;1", File.ReadAllLines("save/m01_plan.txt")[1]);
		// Ten more m01 saves make eleven; the mission 2 save must not be listed.
		for (int i = 0; i < 10; i++) File.WriteAllText("save/m01_a" + i + ".txt", "0;0;0;0;0\nteil_1;1;1\nteil_3;1;1\n");
		File.WriteAllText("save/m02_b.txt", "0;0;0;0;0\n");
		Do("click 874 718");
		Assert.False(Zeigt("m02_b.txt"));
		Do("click 777 589");
		// Entry 11 is on the second page, so ten entries fit on a page.
		Assert.True(Zeigt("\"11. m01_"));
		// Entry 11 is either m01_plan.txt with one charge or an m01_a file with two, so the
		// expected count follows the listing order.
		int ladungen = Zeigt("\"11. m01_plan.txt\"") ? 1 : 2;
		Do("click 777 589");
		Do("click 247 589");
		Do("click 500 189");
		Assert.Equal(ladungen, Skript<ZuenderScript>().anzahl_ladung);
		Assert.False((bool)Feld(Skript<DialogScript>(), "winMissionLaden"));
	}

	[Fact]
	public void Reset_laedt_die_Mission_neu()
	{
		Mission(1, "karriere");
		Lade("teil_1");
		Do("key tab");
		Do("click 674 718");
		Assert.Equal(0, Skript<ZuenderScript>().anzahl_ladung);
		// Reset removes the charge and leaves the type-1 counter at 6.
		Assert.Equal(6, Skript<ZuenderScript>().used_sprengstoff[1]);
	}

	[Fact]
	public void Alpha_schaltet_Deckkraft()
	{
		Mission(1, "karriere");
		Renderer teil = GameObject.Find("spreng_objekt/teil_1").renderer;
		// The alpha icon toggles part opacity between 0.5 and 1 and swaps its icon.
		Do("click 974 718");
		Assert.Equal(0.5f, teil.material.color.a);
		Assert.True(Zeigt("\"icons/alpha_0\""));
		Do("click 974 718");
		Assert.Equal(1f, teil.material.color.a);
	}

	[Fact]
	public void Portale_waehlen_zurueck_und_schliessen()
	{
		Mission(1, "karriere");
		Do("click 50 618");
		Do("click 500 259");
		// The north choice puts the player at (0, 1, 40) facing yaw 180; the click at 500 329
		// returns them to (0, 1, 0).
		Assert.Equal(new Vector3(0, 1, 40), Spieler());
		Assert.Equal(180f, GameObject.Find("First Person Controller").transform.rotation.eulerAngles.y, 3);
		Do("click 500 329");
		Assert.Equal(new Vector3(0, 1, 0), Spieler());
		// nach Portal Nord (zum Gebäude gewandt) trifft der Klick im Zielmodus, nach Portal Süd nicht
		Do("click 500 259");
		Do("click 512 539");
		Assert.False(Zeigt("\"Portale\""));
		Do("key tab");
		Do("click 512 384");
		Assert.Equal(1, Skript<ZuenderScript>().anzahl_ladung);
		Do("key tab");
		Do("click 50 618");
		Do("click 500 289");
		Do("click 512 539");
		Do("key tab");
		Do("click 512 384");
		Assert.Equal(1, Skript<ZuenderScript>().anzahl_ladung);
		Do("key tab");
		// Both escape and the mouse 1 command close the portal window.
		foreach (string taste in new[] { "escape", "mouse 1" })
		{
			Do("click 50 618");
			Assert.True(Zeigt("\"Portale\""));
			Do("key " + taste);
			Assert.False(Zeigt("\"Portale\""));
		}
	}

	[Fact]
	public void Videoplayer_spielt_stoppt_und_wechselt_Kameras()
	{
		Mission(1, "karriere");
		Sprenge("teil_1");
		Do("click 512 514");
		Do("click 674 718");
		Do("click 250 718");
		Do("click 130 740");
		Assert.Equal(new Vector3(15, 4, 0), Spieler());
		Do("click 165 740");
		Assert.Equal(new Vector3(0, 2, 0), Spieler());
		// Play sets modus to highlights and replays the blast (25 after 1.1 s); stop sets
		// quote_zerstoert back to 0.
		Do("click 40 700");
		Assert.Equal("highlights", PlayerPrefs.GetString("modus"));
		Do("wait 1.1");
		Assert.Equal(25, Skript<ZuenderScript>().quote_zerstoert);
		Do("click 40 735");
		Assert.Equal(0, Skript<ZuenderScript>().quote_zerstoert);
	}

	[Fact]
	public void Hilfe_und_Briefing()
	{
		Mission(1, "karriere");
		Do("click 150 50");
		Assert.True(Zeigt("\"hilfe/hilfe_allgemein\""));
		Do("click 318 179");
		Assert.True(Zeigt("\"hilfe/hilfe_profile\""));
		Do("click 512 589");
		Do("click 50 518");
		// The briefing image appears at 272,199 in a 480 by 340 box; closing it brings back the
		// ende icon.
		Assert.True(Zeigt("Image 272,199,480,340 \"briefing/m01_schornstein\""));
		Do("click 512 559");
		Assert.True(Zeigt("\"icons/btn_ende\""));
	}

	[Fact]
	public void Highscore_Fenster_blaettert_die_lokale_Liste()
	{
		string[] zeilen = new string[33];
		// Eleven entries with falling scores need a second page.
		for (int i = 0; i < 11; i++) { zeilen[3 * i] = "P" + (i + 1); zeilen[3 * i + 1] = (1000 - i).ToString(); zeilen[3 * i + 2] = "01.01.26"; }
		File.WriteAllLines("save/mission_1.dat", zeilen);
		Mission(1, "hs_spiel");
		Do("click 50 418");
		Assert.True(Zeigt("\"P1\""));
		Do("click 782 574");
		Assert.True(Zeigt("\"Highscores Seite 2\""));
		Assert.True(Zeigt("\"P11\""));
		// From page 2, two backward clicks reach page 10, so paging wraps past page 1.
		Do("click 242 574");
		Do("click 242 574");
		Assert.True(Zeigt("\"Highscores Seite 10\""));
		Do("click 282 214");
		Assert.True(Zeigt("\"Highscores Seite 10\""));
		Do("click 512 574");
		Assert.False(Skript<HiscoreScript>().anHighscore);
	}

	[Fact]
	public void Ende_Icon_fuehrt_ins_Menue()
	{
		Mission(2, "karriere");
		Do("click 50 50");
		Assert.Equal("_main_menue", Engine.loadedLevel);
	}

	[Fact]
	public void Fehlschlag_Hinweis_OK_setzt_zurueck()
	{
		Mission(1, "karriere");
		Lade("teil_1");
		// Hint 5 is raised directly; its OK removes the placed charge.
		Skript<DialogScript>().Init_Hinweis(5);
		Do("wait 0.02");
		Assert.True(Zeigt("Einige Trümmerteile sind ausserhalb der Zielfläche!"));
		Do("click 512 464");
		Assert.Equal(0, Skript<ZuenderScript>().anzahl_ladung);
	}

	[Fact]
	public void HS_Eintrag_Fenster_traegt_ein()
	{
		Mission(1, "hs_spiel");
		// The typed name replaces Max and is stored with 1234 as the first entry.
		Skript<HiscoreScript>().HS_Eintrag("mission_1", "Max", 1234);
		Do("type 450 414 Moritz");
		Assert.True(Zeigt("Du hast 1234 Punkte erspielt."));
		Do("click 602 464");
		Assert.Equal(new[] { "Moritz", "1234" }, File.ReadAllLines("save/mission_1.dat")[0..2]);
	}
}
