using System;
using System.Windows.Forms;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// A button reported by the remote and the message it came in; Handled tells the sender to
	/// keep the input from other windows.
	/// </summary>
	public class RemoteControlEventArgs : EventArgs
	{
		public Message message;

		public RemoteControlEventArgs(RemoteControlButton button, Message message)
		{
			Button = button;
			this.message = message;
		}

		public RemoteControlButton Button { get; private set; }

		public bool Handled { get; set; }
	}
}
