/*
 * Drives SearchMgr through its events: Run collects every FileFound batch, waits up to a minute
 * for SearchFinished, then disposes the manager. The tests cover matching every word of a
 * containing-text criterion against OCR text already cached per file, stopping from inside
 * FileFound, and a missing folder finishing empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Welberix.OCR;
using Welberix.OCR.Process;
using Welberix.Search.Core;
using Welberix.Search.Data;
using Xunit;

namespace Welberix.Tests
{
	public class SearchMgrTests
	{
		/// <summary>
		/// whenFound runs after each batch is added, so a test can act on the manager mid-search.
		/// </summary>
		static List<SearchResult> Run(SearchMgr mgr, System.Action<SearchMgr> whenFound = null)
		{
			List<SearchResult> found = new List<SearchResult>();
			ManualResetEvent finished = new ManualResetEvent(false);
			mgr.FileFound += list => { found.AddRange(list); if (whenFound != null) whenFound(mgr); };
			mgr.SearchFinished += () => finished.Set();
			mgr.start();
			Assert.True(finished.WaitOne(60000));
			mgr.Dispose();
			return found;
		}

		[Fact]
		public void CachedTextsAreSearchedForAllTheWords()
		{
			// The cache is cleared and the files are written empty, so any match can only come
			// from the two texts cached below.
			new FileCache().deleteCache();
			string strFolder = Images.NewFolder();
			foreach (string[] file in new[] { new[] { "both.png", "alpha one\nnothing\nbeta two" }, new[] { "one.png", "alpha only" } })
			{
				File.WriteAllText(Path.Combine(strFolder, file[0]), "");
				new OCR.Process.OCR().cacheResult(new SearchResult(new SearchResultItem(file[0], strFolder)), new ScanResult(Encoding.UTF8.GetBytes(file[1])));
			}

			// Words match regardless of case and order: both.png holds both words, one.png only
			// alpha.
			List<SearchResult> found = Run(new SearchMgr(new SearchCriteria { FileName = "*.png", LookIn = strFolder },
				new SearchCriteria { ContainingText = "Beta ALPHA" }));

			Assert.Equal("both.png", Assert.Single(found).FileName);
			// Only lines containing a search word are kept, so the middle line is dropped.
			Assert.Equal(new[] { "alpha one", "beta two" }, found[0].getItem().Lines);
		}

		[Fact]
		public void StopEndsASearchOverALargeTreeEarly()
		{
			string strFolder = Images.NewFolder();
			for (int i = 0; i < 2000; i++)
			{
				string strSub = Path.Combine(strFolder, i.ToString());
				Directory.CreateDirectory(strSub);
				File.WriteAllText(Path.Combine(strSub, "f.txt"), "");
			}

			// stop is called on the first batch; finding at most half of the 2000 files shows the
			// walk ended early.
			List<SearchResult> found = Run(new SearchMgr(new SearchCriteria { FileName = "*.txt", LookIn = strFolder }, null), mgr => mgr.stop());

			Assert.InRange(found.Count, 1, 1000);
		}

		[Fact]
		public void AFolderThatDoesNotExistFinishesWithNoFiles()
		{
			string strFolder = Path.Combine(Images.NewFolder(), "no-such-folder");

			Assert.Empty(Run(new SearchMgr(new SearchCriteria { FileName = "*", LookIn = strFolder }, null)));
		}
	}
}
