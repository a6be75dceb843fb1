/*
 * Holds build-wide switches and identifiers as constants, plus ContentVersion, the one mutable
 * value, which starts at 0.
 */
namespace Launch
{
	public class LaunchConfig
	{
		public const bool TEST_SERVER = false;
		public const string version = "1.0.0";
		public static float ContentVersion = 0;
		
		public const bool IsRelease = false;
		public const bool TEST_MODE = false;
		public const bool NV_BUILD = false;
		public const bool AR_BUILD = false;
		public const bool JP_BULD = false;
		public const bool WIN_BUILD = false;
		public const bool VR_BUILD = false;
		public const bool MOBILE_BUILD = true;
		public const bool AB_BUILD = false;
		public const string BundleIdentifier = "com.selrovia.silence";
		public const eCountryCode CountryCode = eCountryCode.CHN;
		
		/// <summary>
		/// Returns true only for eCountryCode.CHN, the value CountryCode holds; it compares against
		/// the literal, not the CountryCode constant.
		/// </summary>
		public static bool IsCountryCode(eCountryCode code)
		{
			if (eCountryCode.CHN == code)
				return true;
			else
				return false;
		}
	}
}
