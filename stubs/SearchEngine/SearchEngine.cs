// Stand-in for the outside file-search engine library (Welberix.Search.Core), written from its
// callers in this project: it finds files by name and folder on its own thread and finds the lines
// of a text that hold the words asked for. It has no registration to check and unlocks nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Welberix.Search.Core
{
	public delegate void FileFoundEventHandler(object source, FileFoundArgs e);
	public delegate void ProgressEventHandler(object source, ProgressArgs e);

	/// <summary>
	/// What to look for: file name patterns separated by ';', the folder to look in with its
	/// subfolders, and the words that a file's text must hold.
	/// </summary>
	public class SearchCriteria
	{
		public string FileName = "*";
		public string LookIn = "";
		public string ContainingText = "";
	}

	public class TextLineCollection : List<string>
	{
	}

	public class SearchResultItem
	{
		public SearchResultItem(string strFileName, string strPath)
		{
			FileName = strFileName;
			Path = strPath;
		}

		public string FileName { get; private set; }
		public string Path { get; private set; }
		public string Text { get; private set; }
		public TextLineCollection Lines { get; private set; }

		public void SetSearchResult(string strText, TextLineCollection lines)
		{
			Text = strText;
			Lines = lines;
		}
	}

	public class SearchResultItemCollection : List<SearchResultItem>
	{
	}

	public class FileFoundArgs : EventArgs
	{
		public FileFoundArgs(SearchResultItemCollection items)
		{
			FoundItems = items;
		}

		public SearchResultItemCollection FoundItems { get; private set; }
	}

	public class ProgressArgs : EventArgs
	{
		public ProgressArgs(string strFolder)
		{
			Folder = strFolder;
		}

		/// <summary>The folder being searched.</summary>
		public string Folder { get; private set; }
	}

	public class SearchEngine : IDisposable
	{
		public event EventHandler OnSearchStarted;
		public event EventHandler OnSearchFinished;
		public event FileFoundEventHandler OnFileFound;
		public event ProgressEventHandler OnProgress;

		private volatile bool m_bStop;

		/// <summary>
		/// Takes the registration XML; this stand-in has no registration to check it against.
		/// </summary>
		public void Unlock(string strRegistration)
		{
		}

		public void Start(SearchCriteria criteria, bool bBackground)
		{
			m_bStop = false;
			if (bBackground)
				new Thread(() => run(criteria)) { IsBackground = true }.Start();
			else
				run(criteria);
		}

		public void Stop()
		{
			m_bStop = true;
		}

		public void Dispose()
		{
			Stop();
		}

		private void run(SearchCriteria criteria)
		{
			if (OnSearchStarted != null)
				OnSearchStarted(this, EventArgs.Empty);
			searchFolder(criteria, criteria.LookIn);
			if (OnSearchFinished != null)
				OnSearchFinished(this, EventArgs.Empty);
		}

		private void searchFolder(SearchCriteria criteria, string strFolder)
		{
			if (m_bStop)
				return;
			if (OnProgress != null)
				OnProgress(this, new ProgressArgs(strFolder));
			try
			{
				SearchResultItemCollection found = new SearchResultItemCollection();
				foreach (string strPattern in criteria.FileName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					foreach (string strFile in Directory.GetFiles(strFolder, strPattern.Trim()))
						found.Add(new SearchResultItem(System.IO.Path.GetFileName(strFile), strFolder));
				if (found.Count > 0 && OnFileFound != null)
					OnFileFound(this, new FileFoundArgs(found));
				// Linked folders are not followed: a link back up the tree would never end.
				foreach (string strSub in Directory.GetDirectories(strFolder))
					if ((File.GetAttributes(strSub) & FileAttributes.ReparsePoint) == 0)
						searchFolder(criteria, strSub);
			}
			catch (Exception e) when (e is UnauthorizedAccessException || e is ArgumentException || e is DirectoryNotFoundException)
			{
			}
		}

		/// <summary>
		/// The lines of the text that hold any of the criteria's words; none unless the text as a
		/// whole holds every word. Case is ignored.
		/// </summary>
		public TextLineCollection SearchText(SearchCriteria criteria, string strText)
		{
			TextLineCollection lines = new TextLineCollection();
			string[] words = criteria.ContainingText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			foreach (string strWord in words)
				if (strText.IndexOf(strWord, StringComparison.OrdinalIgnoreCase) < 0)
					return lines;
			foreach (string strLine in strText.Split('\n'))
				foreach (string strWord in words)
					if (strLine.IndexOf(strWord, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						lines.Add(strLine.TrimEnd('\r'));
						break;
					}
			return lines;
		}
	}
}
