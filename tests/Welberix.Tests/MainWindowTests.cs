/*
 * Drives the real main window as a user would. Each test fills the search fields, clicks buttons
 * and tool strip items, and pumps the message loop until the window shows the outcome. It then
 * reads the grid, the status strip and the content panel. The window is created and shown per test
 * and closed on dispose. Searches run on SearchMgr's worker threads, whose updates reach the
 * window only while Pump runs the message loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Welberix.OCR;
using Welberix.OCR.UI;
using Welberix.Search.Data;
using Xunit;

namespace Welberix.Tests
{
	/// <summary>
	/// The program's jobs, tried through its main window as Program starts it.
	/// </summary>
	public class MainWindowTests : IDisposable
	{
		readonly Main m_main = new Main();

		public MainWindowTests()
		{
			// Program's static window field is set by reflection, so any code that reaches the
			// main window through it finds this test's instance.
			typeof(Program).GetField("m_mainWnd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, m_main);
			m_main.Show();
		}

		public void Dispose()
		{
			m_main.Close();
		}

		T Find<T>(string strName) where T : Control
		{
			// Searches nested controls; a name that is not there throws from the [0] index.
			return (T)m_main.Controls.Find(strName, true)[0];
		}

		static void Pump(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.Elapsed < TimeSpan.FromMinutes(2), "timed out");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		string[] Search(string strFolder, string strPattern, string strWords)
		{
			Find<TextBox>("textFileName").Text = strPattern;
			Find<TextBox>("textWords").Text = strWords;
			Find<TextBox>("textFolder").Text = strFolder;
			Find<Button>("buttonStart").PerformClick();
			// The Start button is enabled again only by stopSearch, which runs when the finished
			// event reaches the UI thread, so this waits for the search to end.
			Pump(() => Find<Button>("buttonStart").Enabled);
			// Cell 1 holds the file name, after the icon cell; names are sorted so the result does
			// not hang on the order files are found in.
			return Rows().Select(r => (string)r.Cells[1].Value).OrderBy(s => s).ToArray();
		}

		DataGridViewRow[] Rows()
		{
			return Find<DataGridView>("gridResults").Rows.Cast<DataGridViewRow>().ToArray();
		}

		string Shown()
		{
			return Find<Panel>("panelText").Controls[0].Text;
		}

		ToolStripItem Tool(string strStrip, string strItem)
		{
			return Find<ToolStrip>(strStrip).Items[strItem];
		}

		[Fact]
		public void FindsFilesByNameInFolderAndSubfolders()
		{
			string strFolder = Images.NewFolder();
			Directory.CreateDirectory(Path.Combine(strFolder, "sub"));
			File.WriteAllText(Path.Combine(strFolder, "a.png"), "");
			File.WriteAllText(Path.Combine(strFolder, "sub", "b.png"), "");
			File.WriteAllText(Path.Combine(strFolder, "c.txt"), "");
			// A link back up the tree is not followed.
			System.Diagnostics.Process.Start("ln", "-s .. " + Path.Combine(strFolder, "sub", "up")).WaitForExit();

			Assert.Equal(new[] { "a.png", "b.png" }, Search(strFolder, "*.png", ""));
			// c.txt sits only in the top folder, so a search starting at sub finds nothing.
			Assert.Empty(Search(Path.Combine(strFolder, "sub"), "*.txt", ""));
		}

		[Fact]
		public void FindsImagesByTextShowsThemAndAnswersFromTheCache()
		{
			new FileCache().deleteCache();
			string strFolder = Images.NewFolder();
			string strHello = Images.Draw(strFolder, "hello.png", "HELLO OCR WORLD", "SECOND LINE");
			Images.Draw(strFolder, "moon.png", "GOODBYE BLUE MOON");
			ToolStripItem statusOCR = m_main.Controls.OfType<StatusStrip>().Single().Items["statusOCR"];

			Assert.Equal(new[] { "hello.png" }, Search(strFolder, "*.png", "hello world"));
			Assert.StartsWith("OCR Read: ", statusOCR.Text);

			// One result: its matching lines, then its whole text.
			Rows()[0].Selected = true;
			Assert.Contains("HELLO OCR WORLD", Shown());
			Assert.DoesNotContain("SECOND LINE", Shown());
			((ToolStripComboBox)Tool("toolStrip2", "toolTextOption")).SelectedItem = "Full Text";
			Assert.Contains("SECOND LINE", Shown());

			// Read before: answered from the cache, no OCR runs.
			Assert.Equal(new[] { "moon.png" }, Search(strFolder, "*.png", "moon"));
			// Starting a search empties the OCR status, and with every match answered from the
			// cache it stays empty.
			Assert.Equal("", statusOCR.Text);

			// Changed since read: read again.
			File.SetLastWriteTime(strHello, DateTime.Now.AddMinutes(1));
			Assert.Equal(new[] { "hello.png" }, Search(strFolder, "*.png", "second"));
			Assert.Equal("OCR Read: hello.png", statusOCR.Text);

			Find<Button>("buttonClearCache").PerformClick();
			Assert.False(new FileCache().isCacheAvailable("hello.png", strFolder, File.GetLastWriteTime(strHello)));
		}

		[Fact]
		public void ShowsHowManyResultsAreSelected()
		{
			string strFolder = Images.NewFolder();
			File.WriteAllText(Path.Combine(strFolder, "a.txt"), "");
			File.WriteAllText(Path.Combine(strFolder, "b.txt"), "");
			Search(strFolder, "*.txt", "");

			Find<DataGridView>("gridResults").SelectAll();
			Assert.Equal("More than one file selected.", Shown());
			Find<DataGridView>("gridResults").ClearSelection();
			Assert.Equal("No file selected.", Shown());
		}

		[Fact]
		public void ReadNowReadsTheSelectedImageAndStopStopsIt()
		{
			new FileCache().deleteCache();
			string strFolder = Images.NewFolder();
			// Forty long lines make the read slow enough for Stop to catch it running.
			Images.Draw(strFolder, "long.png", Enumerable.Repeat("THE QUICK BROWN FOX JUMPS OVER THE LAZY DOG", 40).ToArray());
			Search(strFolder, "*.png", "");
			Rows()[0].Selected = true;
			Button readNow = Find<Button>("buttonReadNow");

			Assert.Equal("Read Now", readNow.Text);
			readNow.PerformClick();
			Pump(() => readNow.Text == "Stop");
			readNow.PerformClick();
			Pump(() => readNow.Text == "Read Now");

			readNow.PerformClick();
			Pump(() => readNow.Text == "Finished");
			Pump(() => Shown().Contains("LAZY DOG"));
		}

		[Fact]
		public void ShowHideDetailsHidesAndShowsTheProgressGrid()
		{
			OCRProgressPane pane = Find<OCRProgressPane>("ocrProgressPane");
			int nShown = pane.Height;
			Tool("toolStripProgress", "buttonShowHide").PerformClick();
			// When hidden, the pane shrinks to its tool strip's height; shown again, it takes back
			// the height it had at start.
			Assert.Equal(Find<ToolStrip>("toolStripProgress").Height, pane.Height);
			Tool("toolStripProgress", "buttonShowHide").PerformClick();
			Assert.Equal(nShown, pane.Height);
		}
	}
}
