/*
 * Declares the user32, kernel32, shell32 and winmm entry points the program uses for raw input,
 * keyboard hooks, simulated keys and mouse, window control and MCI command strings. Two helpers
 * are built on them: one turns a key name into a virtual-key code, and one brings a window to the
 * front only when it is not already there.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// The Win32 functions the program calls, with the few helpers built on them.
	/// </summary>
	internal static class NativeWindows
	{
		public const int SW_SHOWNORMAL = 1, SW_MINIMIZE = 6, SW_MAXIMIZE = 3, SW_RESTORE = 9;
		public const int WM_SYSCOMMAND = 0x0112, WM_APPCOMMAND = 0x0319;
		public const int SC_MONITORPOWER = 0xF170;
		public const uint KEYEVENTF_KEYUP = 0x2;
		public const uint MOUSEEVENTF_LEFTDOWN = 0x2, MOUSEEVENTF_LEFTUP = 0x4, MOUSEEVENTF_RIGHTDOWN = 0x8, MOUSEEVENTF_RIGHTUP = 0x10;

		/// <summary>
		/// A delegate passed to SetWindowsHookEx must stay referenced from managed code as long as
		/// the hook is set, or the garbage collector may free it while Windows still calls it.
		/// </summary>
		public delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Sequential layout keeps the fields in the order and sizes of the native structure, which
		/// RegisterRawInputDevices reads as an array of count items of the given size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RAWINPUTDEVICE
		{
			public ushort usUsagePage;
			public ushort usUsage;
			public int dwFlags;
			public IntPtr hwndTarget;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int X;
			public int Y;
		}

		[DllImport("user32.dll")]
		public static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] devices, uint count, uint size);

		[DllImport("user32.dll")]
		public static extern uint GetRawInputData(IntPtr hRawInput, uint command, IntPtr data, ref uint size, uint headerSize);

		[DllImport("user32.dll", EntryPoint = "SetWindowsHookExW")]
		public static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc proc, IntPtr hMod, uint threadId);

		[DllImport("user32.dll")]
		public static extern IntPtr CallNextHookEx(IntPtr hook, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool UnhookWindowsHookEx(IntPtr hook);

		[DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode)]
		public static extern IntPtr GetModuleHandle(string moduleName);

		[DllImport("user32.dll")]
		public static extern void keybd_event(byte vk, byte scan, uint flags, UIntPtr extraInfo);

		[DllImport("user32.dll")]
		public static extern void mouse_event(uint flags, int dx, int dy, uint data, UIntPtr extraInfo);

		[DllImport("user32.dll")]
		public static extern bool GetCursorPos(out POINT point);

		[DllImport("user32.dll")]
		public static extern bool SetCursorPos(int x, int y);

		[DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode)]
		public static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hwnd, int showCmd);

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hwnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll", EntryPoint = "SendMessageW")]
		public static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("shell32.dll", EntryPoint = "ShellExecuteW", CharSet = CharSet.Unicode)]
		public static extern IntPtr ShellExecute(IntPtr hwnd, string operation, string file, string parameters, string directory, int showCmd);

		[DllImport("winmm.dll", EntryPoint = "mciSendStringW", CharSet = CharSet.Unicode)]
		public static extern int mciSendString(string command, StringBuilder returnString, int returnLength, IntPtr callback);

		/// <summary>
		/// Virtual key of a key name as the editor's key box gives it: one character ("F", "5"),
		/// a Keys name ("ENTER", "F5", "SPACE", "MEDIAPLAYPAUSE") or a number; 0 when unknown.
		/// </summary>
		public static short getVKFromString(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				return 0;
			}
			// A letter or digit maps to its own upper-case character code, so "a" and "A" both
			// give 0x41 and "5" gives 0x35.
			if (key.Length == 1 && char.IsLetterOrDigit(key[0]))
			{
				return (short)char.ToUpperInvariant(key[0]);
			}
			try
			{
				// Enum.Parse ignores case here and also accepts a number, so "enter" and "13" both
				// work. Masking with Keys.KeyCode drops modifier bits, so "Shift" parses to
				// Keys.Shift and comes back as 0.
				return (short)((int)Enum.Parse(typeof(Keys), key, true) & (int)Keys.KeyCode);
			}
			catch (ArgumentException)
			{
				// A name that is not a Keys member ends here as 0, the same result as an empty
				// key.
				return 0;
			}
		}

		/// <summary>
		/// Brings the window to the foreground unless it is there already.
		/// </summary>
		public static void SetForeGroundWindowEx(IntPtr hwnd)
		{
			// The comparison skips SetForegroundWindow when the window is already in front.
			if (GetForegroundWindow() != hwnd)
			{
				SetForegroundWindow(hwnd);
			}
		}
	}
}
