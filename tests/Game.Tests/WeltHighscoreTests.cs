/*
 * Checks the world highscore list: one test starts a separate server process and expects an
 * uploaded result in the list, the other runs with no server and expects the game to carry on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class WeltHighscoreTests : Spiel
{
	[Fact]
	public void Eintrag_aus_Hinweis_90_erscheint_in_der_weltweiten_Liste()
	{
		// Port 0 lets the system pick a free port; the listener stops at once so the server can
		// bind it.
		TcpListener frei = new TcpListener(IPAddress.Loopback, 0);
		frei.Start();
		int port = ((IPEndPoint)frei.LocalEndpoint).Port;
		frei.Stop();
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "HighscoreServer.dll") + " " + port) { RedirectStandardOutput = true };
		using Process server = Process.Start(info);
		try
		{
			// Blocks until the server writes its first output line.
			server.StandardOutput.ReadLine();
			// Replaces the address the Spiel constructor set.
			Environment.SetEnvironmentVariable("HS_WORLD_URL", "http://127.0.0.1:" + port + "/hiscore.php");
			Profilname("Welt");
			Starte(1, "hs_spiel");
			Sprenge("teil_1", "teil_2");
			Do("click 512 514");
			Do("wait 1");
			Do("click 50 418");
			Assert.True(Zeigt("\"Welt\""));
			Assert.True(Zeigt("\"---\""));
			// Switches to the world list; after a second it shows the name, 49800 and today's
			// date.
			Do("click 742 214");
			Do("wait 1");
			Assert.False(Zeigt("\"---\""));
			Assert.True(Zeigt("\"Welt\""));
			Assert.True(Zeigt("\"49800\""));
			Assert.True(Zeigt("\"" + DateTime.Now.ToString("dd.MM.yy") + "\""));
		}
		finally { server.Kill(); }
	}

	[Fact]
	public void Server_ohne_Antwort_laesst_das_Spiel_weiterlaufen()
	{
		// No server answers at the default address, yet the level, the page and the local entry
		// for Spieler 1 remain.
		Mission(1, "hs_spiel");
		Sprenge("teil_1");
		Do("click 512 514");
		Do("wait 1");
		Do("click 50 418");
		Do("click 742 214");
		Do("wait 1");
		Assert.True(Zeigt("\"Highscores Seite 1\""));
		Assert.True(Zeigt("\"Spieler 1\""));
		Assert.Equal("m01_schornstein", Engine.loadedLevel);
		Assert.Equal("Spieler 1", File.ReadAllLines("save/mission_1.dat")[0]);
	}
}
