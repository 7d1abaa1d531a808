using System;
using System.Collections.Generic;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// Special values of the ButtonConfig timing fields.
	/// </summary>
	public static class ButtonConfigSpec
	{
		/// <summary>
		/// Timestamp and Downtime hold this while the button has not been pressed since its last
		/// release, so the next press fires at once.
		/// </summary>
		public const long VAL_RESET = 0;
	}

	/// <summary>
	/// One button, global button, shortcut or custom action of a configuration file with the
	/// actions it runs in order, and its press state.
	/// </summary>
	public sealed class ButtonConfig
	{
		public ButtonConfig(string id)
		{
			this.id = id;
			Actions = new List<object>();
		}

		public string id { get; set; }

		/// <summary>
		/// When set, the event is marked handled, so the keyboard hook swallows the key.
		/// </summary>
		public bool Blocks { get; set; }

		/// <summary>
		/// Custom action run by every second press instead of Actions.
		/// </summary>
		public ButtonConfig ToggleAction { get; set; }

		/// <summary>
		/// ButtonAction instances and nested ButtonConfig entries (custom actions).
		/// </summary>
		public List<object> Actions { get; private set; }

		/// <summary>
		/// Ticks of the last press, or ButtonConfigSpec.VAL_RESET.
		/// </summary>
		public long Timestamp { get; set; }

		/// <summary>
		/// Milliseconds the button has been held, or ButtonConfigSpec.VAL_RESET.
		/// </summary>
		public long Downtime { get; set; }

		/// <summary>
		/// 1 after the main actions ran, 2 after the toggle action ran.
		/// </summary>
		public int ClickState { get; set; }

		public void AddAction(object action)
		{
			Actions.Add(action);
		}
	}
}
