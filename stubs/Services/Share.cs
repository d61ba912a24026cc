// Stand-in for the native share sheet (ShowShareExt) and the feedback mail (BMCommon.Share): both only log;
// the share sheet then calls back as if dismissed.
using System;
using UnityEngine;

public static class ShowShareExt
{
	public static void ShowShare(string subject, string body, Texture2D image, Action<object> done)
	{
		Debug.Log("ShowShare " + subject + " | " + body + (image == null ? "" : " | image " + image.width + "x" + image.height));
		if (done != null) done(true);
	}
}

namespace BMCommon
{
	public static class Share
	{
		public static void SendFeedback() { Debug.Log("Share.SendFeedback"); }
	}
}
