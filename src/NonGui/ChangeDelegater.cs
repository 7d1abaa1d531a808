using System;
using System.Runtime.CompilerServices;

namespace com.dorveren.ControlRemote.NonGui
{
	class ChangeDelegater
	{
		public delegate bool ChangeEventHandler(object sender, ChangeEventArgs e);

		public class ChangeEventArgs : EventArgs
		{
			public ChangeEventArgs()
			{
			}

			public ChangeEventArgs(object value)
			{
				Value = value;
			}

			public ChangeEventArgs(object value, object name)
			{
				Value = value;
				Name = name;
			}

			public object Value { get; set; }
			public object Name  { get; set; }
			public bool   IsChanged { get; set; }
			public bool   Delegated { get; set; }
		}

		/// <summary>
		/// One args instance is reused for every raise, so a handler that keeps it sees later
		/// values overwrite it.
		/// </summary>
		readonly ChangeEventArgs ce;

		public ChangeDelegater()
		{
			ce = new ChangeEventArgs();
		}

		/// <summary>
		/// True from Change until ChangeDone, even when no handler was subscribed.
		/// </summary>
		public bool ChangePending { get { return ce.IsChanged; } }

		ChangeEventHandler h;

		public event ChangeEventHandler OnChangeEventHandler
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add    { h += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { h -= value; }
		}

		public bool Change(object owner)
		{
			return Change(owner, null, null);
		}

		public bool Change(object owner, object value)
		{
			return Change(owner, value, null);
		}

		public void ChangeDone()
		{
			ce.Value = null;
			ce.Name = null;
			ce.IsChanged = false;
			if (h != null)
			{
				// Sender is null here; handlers tell "done" from a change by IsChanged being
				// false.
				h(null, ce);
				ce.Delegated = true;
			}
		}

		public bool Change(object owner, object value, object name)
		{
			ce.Value = value;
			ce.Name = name;
			ce.IsChanged = true;
			if (h != null)
			{
				h(owner, ce);
				// Once set, Delegated is never cleared by this class.
				ce.Delegated = true;
				// Returns true when any handler ran, whatever the handlers returned.
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
