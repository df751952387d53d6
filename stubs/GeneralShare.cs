// Stand-in for the share plug-in (not the real one): no share sheet here, so it prints what would
// be shared and the image's size.
using System;
using UnityEngine;

public class GeneralShare
{
	public void shareImageWithText(string subject, string text, string url, Texture2D image) =>
		Console.WriteLine("share: " + subject + " | " + text + " | " + url + " | image " + image.width + "x" + image.height);
}
