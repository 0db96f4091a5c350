/*
 * Tests ZuenderScript's firing logic directly: charges per circuit, delayed ignition and quota,
 * saving and loading a layout, the supply limit, and DialogScript's score.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ZuenderTests : Spiel
{
	[Fact]
	public void Zwei_Kreise_ergeben_Quote_und_Hinweis_90()
	{
		Mission(1, "karriere");
		Do("key 2");
		Lade("teil_1");
		Do("key 1");
		Lade("teil_2");
		ZuenderScript z = Skript<ZuenderScript>();
		Assert.Equal(2, z.anzahl_ladung);
		// Circuit 2 fires 1 s after circuit 1: at 0.1 s only teil_2 has gone (25), after 1.3 s
		// both (50), which opens hint 90 and writes save/replay.
		z.zuendkreis_delay[2] = 1f;
		Do("key tab");
		z.Haupt_Zuendung();
		Do("wait 0.1");
		Assert.Equal(25, z.quote_zerstoert);
		Do("wait 1.2");
		Assert.Equal(50, z.erreichte_quote);
		Assert.Equal(90, Feld(Skript<DialogScript>(), "hinweis_nr"));
		Assert.True(File.Exists("save/replay"));
	}

	[Fact]
	public void Spielstand_gespeichert_und_geladen()
	{
		Mission(1, "karriere");
		Do("key d");
		Lade("teil_3");
		ZuenderScript z = Skript<ZuenderScript>();
		// The delay is saved with the layout, zeroed, then restored by loading.
		z.zuendkreis_delay[3] = 2.5f;
		z.Save_Spielstand("m01_test.txt");
		z.Reset_Objekte(true);
		z.zuendkreis_delay[3] = 0;
		Assert.Equal(0, z.anzahl_ladung);
		z.Load_Spielstand("m01_test.txt");
		Assert.Equal(1, z.anzahl_ladung);
		Assert.Equal(0, z.used_sprengstoff[4]);
		Assert.Equal(2.5f, z.zuendkreis_delay[3]);
	}

	[Fact]
	public void Leerer_Vorrat_verweigert_Ladung()
	{
		Mission(1, "karriere");
		Do("key d");
		Lade("teil_1");
		Lade("teil_2");
		ZuenderScript z = Skript<ZuenderScript>();
		// Type d has one unit here; with its counter at 0 the second Lade is refused.
		Assert.Equal(1, z.anzahl_ladung);
		Assert.Equal(0, z.used_sprengstoff[4]);
	}

	[Fact]
	public void Berechne_Punkte_zieht_Reste_ab()
	{
		Mission(1, "hs_spiel");
		ZuenderScript z = Skript<ZuenderScript>();
		z.erreichte_quote = 80;
		z.used_sprengstoff = new int[] { 0, 3, 0, 0, 0 };
		z.count_sprengstoff = new int[] { 0, 6, 0, 0, 0 };
		// A quota of 80 with 3 of 6 type-1 charges used gives 79700; a quota of 0 gives 0 points.
		Assert.Equal(79700, Skript<DialogScript>().Berechne_Punkte());
		z.erreichte_quote = 0;
		Assert.Equal(0, Skript<DialogScript>().Berechne_Punkte());
	}
}
