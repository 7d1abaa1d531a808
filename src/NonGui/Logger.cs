using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;


namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// Sends messages to the Windows event log or to a daily file, filtered by a severity
	/// threshold.
	/// </summary>
	public sealed class Logger
	{
		private static readonly String LogDirectory = AppDomain.CurrentDomain.BaseDirectory + AppDomain.CurrentDomain.RelativeSearchPath;
		private const string SysLogApplication = "Application";

		/// <summary>
		/// Filtering relies on this order: a message passes when its level is less than or equal to
		/// LogLevel.
		/// </summary>
		public enum LogLevelEnum
		{
			Off,
			Error,
			Warn,
			Info,
			Debug,
			All
		}

		public enum LogTypeEnum
		{
			None,
			Event,
			File
		}

		/// <summary>
		/// This name is also the event source registered in InitializeEventLog.
		/// </summary>
		private readonly String _logName = Assembly.GetExecutingAssembly().GetName().Name;
		private readonly String _logPrefix = "log";
		private LogLevelEnum _logLevel = LogLevelEnum.Error;
		private LogTypeEnum _logType = LogTypeEnum.Event;
		private bool _msgboxOnError = true;

		public Logger()
		{
			_logPrefix = String.Empty;
		}

		public Logger(String logPrefix)
		{
			_logPrefix = logPrefix;
		}

		public Logger(String logPrefix, String level)
		{
			_logPrefix = logPrefix;
			SetLogLevelByName(level);
		}

		public bool MessageBoxOnError
		{
			get { return _msgboxOnError; }
			set { _msgboxOnError = value; }
		}

		public LogLevelEnum LogLevel
		{
			get { return _logLevel; }
			set { _logLevel = value; }
		}

		public LogTypeEnum LogType
		{
			get { return _logType; }
			// Only Event triggers source creation; a failure there sets the type back to None.
			set
			{
				// initialize event logger 
				_logType = value;
				if (value.Equals(LogTypeEnum.Event))
				{
					InitializeEventLog();
				}
			}
		}

		/// <summary>
		/// Creat an event log if it won't already exist
		/// </summary>
		private void InitializeEventLog()
		{
			bool error = false;
			string err = String.Empty;
			// The culture is switched so the exception text matches the English message compared
			// below.
			CultureInfo origCulture = Thread.CurrentThread.CurrentCulture;
			CultureInfo origUICulture = Thread.CurrentThread.CurrentUICulture;
			try
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
				if (!EventLog.SourceExists(_logName))
				{
					EventLog.CreateEventSource(_logName, SysLogApplication);
				}
			}
			catch (ArgumentException ae)
			{
				String msg = String.Format("Source {0} already exists on the local computer.", _logName);
				// Only an existing source is tolerated; any other argument error turns logging
				// off.
				if (!msg.ToLower().Equals(ae.Message.ToLower()))
				{
					error = true;
					err = String.Format("Failed to create EventLog source.\nTurning of logging. Please review the error:\n\n{0}\n\n{1}", ae.Message, ae.StackTrace);
				}
			}
			catch (SecurityException se)
			{
				error = true;
				err = String.Format("Failed to create EventLog source.\nTurning of logging. Please review the error:\n\n{0}\n\n{1}", se.Message, se.StackTrace);
			}
			catch (Exception e)
			{
				error = true;
				err = String.Format("Failed to create EventLog source.\nTurning of logging. Please review the error:\n\n{0}\n\n{1}", e.Message, e.StackTrace);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = origCulture;
				Thread.CurrentThread.CurrentUICulture = origUICulture;
				if (error)
				{
					MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Setting None here goes through the setter without reinitialising, since only
					// Event does that.
					LogType = LogTypeEnum.None;
				}
			}
		}

		/// <summary>
		/// Sets LogLevel by name
		/// </summary>
		/// <param name="lev">LogLevel</param>
		public void SetLogLevelByName(String lev)
		{
			// Throws on null; an unknown name leaves the current level unchanged.
			lev = lev.ToUpper();
			switch (lev)
			{
				case "OFF":
					{
						LogLevel = LogLevelEnum.Off;
						break;
					}
				case "INFO":
					{
						LogLevel = LogLevelEnum.Info;
						break;
					}
				case "ERROR":
					{
						LogLevel = LogLevelEnum.Error;
						break;
					}
				case "WARN":
					{
						LogLevel = LogLevelEnum.Warn;
						break;
					}
				case "DEBUG":
					{
						LogLevel = LogLevelEnum.Debug;
						break;
					}
				case "ALL":
					{
						LogLevel = LogLevelEnum.All;
						break;
					}
			}
		}

		/// <summary>
		/// Returns LogType by name
		/// </summary>
		/// <param name="sLogType">LogType name</param>
		public LogTypeEnum GetLogTypeByName(String sLogType)
		{
			// Case-insensitive; null or any unknown name yields None.
			if (sLogType != null)
			{
				switch (sLogType.ToUpper())
				{
					case "EVENT":
						return LogTypeEnum.Event;
					case "FILE":
						return LogTypeEnum.File;
					case "NONE":
						return LogTypeEnum.None;
				}
			}
			return LogTypeEnum.None;
		}

		/// <summary>
		/// Returns LogType by string
		/// </summary>
		/// <param name="sLogType">LogType name</param>
		public String GetLogTypeStringByName(String sLogType)
		{
			String result = Enum.GetName(typeof(LogTypeEnum), LogTypeEnum.None);

			if (sLogType != null)
			{
				// Case-sensitive, unlike GetLogTypeByName; for example "file" yields "None".
				switch (sLogType)
				{
					case "EVENT":
						result = Enum.GetName(typeof(LogTypeEnum), LogTypeEnum.Event);
						break;
					case "FILE":
						result = Enum.GetName(typeof(LogTypeEnum), LogTypeEnum.File);
						break;
					case "NONE":
						result = Enum.GetName(typeof(LogTypeEnum), LogTypeEnum.None);
						break;
					default:
						result = Enum.GetName(typeof(LogTypeEnum), LogTypeEnum.None);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns LogLevel as string
		/// </summary>
		public String GetLogLevelName()
		{
			switch (_logLevel)
			{
				case LogLevelEnum.Off:
					{
						return "Off";
					}
				case LogLevelEnum.Info:
					{
						return "Info";
					}
				case LogLevelEnum.Error:
					{
						return "Error";
					}
				case LogLevelEnum.Warn:
					{
						return "Warn";
					}
				case LogLevelEnum.Debug:
					{
						return "Debug";
					}
				case LogLevelEnum.All:
					{
						return "All";
					}
			}
			return String.Empty;
		}

		/// <summary>
		/// Log an ERROR message
		/// </summary>
		/// <param name="o">The message to log</param>
		public void Error(Object o)
		{
			Append(o.ToString(), LogLevelEnum.Error);
		}

		/// <summary>
		/// Log an WARN message
		/// </summary>
		/// <param name="o">The message to log</param>
		public void Warn(Object o)
		{
			Append(o.ToString(), LogLevelEnum.Warn);
		}

		/// <summary>
		/// Log an DEBUG message
		/// </summary>
		/// <param name="o">The message to log</param>
		public void Debug(Object o)
		{
			Append(o.ToString(), LogLevelEnum.Debug);
		}

		/// <summary>
		/// Log an ALL message
		/// </summary>
		/// <param name="o">The message to log</param>
		public void All(Object o)
		{
			Append(o.ToString(), LogLevelEnum.All);
		}

		/// <summary>
		/// Log an INFO message
		/// </summary>
		/// <param name="o">The message to log</param>
		public void Info(Object o)
		{
			Append(o.ToString(), LogLevelEnum.Info);
		}

		public void Append(Object o, LogLevelEnum level)
		{
			Append(o.ToString(), level);
		}

		public void Append(String message, LogLevelEnum level)
		{
			// Event goes to the event log, File to the daily file and None nowhere.
			if (_logType == LogTypeEnum.Event)
			{
				AppendEvent(message, level);
			}
			else if (_logType == LogTypeEnum.File)
			{
				AppendFile(message, level);
			}
			// The message box ignores the level threshold and the log type.
			if ((level == LogLevelEnum.Error) && (MessageBoxOnError))
			{
				MessageBox.Show(Program.MainForm, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public void AppendFile(String message, LogLevelEnum level)
		{
			// With LogLevel Warn (2), Error (1) and Warn pass while Info (3) is dropped.
			if (level <= LogLevel)
			{
				DateTime now = DateTime.Now;
				// The name is the prefix plus the local date as eight digits, so each day gets a
				// new file.
				string path = LogDirectory + _logPrefix + now.ToString("yyyyMMdd") + ".log";

				if (!File.Exists(path))
				{
					FileStream tempstream = File.Create(path);
					tempstream.Close();
				}

				try
				{
					using (StreamWriter w = File.AppendText(path))
					{
						w.WriteLine("----------------------------------------------------");
						w.WriteLine(now.ToString("HH:mm:ss") + "\r\n" + message);
						w.Flush();
						w.Close();
					}
				}
				catch (Exception e)
				{
					// Write failures are only echoed to the console and never reach the caller.
					Console.WriteLine(e.Message);
				}
			}
		}


		/// <summary>
		/// Appends the passed text to the event log if the level is within
		/// the LogLevel set in the property.
		/// </summary>
		public void AppendEvent(String message, LogLevelEnum level)
		{
			if (level <= _logLevel)
			{
				// Entries go under the source InitializeEventLog registered; at Debug the message
				// gets a prefix, such as "Debug - message".
				if (_logLevel == LogLevelEnum.Debug)
				{
					message = GetLogLevelName() + " - " + message;
				}
				// Error and Warn keep the Error entry type; only Info and Debug map to
				// Information.
				EventLogEntryType typ = EventLogEntryType.Error;

				try
				{
					switch (level)
					{
						case LogLevelEnum.Info:
							typ = EventLogEntryType.Information;
							break;
						case LogLevelEnum.Debug:
							typ = EventLogEntryType.Information;
							break;
					}
					EventLog.WriteEntry(_logName, message, typ);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}
		}


		/**
		 * Get the type of log
		 * @return
		 */
		public String GetLogTypeString()
		{
			return GetLogTypeString(LogType);
		}

		/// <summary>
		/// Returns the log type
		/// </summary>
		/// <returns></returns>
		public String GetLogTypeString(Int32 typ)
		{
			// An integer outside the enum makes Enum.GetName return null.
			return GetLogTypeString((LogTypeEnum)typ);
		}

		/// <summary>
		/// Returns the log type
		/// </summary>
		/// <returns></returns>
		public String GetLogTypeString(LogTypeEnum typ)
		{
			return Enum.GetName(typeof(LogTypeEnum), typ);
		}
	}

}
