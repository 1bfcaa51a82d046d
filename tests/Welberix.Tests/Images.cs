/*
 * Makes inputs for the OCR tests: NewFolder creates an empty temporary folder with a random name,
 * and Draw writes the given lines in black on a white PNG and returns its path.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Welberix.Tests
{
	/// <summary>Draws PNG images of printed lines for the OCR engine to read.</summary>
	static class Images
	{
		public static string Draw(string strFolder, string strName, params string[] lines)
		{
			Directory.CreateDirectory(strFolder);
			string strFile = Path.Combine(strFolder, strName);
			// Height is 60 pixels per line plus 80: two lines give a 200-pixel image, with text at
			// y 40 and 100.
			using (Bitmap bmp = new Bitmap(1200, 60 * lines.Length + 80))
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font font = new Font("DejaVu Sans", 28))
			{
				g.Clear(Color.White);
				for (int i = 0; i < lines.Length; i++)
					g.DrawString(lines[i], font, Brushes.Black, 30, 40 + 60 * i);
				bmp.Save(strFile, ImageFormat.Png);
			}
			return strFile;
		}

		public static string NewFolder()
		{
			string strFolder = Path.Combine(Path.GetTempPath(), "welberix-" + Path.GetRandomFileName());
			Directory.CreateDirectory(strFolder);
			return strFolder;
		}
	}
}
