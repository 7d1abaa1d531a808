using System;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// A key seen by the keyboard hook, as the parts of a window message.
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		public IntPtr handle;
		public int message;
		public IntPtr wParam;
		public IntPtr lParam;

		public MessageEventArgs(IntPtr handle, int message, IntPtr wParam, IntPtr lParam)
		{
			this.handle = handle;
			this.message = message;
			this.wParam = wParam;
			this.lParam = lParam;
		}
	}
}
