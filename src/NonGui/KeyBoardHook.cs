using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// Low-level keyboard hook: every key on the system is passed to OnKeyEventHandler as a
	/// WM_KEYDOWN or WM_KEYUP whose WParam is the hook's key message and whose LParam points to
	/// the KBDLLHOOKSTRUCT. A key the handler reports handled is swallowed.
	/// </summary>
	public sealed class KeyBoardHook
	{
		private const int WH_KEYBOARD_LL = 13;
		private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYUP = 0x105;

		public delegate bool KeyEventHandler(object sender, MessageEventArgs e);

		public event KeyEventHandler OnKeyEventHandler;

		private readonly IntPtr _hwnd;
		// Kept in a field so the delegate outlives the hook that points to it.
		private readonly NativeWindows.LowLevelKeyboardProc _proc;
		private IntPtr _hook = IntPtr.Zero;

		public KeyBoardHook(IntPtr hwnd)
		{
			_hwnd = hwnd;
			_proc = HookProc;
		}

		/// <summary>
		/// Sets the hook; true when it is set.
		/// </summary>
		public bool Start()
		{
			if (_hook == IntPtr.Zero)
			{
				IntPtr module = NativeWindows.GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);
				_hook = NativeWindows.SetWindowsHookEx(WH_KEYBOARD_LL, _proc, module, 0);
			}
			return _hook != IntPtr.Zero;
		}

		/// <summary>
		/// Drops the hook; true when no hook is set after it.
		/// </summary>
		public bool Stop()
		{
			bool dropped = _hook == IntPtr.Zero || NativeWindows.UnhookWindowsHookEx(_hook);
			_hook = IntPtr.Zero;
			return dropped;
		}

		private IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			if (nCode >= 0 && OnKeyEventHandler != null)
			{
				int keyMessage = wParam.ToInt32();
				int message = (keyMessage == WM_KEYUP || keyMessage == WM_SYSKEYUP) ? WM_KEYUP : WM_KEYDOWN;
				if (Raise(new MessageEventArgs(_hwnd, message, wParam, lParam)))
				{
					return (IntPtr)1;
				}
			}
			return NativeWindows.CallNextHookEx(_hook, nCode, wParam, lParam);
		}

		/// <summary>
		/// Runs the handler on the thread that owns the window, as Windows calls the hook on the
		/// thread that set it.
		/// </summary>
		private bool Raise(MessageEventArgs e)
		{
			Control owner = Control.FromHandle(_hwnd);
			if (owner != null && owner.InvokeRequired)
			{
				return (bool)owner.Invoke(new Func<MessageEventArgs, bool>(Raise), e);
			}
			return OnKeyEventHandler(this, e);
		}
	}
}
