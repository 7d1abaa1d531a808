using System;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// The remote in a 64-bit process, where the handles in the raw input header are 8 bytes.
	/// </summary>
	public sealed class RemoteControlDevicex64 : AbstractRemoteControlDevice
	{
		public RemoteControlDevicex64(IntPtr hwnd) : base(hwnd)
		{
		}

		protected override int RawInputHeaderSize
		{
			get { return 24; }
		}
	}
}
