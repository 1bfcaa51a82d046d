/*
 * Runs OCRProcess.exe under mono with a server id as its only argument, and checks it from outside
 * through its standard output and through ServerMgr, TessOCR and OCRThread built on the same id. A
 * process started by hand prints a start line naming the id, then Ready, serves scans until the
 * manager is disposed, and prints three closing lines as it exits. Other tests check that progress
 * can be read mid-scan and that Quit gives a null result, that a worker whose process was killed
 * finishes its item once, and that an empty id is refused.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welberix.OCR;
using Welberix.OCR.Process;
using Welberix.Search.Core;
using Xunit;

namespace Welberix.Tests
{
	public class OcrProcessTests
	{
		/// <summary>
		/// Output is redirected so each test can read the process's lines in order, and the exe is
		/// looked for beside the assembly holding ServerMgr.
		/// </summary>
		static System.Diagnostics.Process StartOCRProcess(string strArgs)
		{
			string strExe = Path.Combine(Path.GetDirectoryName(typeof(ServerMgr).Assembly.Location), "OCRProcess.exe");
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + strExe + "\" " + strArgs);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			return System.Diagnostics.Process.Start(info);
		}

		[Fact]
		public void ProcessStartedByHandServesScansUntilShutDown()
		{
			string strId = Guid.NewGuid().ToString();
			string strFolder = Images.NewFolder();
			string strNotImage = Path.Combine(strFolder, "note.png");
			File.WriteAllText(strNotImage, "not an image");
			System.Diagnostics.Process proc = StartOCRProcess(strId);
			Assert.Equal("Starting: " + strId, proc.StandardOutput.ReadLine());
			// Waiting for Ready means the manager is created only once the process can serve.
			Assert.Equal("Ready", proc.StandardOutput.ReadLine());

			// ServerMgr finds the process running for this id and starts no other.
			using (ServerMgr mgr = new ServerMgr(strId))
			{
				Assert.Contains("HELLO OCR WORLD", mgr.createOCR().ScanImage(Images.Draw(strFolder, "a.png", "HELLO OCR WORLD")).GetText());
				// A file holding text rather than image data scans to null, and the next scan
				// still works, so one failed scan does not stop the process.
				Assert.Null(mgr.createOCR().ScanImage(strNotImage));
				Assert.Contains("GOODBYE BLUE MOON", mgr.createOCR().ScanImage(Images.Draw(strFolder, "b.png", "GOODBYE BLUE MOON")).GetText());
			}

			Assert.True(proc.WaitForExit(20000));
			// Disposing the manager is what ends the process; removing empty entries drops the
			// trailing line break.
			Assert.Equal(new[] { "Request to close", "Closing", "Shutdown" }, proc.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void ProgressRisesAndQuitEndsTheScanWithoutResult()
		{
			// Forty repeated lines make the scan long enough for progress to be sampled before it
			// ends.
			string strImage = Images.Draw(Images.NewFolder(), "long.png", Enumerable.Repeat("THE QUICK BROWN FOX JUMPS OVER THE LAZY DOG 123", 40).ToArray());
			using (ServerMgr mgr = new ServerMgr(Guid.NewGuid().ToString()))
			{
				TessOCR ocr = mgr.createOCR();
				Task<ScanResult> scan = Task.Run(() => ocr.ScanImage(strImage));
				int nProgress = 0;
				// Polls every 20 ms until progress is non-zero or the scan completes; if it
				// completes first, nProgress stays 0 and the range check fails.
				while (nProgress == 0 && !scan.IsCompleted)
				{
					Thread.Sleep(20);
					nProgress = ocr.GetProgress();
				}
				ocr.Quit();
				Assert.InRange(nProgress, 1, 99);
				Assert.Null(scan.Result);
			}
		}

		[Fact]
		public void AWorkerWhoseProcessIsGoneFailsTheItemOnceAndEnds()
		{
			// The helper for this id dies once ready, leaving its running marker behind.
			string strId = Guid.NewGuid().ToString();
			string strMarker = Path.Combine(Path.GetTempPath(), IPC.getServerChannel(strId) + ".running");
			System.Diagnostics.Process proc = StartOCRProcess(strId);
			while (!File.Exists(strMarker))
				Thread.Sleep(50);
			proc.Kill();
			proc.WaitForExit();

			OCRThread thread = new OCRThread(strId);
			SearchResult item = new SearchResult(new SearchResultItem("a.png", Images.NewFolder()));
			SearchResult itemLeft = item;
			int nFinished = 0;
			// The handler quits the thread from inside the event, so runOCR returning shows the
			// loop ends, and itemLeft records OCRItem at that point.
			thread.OCRFinished += (t, i, r) => { nFinished++; itemLeft = t.OCRItem; t.quit(); };
			thread.scanItem(item);
			Task run = Task.Run(() => thread.runOCR());

			Assert.True(run.Wait(60000));
			// One finish event and a cleared item show the item is failed once rather than
			// retried.
			Assert.Equal(1, nFinished);
			Assert.Null(itemLeft);
			File.Delete(strMarker);
		}

		[Fact]
		public void ProcessWithoutIdRefusesToStart()
		{
			System.Diagnostics.Process proc = StartOCRProcess("");
			// Trim removes the line ending so only the message is compared.
			Assert.Equal("Invalid arguments", proc.StandardOutput.ReadToEnd().Trim());
		}
	}
}
