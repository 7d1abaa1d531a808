using System;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// The remote in a 32-bit process.
	/// </summary>
	public sealed class RemoteControlDevicex86 : AbstractRemoteControlDevice
	{
		public RemoteControlDevicex86(IntPtr hwnd) : base(hwnd)
		{
		}

		protected override int RawInputHeaderSize
		{
			get { return 16; }
		}
	}
}
