/*
 * Reads an XML configuration file into a table of reference data and answers lookups by section
 * and key. ConfigMgr owns the file: reading it unprotects flagged Password items, and saving
 * protects unflagged ones before overwriting the file. RefData finds the file beside the executing
 * assembly, parses the XML that ConfigMgr returns, and looks rows up through a view sorted by
 * Section and Key. The string, integer and boolean getters all go through GetMultiValueData.
 */
using Microsoft.VisualBasic;
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Security.Cryptography;

namespace Welberix.Config {
	public class ConfigMgr {
		/// <summary>
		/// Marker put in front of a Password item's text to show that it holds protected text;
		/// reading strips it before unprotecting.
		/// </summary>
		private const string ENCRYPTION_FLAG = "{0CAED350-B7D7-46b8-B362-06591F8C7182}";
		private string m_strConfigFilePath;
		
	    /// <summary>
	    /// Both helpers pass the text to NCrypto's ProtectedData with the LocalMachine scope.
	    /// </summary>
	    private String UnProtectData(string strEncrypted) {
			return NCrypto.Security.Cryptography.ProtectedData.Unprotect(strEncrypted, NCrypto.Security.Cryptography.DataProtectionScope.LocalMachine);
		}

	    private String ProtectData(string strPlain) {
			return NCrypto.Security.Cryptography.ProtectedData.Protect(strPlain, NCrypto.Security.Cryptography.DataProtectionScope.LocalMachine);
		}

		public ConfigMgr(string strConfigFilePath) {
			m_strConfigFilePath = strConfigFilePath;
		}

		public string ReadConfigFile() {
			string strConfig;

			StreamReader strmConfig = new StreamReader(m_strConfigFilePath);
			strConfig = strmConfig.ReadToEnd();
			strmConfig.Close();

			XmlDocument xmlConfig = new XmlDocument();
			// With no resolver set, external resources that the document references are not
			// resolved while it loads.
			xmlConfig.XmlResolver = null;
			xmlConfig.LoadXml(strConfig);

			// Password items are given back in plain text, the flag stripped.
			foreach(XmlNode node in xmlConfig.SelectNodes("descendant::item[@name=\"Password\"]"))
				if(node.InnerText.StartsWith(ENCRYPTION_FLAG))
					node.InnerText = UnProtectData(node.InnerText.Substring(ENCRYPTION_FLAG.Length));

			// The file itself is left unchanged; only the returned text carries the unprotected
			// passwords.
			return xmlConfig.OuterXml;

		}

		/// <summary>
		/// The caller's node is changed in place, so afterwards its Password items hold flagged
		/// protected text; the file is then overwritten, not appended to.
		/// </summary>
		public void SaveConfigFile(XmlNode xmlConfig) {
			//encrypt password nodes
			XmlNodeList nodes = xmlConfig.SelectNodes("descendant::item[@name=\"Password\"]");

			// Each save prefixes the protected text with the flag; a node that already carries the
			// flag holds protected text and is left as it is.
			foreach(XmlNode node in nodes)
				if(!node.InnerText.StartsWith(ENCRYPTION_FLAG))
					node.InnerText = ENCRYPTION_FLAG + ProtectData(node.InnerText);

			//write out updated file
			StreamWriter strmConfig = new StreamWriter(m_strConfigFilePath, false);
			strmConfig.Write(xmlConfig.OuterXml);
			strmConfig.Close();
		}

    }

    public class RefData {
		DSRefData m_dsRefData;
		DataView m_viewRefData;
		string m_strPath;
		string m_strXML;

		public RefData() {
			m_dsRefData = new DSRefData();
			m_strPath = "";
			m_strXML = "";
		}

		public RefData(string strConfigFile) {
			m_dsRefData = new DSRefData();
			m_strPath = "";
			m_strXML = "";

			LoadConfig(strConfigFile);
		}

