using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// The predefined actions of the macro element and the desktop operations the other
	/// actions share.
	/// </summary>
	internal static class Macros
	{
		private const string MCE_WINDOW_CLASS = "eHome Render Window";
		private const string MCE_PROCESS = "ehshell";
		private const int MCE_WAIT_MS = 2000, CLOSE_WAIT_MS = 2000;

		/// <summary>
		/// Mouse mode; created by initialize.
		/// </summary>
		public static MouseController mouseController;

		private static ShortCutMenuForm _shortCutMenu;

		/// <summary>
		/// Called before a configuration file is loaded.
		/// </summary>
		public static void initialize()
		{
			if (mouseController == null)
			{
				mouseController = new MouseController();
			}
		}

		/// <summary>
		/// Ends mouse mode and closes the shortcut menu, so nothing carries over into a reload,
		/// standby or exit.
		/// </summary>
		public static void Reset()
		{
			if (mouseController != null && mouseController.Enabled)
			{
				mouseController.Enabled = false;
				ShowMouseLock();
			}
			if (_shortCutMenu != null)
			{
				_shortCutMenu.Dispose();
				_shortCutMenu = null;
			}
		}

		/// <summary>
		/// Window handle of Media Center, or 0 when it is not running.
		/// </summary>
		public static int GetMCEHWnd()
		{
			return NativeWindows.FindWindow(MCE_WINDOW_CLASS, null).ToInt32();
		}

		public static string GetMCEPath()
		{
			return Path.Combine(Environment.ExpandEnvironmentVariables("%windir%"), "ehome", "ehshell.exe");
		}

		/// <summary>
		/// Starts a program or opens a document; failures are logged.
		/// </summary>
		public static void StartAppAdv(string path, string args, ProcessWindowStyle style, bool waitForExit)
		{
			try
			{
				var info = new ProcessStartInfo(path, args ?? string.Empty);
				info.WindowStyle = style;
				info.UseShellExecute = true;
				Process p = Process.Start(info);
				if (waitForExit && p != null)
				{
					p.WaitForExit();
				}
			}
			catch (Exception e)
			{
				Program.Log.Error("Could not start " + path + ": " + e.Message);
			}
		}

		/// <summary>
		/// Asks each process of that name to close and ends it when it does not.
		/// </summary>
		public static void CloseProcess(string name)
		{
			foreach (Process p in Process.GetProcessesByName(name))
			{
				try
				{
					if (!p.CloseMainWindow() || !p.WaitForExit(CLOSE_WAIT_MS))
					{
						p.Kill();
						p.WaitForExit(CLOSE_WAIT_MS);
					}
				}
				catch (Exception e)
				{
					Program.Log.Warn("Could not close " + name + ": " + e.Message);
				}
			}
		}

		/// <summary>
		/// Presses the key with the chosen modifier keys held down.
		/// </summary>
		public static void SendKeys(short vk, bool ctrl, bool alt, bool shift, bool win)
		{
			byte[] modifiers = { 0x11, 0x12, 0x10, 0x5B };
			bool[] held = { ctrl, alt, shift, win };
			for (int i = 0; i < modifiers.Length; i++)
			{
				if (held[i])
				{
					NativeWindows.keybd_event(modifiers[i], 0, 0, UIntPtr.Zero);
				}
			}
			NativeWindows.keybd_event((byte)vk, 0, 0, UIntPtr.Zero);
			NativeWindows.keybd_event((byte)vk, 0, NativeWindows.KEYEVENTF_KEYUP, UIntPtr.Zero);
			for (int i = modifiers.Length - 1; i >= 0; i--)
			{
				if (held[i])
				{
					NativeWindows.keybd_event(modifiers[i], 0, NativeWindows.KEYEVENTF_KEYUP, UIntPtr.Zero);
				}
			}
		}

		/// <summary>
		/// Runs the macro with this id; hwnd is the program's window.
		/// </summary>
		public static void ExecuteMacro(IntPtr hwnd, string id, ButtonProcessor prc)
		{
			switch (id)
			{
				case "activatemce":
					ActivateMCE(NativeWindows.SW_RESTORE, false);
					break;
				case "activatemcemax":
					ActivateMCE(NativeWindows.SW_MAXIMIZE, false);
					break;
				case "activatemcemaxfocus":
					ActivateMCE(NativeWindows.SW_MAXIMIZE, true);
					break;
				case "minimizemce":
					int mce = GetMCEHWnd();
					if (mce != 0)
					{
						NativeWindows.ShowWindow((IntPtr)mce, NativeWindows.SW_MINIMIZE);
					}
					break;
				case "closemce":
					CloseProcess(MCE_PROCESS);
					break;
				case "changebuttonset":
					prc.ExecuteGlobal(hwnd, id);
					break;
				case "eject":
					NativeWindows.mciSendString("set cdaudio door open", null, 0, IntPtr.Zero);
					break;
				case "monitoroff":
					NativeWindows.SendMessage(hwnd, NativeWindows.WM_SYSCOMMAND, (IntPtr)NativeWindows.SC_MONITORPOWER, (IntPtr)2);
					break;
				case "monitoron":
					NativeWindows.SendMessage(hwnd, NativeWindows.WM_SYSCOMMAND, (IntPtr)NativeWindows.SC_MONITORPOWER, (IntPtr)(-1));
					break;
				case "mouselock":
					mouseController.Enabled = !mouseController.Enabled;
					ShowMouseLock();
					break;
				case "shortcutmenu":
					if (_shortCutMenu != null)
					{
						_shortCutMenu.Dispose();
					}
					_shortCutMenu = new ShortCutMenuForm(prc);
					_shortCutMenu.Show();
					break;
				default:
					Program.Log.Info("Unknown macro: " + id);
					break;
			}
		}

		public static void LaunchUrl(string url)
		{
			NativeWindows.ShellExecute(IntPtr.Zero, "open", url, null, null, NativeWindows.SW_SHOWNORMAL);
		}

		/// <summary>
		/// Starts Media Center when it is not running, then shows it with showCmd and, when
		/// asked, gives it the focus.
		/// </summary>
		private static void ActivateMCE(int showCmd, bool focus)
		{
			int mce = GetMCEHWnd();
			if (mce == 0)
			{
				StartAppAdv(GetMCEPath(), null, showCmd == NativeWindows.SW_MAXIMIZE ? ProcessWindowStyle.Maximized : ProcessWindowStyle.Normal, false);
				for (int waited = 0; mce == 0 && waited < MCE_WAIT_MS; waited += 100)
				{
					Thread.Sleep(100);
					mce = GetMCEHWnd();
				}
			}
			if (mce != 0)
			{
				NativeWindows.ShowWindow((IntPtr)mce, showCmd);
				if (focus)
				{
					NativeWindows.SetForeGroundWindowEx((IntPtr)mce);
				}
			}
		}

		/// <summary>
		/// With the setting "MouseLock icon", the tray icon tells whether mouse mode is on.
		/// </summary>
		private static void ShowMouseLock()
		{
			if (Program.MainForm != null)
			{
				Program.MainForm.ShowMouseLock(Settings.Default.CustomIcon && mouseController.Enabled);
			}
		}
	}
}
