// Stand-in for the Windows Script Host object model (the COM interop assembly
// Interop.IWshRuntimeLibrary), which Windows alone has: only the shortcut object that
// Utils.UpdateShortCut uses. Save writes a Shell Link (.lnk) file that points at TargetPath.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	public interface WshShell
	{
		object CreateShortcut(string pathLink);
	}

	public class WshShellClass : WshShell
	{
		public object CreateShortcut(string pathLink)
		{
			return new WshShortcut(pathLink);
		}
	}

	public interface IWshShortcut
	{
		string FullName { get; }
		string TargetPath { get; set; }
		void Save();
	}

	internal class WshShortcut : IWshShortcut
	{
		// Shell Link header fields (MS-SHLLINK): size, class id, HasRelativePath | IsUnicode.
		private const int HEADER_SIZE = 0x4C, LINK_FLAGS = 0x08 | 0x80, SW_SHOWNORMAL = 1;
		private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

		public WshShortcut(string fullName)
		{
			FullName = fullName;
		}

		public string FullName { get; private set; }

		public string TargetPath { get; set; }

		/// <summary>
		/// Writes the header and the target as the link's relative path string.
		/// </summary>
		public void Save()
		{
			using (var w = new BinaryWriter(File.Create(FullName)))
			{
				w.Write(HEADER_SIZE);
				w.Write(LinkClsid.ToByteArray());
				w.Write(LINK_FLAGS);
				w.Write(new byte[4 + 3 * 8 + 4 + 4]);   // attributes, three file times, size, icon index
				w.Write(SW_SHOWNORMAL);
				w.Write(new byte[2 + 2 + 4 + 4]);       // hot key, reserved
				string target = TargetPath ?? string.Empty;
				w.Write((ushort)target.Length);
				w.Write(Encoding.Unicode.GetBytes(target));
			}
		}
	}
}
