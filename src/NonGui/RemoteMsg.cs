namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// The window messages the remote's buttons arrive as.
	/// </summary>
	public enum RemoteMsg
	{
		WM_INPUT = 0x00FF,
		WM_KEYDOWN = 0x0100,
		WM_KEYUP = 0x0101,
		WM_APPCOMMAND = 0x0319
	}
}
