/*
 * Builds a data set holding one table, RefData, with string columns Section, Key and Value and an
 * int column Order. The table overrides the row factory methods so that each row it creates is a
 * RefDataRow, which lets AddRefDataRow cast NewRow's result and lets callers read Key and Value as
 * strings.
 */
using System;
using System.Data;

namespace Welberix.Config {
	/// <summary>
	/// Typed data set that RefData fills from the XML settings: one RefData row per value.
	/// </summary>
	public class DSRefData : DataSet {
		private RefDataDataTable m_tableRefData;

		public DSRefData() {
			DataSetName = "DSRefData";
			m_tableRefData = new RefDataDataTable();
			Tables.Add(m_tableRefData);
		}

		public RefDataDataTable RefData {
			get { return m_tableRefData; }
		}

		public class RefDataDataTable : DataTable {
			public RefDataDataTable() {
				TableName = "RefData";
				Columns.Add("Section", typeof(string));
				Columns.Add("Key", typeof(string));
				Columns.Add("Value", typeof(string));
				Columns.Add("Order", typeof(int));
			}

			public RefDataRow AddRefDataRow(string section, string key, string value, int order) {
				RefDataRow row = (RefDataRow)NewRow();
				// ItemArray assigns by column position, so the values must follow the column order
				// set in the constructor: section, key, value, order.
				row.ItemArray = new object[] { section, key, value, order };
				Rows.Add(row);
				return row;
			}

			protected override DataTable CreateInstance() {
				return new RefDataDataTable();
			}

			protected override Type GetRowType() {
				return typeof(RefDataRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new RefDataRow(builder);
			}
		}

		public class RefDataRow : DataRow {
			internal RefDataRow(DataRowBuilder builder) : base(builder) {
			}

			public string Key { get { return (string)this["Key"]; } }
			public string Value { get { return (string)this["Value"]; } }
		}
	}
}
