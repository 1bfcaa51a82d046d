namespace Welberix.OCR.Properties
{
	/// <summary>
	/// The program's images (blank placeholders): FileListStrip holds the 16x16 folder (0) and
	/// file (1) images; show and hide are the progress pane's button images.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("Welberix.OCR.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static System.Drawing.Bitmap FileListStrip
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("FileListStrip"); }
		}

		internal static System.Drawing.Bitmap show
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("show"); }
		}
	}
}
