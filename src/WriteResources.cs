/*
 * Packs each file in the lightbox folder under the base folder into one lightbox.resources file
 * there, storing .gif files as bitmaps, all others as text, and a comma-joined name list under
 * "ListResources". The base folder is the first argument or a built-in default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Resources;

namespace GalleryCreator
{
	class WriteResources
	{
		[STAThread]
		static void Main(string[] args)
		{
			WriteGallery(args);
		}

		private static void WriteGallery(string[] args)
		{
			string DirPath="C:\\Documents and Settings\\sampleuser\\My Documents\\Dev\\GalleryCreator\\";
			if (args.Length > 0)
				DirPath=FileWorks.AddBS(args[0]);
			string ImagesPath=DirPath + "images" + Path.DirectorySeparatorChar;
			string LightBoxPath=DirPath + "lightbox" + Path.DirectorySeparatorChar;
			ResourceWriter resWriter;
			StreamReader srFl;
			String  sLine;
			String resourcesList;
			resourcesList="";

			resWriter = new ResourceWriter(DirPath + "lightbox.resources");
			try 
			{
				DirectoryInfo dirInfo = new DirectoryInfo(LightBoxPath);
				FileInfo[] fileNames = dirInfo.GetFiles();

				foreach (FileInfo fileInfo in fileNames)
				{
					// Each name is followed by a comma, so "a.gif" then "b.css" gives
					// "a.gif,b.css," with a trailing comma.
					resourcesList+=fileInfo.Name+",";

					// The string comparison is case-sensitive, so a ".GIF" file is read as text.
					if (fileInfo.Extension==".gif")
					{
						resWriter.AddResource(fileInfo.Name,new Bitmap(LightBoxPath + fileInfo.Name));
					}
					else
					{
						srFl=new StreamReader(LightBoxPath + fileInfo.Name);
						sLine=srFl.ReadToEnd();
						resWriter.AddResource(fileInfo.Name,sLine);
						srFl.Close();
					}
				}

				// This runs after the loop, so the list holds every file name.
				resWriter.AddResource("ListResources",resourcesList);
			}
			finally
			{
				// Runs before an exception goes on to end the program, so resources added before
				// the failure are still written.
				resWriter.Close();
			}
		}
	}
}
