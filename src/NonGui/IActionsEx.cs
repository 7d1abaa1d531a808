namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// An action that needs the button processor that runs it.
	/// </summary>
	public interface IActionsEx
	{
		void Execute(ButtonProcessor prc);
	}
}
