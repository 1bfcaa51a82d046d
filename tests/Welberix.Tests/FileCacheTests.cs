// The OCR cache's jobs through FileCache, NextId and UpdateMgr, against the cache database the build makes.
using System;
using System.Data;
using Welberix.Search.Data;
using Welberix.Search.Data.DSFileTableAdapters;
using Xunit;

namespace Welberix.Tests {
	public class FileCacheTests	{
		/// <summary>
		/// One fixed local time with milliseconds serves as both the scan time stored and the file
		/// time checked, so a match needs the stored time to come back equal to it.
		/// </summary>
		static readonly DateTime	dtScan = new DateTime( 2024, 5, 6, 7, 8, 9, 123, DateTimeKind.Local );

		[Fact]
		public void	CacheResult_NewFile_GivesBackTextAndBytesUnderNormalisedNames()	{
			FileCache	cache = new FileCache();
			// Each test empties the shared cache database first, so rows left by earlier tests or
			// runs cannot satisfy or break its asserts.
			cache.deleteCache();

			// The name has spaces around it and the path a trailing slash; the lookups below use
			// other spacing and a trailing backslash, so all of them must normalise to a.tif and
			// /docs.
			cache.cacheResult( "  a.tif ", "/docs/", "hello", new byte[] { 1, 2, 3 }, dtScan );

			Assert.True( cache.isCacheAvailable( "a.tif", "/docs", dtScan ) );
			Assert.Equal( "hello", cache.getCacheText( " a.tif", "/docs\\" ) );
			Assert.Equal( new byte[] { 1, 2, 3 }, cache.getCacheResultData( "a.tif", "/docs" ) );
		}

		[Fact]
		public void	CacheResult_Again_ReplacesTextAndBlobWithoutSecondRow()	{
			FileCache	cache = new FileCache();
			cache.deleteCache();

			cache.cacheResult( "a.tif", "/docs", "old", new byte[] { 1 }, dtScan );
			cache.cacheResult( "a.tif", "/docs", "new", new byte[] { 9, 8 }, dtScan.AddMinutes( 1 ) );

			Assert.Equal( "new", cache.getCacheText( "a.tif", "/docs" ) );
			Assert.Equal( new byte[] { 9, 8 }, cache.getCacheResultData( "a.tif", "/docs" ) );
			// Caching the same file twice updates its File row and its OCRResult data row rather
			// than adding new ones.
			Assert.Single( new FileTableAdapter().GetByName( "a.tif", "/docs" ).Rows );
			Assert.Single( new FileCacheDataTableAdapter().GetDataByName( (int) CacheDataType.OCRResult, "a.tif", "/docs" ).Rows );
		}

		[Fact]
		public void	IsCacheAvailable_FileChangedAfterCaching_IsFalse()	{
			FileCache	cache = new FileCache();
			cache.deleteCache();

			cache.cacheResult( "a.tif", "/docs", "text", new byte[] { 1 }, dtScan );

			// A file time one second after the stored scan time means the file changed, so the
			// cached result no longer counts.
			Assert.False( cache.isCacheAvailable( "a.tif", "/docs", dtScan.AddSeconds( 1 ) ) );
		}

		[Fact]
		public void	DeleteCache_EmptiesCache()	{
			FileCache	cache = new FileCache();
			// No deleteCache first here, since emptying is what this test checks.
			cache.cacheResult( "a.tif", "/docs", "text", new byte[] { 1 }, dtScan );

			cache.deleteCache();

			Assert.False( cache.isCacheAvailable( "a.tif", "/docs", dtScan ) );
			Assert.Equal( "", cache.getCacheText( "a.tif", "/docs" ) );
			Assert.Null( cache.getCacheResultData( "a.tif", "/docs" ) );
		}

		[Fact]
		public void	NextId_GivesDistinctIdsAcrossCallsAndTables()	{
			// Fresh GUID names give each run new tables, so ids drawn for other tables cannot
			// shift these.
			DataTable	tableA = new DataTable( "A" + Guid.NewGuid().ToString( "N" ) );
			DataTable	tableB = new DataTable( "B" + Guid.NewGuid().ToString( "N" ) );

			int		nFirst = NextId.getNextId( tableA );
			// Reserves three ids and gives the first: if nRange is 10, ids 10 to 12 are taken and
			// the next call on tableA gives 13, even with tableB's call in between.
			int		nRange = NextId.getNextId( tableA, 3 );
			NextId.getNextId( tableB );
			int		nAfter = NextId.getNextId( tableA );

			Assert.True( nFirst < nRange );
			Assert.Equal( nRange + 3, nAfter );
		}

		[Fact]
		public void	Update_OneQueuedTableFails_RollsBackEveryTable()	{
			FileCache			cache = new FileCache();
			cache.deleteCache();
			FileTableAdapter	adFile = new FileTableAdapter();
			// Both rows get the same id, so the second insert clashes and the queued update fails.
			int					nFileId = NextId.getNextId( new DSFile.FileDataTable() );
			DSFile.FileDataTable	tableFirst = newFile( adFile, "first.tif", nFileId );
			DSFile.FileDataTable	tableClash = newFile( adFile, "clash.tif", nFileId );
			UpdateMgr			upd = new UpdateMgr();

			upd.queue( adFile.getAdapter(), tableFirst );
			upd.queue( adFile.getAdapter(), tableClash );

			Assert.ThrowsAny<Exception>( () => upd.update() );
			Assert.False( cache.isCacheAvailable( "first.tif", "/docs", dtScan ) );
			// the failed transaction leaves no lock behind
			cache.cacheResult( "a.tif", "/docs", "text", new byte[] { 1 }, dtScan );
			Assert.True( cache.isCacheAvailable( "a.tif", "/docs", dtScan ) );
		}

		static DSFile.FileDataTable	newFile( FileTableAdapter adFile, string strFile, int nFileId )	{
			DSFile.FileDataTable	table = adFile.GetByName( strFile, "/docs" );
			DSFile.FileRow			row = table.NewFileRow();

			row.FileId = nFileId;
			row.FileNameDs = strFile;
			row.FilePathDs = "/docs";
			row.FileCacheText = "text";
			row.FileCacheDt = dtScan;
			table.AddFileRow( row );

			return table;
		}
	}
}
