// Stand-in for the outside file-search engine library's viewer controls (Welberix.Search.UI),
// written from ContentPane's calls: read-only text boxes showing a result's text.
using System.Text;
using System.Windows.Forms;
using Welberix.Search.Core;

namespace Welberix.Search.UI
{
	/// <summary>Shows an item's whole text.</summary>
	public class FileViewerControl : TextBox
	{
		public FileViewerControl()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Both;
		}

		public void SetResultItem(SearchResultItem item)
		{
			Text = (item.Text ?? "").Replace("\r", "").Replace("\n", "\r\n");
		}
	}

	/// <summary>Shows, for each item, its file name and the lines that matched.</summary>
	public class ContentViewerControl : FileViewerControl
	{
		public void SetResultItemList(SearchResultItemCollection list, bool bContentsSearch)
		{
			StringBuilder builder = new StringBuilder();
			foreach (SearchResultItem item in list)
			{
				builder.Append(item.FileName).Append("\r\n");
				if (bContentsSearch && item.Lines != null)
					foreach (string strLine in item.Lines)
						builder.Append("    ").Append(strLine).Append("\r\n");
			}
			Text = builder.ToString();
		}
	}
}
