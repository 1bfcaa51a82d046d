using System.Drawing;
using System.Windows.Forms;

namespace Welberix.OCR.UI
{
	/// <summary>
	/// Shows a message, such as "No file selected.", in the content pane's text panel.
	/// </summary>
	public class Message : Label
	{
		public Message()
		{
			BackColor = SystemColors.Window;
			TextAlign = ContentAlignment.MiddleCenter;
		}
	}
}