		/// <summary>
		/// strSection and strKey carry over from one element to the next. An item takes the latest
		/// section seen before it, or an empty section if none came first, and each value takes the
		/// latest multivalueitem or item name. For example, a multivalueitem Hosts with values a
		/// and b under section Db yields rows (Db, Hosts, a, 0) and (Db, Hosts, b, 0).
		/// </summary>
		public void LoadXMLString(string strXML) {
			string strSection;
			string strKey = "";
			int intOrder;
			string strOrder;

			m_strXML = strXML;

			StringReader stringXML = new StringReader(strXML);
			XmlTextReader xmlData = new XmlTextReader(stringXML);
			xmlData.XmlResolver = null;

			strSection = "";
			strKey = "";

			while(xmlData.Read()) {
				if(xmlData.NodeType == XmlNodeType.Element) {
					switch(xmlData.Name) {
						case "section":
							strSection = xmlData.GetAttribute("name");
							break;

						case "item":
							strKey = xmlData.GetAttribute("name");
							intOrder = 0;
							strOrder = xmlData.GetAttribute("order");
							// A missing order attribute leaves the order at 0; a non-numeric one
							// makes Convert.ToInt32 throw.
							if(strOrder != null)
								intOrder = Convert.ToInt32(strOrder);
							// Steps onto the element's text child; an empty item yields an empty
							// or whitespace value rather than its text, and a self-closing one has
							// no child to step onto.
							if(!xmlData.IsEmptyElement)
								xmlData.Read();
							m_dsRefData.RefData.AddRefDataRow(strSection, strKey, xmlData.Value, intOrder);
							break;

						case "multivalueitem":
							strKey = xmlData.GetAttribute("name");
							break;

						case "value":
							intOrder = 0;
							strOrder = xmlData.GetAttribute("order");

							if(strOrder != null)
								intOrder = Convert.ToInt32(strOrder);

							if(!xmlData.IsEmptyElement)
								xmlData.Read();
							m_dsRefData.RefData.AddRefDataRow(strSection, strKey, xmlData.Value, intOrder);
							break;

					}

				}
			}

			// The view is created only once and stays live over the table, so rows from later
			// loads appear in it; FindRows relies on its Section,Key sort.
			if(m_viewRefData == null)
				m_viewRefData = new DataView(m_dsRefData.RefData, null, "Section,Key", DataViewRowState.CurrentRows);
		}

		public void LoadConfig(string strConfigFile) {

			string strAssemblyPath = Assembly.GetExecutingAssembly().Location;
			// An assembly with an empty Location ends in the exception below.
			if(strAssemblyPath.Length > 0) {
				FileInfo objFileInfo = new System.IO.FileInfo(strAssemblyPath);
				string strApplicationDir = objFileInfo.DirectoryName;

				string strPath = strApplicationDir + "\\" + strConfigFile;
				m_strPath = strPath;

				if(System.IO.File.Exists(strPath)) {
					ConfigMgr mgrConfig = new ConfigMgr(strPath);

					LoadConfig(mgrConfig);
				}
				else
					throw new Exception(string.Format("{0} - File not found", strPath));
			}
			else
				throw new Exception("Invalid assembly path");
		}

		public void LoadConfig (ConfigMgr mgrConfig) {
			LoadXMLString(mgrConfig.ReadConfigFile());
		}

		public string[] GetMultiValueData(string strSection, string strKey) {
			DataRowView[] rows;
			string[] arrValues;

			// This check runs before the view is used, because the default constructor leaves the
			// view null until data is loaded.
			if(m_dsRefData.RefData.Rows.Count == 0)
				throw new Exception("No XML Data loaded");

			rows = m_viewRefData.FindRows(new Object[] { strSection, strKey });

			if(rows.Length > 0) {
				arrValues = new string[rows.Length];

					for(int i = 0; i <= rows.Length - 1; i++) {
						arrValues[i] = rows[i]["Value"].ToString();
					}

				return arrValues;
			}
			else
				throw new Exception(string.Format("Reference data not found. Looking in: {0} for {1}.{2} - XML: {3}", m_strPath, strSection, strKey, m_strXML));

		}

		public string GetStringValue(string strSection, string strKey) {
			// Takes the first matching row, so for a multivalue key only one of its values comes
			// back.
			return GetMultiValueData(strSection, strKey)[0];
		}

		public Int32 GetIntegerValue(string strSection, string  strKey) {
			return Convert.ToInt32(GetStringValue(strSection, strKey));
		}

		public bool GetBooleanValue(string strSection, string strKey) {
			// Convert.ToBoolean accepts True or False in any case; any other text throws.
			return Convert.ToBoolean(GetStringValue(strSection, strKey));
		}

		public DSRefData.RefDataRow[] GetSection(string strSection) {
			// Single quotes are doubled for the filter expression, so O'Neil becomes 'O''Neil'. A
			// null section matches the empty section, and rows come back sorted by Order.
			return (DSRefData.RefDataRow[])(m_dsRefData.RefData.Select(string.Format("Section='{0}'", (strSection ?? "").Replace("'", "''")), "Order"));
		}

	}
}
