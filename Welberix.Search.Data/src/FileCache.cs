/*
 * Stores and looks up OCR cache entries for files in a local SQL Server CE database. Each file has
 * a row in the File table with its text and scan time, and its OCR result blob sits in
 * FileCacheData under the same FileId. Every public method except deleteCache first normalizes the
 * name and path with checkNames, so lookups and writes agree on keys. cacheResult queues both
 * tables in one UpdateMgr and writes them with a single update call.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.Common;


namespace Welberix.Search.Data {
	/// <summary>
	/// Represents the File cache
	/// </summary>
	public class FileCache	{
		/// <summary>
		/// True when the adapter query reports at least one entry matching this name, path and
		/// modification time.
		/// </summary>
		public bool	isCacheAvailable( string strFile, string strPath, DateTime dtLastModified )	{
			checkNames( ref strFile, ref strPath );

			DSFileTableAdapters.FileTableAdapter	adFile = new DSFileTableAdapters.FileTableAdapter();

			int		nRet = adFile.DoesCacheEntryExist( strFile, strPath, dtLastModified );

			return nRet > 0;
		}

		/// <summary>
		/// Cache data rows, which carry a FileId, are deleted before the File rows, all on one
		/// connection.
		/// </summary>
		public void deleteCache()	{
			using ( System.Data.SqlServerCe.SqlCeConnection conn = new System.Data.SqlServerCe.SqlCeConnection( Welberix.Search.Data.Properties.DB.getConnString() ) )	{
				conn.Open();

				SqlCeCommand cmdData = new SqlCeCommand( "DELETE FROM FileCacheData", conn );

				cmdData.ExecuteNonQuery();

				SqlCeCommand cmdFile = new SqlCeCommand( "DELETE FROM [File]", conn );

				cmdFile.ExecuteNonQuery();
			}
		}

		public string	getCacheText( string strFile, string strPath )	{
			checkNames( ref strFile, ref strPath );

			DSFileTableAdapters.FileTableAdapter	adFile = new DSFileTableAdapters.FileTableAdapter();

			DSFile.FileDataTable					tableFile = adFile.GetByName( strFile, strPath );

			// An unknown file yields an empty string rather than null; only the first matching row
			// is read.
			if ( 0 >= tableFile.Rows.Count )	{
				return "";
			}

			return tableFile[ 0 ].FileCacheText;
		}

		public Byte[] getCacheResultData( string strFile, string strPath )	{
			checkNames( ref strFile, ref strPath );

			DSFileTableAdapters.FileCacheDataTableAdapter	adFileCacheData = new DSFileTableAdapters.FileCacheDataTableAdapter();

			DSFile.FileCacheDataDataTable					tableFileCacheData = adFileCacheData.GetDataByName( (int) CacheDataType.OCRResult, strFile, strPath );

			// Null means no OCR result blob is cached for this file.
			if ( 0 >= tableFileCacheData.Rows.Count )	{
				return null;
			}

			return tableFileCacheData[ 0 ].FileCacheDataBlob;
		}

		public void cacheResult( string strFile, string strPath, string strText, Byte[] blobOCRResult, DateTime dtScan )	{
			checkNames( ref strFile, ref strPath );

			DSFileTableAdapters.FileTableAdapter	adFile = new DSFileTableAdapters.FileTableAdapter();

			DSFile.FileDataTable					tableFile = adFile.GetByName( strFile, strPath );
			DSFile.FileRow							rowFile;

			// A new file gets a FileId reserved through NextId, so after AddFileRow the single row
			// is the one picked below; an existing file reuses its first row.
			if ( 0 == tableFile.Rows.Count )	{
				// insert a new Row for the new file
				rowFile = tableFile.NewFileRow();
				rowFile.FileId = NextId.getNextId( tableFile );
				rowFile.FileNameDs = strFile;
				rowFile.FilePathDs = strPath;

				tableFile.AddFileRow( rowFile );
			}

			rowFile = tableFile[ 0 ];

			rowFile.FileCacheText = strText;
			rowFile.FileCacheDt = dtScan;

			UpdateMgr	updFile = new UpdateMgr();

			updFile.queue( adFile.getAdapter(), tableFile );

			// now add the blob

			DSFileTableAdapters.FileCacheDataTableAdapter	adFileCacheData = new DSFileTableAdapters.FileCacheDataTableAdapter();

			DSFile.FileCacheDataDataTable					tableFileCacheData = adFileCacheData.GetData( rowFile.FileId, (int) CacheDataType.OCRResult );
			DSFile.FileCacheDataRow							rowFileCacheData;

			// For a new file the blob query finds nothing, since nothing is written yet, so a data
			// row is created under the same FileId.
			if ( 0 == tableFileCacheData.Rows.Count )	{
				// insert a new Row for the new file
				rowFileCacheData = tableFileCacheData.NewFileCacheDataRow();

				rowFileCacheData.FileId = rowFile.FileId;
				rowFileCacheData.FileCacheDataTypeCd = (int) CacheDataType.OCRResult;

				tableFileCacheData.AddFileCacheDataRow( rowFileCacheData );
			}

			rowFileCacheData = tableFileCacheData[ 0 ];

			rowFileCacheData.FileCacheDataBlob = blobOCRResult;

			updFile.queue( adFileCacheData.getAdapter(), tableFileCacheData );

			// Both queued tables are written through one DataTrans; if either fails, rollbackTrans
			// is called and the exception is rethrown.
			updFile.update();
		}

		/// <summary>
		/// Trims spaces from the file name and trailing slashes from the path, so "C:\docs\" and
		/// "C:\docs" map to the same entry; a null argument throws.
		/// </summary>
		private void	checkNames( ref string strFile, ref string strPath )	{
			strFile = strFile.Trim();
			strPath = strPath.TrimEnd( new char[] { '\\', '/' } );
		}
	}
}
