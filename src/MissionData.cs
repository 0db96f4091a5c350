/*
 * Holds the build and version numbers and the mission list as parallel arrays of level names,
 * display names and briefing texts. Index 0 of each array is empty, so mission n sits at n.
 */
using System;
using UnityEngine;

// Daten des _MAIN Objekts: Build, Version und die Missionsliste (Index ab 1)
[Serializable]
public class MissionData : MonoBehaviour
{
	public int build = 3;
	public string version = "1.0";
	public int mission_anzahl = 4;
	public string[] main_mission_datei = { "", "m01_schornstein", "m02_wasserturm", "m03_buerohaus", "m04_bruecke" };
	public string[] main_mission_name = { "", "Schornstein", "Wasserturm", "Bürohaus", "Brücke" };
	public string[] main_mission_text = { "", "Lege den alten Schornstein der Ziegelei nieder.", "Sprenge den Wasserturm am Stadtrand.", "Bringe das leere Bürohaus zum Einsturz.", "Reisse die marode Brücke ab." };
}
