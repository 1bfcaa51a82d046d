using System;


namespace Welberix.Search.Data.Properties {

	/// <summary>
	/// Represents the database
	/// </summary>
	public class DB	{

		public static String getConnString()	{
			// connection to access the local CE DB
			return Properties.Settings.Default.ocr_cacheConnectionString;
		}

	}
}
