using System;
using UnityEngine;

// solange make_screenshot gesetzt ist, zeichnet DialogScript nichts
[Serializable]
public class ScreenshotScript : MonoBehaviour
{
	public bool make_screenshot = false;
}
