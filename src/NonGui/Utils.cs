/*
 * Static helpers for a Windows Forms program: listing and checking files, creating or removing
 * Windows shell shortcuts (.lnk) through the Windows Script Host COM library, writing a byte array
 * to a file, shallow-copying an object's settable properties, and measuring text width for a
 * control. The shortcut overloads that take a special folder resolve it to a path and pass it to
 * the string overloads. Those overloads build the .lnk path by joining folder, backslash, name and
 * extension. fileExists and UpdateShortCut catch their errors and show a dialog, so callers get
 * false or an unchanged file instead of an exception.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using IWshRuntimeLibrary;
using System.Windows.Forms;

namespace com.dorveren.ControlRemote.NonGui
{
    static class Utils
    {
        #region File System Utilities

        /// <summary>
        /// Returns null, not an empty array, when the folder does not exist, so callers must check
        /// for null. The filter is a search pattern such as "*.txt".
        /// </summary>
        public static FileInfo[] getFileList(string folderpath, string filter)
        {
            DirectoryInfo di = new DirectoryInfo(folderpath);
            if (di.Exists)
            {
                return di.GetFiles(filter);
            }
            else
            {
                return null;
            }
        }


        public static Boolean fileExists(string fullPath)
        {
            try
            {
                // The FileInfo constructor throws on an empty path, so null and empty paths return
                // false early.
                if (fullPath == null || fullPath.Length == 0)
                {
                    return false;
                }
                FileInfo tplFile = new FileInfo(fullPath);
                return tplFile.Exists;

            }
            catch (Exception exc)
            {
                // Other failures, such as invalid path characters, are logged and shown in a
                // dialog, and then execution falls through to return false.
                Program.Log.Error(exc.ToString());
                MessageBox.Show("File exists check failed for \n" + fullPath + "\nTrace:\n" + exc, "File check error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            return false;
        }


        public static Boolean ShortCutExists(string linkFolder, string linkName)
        {
            // For example, folder "C:\Links" and name "App" give "C:\Links\App.lnk".
            string linkPath = linkFolder + "\\" + linkName + ".lnk";
            return fileExists(linkPath);
        }


        public static Boolean ShortCutExists(Environment.SpecialFolder linkFolder, string linkName)
        {
            string linkPath = Environment.GetFolderPath(linkFolder);
            return ShortCutExists(linkPath , linkName);
        }


        public static void UpdateShortCut(Environment.SpecialFolder linkFolder, string targetPath, string linkName, Boolean create)
        {

            UpdateShortCut(Environment.GetFolderPath(linkFolder), targetPath, linkName, create);
        }

        /// <summary>
        /// With create set to true, an existing link is left untouched even if it points elsewhere.
        /// With create set to false, the link is deleted if present. When the file is already in
        /// the wanted state, the method does nothing.
        /// </summary>
        public static void UpdateShortCut(string linkFolder, string targetPath, string linkName, Boolean create)
        {

            string linkPath = linkFolder + "\\" + linkName + ".lnk";
            FileInfo linkFile = new FileInfo(linkPath);
            if (create)
            {
                if (linkFile.Exists)
                {
                    return;
                }
                try
                {

                    // Only TargetPath is set on the shortcut, and Save writes the .lnk file to
                    // disk.
                    WshShell dShell = new WshShellClass();
                    IWshShortcut dirLink = (IWshShortcut)dShell.CreateShortcut(linkFile.FullName);
                    dirLink.TargetPath = targetPath;
                    dirLink.Save();
                }
                catch
                {
                    MessageBox.Show("Unable to create link in special directory: " + linkPath, "Shell Link Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                if (!linkFile.Exists)
                {
                    return;
                }
                try
                {
                    linkFile.Delete();
                }
                catch
                {
                    MessageBox.Show("Error deleting link in special directory: " + linkPath, "Shell Link Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }


        public static void byteArrayToFile(byte[] ba, string outputName)
        {
            // File.Create overwrites any existing file at outputName.
            FileStream fs = File.Create(outputName);
            BinaryWriter writer = new BinaryWriter(fs);
            try
            {
                writer.Write(ba);
            }
            finally
            {
                // Closing the writer first flushes its buffered bytes into the stream before the
                // stream itself is closed.
                writer.Close();
                fs.Close();

                fs.Dispose();
            }
        }
        #endregion

        #region Object cloning, function to clone one object with current values to a new object

        /// <summary>
        /// Copies only public instance properties that have a setter and no index, and the copy is
        /// shallow: reference-typed values end up shared with the source. The type needs a public
        /// parameterless constructor, and a null argument throws.
        /// </summary>
        public static object CloneObject(object o)
        {
            Type t = o.GetType();
            PropertyInfo[] properties = t.GetProperties();

            // CreateInstance with an empty member name calls the type's public parameterless
            // constructor.
            Object p = t.InvokeMember("", System.Reflection.BindingFlags.CreateInstance, null, o, null);

            foreach (PropertyInfo pi in properties)
            {
                // Indexers take arguments and have no single value to copy.
                if (pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    pi.SetValue(p, pi.GetValue(o, null), null);
                }
            }

            return p;

        }
        #endregion

        #region General Utility methods

        public static int GetStringWidth(Control c, string s)
        {
            // The measured width is a float cast to int, so it is truncated toward zero: 41.8
            // pixels becomes 41.
            Graphics g = c.CreateGraphics();
            int x = (int)g.MeasureString(s, c.Font).Width;
            g.Dispose();
            return x;
        }

        #endregion
    }
}
