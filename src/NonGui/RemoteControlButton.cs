namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// The buttons of the media center remote; the names are the button ids of the
	/// configuration files. Unknown stands for any input that is not one of them.
	/// </summary>
	public enum RemoteControlButton
	{
		Unknown,
		Digit0, Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9,
		Up, Down, Left, Right, Enter, Clear,
		Back, VolumeMute, VolumeDown, VolumeUp, NextTrack, PreviousTrack, Stop,
		Play, Pause, Record, FastForward, Rewind, ChannelUp, ChannelDown,
		Details, DVDMenu, LiveTV, Guide, MyTV, MyMusic, RecordedTV, MyPictures, MyVideos,
		DVDAngle, DVDAudio, DVDSubtitle, Teletext, Red, Green, Yellow, Blue, OEM1, OEM2
	}
}
