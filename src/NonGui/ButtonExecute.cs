/*
 * Launches an external program or command from a configured path, optional parameters and a window
 * mode. The Path setter derives an upper-case process name, which Execute compares against running
 * processes when OneInstance is set. SetShowMode fills both a raw show value for ShellExecute and
 * a ProcessWindowStyle for Macros.StartAppAdv. The UseNativeShellExecute setting then decides
 * which of the two launchers Execute calls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Diagnostics;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.NonGui
{
	public sealed class ButtonExecute : ButtonAction, IActions, IXmlTemplate
	{
		private static string _description = "Executes an external application or command";

		private String _path;

		private ProcessWindowStyle _processWindowStyle;

		private int _windowMode = NativeWindows.SW_SHOWNORMAL;
		public static String ActionName = "execute";

		public ButtonExecute(String id)
		{
			this.id = id;
		}

		public static string Description
		{
			get { return _description; }
		}

		public String id { get; set; }

		public String Path
		{
			get { return _path; }
			// Besides storing the value, derives ProcessName as the file name without its
			// extension, upper-cased; e.g. C:\Tools\notepad.exe gives NOTEPAD. A null or empty
			// value, or a path FileInfo rejects, leaves ProcessName as it was.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					try
					{
						var fi = new FileInfo(value);
						var procName = fi.Name;
						var procExtension = fi.Extension;

						if (procExtension.Length > 0 && procName.EndsWith(procExtension))
						{
							procName = procName.Remove(procName.IndexOf(procExtension));
						}
						ProcessName = procName.ToUpper();
					}
					catch
					{
					}
				}
				_path = value;
			}
		}

		public String ExeParams { get; set; }


		public String ProcessName { set; get; }

		public bool OneInstance { get; set; }

		public void Execute()
		{
			try
			{
				// Running process names come without an extension, which is why ProcessName is
				// stored stripped; the first case-insensitive match stops the launch.
				if (OneInstance)
				{
					String procName = null;
					foreach (Process p in Process.GetProcesses(Environment.MachineName))
					{
						procName = p.ProcessName.ToUpper();
						if (procName.Equals(ProcessName))
						{
							Console.WriteLine("Already running: " + p.ProcessName);
							return;
						}
					}
				}

				// A null parameter string is replaced, and kept, as empty for this and later runs.
				if (ExeParams == null)
				{
					ExeParams = string.Empty;
				}
				if (Settings.Default.UseNativeShellExecute)
				{
					NativeWindows.ShellExecute(IntPtr.Zero, "Open", Path, ExeParams, string.Empty, _windowMode);
				}
				else
				{
					Macros.StartAppAdv(Path, ExeParams, _processWindowStyle, false);
				}
			}
			catch (Exception e)
			{
				Program.Log.Error(e);
			}
		}

		public override XmlNode GetXmlTemplate()
		{
			var doc = new XmlDocument();

			XmlNode n = doc.CreateNode(XmlNodeType.Element, ActionName, String.Empty);
			ButtonProcessor.SetAttributeValue(n, "id", id);
			ButtonProcessor.SetAttributeValue(n, "path", string.Empty);
			ButtonProcessor.SetAttributeValue(n, "mode", string.Empty);
			ButtonProcessor.SetAttributeValue(n, "params", string.Empty);
			ButtonProcessor.SetAttributeValue(n, "oneinstance", string.Empty);
			return n;
		}

		/// <summary>
		/// Upper-casing makes mode names case-insensitive, and unknown names fall back to normal
		/// display. A null mode resets only _windowMode and leaves the window style as it was.
		/// </summary>
		public void SetShowMode(String mode)
		{
			if (mode != null)
			{
				mode = mode.ToUpper();

				switch (mode)
				{
					case "MAXIMIZED":
						_windowMode = NativeWindows.SW_MAXIMIZE;
						_processWindowStyle = ProcessWindowStyle.Maximized;
						return;

					case "MINIMIZED":
						_windowMode = 2;
						_processWindowStyle = ProcessWindowStyle.Minimized;
						return;

					case "SHOW":
						_windowMode = 5;
						_processWindowStyle = ProcessWindowStyle.Normal;
						return;

					case "DEFAULT":
						_windowMode = 10;
						_processWindowStyle = ProcessWindowStyle.Normal;
						return;

					case "HIDE":
						_windowMode = 0;
						_processWindowStyle = ProcessWindowStyle.Hidden;
						return;

					case "RESTORE":
						_windowMode = NativeWindows.SW_RESTORE;
						_processWindowStyle = ProcessWindowStyle.Normal;
						return;

					default:
						_windowMode = NativeWindows.SW_SHOWNORMAL;
						_processWindowStyle = ProcessWindowStyle.Normal;
						return;
				}
			}
			_windowMode = NativeWindows.SW_SHOWNORMAL;
		}
	}
}
