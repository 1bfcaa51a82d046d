/*
 * Checks the settings library from outside: RefData reads sectioned settings XML into typed
 * lookups and ordered sections, and fails on missing data, keys or malformed order values.
 * ConfigMgr writes a config with its Password item protected and reads it back in plain text.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Welberix.Config;
using Xunit;

namespace Welberix.Tests
{
	public class ConfigTests
	{
		/// <summary>
		/// Name and Count carry order 2 and 1, On has none, and the two Ext values carry 3 and 4,
		/// so sorting by order gives On, Count, Name, Ext, Ext.
		/// </summary>
		const string XML = "<configuration><section name=\"S\">" +
			"<item name=\"Name\" order=\"2\">abc</item><item name=\"Count\" order=\"1\">42</item><item name=\"On\">true</item>" +
			"<multivalueitem name=\"Ext\"><value order=\"3\">.png</value><value order=\"4\">.tif</value></multivalueitem></section></configuration>";

		[Fact]
		public void LoadConfigReadsTheFileBesideTheLibrary()
		{
			// RefData's constructor takes a bare file name, so the file is written into the folder
			// of the Welberix.Config assembly, where the test expects it to be looked up.
			string strDir = Path.GetDirectoryName(typeof(RefData).Assembly.Location);
			File.WriteAllText(Path.Combine(strDir, "tests.settings.xml"), XML);
			RefData data = new RefData("tests.settings.xml");

			Assert.Equal("abc", data.GetStringValue("S", "Name"));
			Assert.Equal(42, data.GetIntegerValue("S", "Count"));
			Assert.True(data.GetBooleanValue("S", "On"));
			Assert.Equal(new[] { ".png", ".tif" }, data.GetMultiValueData("S", "Ext"));
			// The section comes back by its order attribute; items without one count as 0.
			Assert.Equal(new[] { "On", "Count", "Name", "Ext", "Ext" }, data.GetSection("S").Select(r => r.Key));

			// A self-closing item or value holds an empty value, and the element after it still counts.
			data.LoadXMLString("<section name=\"T\"><item name=\"None\"/><item name=\"Next\">x</item>" +
				"<multivalueitem name=\"M\"><value/><value>y</value></multivalueitem></section>");
			Assert.Equal("", data.GetStringValue("T", "None"));
			Assert.Equal("x", data.GetStringValue("T", "Next"));
			Assert.Equal(new[] { "", "y" }, data.GetMultiValueData("T", "M"));
		}

		[Fact]
		public void LookupsFailWithoutDataOrKey()
		{
			// Assert.Throws needs the exact type, so these lookups must throw a plain Exception,
			// not a subclass; a non-numeric order attribute instead gives FormatException.
			Assert.Throws<Exception>(() => new RefData().GetStringValue("S", "Name"));
			RefData data = new RefData();
			data.LoadXMLString(XML);
			Assert.Throws<Exception>(() => data.GetStringValue("S", "Missing"));
			Assert.Throws<FormatException>(() => new RefData().LoadXMLString("<section name=\"S\"><item name=\"A\" order=\"x\">1</item></section>"));
			Assert.Throws<Exception>(() => new RefData("no-such.settings.xml"));
		}

		[Fact]
		public void PasswordIsSavedProtectedOnceAndReadInPlainText()
		{
			string strFile = Path.GetTempFileName();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<configuration><item name=\"Password\">secret</item><item name=\"User\">me</item></configuration>");
			ConfigMgr mgr = new ConfigMgr(strFile);

			mgr.SaveConfigFile(doc);
			string strSaved = File.ReadAllText(strFile);
			// Saving the same document again must leave the file text unchanged, so a password
			// that is already protected is not protected a second time.
			mgr.SaveConfigFile(doc);
			Assert.Equal(strSaved, File.ReadAllText(strFile));
			Assert.DoesNotContain("secret", strSaved);
			Assert.Contains("<item name=\"User\">me</item>", strSaved);

			string strRead = mgr.ReadConfigFile();
			Assert.Equal("<configuration><item name=\"Password\">secret</item><item name=\"User\">me</item></configuration>", strRead);

			// A config read back and saved again keeps a password that reads back.
			doc.LoadXml(strRead);
			mgr.SaveConfigFile(doc);
			Assert.Contains(">secret<", mgr.ReadConfigFile());
		}
	}
}
