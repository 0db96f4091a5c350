using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class HiscoreScript : MonoBehaviour
{
	public string hs_world_url = @"http://www.highscore-server.example/__Wii-HS__/hiscore.php";
	
	// Setze Skin zur Benutzung im Script!
    public GUISkin customSkin;
	
	// HS Modus, in dem geschrieben oder gelesen wird
	int hs_modus = 0;

	// fuer Arrays das sich alle Funktionen teilen duerfen
	public string[] hs_name 	= new string [101];
	public int[]    hs_punkte	= new int [101];
	public string[] hs_datum	= new string [101];

	// fuer Datei-Operation
	object hs_datei;	
	
	// fuer die Anzeige an
	int hs_seite = 1;
	
	// fuer den Eintrag an
	string hs_eintrag_datei;
	string hs_eintrag_name;
	int hs_eintrag_punkte;

	// Window-Handling
	object winHighscore;
	public bool anHighscore = false;
	object winEintrag;
	bool anEintrag = false;

    // Missionsnummer fuer die Highscore
    int selMission = 1;
    
    // Script-Handling
    private object scriptMain;
    private object scriptDialog;
	
	public void Start()
	{
		GameObject tmp = GameObject.Find("MAIN_VAR");
		if (tmp != null)
			scriptMain = tmp.GetComponent("MainVarScript");
		scriptDialog = GameObject.Find("_MAIN").GetComponent("DialogScript");
	}
	
	public void OnGUI()
	{
		// Skin
		GUI.skin = customSkin;
		
		// HS-Listen Fenster	
		if( anHighscore)
		{
			string titel = string.Empty;
			int w, h;
			int x, y;
			
			w = 600;	h = 440;
			x = (Screen.width - w) / 2;
  			y = (Screen.height - h) / 2;
  			
  			winHighscore = GUI.Window( 98, new Rect(x,y,w,h), id => DrawHighscoreWindow(), titel );
		}
		
		// Neuer Eintrag Fenster
		if( anEintrag)
		{
			string titel = @"Highscore Eintrag";
			int w, h;
			int x, y;
			
			w = 300;	h = 200;
			x = (Screen.width - w) / 2;
  			y = (Screen.height - h) / 2;
  			
  			winEintrag = GUI.Window( 99, new Rect(x,y,w,h), id => DrawEintragWindow(), titel );
		}
	}
	
	public void DrawHighscoreWindow()
	{
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label( new Rect(10,10,580,20), "Highscores Seite "+hs_seite );
		
		if( GUI.Button(new Rect(10,40,120,20),"Lokale Liste") )
		{
			HS_Read( @"mission_"+RuntimeServices.GetProperty(scriptDialog, "mission_nr") );
		}
		
		if( GUI.Button(new Rect(600-130,40,120,20),"Weltweite Liste") )
		{
			StartCoroutine( HS_WorldRead( RuntimeServices.GetProperty(scriptDialog, "mission_nr") ) );
		}
		
		for (int i=1; i<=10; i++)
		{
			int x = (hs_seite-1)*10+i;
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			GUI.Label( new Rect(10,80+(i-1)*30,40,30), x.ToString() );
			
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label( new Rect(50,80+(i-1)*30,340,30), hs_name[x] );

			GUI.Label( new Rect(390,80+(i-1)*30,100,30), hs_punkte[x].ToString() );
			GUI.Label( new Rect(490,80+(i-1)*30,100,30), hs_datum[x] );
		}
		
		if(GUI.Button( new Rect(250,400,100,20), "schliessen") )
		{
			anHighscore = false;
		}
		
		if(GUI.Button( new Rect(10,400,40,20), "<") ) if( hs_seite > 1 ) hs_seite--; else hs_seite = 10;
		if(GUI.Button( new Rect(550,400,40,20), ">") ) if( hs_seite < 10 ) hs_seite++; else hs_seite = 1;
		
		GUI.BringWindowToFront( 98 );
	}

	public void DrawEintragWindow()
	{
		GUI.Label( new Rect(10,30,280,40), @"Du hast "+hs_eintrag_punkte.ToString()+" Punkte erspielt.");
		GUI.Label( new Rect(10,50,280,40), @"Trage Deinen Namen für einen Highscoreintrag ein.");
		GUI.Label( new Rect(10,100,100,200), @"Name:");
		
		GUI.skin = null;
		hs_eintrag_name = GUI.TextField( new Rect(10,120,280,20),hs_eintrag_name );
		GUI.skin = customSkin;
		
		if( GUI.Button( new Rect(190,170,100,20), "eintragen" ) )
		{
			HS_Make_Eintrag( hs_eintrag_datei, hs_eintrag_name, hs_eintrag_punkte );
			
			anEintrag = false;
		}
		
		if( GUI.Button( new Rect(10,170,100,20), "abbrechen" ) )
		{
			anEintrag = false;
		}
		
		GUI.BringWindowToFront( 99 );
	}
	
	// die Coroutine!!!
	public IEnumerator HS_WorldRead( object mnr )
	{
		string id = @"spreng_"+mnr;
		
		string data_url = hs_world_url+@"?art=hs_zeigen&id="+id+@"&time="+Time.time;
		Debug.Log( @"HS_WorldRead: data_url "+data_url );
		WWW _www = new WWW( data_url );
		yield return _www;
		if( _www.error != null )
		{
			Debug.Log( @"HS_WorldRead: "+_www.error );
			yield break;
		}
		
		// Antwort vom WWW
		Debug.Log( @"HS_WorldRead: "+_www.data.ToString()+@" "+_www.bytes.Length );
		
		// die Rohdaten _www.bytes werden als UTF8 umgewandelt
		UTF8Encoding encoding = new UTF8Encoding();
		Debug.Log( encoding.GetString(_www.bytes) );
		string wo = encoding.GetString(_www.bytes);
		Debug.Log( @"wo: "+wo );
		
		// Tabelle entsprechend entschluesseln!
		for( int i = 1; i<=100; i++ )
		{
			hs_name[i] = RWert( @"n"+i.ToString(), wo );
			string tmp = RWert( @"p"+i, wo ); hs_punkte[i] = tmp == string.Empty ? 0 : UnityBuiltins.parseInt( tmp );
			hs_datum[i] = RWert( @"d"+i.ToString(), wo );
			
			Debug.Log( hs_name[i]+" - "+hs_punkte[i]+" - "+hs_datum[i] );
		}
		
		// seite 1
		hs_seite = 1;

		// Dialogfenster
		RuntimeServices.SetProperty( scriptDialog, "has_focus", true );
		anHighscore = true;
		
		yield break;
	}
	
	// PHP-Kommunikation
	public IEnumerator HS_WorldEintrag( object mnr, string pseudo, int punkte )
	{
		string id = @"spreng_"+mnr;
		
		// der ganze data-String wird codiert in einen Parameter gesteckt
		string data_url = hs_world_url+@"?art=hs_eintrag&data="+
		codieren( @"art=hs_eintrag&id="+id+@"&pseudo="+pseudo+@"&punkte="+punkte );

		WWW _www = new WWW( data_url );
		
		yield return _www;
		
		Debug.Log( @"HS_WorldEintrag: "+data_url );
		
		yield break;
	}
	
	// jedes Zeichen wird zu Zeichencode+13, dreistellig,
	// und die Ziffern werden zusaetzlich gemischt
	public string codieren( object was )
	{
		string text = was.ToString();
		string wie = string.Empty;
		for( int i=0; i<text.Length; i++ )
		{
			string symbole = string.Empty;
			
			int hs_code = Convert.ToInt32( text[i] );
			hs_code += 13;
			
			symbole = hs_code.ToString();
			if(symbole.Length<3) symbole = "0" + symbole;
						
			string neu = string.Empty;
			
			neu = symbole.Substring(2,1) + symbole.Substring(0,1) + symbole.Substring(1,1);

			wie += neu; 
		}
		return wie;
	}
	
	// eine solche Zeichenkette: p1=wert&d1=wert2&lorem=ipsum
	public string RWert( object was, string wo )
	{
		// die Liste wird anhand des Trenners, hier das "&" geschnitten
		string[] tmp = wo.Split( '&' );
		string str = string.Empty;
		
		// fuer jede Position in der Liste
		for( int i=0; i<tmp.Length; i++ )
		{
			// schneide in Name und Inhalt, trenner ist "=" Gleichheitszeichen
			string[] buf = tmp[i].Split( '=' );
			
			// wenn trifft zu, Ausgabe wert
			if( object.Equals( buf[0], was ) ) str = buf[1];
		}
		
		return str;
	}
	
	// von Aussen aufrufbar Funktionen Anzeige
	public void HS_Zeigen( string datei, int modus)
	{
		hs_modus = modus;
		
		// reset seite
        hs_seite = 1;
		
		// lege Highscore an, sofern nicht vorhanden
		HS_Check( datei );
		
		HS_Read( datei );

		// Dialogfenster
		RuntimeServices.SetProperty( scriptDialog, "has_focus", true );
		anHighscore = true;
	}
	
	// von Aussen aufrufbar Funktionen Neuer Eintrag
	public void HS_Eintrag( string datei, string name, int punkte)
	{
		hs_eintrag_datei = datei;
		hs_eintrag_punkte = punkte;
		hs_eintrag_name = name;
		
		anEintrag = true;
	}
	
	// hier wird ermittelt, wo der neue Eintrag eingetragen werden soll
	public void HS_Make_Eintrag( string datei, string name, int punkte)
	{
		// sicher ist sicher!
		HS_Check( datei );
		
  		int neuplatz = -1;
		
		for ( int i = 100; i >=1; i-- )
		{
			if( punkte >= hs_punkte[i])	neuplatz = i;
		}
		
		// wenn Punkte in die Highscore passen!
		if( neuplatz >= 1 )
		{
			Debug.Log( "platz: "+neuplatz );
			
			// alle nach hinten, bis der Neuling kommt
			for( int i=100; i>neuplatz; i-- )
			{
				hs_punkte[i] = hs_punkte[i-1];
				hs_datum[i] = hs_datum[i-1];
				hs_name[i] = hs_name[i-1];
			}
			
			// neue setzen!
			hs_punkte[neuplatz] = punkte;
			hs_name[neuplatz] = name;
			string str_daten = System.DateTime.Now.ToString("dd.MM.yy");
			hs_datum[neuplatz] = str_daten;
			
			Debug.Log( "datum: "+str_daten );
		}
		
		HS_Write(datei); // und schreiben - fertig!
	}
	
	// somit kann er immer wieder aufgerufen werden und liest
	// falls noch nicht vorhanden - initialisiert die Hall-of-Fame
	public void HS_Check( string datei )
	{
		string file = @"save/"+datei+@".dat";
		
		try 
		{
			StreamReader reader = new StreamReader(file);
			reader.Close();
			
			HS_Read( datei );
		}
		catch (Exception e)
		{
			// geht hoffentlich klar ;)
			Debug.Log( @"Konnte Datei "+datei+@" nicht lesen!" );
			
			HS_Reset();
			HS_Write(datei);
		}
	}
	
	// einfacher Werte-Reset - Abkuerzung eben, falls die Datei nicht vorhanden, waehrend des Schreibens
	public void HS_Reset()
	{
		// revue passieren laessen
		for( int i=1; i<=100; i++ )
		{
			hs_name[i] 		= @"---";
			hs_punkte[i] 	= 0;
			hs_datum[i] 	= string.Empty;
		}
	}
	
	// Highscoredateien koennen einfach als TextDateien per relativen Pfad erstellt werden
	public void HS_Write( string datei )
	{
		string file = @"save/"+datei+@".dat";
		
		try
		{
			StreamWriter writer = new StreamWriter(file);
			
			// und wuerste Tabelle halt... ;->
			for( int i = 1; i<=100; i++)
			{
				writer.WriteLine( hs_name[i] );
				writer.WriteLine( hs_punkte[i] );
				writer.WriteLine( hs_datum[i] );
			}
			
			// fertig
			writer.Close();
			
			Debug.Log("HS_Write() fertig!");
		}
		catch( Exception e )
		{
			Debug.Log( @"Konnte Datei "+datei+@" nicht schreiben!" );
		}
	}
	
	public void HS_Read( string datei )
	{
		string file = @"save/"+datei+@".dat";
		HS_Reset();
		
		try 
		{
			using StreamReader reader = new StreamReader(file);

			for (int i=1; i<=100; i++)
			{
				hs_name[i] 		= reader.ReadLine();
				hs_punkte[i]	= UnityBuiltins.parseInt( reader.ReadLine() );
				hs_datum[i]		= reader.ReadLine();
			}
			
			// fertig
			reader.Close();
			
			Debug.Log("HS_Read() fertig!");
		}
		catch (Exception e)
		{
			Debug.Log( @"Konnte Datei "+datei+@" nicht lesen!" );
		}
	}
}
