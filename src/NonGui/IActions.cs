namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// An action that runs on its own.
	/// </summary>
	public interface IActions
	{
		void Execute();
	}
}
