/*
 * Tests of the main menu built on the Spiel base class. Each sends click, type or wait command
 * lines, then checks files under save/, the loaded level, PlayerPrefs entries and texts given to
 * Zeigt.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenueTests : Spiel
{
	[Fact]
	public void Startbild_legt_Profile_an_und_zeigt_Demo_Logo()
	{
		Menue();
		// Eleven lines: five profiles as name and status pairs, then the number of the selected
		// profile.
		Assert.Equal(11, File.ReadAllLines("save/profil.dat").Length);
		Assert.True(Zeigt("Image 0,10,1024,256 \"titel_demo\""));
		Assert.True(Zeigt("Image 712,668,100,100 \"icons/btn_ende\""));
		Assert.True(Zeigt("\"Spieler 1\""));
	}

	[Fact]
	public void Profil_Name_und_Wahl_werden_mit_OK_gespeichert()
	{
		Menue();
		Do("click 262 718");
		Do("type 400 359 Erika");
		Do("click 612 359");
		Do("click 512 489");
		string[] zeilen = File.ReadAllLines("save/profil.dat");
		Assert.Equal("Erika", zeilen[2]);
		Assert.Equal("2", zeilen[10]);
		Assert.Equal(2, ((MainVarScript)GameObject.Find("MAIN_VAR").GetComponent("MainVarScript")).akt_profil);
		Assert.True(Zeigt("\"Erika\""));
	}

	[Fact]
	public void Karriere_sperrt_nach_Status_und_startet_freie_Mission()
	{
		// Profile 1, named A, has status 1 and is selected by the last line.
		File.WriteAllLines("save/profil.dat", new[] { "A", "1", "B", "0", "C", "0", "D", "0", "E", "0", "1" });
		Menue();
		Do("click 362 718");
		Assert.True(Zeigt("\"2. Wasserturm (frei)\""));
		Assert.True(Zeigt("\"3. Bürohaus (gesperrt)\""));
		Do("click 372 249");
		Assert.True(Zeigt("Image 532,154,270,270 \"vorschau/m03_buerohaus\""));
		// Starting a locked mission leaves the menu loaded.
		Do("click 742 624");
		Assert.Equal("_main_menue", Engine.loadedLevel);
		Do("click 372 209");
		Do("click 742 624");
		Assert.Equal("m02_wasserturm", Engine.loadedLevel);
		Assert.Equal("karriere", PlayerPrefs.GetString("modus"));
		Assert.Equal(2, PlayerPrefs.GetInt("mission_nr"));
	}

	[Fact]
	public void Highscore_Spiel_zeigt_die_besten_3_und_startet()
	{
		// Each entry takes three lines: name, points and date.
		File.WriteAllLines("save/mission_1.dat", new[] { "Max", "900", "01.01.26", "Moritz", "500", "02.01.26" });
		Menue();
		Do("click 462 718");
		Assert.True(Zeigt("1.  Max    900    01.01.26"));
		Assert.True(Zeigt("2.  Moritz    500    02.01.26"));
		Do("click 742 624");
		Assert.Equal("m01_schornstein", Engine.loadedLevel);
		Assert.Equal("hs_spiel", PlayerPrefs.GetString("modus"));
	}

	[Fact]
	public void Beste_Sprengungen_listet_hil_und_startet_Replay()
	{
		Menue();
		Do("click 562 718");
		Do("click 235 569");
		Assert.True(Zeigt("\"abbrechen\""));
		Do("click 512 624");
		// This uses the layout Save_Spielstand writes: all delays 0 and one charge of type 1 on
		// teil_1 in circuit 1.
		File.WriteAllLines("save/m01_turm.hil", new[] { "0;0;0;0;0", "teil_1;1;1" });
		Do("click 562 718");
		Assert.True(Zeigt(": m01_turm.hil\""));
		Do("click 500 169");
		Assert.Equal("m01_schornstein", Engine.loadedLevel);
		Assert.Equal("highlights", PlayerPrefs.GetString("modus"));
		Do("wait 1.2");
		// One of the four parts built by Start.Baue_Mission is destroyed, giving 1 * 100 / 4 = 25.
		// save/replay is the file Haupt_Zuendung writes before firing.
		Assert.Equal(25, Skript<ZuenderScript>().quote_zerstoert);
		Assert.True(File.Exists("save/replay"));
	}

	[Fact]
	public void Berufsinfo_blaettert_drei_Seiten()
	{
		Menue();
		Do("click 662 718");
		Assert.True(Zeigt("\"beruf/beruf_1\""));
		Assert.False(Zeigt("\"<<\""));
		Do("click 762 738");
		Do("click 762 738");
		Assert.True(Zeigt("\"beruf/beruf_3\""));
		Assert.False(Zeigt("\">>\""));
		Do("click 512 738");
		Assert.True(Zeigt("\"icons/btn_beruf\""));
	}

	[Fact]
	public void Ende_zeigt_in_der_Demo_splashende()
	{
		Menue();
		Do("click 762 718");
		// _splashende is registered as an empty level, and the program does not quit.
		Assert.Equal("_splashende", Engine.loadedLevel);
		Assert.False(Engine.quit);
	}
}
