using System;
using System.Windows.Forms;

using com.dorveren.ControlRemote.NonGui;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote
{
    /// <summary>
    /// Starts the program: logging, splash, shortcuts, then the tray window.
    /// </summary>
    public static class Program
    {
        private const string LINK_NAME = "ControlRemote";

        /// <summary>
        /// The program's log, set up from the settings.
        /// </summary>
        public static Logger Log;

        /// <summary>
        /// The tray window; owner of the log's error boxes.
        /// </summary>
        public static MainForm MainForm;

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Log = new Logger("log", Settings.Default.Logging);
            Log.LogType = (Logger.LogTypeEnum)Settings.Default.LogType;
            Log.MessageBoxOnError = Settings.Default.NotifyOnError || Settings.Default.MsgBoxOnLoggedError;
            bool startupLogging = Settings.Default.StartupLogging;
            if (startupLogging)
            {
                // The start is logged in full once; the setting turns itself off for later runs.
                Log.LogLevel = Logger.LogLevelEnum.All;
            }
            Log.Info("Starting " + Application.ProductName + " " + Application.ProductVersion);

            if (Settings.Default.ShowSplash)
            {
                new SplashForm().Show();
            }
            UpdateShortCuts();

            MainForm = new MainForm();
            if (startupLogging)
            {
                MainForm.Load += delegate
                {
                    Log.SetLogLevelByName(Settings.Default.Logging);
                    Settings.Default.StartupLogging = false;
                    SaveSettings();
                };
            }
            Application.Run(MainForm);
        }

        /// <summary>
        /// Saves the settings and puts the desktop and log-on shortcuts in line with them.
        /// </summary>
        public static void SaveSettings()
        {
            Settings.Default.Save();
            UpdateShortCuts();
        }

        private static void UpdateShortCuts()
        {
            Utils.UpdateShortCut(Environment.SpecialFolder.DesktopDirectory, Application.ExecutablePath, LINK_NAME, Settings.Default.DesktopShortcut);
            Utils.UpdateShortCut(Environment.SpecialFolder.Startup, Application.ExecutablePath, LINK_NAME, Settings.Default.LoadAtStartUp);
        }
    }
}
