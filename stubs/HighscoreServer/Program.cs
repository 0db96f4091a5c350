// Stand-in for the game's world highscore server: hiscore.php?art=hs_zeigen&id=ID answers the list
// as n1=NAME&p1=POINTS&d1=DATE&..., best first; hiscore.php?art=hs_eintrag&data=... takes an entry
// in the protocol's encoding. Lists live in memory, 100 entries each, on 127.0.0.1 only.
using System.Net;
using System.Text;

int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
var listen = new HttpListener();
listen.Prefixes.Add("http://127.0.0.1:" + port + "/");
listen.Start();
Console.WriteLine("Highscore server stand-in on http://127.0.0.1:" + port + "/hiscore.php");
var listen_ = new Dictionary<string, List<(string name, int punkte, string datum)>>();

while (true)
{
	var ctx = listen.GetContext();
	var q = ctx.Request.QueryString;
	Console.WriteLine(ctx.Request.RawUrl);
	string antwort = "";
	if (q["art"] == "hs_zeigen")
	{
		var liste = Liste(q["id"] ?? "");
		var sb = new StringBuilder();
		for (int i = 0; i < liste.Count; i++)
			sb.Append((i > 0 ? "&" : "") + "n" + (i + 1) + "=" + liste[i].name + "&p" + (i + 1) + "=" + liste[i].punkte + "&d" + (i + 1) + "=" + liste[i].datum);
		antwort = sb.ToString();
	}
	else if (q["art"] == "hs_eintrag")
	{
		var werte = System.Web.HttpUtility.ParseQueryString(Decodieren(q["data"] ?? ""));
		if (int.TryParse(werte["punkte"], out int punkte) && werte["id"] != null)
		{
			var liste = Liste(werte["id"]);
			int platz = liste.FindIndex(e => punkte >= e.punkte);
			liste.Insert(platz < 0 ? liste.Count : platz, (werte["pseudo"] ?? "", punkte, DateTime.Now.ToString("dd.MM.yy")));
			if (liste.Count > 100) liste.RemoveAt(100);
			antwort = "ok";
		}
	}
	byte[] bytes = Encoding.UTF8.GetBytes(antwort);
	ctx.Response.OutputStream.Write(bytes);
	ctx.Response.Close();
}

List<(string name, int punkte, string datum)> Liste(string id)
{
	if (!listen_.TryGetValue(id, out var liste)) listen_[id] = liste = new();
	return liste;
}

// undoes HiscoreScript.codieren: three digits per character, mixed, code + 13
static string Decodieren(string data)
{
	var sb = new StringBuilder();
	for (int i = 0; i + 3 <= data.Length; i += 3)
		sb.Append((char)(int.Parse(data.Substring(i + 1, 2) + data.Substring(i, 1)) - 13));
	return sb.ToString();
}
