/*
 * Defines the data set behind the progress grid: a single OCRThread table whose rows keep a
 * SearchResult and its OCRThreadMonitor beside display columns for file, folder, progress and
 * status. The table overrides the row factory methods so that every row is an OCRThreadRow, which
 * NewOCRThreadRow's cast relies on. Rows expose the two object columns for reading and writing,
 * but the display columns only for writing, so code sets those for the grid and can read them back
 * only through the row indexer.
 */
using System;
using System.Data;
using Welberix.OCR.Process;

namespace Welberix.OCR.UI
{
	/// <summary>
	/// Typed data set behind the OCR progress grid: one OCRThread row per image queued or being read.
	/// </summary>
	public class DSOCRProgress : DataSet
	{
		private OCRThreadDataTable m_tableOCRThread;

		public DSOCRProgress()
		{
			m_tableOCRThread = new OCRThreadDataTable();
			Tables.Add( m_tableOCRThread );
		}

		public OCRThreadDataTable OCRThread
		{
			get { return m_tableOCRThread; }
		}

		public class OCRThreadDataTable : DataTable
		{
			public OCRThreadDataTable()
			{
				TableName = "OCRThread";
				// These columns hold object references rather than copies of values, so a row
				// keeps the live SearchResult and monitor it was made for.
				Columns.Add( "SearchResult", typeof( SearchResult ) );
				Columns.Add( "Monitor", typeof( OCRThreadMonitor ) );
				Columns.Add( "File", typeof( string ) );
				Columns.Add( "Path", typeof( string ) );
				Columns.Add( "ProgressNr", typeof( int ) );
				Columns.Add( "ProgressDs", typeof( string ) );
				Columns.Add( "StatusCd", typeof( int ) );
			}

			public System.Collections.IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}

			public OCRThreadRow NewOCRThreadRow()
			{
				return (OCRThreadRow) NewRow();
			}

			public void AddOCRThreadRow( OCRThreadRow row )
			{
				Rows.Add( row );
			}

			protected override DataTable CreateInstance()
			{
				return new OCRThreadDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof( OCRThreadRow );
			}

			protected override DataRow NewRowFromBuilder( DataRowBuilder builder )
			{
				return new OCRThreadRow( builder );
			}
		}

		public class OCRThreadRow : DataRow
		{
			internal OCRThreadRow( DataRowBuilder builder ) : base( builder )
			{
			}

			public SearchResult SearchResult
			{
				get { return (SearchResult) this[ "SearchResult" ]; }
				set { this[ "SearchResult" ] = value; }
			}

			internal OCRThreadMonitor Monitor
			{
				get { return (OCRThreadMonitor) this[ "Monitor" ]; }
				set { this[ "Monitor" ] = value; }
			}

			public string File
			{
				set { this[ "File" ] = value; }
			}

			public string Path
			{
				set { this[ "Path" ] = value; }
			}

			public int ProgressNr
			{
				set { this[ "ProgressNr" ] = value; }
			}

			public string ProgressDs
			{
				set { this[ "ProgressDs" ] = value; }
			}

			public int StatusCd
			{
				set { this[ "StatusCd" ] = value; }
			}
		}
	}
}
