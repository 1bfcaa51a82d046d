// Settings of the OCR cache in the form Visual Studio's settings designer generates.
namespace Welberix.Search.Data.Properties {
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase	{
		/// <summary>
		/// One synchronized instance is shared, so reads from several threads go through the
		/// wrapper's lock.
		/// </summary>
		private static Settings	defaultInstance = ( (Settings) ( global::System.Configuration.ApplicationSettingsBase.Synchronized( new Settings() ) ) );

		public static Settings	Default	{
			get { return defaultInstance; }
		}

		/// <summary>
		/// Application scope makes the value read-only; without an entry in the configuration, the
		/// default points at ocr_cache.sdf in the application's DataDirectory.
		/// </summary>
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.SpecialSettingAttribute( global::System.Configuration.SpecialSetting.ConnectionString )]
		[global::System.Configuration.DefaultSettingValueAttribute( "Data Source=|DataDirectory|\\ocr_cache.sdf" )]
		public string	ocr_cacheConnectionString	{
			get { return ( (string) ( this[ "ocr_cacheConnectionString" ] ) ); }
		}
	}
}
