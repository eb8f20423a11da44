/*
 * Keeps settings under one fixed application name and section through the Visual Basic settings
 * helpers, with typed readers that fall back to the caller's default.
 */
using Microsoft.VisualBasic;

namespace GalleryCreator
{
	internal class RegistryWorks
	{
		const string strAppName = "Tortevik Web Gallery Creator";
		const string strSection = "Startup";

		public static void SaveSetting (string strKey, string strSetting)
		{
			Interaction.SaveSetting(strAppName, strSection, strKey, strSetting);
		}
		public static string GetSetting (string strKey, string strDefault)
		{
			return Interaction.GetSetting(strAppName, strSection, strKey, strDefault);
		}
		public static int GetIntSetting (string strKey, int intDefault)
		{
			// The empty default means a missing key, an empty value and unparsable text such as
			// "12a" all return intDefault.
			string tmp = Interaction.GetSetting(strAppName, strSection, strKey, "");
			if (tmp.Length > 0) {
				try {
					return int.Parse(tmp);
				} catch {
					return intDefault;
				}
			} else {
				return intDefault;
			}
		}
		public static bool GetBoolSetting (string strKey, bool blnDefault)
		{
			// bool.Parse accepts only "True" or "False" in any letter case, so a stored "1"
			// returns blnDefault.
			string tmp = Interaction.GetSetting(strAppName, strSection, strKey, "");
			if (tmp.Length > 0) {
				try {
					return bool.Parse(tmp);
				} catch {
					return blnDefault;
				}
			} else {
				return blnDefault;
			}
		}
	}
}
