// Stands in for Easy Mobile's native sharing (EasyMobile.MobileNativeShare): the OS share sheet, which here only logs.
using UnityEngine;

namespace EasyMobile
{
	public static class MobileNativeShare
	{
		public static void ShareScreenshot(string filename, string message, string subject)
		{
			Debug.Log("Share: screenshot \"" + filename + ".png\", message \"" + message + "\", subject \"" + subject + "\"");
		}
	}
}
