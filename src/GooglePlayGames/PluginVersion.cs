namespace GooglePlayGames
{
	/// <summary>
	/// Governs the current version of the SDK.
	/// </summary>
	public class PluginVersion
	{
		/// <summary>
		/// The version int.
		/// This is a generated constant. Do not change the value. See build.py for more information.
		/// </summary>
		public const int VersionInt = 2304;

		/// <summary>
		/// The version string.
		/// This is a generated constant. Do not change the value. See build.py for more information.
		/// </summary>
		public const string VersionString = "0.9.00";

		/// <summary>
		/// The minimum GMS core version against which this plugin is designed to work.
		/// This is a generated constant. Do not change the value.See build.py for more information.
		/// </summary>
		public const long MinGmsCoreVersionCode = 4234030L;
	}
}
