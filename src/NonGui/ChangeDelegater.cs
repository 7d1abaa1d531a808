/*
 * Notifies subscribed handlers through one shared ChangeEventArgs: Change fills Value and Name,
 * sets IsChanged and passes the owner as sender; ChangeDone clears them and passes a null sender.
 * ChangePending reports whether Change came last.
 */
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
		/// Reused for every notification, so a handler keeping a reference sees later calls
		/// overwrite its fields.
		/// </summary>
		readonly ChangeEventArgs _eventArgs;

		public ChangeDelegater()
		{
			_eventArgs = new ChangeEventArgs();
		}

		public bool ChangePending { get { return _eventArgs.IsChanged; } }

		ChangeEventHandler _handlers;

		public event ChangeEventHandler OnChangeEventHandler
		{
			// Synchronized locks this instance, so concurrent subscribes and unsubscribes cannot
			// lose one another's delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add    { _handlers += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _handlers -= value; }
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
			_eventArgs.Value = null;
			_eventArgs.Name = null;
			_eventArgs.IsChanged = false;
			if (_handlers != null)
			{
				_handlers(null, _eventArgs);
				_eventArgs.Delegated = true;
			}
		}

		public bool Change(object owner, object value, object name)
		{
			_eventArgs.Value = value;
			_eventArgs.Name = name;
			_eventArgs.IsChanged = true;
			if (_handlers != null)
			{
				// Handler bool results are discarded; Change returns true merely because at least
				// one handler was subscribed.
				_handlers(owner, _eventArgs);
				_eventArgs.Delegated = true;
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
