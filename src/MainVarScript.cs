using System;
using UnityEngine;

// Variablen des MAIN_VAR Objekts
[Serializable]
public class MainVarScript : MonoBehaviour
{
	public int akt_profil = 1;
}
