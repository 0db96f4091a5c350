/*
 * The firing logic: charges on the parts of spreng_objekt, the stock of each explosive type,
 * the delays of the five circuits, saving and loading the layout in save/ and the detonation.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ZuenderScript : MonoBehaviour
{
	public int mission_nr = 1;
	public string mission_datei = "";
	public int mindest_quote = 50;
	// Typ 1 - 4: Vorrat der Mission und was davon noch übrig ist
	public int[] count_sprengstoff = new int[5];
	/// <summary>
	/// It is refilled from count_sprengstoff in Start and by Reset_Objekte(true), so stock set
	/// before the first frame takes effect.
	/// </summary>
	public int[] used_sprengstoff = new int[5];
	// Kreis 1 ab Zündung, jeder weitere als Abstand zum vorherigen
	public float[] zuendkreis_delay = new float[6];
	public int anzahl_ladung = 0;
	/// <summary>
	/// The percentage of parts destroyed, using integer division; it is copied to erreichte_quote
	/// once all five circuits have fired.
	/// </summary>
	public int quote_zerstoert = 0;
	public int erreichte_quote = 0;

	// Ladungen: Teil, Typ, Kreis
	List<GameObject> ladung_teil = new List<GameObject>();
	/// <summary>
	/// Entry i of ladung_teil, ladung_typ and ladung_kreis together describes one charge. The three
	/// lists are always added to and cleared together.
	/// </summary>
	List<int> ladung_typ = new List<int>();
	List<int> ladung_kreis = new List<int>();
	/// <summary>
	/// Parts already hidden by the detonation; aiming and firing skip them.
	/// </summary>
	List<GameObject> zerstoert = new List<GameObject>();
	private object scriptDialog;

	public void Start()
	{
		// Found by type name; has_focus, sel_sprengstoff and sel_zuendkreis are read by property
		// name through RuntimeServices at each use.
		scriptDialog = GetComponent("DialogScript");
		Array.Copy(count_sprengstoff, used_sprengstoff, 5);
	}

	public void Update()
	{
		if (Input.GetKeyDown("tab")) Screen.lockCursor = !Screen.lockCursor;

		// Zielmodus: Ladung auf das Teil, das dem Blickstrahl am nächsten ist
		if (Screen.lockCursor && Input.GetButtonDown("Fire1") && !(bool)RuntimeServices.GetProperty(scriptDialog, "has_focus"))
		{
			Transform cam = GameObject.Find("Main Camera").transform;
			GameObject ziel = null;
			float best = float.MaxValue;
			foreach (Transform teil in Teile())
			{
				Vector3 d = teil.position - cam.position;
				// t is the distance along the view direction, and parts behind the camera (t <= 0)
				// are skipped. abstand is the distance from the part's centre to the view ray: for
				// a part at (2, 2, 20) seen from (0, 1.8, 0) looking along +z, it is about 2.01.
				float t = Vector3.Dot(d, cam.forward);
				if (t <= 0 || zerstoert.Contains(teil.gameObject)) continue;
				float abstand = (d - cam.forward * t).magnitude;
				if (abstand < best) { best = abstand; ziel = teil.gameObject; }
			}
			if (ziel != null) Setze_Ladung(ziel, (int)RuntimeServices.GetProperty(scriptDialog, "sel_sprengstoff"), (int)RuntimeServices.GetProperty(scriptDialog, "sel_zuendkreis"));
		}
	}

	IEnumerable Teile()
	{
		GameObject objekt = GameObject.Find("spreng_objekt");
		return objekt == null ? (IEnumerable)new Transform[0] : objekt.transform;
	}

	public bool Setze_Ladung(GameObject teil, int typ, int kreis)
	{
		// typ indexes the stock directly. Once a type runs out, the call logs a message, changes
		// nothing and returns false.
		if (used_sprengstoff[typ] <= 0)
		{
			Debug.Log("Kein Sprengstoff Typ " + typ + " mehr!");
			return false;
		}
		used_sprengstoff[typ]--;
		ladung_teil.Add(teil);
		ladung_typ.Add(typ);
		ladung_kreis.Add(kreis);
		anzahl_ladung = ladung_teil.Count;
		Debug.Log("Ladung Typ " + typ + " Kreis " + kreis + " an " + teil.name);
		return true;
	}

	public void Save_Spielstand(string datei)
	{
		try
		{
			// The first line holds the five delays in invariant culture, separated by ';'. Each
			// charge then gets one line as name;type;circuit, for example teil_1;1;1.
			StreamWriter sw = new StreamWriter("save/" + datei);
			string[] d = new string[5];
			for (int k = 1; k <= 5; k++) d[k - 1] = zuendkreis_delay[k].ToString(CultureInfo.InvariantCulture);
			sw.WriteLine(string.Join(";", d));
			for (int i = 0; i < ladung_teil.Count; i++)
				sw.WriteLine(ladung_teil[i].name + ";" + ladung_typ[i] + ";" + ladung_kreis[i]);
			sw.Close();
		}
		catch (Exception)
		{
			Debug.Log("Konnte Spielstand " + datei + " nicht schreiben!");
		}
	}

	public void Load_Spielstand(string datei)
	{
		try
		{
			string[] zeilen = File.ReadAllLines("save/" + datei);
			// This runs only after the file has been read, so a missing file leaves the current
			// charges in place. A parse failure after this point leaves them cleared.
			Reset_Objekte(true);
			string[] d = zeilen[0].Split(';');
			for (int k = 1; k <= 5; k++) zuendkreis_delay[k] = float.Parse(d[k - 1], CultureInfo.InvariantCulture);
			for (int i = 1; i < zeilen.Length; i++)
			{
				string[] teil = zeilen[i].Split(';');
				GameObject obj = GameObject.Find("spreng_objekt/" + teil[0]);
				// Parts not found under spreng_objekt are skipped, and Setze_Ladung still checks
				// the stock, so surplus charges in a file are dropped.
				if (obj != null) Setze_Ladung(obj, int.Parse(teil[1]), int.Parse(teil[2]));
			}
		}
		catch (Exception)
		{
			Debug.Log("Konnte Spielstand " + datei + " nicht laden!");
		}
	}

	public void Haupt_Zuendung()
	{
		// The layout at the moment of firing is kept as save/replay.
		Save_Spielstand("replay");
		StartCoroutine(Zuendung());
	}

	IEnumerator Zuendung()
	{
		int teile = 0;
		foreach (Transform t in Teile()) teile++;
		for (int kreis = 1; kreis <= 5; kreis++)
		{
			// Each delay counts from the previous circuit; a delay of 0 fires in the same step.
			if (zuendkreis_delay[kreis] > 0) yield return new WaitForSeconds(zuendkreis_delay[kreis]);
			for (int i = 0; i < ladung_teil.Count; i++)
			{
				GameObject teil = ladung_teil[i];
				// Several charges on one part destroy it only once.
				if (ladung_kreis[i] != kreis || zerstoert.Contains(teil)) continue;
				zerstoert.Add(teil);
				teil.renderer.enabled = false;
				Klang("explosion", teil.transform.position, false, false);
			}
			// One of four parts destroyed gives 1 * 100 / 4 = 25.
			quote_zerstoert = teile == 0 ? 0 : zerstoert.Count * 100 / teile;
		}
		erreichte_quote = quote_zerstoert;
		((DialogScript)scriptDialog).Init_Hinweis(90);
	}

	public void Reset_Objekte(bool ladungen)
	{
		// Parts are shown again in either case; charges are cleared and the stock refilled only
		// when ladungen is true.
		foreach (GameObject teil in zerstoert) teil.renderer.enabled = true;
		zerstoert.Clear();
		quote_zerstoert = 0;
		if (ladungen)
		{
			ladung_teil.Clear(); ladung_typ.Clear(); ladung_kreis.Clear();
			anzahl_ladung = 0;
			Array.Copy(count_sprengstoff, used_sprengstoff, 5);
		}
	}

	public void Reset_All()
	{
		// Reloads the current level, which rebuilds all objects and scripts.
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void Klang(string name, Vector3 pos, bool schleife, bool ueberall)
	{
		AudioClip clip = Resources.Load("sounds/" + name) as AudioClip;
		if (clip == null) return;
		GameObject obj = new GameObject("klang " + name);
		obj.transform.position = pos;
		AudioSource aS = (AudioSource)obj.AddComponent(typeof(AudioSource));
		aS.clip = clip;
		aS.loop = schleife;
		aS.Play();
	}

	public void Opacity(Transform t, float a)
	{
		if (t.renderer != null)
		{
			Color farbe = t.renderer.material.color;
			farbe.a = a;
			t.renderer.material.color = farbe;
		}
		// Recurses, so t and all its descendants get the same alpha.
		foreach (Transform kind in t) Opacity(kind, a);
	}
}
