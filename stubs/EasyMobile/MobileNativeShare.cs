// Stands in for Easy Mobile's native sharing (EasyMobile.MobileNativeShare): the OS share sheet, which here only logs.
using UnityEngine;

namespace EasyMobile
{
	public static class MobileNativeShare
	{
		/// <summary>Called with the message as the sheet opens; a test may look at the screen then.</summary>
		public static System.Action<string> opened;

		public static void ShareScreenshot(string filename, string message, string subject)
		{
			Debug.Log("Share: screenshot \"" + filename + ".png\", message \"" + message + "\", subject \"" + subject + "\"");
			opened?.Invoke(message);
		}
	}
}
