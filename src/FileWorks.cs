/*
 * Static path and file helpers: trimming or adding one trailing directory separator, taking the
 * last folder name from a path, testing whether a directory has no entries, and writing a string
 * to a new file as UTF-8. GetLastFolder relies on RemoveBS, and CreateFile reports failure with a
 * dialog rather than an exception.
 */
using System;
using System.Text;

namespace GalleryCreator
{
    class FileWorks
    {
        // ------------------ constructor ------------------

        public FileWorks()
        {
        }

        // ------------------ statics ------------------

        public static string RemoveBS(string strPath)
        {
            strPath = strPath.Trim();
            // Only one trailing separator is removed, so "C:\a\\" becomes "C:\a\"; an empty string
            // passes through unchanged.
            if ((strPath.Length > 0) && (strPath.Substring(strPath.Length - 1) == System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                strPath = strPath.Substring(0, strPath.Length - 1);
            }
            return strPath;
        
        }

        public static string AddBS(string strPath)
        {
            strPath = strPath.Trim();
            // An empty path stays empty instead of becoming a bare separator.
            if ((strPath.Length > 0) && (strPath.Substring(strPath.Length-1) != System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                strPath += System.IO.Path.DirectorySeparatorChar;
            }
            return strPath;
        }

        public static string GetLastFolder(string strPath)
        {
            string strLastFolder = "";
            strPath = RemoveBS(strPath);
            int iLastSlashPosition = strPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // For "C:\Photos\Trips\", the trailing separator is stripped, the last separator is at
            // index 9, and "Trips" is returned. A separator at index 0, or none at all, yields "".
            if (iLastSlashPosition > 0)
            {
                strLastFolder = strPath.Substring(iLastSlashPosition+1);
            }
            return strLastFolder;
            
        }

        public static bool DirectoryIsEmpty(string strPath)
        {
            // Only the top level is checked, and a missing directory makes these calls throw.
            string[] arrDirectories = System.IO.Directory.GetDirectories(strPath);
            string[] arrFiles = System.IO.Directory.GetFiles(strPath);
            return ((arrDirectories.Length == 0) && (arrFiles.Length == 0));
           
        }

        public static bool CreateFile(string strPath, ref string strContent)
        {
            try
            {
                if (System.IO.File.Exists(strPath))
                {
                    System.IO.File.Delete(strPath);
                }
                using (System.IO.FileStream FS = System.IO.File.Create(strPath))
                {
                    // GetBytes returns only the encoded text, so no byte-order mark is written
                    // even though the encoding is built to emit one.
                    byte[] strContentBytesArray = new System.Text.UTF8Encoding(true).GetBytes(strContent);
                    FS.Write(strContentBytesArray, 0, strContentBytesArray.Length);
                }
                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Cannot create file \"" + strPath + "\". The file may be in use.", "Error Creating File", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

        }


    }
}
