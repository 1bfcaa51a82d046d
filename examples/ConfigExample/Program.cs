// Example caller of the settings library: reads example.settings.xml beside Welberix.Config.dll
// through RefData, then saves a config with a Password item through ConfigMgr and reads it back.
using System;
using System.IO;
using System.Xml;
using Welberix.Config;

class Program
{
	static void Main()
	{
		RefData data = new RefData("example.settings.xml");
		Console.WriteLine("Title: " + data.GetStringValue("Search", "Title"));
		Console.WriteLine("MaxThreads: " + data.GetIntegerValue("Search", "MaxThreads"));
		Console.WriteLine("UseCache: " + data.GetBooleanValue("Search", "UseCache"));
		Console.WriteLine("Extensions: " + string.Join(", ", data.GetMultiValueData("Search", "Extensions")));
		foreach (DSRefData.RefDataRow row in data.GetSection("Search"))
			Console.WriteLine("  " + row.Key + " = " + row.Value);

		string strFile = Path.Combine(Path.GetTempPath(), "example.config.xml");
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<configuration><section name=\"Db\"><item name=\"Password\">secret</item></section></configuration>");
		ConfigMgr mgr = new ConfigMgr(strFile);
		mgr.SaveConfigFile(doc);
		mgr.SaveConfigFile(doc);
		Console.WriteLine("Saved twice: " + File.ReadAllText(strFile));
		Console.WriteLine("Read back: " + mgr.ReadConfigFile());
	}
}
