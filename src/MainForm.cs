/*
 * Runs the program as a hidden, tray-only window that takes remote-control and keyboard input and
 * hands each recognised button press to a ButtonProcessor loaded from an XML file in the config
 * directory. The form's handle is captured on load and given to the remote device, the keyboard
 * hook and the button processor, so window messages and hook callbacks arrive here. WndProc and
 * OnKeyEvent turn them into RemoteControlEventArgs, drop ignored ones and pass the rest on.
 * _isEnabled is the shared switch: SetEnabled and SetState swap icons and set or drop hooks to
 * match it, and a failed configuration load forces it off. Suspend drops hooks and resets state,
 * resume sets hooks again and reloads the configuration, and exit runs through Dispose into
 * PerformExit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;

using com.dorveren.UI;
using com.dorveren.ControlRemote.NonGui;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote
{
    public class MainForm : Form
    {
        /// <summary>
        /// Folder of the XML button configurations next to the executable; it ends with a backslash
        /// so a bare file name is appended directly, e.g. "a.xml" becomes StartupPath +
        /// "\config\a.xml".
        /// </summary>
        public static string configDir = Application.StartupPath + @"\config\";

        /// <summary>
        /// Set by PowerSuspend only when the standby fix is on; PowerResume reads it to decide
        /// whether to start the application again.
        /// </summary>
        private bool _mceRunning = false;
        private bool _exiting = false;
        /// <summary>
        /// Created in CreateObjects as the x64 or x86 variant; null if creation threw or after
        /// PerformExit, a case DropHooks tolerates by catching NullReferenceException.
        /// </summary>
        private AbstractRemoteControlDevice _remote;
        private ButtonProcessor _buttonProcessor;
        /// <summary>
        /// The child windows below are cached and reused while not disposed; a closed one is
        /// replaced by a new instance on the next request.
        /// </summary>
        private ButtonTestForm _buttonTestForm = null;
        private System.ComponentModel.IContainer components = null;
        private EditConfigForm _editConfigForm = null;
        private ViewConfigForm _viewConfigForm = null;
        /// <summary>
        /// Captured in MainForm_Load and passed to the remote device, keyboard hook, button
        /// processor and Initialize.
        /// </summary>
        private IntPtr _hookedHWnd;
        /// <summary>
        /// User-facing enabled state; WndProc only decodes remote messages while it is true, and
        /// SetState sets or drops hooks to follow it.
        /// </summary>
        private bool _isEnabled;
        private KeyBoardHook _kbHook;
        /// <summary>
        /// Result of the last keyboard hook Start or negated Stop; SetState uses it to choose which
        /// debug hook item is clickable.
        /// </summary>
        private bool _keyboardHookSet = false;
        private ToolStripMenuItem MenuButtonTest;
        private ToolStripMenuItem MenuConfigFiles;
        private ToolStripMenuItem MenuDebug;
        private ToolStripMenuItem MenuDropHooks;
        private ToolStripMenuItem MenuDropRemote;
        private ToolStripMenuItem MenuEnable;
        private ToolStripMenuItem MenuExit;
        private ToolStripMenuItem MenuReloadConfigFile;
        private ToolStripMenuItem MenuSetHooks;
        private ToolStripMenuItem MenuSetRemote;
        private ToolStripMenuItem MenuSettings;
        private ToolStripMenuItem MenuEditConfig;
        /// <summary>
        /// WndProc routes remote messages to the device only while this is true; it holds what
        /// _remote.Start reported.
        /// </summary>
        private bool _remoteRegistered = false;
        private SettingsForm _settingsForm = null;
        private NotifyIcon TrayIcon;
        private ToolStripMenuItem MenuViewConfig;
        private ContextMenuStrip TrayMenu;
        private TaskbarNotifier _taskbarNotifier;

        /// <summary>
        /// UpdatePopupTheme does nothing while _taskbarNotifier is null, so it must run after the
        /// notifier is created. CheckEnvironment runs first, before any configuration is read.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            CheckEnvironment();
            _taskbarNotifier = new TaskbarNotifier();
            UpdatePopupTheme();
            this._taskbarNotifier.TitleRectangle = new System.Drawing.Rectangle(60, 15, 200, 25);
            this._taskbarNotifier.ContentRectangle = new System.Drawing.Rectangle(40, 45, 250, 200);
            this._taskbarNotifier.ShowInTaskbar = false;
            this._taskbarNotifier.NormalTitleFont = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this._taskbarNotifier.NormalTitleColor = System.Drawing.Color.White;
            this._taskbarNotifier.HoverTitleColor = System.Drawing.Color.White;
            this._taskbarNotifier.NormalContentColor = System.Drawing.Color.White;
            this._taskbarNotifier.HoverContentColor = System.Drawing.Color.White;
            // All three click targets just close the popup.
            this._taskbarNotifier.TitleClick += new System.EventHandler(TaskbarNotifierTitleClick);
            this._taskbarNotifier.ContentClick += new System.EventHandler(TaskbarNotifierContentClick);
            this._taskbarNotifier.CloseClick += new System.EventHandler(TaskbarNotifierCloseClick);
        }

        /// <summary>
        /// Designer-style setup of the tray icon and its context menu; the form itself is
        /// borderless, minimised and kept off the taskbar, so the tray icon is the only visible
        /// surface. The Debug submenu starts hidden and its hook items disabled until MainForm_Load
        /// and SetState update them, and the Configuration files submenu is filled later by
        /// SetMenuItems.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.TrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.TrayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuEditConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuViewConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuConfigFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuReloadConfigFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuButtonTest = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuEnable = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDropHooks = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSetHooks = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDropRemote = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSetRemote = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // TrayIcon
            // 
            this.TrayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.TrayIcon.ContextMenuStrip = this.TrayMenu;
            this.TrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("TrayIcon.Icon")));
            this.TrayIcon.Text = "ControlRemote";
            this.TrayIcon.Visible = true;
            this.TrayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TrayIcon_MouseDoubleClick);
            // 
            // TrayMenu
            // 
            this.TrayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuEditConfig,
            this.MenuViewConfig,
            this.MenuConfigFiles,
            this.MenuReloadConfigFile,
            this.MenuButtonTest,
            this.MenuSettings,
            this.MenuEnable,
            this.MenuDebug,
            this.MenuExit});
            this.TrayMenu.Name = "TrayMenu";
            this.TrayMenu.Size = new System.Drawing.Size(227, 224);
            // 
            // MenuEditConfig
            // 
            this.MenuEditConfig.Name = "MenuEditConfig";
            this.MenuEditConfig.Size = new System.Drawing.Size(226, 22);
            this.MenuEditConfig.Text = "&Edit config";
            this.MenuEditConfig.Click += new System.EventHandler(this.MenuEditConfig_Click);
            // 
            // MenuViewConfig
            // 
            this.MenuViewConfig.Name = "MenuViewConfig";
            this.MenuViewConfig.Size = new System.Drawing.Size(226, 22);
            this.MenuViewConfig.Text = "&View config";
            this.MenuViewConfig.Click += new System.EventHandler(this.MenuViewConfig_Click);
            // 
            // MenuConfigFiles
            // 
            this.MenuConfigFiles.Name = "MenuConfigFiles";
            this.MenuConfigFiles.Size = new System.Drawing.Size(226, 22);
            this.MenuConfigFiles.Text = "&Configuration files";
            // 
            // MenuReloadConfigFile
            // 
            this.MenuReloadConfigFile.Image = Properties.Resources.reload;
            this.MenuReloadConfigFile.Name = "MenuReloadConfigFile";
            this.MenuReloadConfigFile.Size = new System.Drawing.Size(226, 22);
            this.MenuReloadConfigFile.Text = "&Reload current configuration";
            this.MenuReloadConfigFile.Click += new System.EventHandler(this.MenuReloadConfigFile_Click);
            // 
            // MenuButtonTest
            // 
            this.MenuButtonTest.Name = "MenuButtonTest";
            this.MenuButtonTest.Size = new System.Drawing.Size(226, 22);
            this.MenuButtonTest.Text = "&Button test";
            this.MenuButtonTest.Click += new System.EventHandler(this.MenuButtonTest_Click);
            // 
            // MenuSettings
            // 
            this.MenuSettings.Image = Properties.Resources.tools2;
            this.MenuSettings.ImageTransparentColor = System.Drawing.Color.White;
            this.MenuSettings.Name = "MenuSettings";
            this.MenuSettings.Size = new System.Drawing.Size(226, 22);
            this.MenuSettings.Text = "&Settings";
            this.MenuSettings.Click += new System.EventHandler(this.MenuSettings_Click);
            // 
            // MenuEnable
            // 
            this.MenuEnable.Name = "MenuEnable";
            this.MenuEnable.Size = new System.Drawing.Size(226, 22);
            this.MenuEnable.Text = "&Disable";
            this.MenuEnable.Click += new System.EventHandler(this.MenuEnable_Click);
            // 
            // MenuDebug
            // 
            this.MenuDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuDropHooks,
            this.MenuSetHooks,
            this.MenuDropRemote,
            this.MenuSetRemote});
            this.MenuDebug.Name = "MenuDebug";
            this.MenuDebug.Size = new System.Drawing.Size(226, 22);
            this.MenuDebug.Text = "D&ebug";
            this.MenuDebug.Visible = false;
            // 
            // MenuDropHooks
            // 
            this.MenuDropHooks.Enabled = false;
            this.MenuDropHooks.Name = "MenuDropHooks";
            this.MenuDropHooks.Size = new System.Drawing.Size(175, 22);
            this.MenuDropHooks.Text = "Drop hooks";
            this.MenuDropHooks.Click += new System.EventHandler(this.MenuDropHooks_Click);
            // 
            // MenuSetHooks
            // 
            this.MenuSetHooks.Enabled = false;
            this.MenuSetHooks.Name = "MenuSetHooks";
            this.MenuSetHooks.Size = new System.Drawing.Size(175, 22);
            this.MenuSetHooks.Text = "Set hooks";
            this.MenuSetHooks.Click += new System.EventHandler(this.MenuSetHooks_Click);
            // 
            // MenuDropRemote
            // 
            this.MenuDropRemote.Enabled = false;
            this.MenuDropRemote.Name = "MenuDropRemote";
            this.MenuDropRemote.Size = new System.Drawing.Size(175, 22);
            this.MenuDropRemote.Text = "De-register remote";
            this.MenuDropRemote.Visible = false;
            this.MenuDropRemote.Click += new System.EventHandler(this.MenuDropRemote_Click);
            // 
            // MenuSetRemote
            // 
            this.MenuSetRemote.Name = "MenuSetRemote";
            this.MenuSetRemote.Size = new System.Drawing.Size(175, 22);
            this.MenuSetRemote.Text = "Re-Register remote";
            this.MenuSetRemote.Click += new System.EventHandler(this.MenuSetRemote_Click);
            // 
            // MenuExit
            // 
            this.MenuExit.Name = "MenuExit";
            this.MenuExit.Size = new System.Drawing.Size(226, 22);
            this.MenuExit.Text = "&Exit";
            this.MenuExit.Click += new System.EventHandler(this.MenuExit_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.ClientSize = new System.Drawing.Size(65, 24);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ControlRemote";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.TrayMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Choosing Exit from the tray menu disposes this form, so this is the path on which hooks
        /// are released and settings saved.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Mono's Application.Exit closes and disposes the open forms, this one included, so
            // the exit runs on the first call only.
            if (!_exiting)
            {
                _exiting = true;
                PerformExit(null, null);
                // Mono's NotifyIcon does not join the container it is given.
                TrayIcon.Dispose();
            }

            // components owns the context menu created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The handle must exist before CreateObjects because the remote device, keyboard hook and
        /// button processor all receive _hookedHWnd. If any creation step failed, SetEnabled(false)
        /// is used instead of SetState and the program stays off.
        /// </summary>
        void MainForm_Load(object sender, EventArgs e)
        {
            this.TopLevel = false;                                          // needed for Resume event to be passed
            _hookedHWnd = this.Handle;  // needed for Macros and buttonProcessor
            // Subscribing here makes later changes to ShowDebugMenu and PopupTheme apply without a
            // restart.
            Settings.Default.PropertyChanged += Settings_PropertyChanged;
            // Seeded from StartEnabled; the configuration load inside CreateObjects keeps this
            // value on success and turns it off on failure.
            _isEnabled = Settings.Default.StartEnabled;
            MenuDebug.Visible = Settings.Default.ShowDebugMenu;
            bool initOk = CreateObjects();
            if (!initOk)
            {
                SetEnabled(false);
                return;
            }
            SetState();
        }

        /// <summary>
        /// Messages from the remote are decoded only while enabled and registered; every other
        /// message goes to default processing unchanged.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            // WM_POWERBROADCAST is handled ahead of the remote check so suspend and resume are
            // seen even while disabled; 4 is PBT_APMSUSPEND and 18 is PBT_APMRESUMEAUTOMATIC in
            // the Win32 power broadcast codes.
            if (message.Msg == 536) /* WM_POWERBROADCAST */
            {
                switch (message.WParam.ToInt32())
                {
                    case 4:
                        PowerSuspend();
                        break;
                    case 18:
                        PowerResume();
                        break;
                }
                base.WndProc(ref message);
                return;
            }
            bool dispatchMessage = true;
            if (_isEnabled)
            {
                RemoteControlEventArgs rce = null;
                if (_remoteRegistered)
                {
                    switch (message.Msg)
                    {
                        case (int)RemoteMsg.WM_INPUT:
                        case (int)RemoteMsg.WM_KEYDOWN:
                        case (int)RemoteMsg.WM_KEYUP:
                        case (int)RemoteMsg.WM_APPCOMMAND:
                            Program.Log.Debug("WndProc Msg:" + message.Msg + ", wp:" + message.WParam + ", lp:" + message.LParam);
                            rce = _remote.ProcessMessage(message);
                            if (IgnoreButtonEvent(rce))
                            {
                                dispatchMessage = true;
                                Program.Log.Debug("WndProc ignored " + rce.Button + ", " + rce.message.Msg);
                            }
                            else if (!Settings.Default.IgnoreEvent)
                            {
                                _buttonProcessor.ProcessButtonEvent(rce);
                                if (Settings.Default.ShowNotifyMessage)
                                {
                                    ShowNotifyMessage(rce);
                                }
                                // Only a handled WM_INPUT is swallowed, returning zero; key-down,
                                // key-up and app-command messages still reach base.WndProc even
                                // when the processor handled them.
                                if (message.Msg == (int)RemoteMsg.WM_INPUT && rce.Handled)
                                {
                                    message.Result = IntPtr.Zero;
                                    dispatchMessage = false;
                                }
                                Program.Log.Debug("WndProc processed " + rce.Button + ", " + rce.message.Msg);
                            }
                            break;
                        default:
                            dispatchMessage = true;
                            break;
                    }
                }
            }
            if (dispatchMessage)
                base.WndProc(ref message);
        }

        /// <summary>
        /// If the user answers No, the directory stays missing and the configuration load that
        /// follows reports the file as not found and disables the program.
        /// </summary>
        private void CheckEnvironment()
        {
            if (!Directory.Exists(configDir))
            {
                string message = String.Format("The directory\n{0}\ndoesn't exist. Create it?", configDir);
                DialogResult dr = MessageBox.Show(this, message, "Startup problem", MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    Directory.CreateDirectory(configDir);
                }
            }
        }

        /// <summary>
        /// Name of the theme last applied; compared with the setting so the background image is
        /// only reloaded when the theme actually changes.
        /// </summary>
        private String _currentPopupTheme = String.Empty;
        private void UpdatePopupTheme()
        {
            if (!Settings.Default.PopupTheme.Equals(_currentPopupTheme) && _taskbarNotifier != null)
            {
                // The theme name is used directly as a resource key; a name with no matching
                // resource yields null, which is still passed to the notifier, and only a non-null
                // image is disposed.
                Image bgImage = (Image)Properties.Resources.ResourceManager.GetObject(Settings.Default.PopupTheme);
                _taskbarNotifier.SetBackgroundBitmap(bgImage, System.Drawing.Color.FromArgb(255, 0, 255));
                if (bgImage != null)
                    bgImage.Dispose();
                _currentPopupTheme = Settings.Default.PopupTheme;
            }
        }

        /// <summary>
        /// At most one settings window exists at a time: an open one is brought to the front, a
        /// closed one is replaced.
        /// </summary>
        void ShowSettings()
        {
            if (_settingsForm == null || _settingsForm.IsDisposed)
            {
                _settingsForm = new SettingsForm();
                _settingsForm.Show(this);
            }
            _settingsForm.BringToFront();
        }

        /// <summary>
        /// Each step has its own try so one failure does not stop the others; the result is false
        /// if any step threw. The button processor must exist before LoadConfigurationFile, which
        /// calls into it, and SetMenuItems reads the current configuration name to tick it.
        /// </summary>
        bool CreateObjects()
        {
            bool initOk = true;
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
            try
            {
                // An 8-byte pointer means a 64-bit process, which selects the x64 device class.
                if (IntPtr.Size == 8)
                {
                    Program.Log.Info("Creating RemoteControlDevice(x64)");
                    _remote = new RemoteControlDevicex64(_hookedHWnd);
                }
                else
                {
                    Program.Log.Info("Creating RemoteControlDevice(x86)");
                    _remote = new RemoteControlDevicex86(_hookedHWnd);
                }
                // This subscription only shows the pending notification text; button actions run
                // from WndProc and OnKeyEvent.
                _remote.OnButtonPressed += OnButtonPressed;
            }
            catch (Exception ex)
            {
                initOk = false;
                Program.Log.Error("Error creating RemoteControlDevice:\n" + ex);
            }
            try
            {
                _kbHook = new KeyBoardHook(_hookedHWnd);
                _kbHook.OnKeyEventHandler += OnKeyEvent;
            }
            catch (Exception ex)
            {
                initOk = false;
                Program.Log.Error("Error creating KBHook:\n" + ex);
            }
            try
            {
                _buttonProcessor = new ButtonProcessor();
            }
            catch (Exception ex)
            {
                initOk = false;
                Program.Log.Error("Error creating ButtonProcessor:\n" + ex);
            }
            try
            {
                SetMenuItems();
            }
            catch (Exception ex)
            {
                initOk = false;
                Program.Log.Error("Error creating menus:\n" + ex);
            }
            try
            {
                LoadConfigurationFile(Settings.Default.ButtonConfig);
            }
            catch (Exception ex)
            {
                initOk = false;
                Program.Log.Error("Error loading buttons configuration:\n" + ex);
            }
            return initOk;
        }

        /// <summary>
        /// The name is relative to configDir. Three checks run in order (file exists, VerifyXmlFile
        /// accepts it, Initialize succeeds); any failure shows a message, disables the program,
        /// greys the Enable item and returns false without changing the saved ButtonConfig. Only a
        /// successful load stores the name, so Reload and the next start use it.
        /// </summary>
        bool LoadConfigurationFile(string buttonConfigFile)
        {
            string caption = "Configuration file not found.";
            String fullFilename = configDir + buttonConfigFile;
            if (!File.Exists(fullFilename))
            {
                string message = "File " + fullFilename + " is missing.\n\nPlease select another file from the context menu.\n\nControlRemote is now disabled.";
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetEnabled(false);
                MenuEnable.Enabled = false;
                return false;
            }
            caption = "Configuration file malformed.";
            if (!_buttonProcessor.VerifyXmlFile(fullFilename))
            {
                string message = "File " + fullFilename + " seems malformed.\n\nPlease check the XML syntax or select another file from the context menu.\n\nControlRemote is now disabled.";
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetEnabled(false);
                MenuEnable.Enabled = false;
                return false;
            }
            Macros.initialize();
            _buttonProcessor.Reset();
            if (Settings.Default.UpdateOldXML)
            {
                _buttonProcessor.ConvertToNewXmlFormat(fullFilename);
            }
            if (!_buttonProcessor.Initialize(fullFilename, _hookedHWnd))
            {
                SetEnabled(false);
                MenuEnable.Enabled = false;
                string message = "File " + fullFilename + " could not be loaded. Please check the file.\nControlRemote is disabled.";
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The user's Enable/Disable choice stays; a load that follows a failed one (the Enable
            // item greyed) enables the program again.
            SetEnabled(_isEnabled || !MenuEnable.Enabled);
            MenuEnable.Enabled = true;
            Settings.Default.ButtonConfig = buttonConfigFile;
            return true;
        }

        /// <summary>
        /// Each flag records what the matching Start call reported, so a failed registration leaves
        /// remote messages unrouted in WndProc.
        /// </summary>
        private void SetHooks()
        {
            _remoteRegistered = _remote.Start();
            _keyboardHookSet = _kbHook.Start();
        }

        /// <summary>
        /// Flags become the negation of Stop's result, so a Stop that reports failure leaves them
        /// true. If _remote is null (creation failed, or after PerformExit) the exception is logged
        /// and neither flag changes; if only _kbHook is null, the remote flag is updated first.
        /// </summary>
        private void DropHooks()
        {
            try
            {
                _remoteRegistered = !_remote.Stop();
                _keyboardHookSet = !_kbHook.Stop();
            }
            catch (NullReferenceException e2)
            {
                Program.Log.Info("Exiting (some hooks already disabled)\n" + e2);
            }
        }

        /// <summary>
        /// Single entry point for changing the enabled state: it stores the value and leaves hooks,
        /// menu text and debug items to SetState.
        /// </summary>
        private void SetEnabled(bool state)
        {
            // The old icon and menu image are disposed before replacement; SetState repeats the
            // same swap, so the icon is set twice per call.
            TrayIcon.Icon.Dispose();
            if (MenuEnable.Image != null)
            {
                MenuEnable.Image.Dispose();
            }

            if (state)
            {
                TrayIcon.Icon = Properties.Resources.AppIcon_new;
                MenuEnable.Image = Properties.Resources.AppIcon_new_dis.ToBitmap();
            }
            else
            {
                TrayIcon.Icon = Properties.Resources.AppIcon_new_dis;
                MenuEnable.Image = Properties.Resources.AppIcon_new.ToBitmap();
            }
            _isEnabled = state;
            SetState();
        }

        /// <summary>
        /// Brings icons, menu text and hooks in line with _isEnabled. The Enable item's picture is
        /// the icon of the opposite state, the one a click would switch to. The debug hook items
        /// follow only the keyboard hook flag, not the remote one.
        /// </summary>
        private void SetState()
        {
            TrayIcon.Icon.Dispose();
            if (MenuEnable.Image != null)
            {
                MenuEnable.Image.Dispose();
            }
            TrayIcon.Icon = _isEnabled ? Properties.Resources.AppIcon_new : Properties.Resources.AppIcon_new_dis;
            MenuEnable.Image = _isEnabled ? Properties.Resources.AppIcon_new_dis.ToBitmap() : Properties.Resources.AppIcon_new.ToBitmap();

            if (_isEnabled)
            {
                SetHooks();
                MenuEnable.Text = "&Disable";
            }
            else
            {
                DropHooks();
                MenuEnable.Text = "E&nable";
            }
            MenuDropHooks.Enabled = _keyboardHookSet;
            MenuSetHooks.Enabled = !MenuDropHooks.Enabled;
        }

        /// <summary>
        /// With the standby fix on and an instance recorded at suspend, it is started again only if
        /// its window is not found now, i.e. GetMCEHWnd returns 0; the log line checks the same
        /// call afterwards.
        /// </summary>
        private void PowerResume()
        {
            if (Settings.Default.MCEStandByFix)
            {
                if (_mceRunning)
                {
                    if (Macros.GetMCEHWnd() == 0)
                    {
                        Macros.StartAppAdv(Macros.GetMCEPath(), null, ProcessWindowStyle.Normal, false);
                        Program.Log.Info("Restarting MCE..." + (Macros.GetMCEHWnd() == 0 ? "failed!" : "started."));
                    }
                }
            }
            string log = "APM Resume... ";
            log += "resetting hooks. ";
            // Hooks are dropped before being set again so a registration left over from before
            // standby is not doubled; a disabled program gets none.
            DropHooks();
            if (_isEnabled)
            {
                SetHooks();
            }
            // The menu is rebuilt in case files changed during standby, and the reload may leave
            // the program disabled if the file is now missing or invalid.
            SetMenuItems();
            LoadConfigurationFile(Settings.Default.ButtonConfig);
            log += "reloading buttons. ";
            Program.Log.Info(log);
        }

        /// <summary>
        /// Records whether the window exists before closing the process, so PowerResume knows
        /// whether to start it again.
        /// </summary>
        private void PowerSuspend()
        {
            if (Settings.Default.MCEStandByFix)
            {
                _mceRunning = Macros.GetMCEHWnd() != 0;
                if (_mceRunning)
                {
                    Macros.CloseProcess("ehshell");
                    Program.Log.Info("Closing MCE..." + (Macros.GetMCEHWnd() == 0 ? "closed." : "failed!"));
                }
            }
            string log = "APM Suspend... ";
            log += "resetting Macros. ";
            Macros.Reset();
            log += "dropping hooks. ";
            DropHooks();
            log += "resetting ButtonProcessor.";
            _buttonProcessor.Reset();
            Program.Log.Info(log);
        }

        /// <summary>
        /// Hooks are released and settings saved before the references are cleared; after this any
        /// DropHooks call only logs. Dispose calls it with null arguments, since neither is read.
        /// </summary>
        public void PerformExit(Object sender, EventArgs e)
        {
            Macros.Reset();
            DropHooks();
            Program.SaveSettings();
            _remote = null;
            _kbHook = null;
            _buttonProcessor = null;
            Application.Exit();
        }

        /// <summary>
        /// Rebuilds the Configuration files submenu from the XML files in configDir and ticks the
        /// entry matching the current configuration. Removing the click handler before adding it
        /// keeps exactly one subscription across repeated calls, such as one per resume.
        /// </summary>
        private void SetMenuItems()
        {
            FileInfo[] files = Utils.getFileList(configDir, "*.xml");
            ToolStripMenuItem mi = null;
            MenuConfigFiles.DropDownItems.Clear();
            // FileInfo.Name drops any directory part, so a stored path still matches its bare file
            // name in the list.
            string currentConfig = new FileInfo(Settings.Default.ButtonConfig).Name;
            MenuConfigFiles.DropDownItemClicked -= MenuConfigs_DropDownItemClicked;
            MenuConfigFiles.DropDownItemClicked += MenuConfigs_DropDownItemClicked;
            foreach (FileInfo fi in files)
            {
                if (!string.IsNullOrEmpty(fi.Name))
                {
                    mi = new ToolStripMenuItem(fi.Name);
                    if (mi.Text.Equals(currentConfig))
                    {
                        mi.Checked = true;
                    }
                    MenuConfigFiles.DropDownItems.Add(mi);
                }
            }
        }

        /// <summary>
        /// Tells on the tray icon whether mouse mode is on.
        /// </summary>
        internal void ShowMouseLock(bool on)
        {
            TrayIcon.Text = on ? "ControlRemote - mouse mode" : "ControlRemote";
        }

        /// <summary>
        /// Does nothing when the view window was never opened or has been closed.
        /// </summary>
        void RefreshViewConfigForm()
        {
            if (_viewConfigForm == null || _viewConfigForm.IsDisposed)
            {
                return;
            }
            _viewConfigForm.RefreshView();
            _viewConfigForm.BringToFront();
        }

        void TaskbarNotifierCloseClick(object sender, EventArgs e)
        {
            this._taskbarNotifier.Close();
        }

        void TaskbarNotifierContentClick(object sender, EventArgs e)
        {
            this._taskbarNotifier.Close();
        }

        void TaskbarNotifierTitleClick(object sender, EventArgs e)
        {
            this._taskbarNotifier.Close();
        }

        /// <summary>
        /// Only these two settings trigger immediate updates; any other property change is ignored
        /// here.
        /// </summary>
        void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowDebugMenu":
                    MenuDebug.Visible = (bool)Settings.Default[e.PropertyName];
                    break;
                case "PopupTheme":
                    UpdatePopupTheme();
                    break;
            }
        }

        #region ButtonEvents

        /// <summary>
        /// Event handler for TrayIcon's MouseDoubleClick event.
        /// </summary>
        void TrayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ShowSettings();
        }

        /// <summary>
        /// Returns true only for a non-null event whose button is Unknown while IgnoreUnknownKey is
        /// set; a null event gives false.
        /// </summary>
        static bool IgnoreButtonEvent(RemoteControlEventArgs e)
        {
            if (e != null)
            {
                if (Settings.Default.IgnoreUnknownKey)
                {
                    if (e.Button.Equals(RemoteControlButton.Unknown))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        void OnButtonPressed(object sender, RemoteControlEventArgs rce)
        {
            if (Settings.Default.ShowNotifyMessage)
            {
                ShowNotifyMessage(rce);
            }
        }

        /// <summary>
        /// Keyboard hook callback: the return value tells the hook whether the key was consumed.
        /// Only key-down and key-up are decoded, with the same _remote.ProcessMessage as WndProc.
        /// An ignored button returns false so the key passes through; with IgnoreEvent on, Handled
        /// is returned as ProcessMessage set it, without running any action.
        /// </summary>
        bool OnKeyEvent(object sender, MessageEventArgs e)
        {
            Message message = Message.Create(e.handle, e.message, e.wParam, e.lParam);
            if (e.message == (int)RemoteMsg.WM_KEYUP || e.message == (int)RemoteMsg.WM_KEYDOWN)
            {
                RemoteControlEventArgs rce = _remote.ProcessMessage(message);
                if (rce != null)
                {
                    if (IgnoreButtonEvent(rce))
                    {
                        rce.Handled = false;
                    }
                    else if (!Settings.Default.IgnoreEvent)
                    {
                        _buttonProcessor.ProcessButtonEvent(rce);
                        Program.Log.Debug("OnKeyEvent, " + rce.Button + ", " + rce.message.Msg);
                        if (Settings.Default.ShowNotifyMessage)
                        {
                            ShowNotifyMessage(rce);
                        }
                    }
                    return rce.Handled;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the text waiting in NotifyMessage, then clears that setting so each text pops up
        /// once; with nothing waiting no popup appears.
        /// </summary>
        private void ShowNotifyMessage(RemoteControlEventArgs rce)
        {
            bool hasMessage = !String.IsNullOrEmpty(Settings.Default.NotifyMessage);
            if (hasMessage)
            {
                ShowNotifyMessage(Settings.Default.NotifyMessage);
                Settings.Default.NotifyMessage = string.Empty;
            }
        }

        void ShowNotifyMessage(String message)
        {
            // The popup title is the assembly name, and the animation time is used for both the
            // show and the hide phase.
            _taskbarNotifier.Show(Assembly.GetExecutingAssembly().GetName().Name, message,
                                   Settings.Default.NotifyMessageAnimationMs, Settings.Default.NotifyMessageDisplayMs, Settings.Default.NotifyMessageAnimationMs);
        }

        /// <summary>
        /// Second route to the same suspend and resume handlers, alongside WM_POWERBROADCAST in
        /// WndProc.
        /// </summary>
        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    PowerSuspend();
                    break;
                case PowerModes.Resume:
                    PowerResume();
                    break;
            }
        }

        /// <summary>
        /// Undoes the IgnoreEvent set when the test window was opened, so button actions run again
        /// once it closes.
        /// </summary>
        void ButtonTestForm_Disposed(Object sender, EventArgs e)
        {
            if (sender is ButtonTestForm)
            {
                Settings.Default.IgnoreEvent = false;
            }
        }

        #endregion

        #region UI events

        void MenuExit_Click(object sender, EventArgs e)
        {
            // Exit goes through Dispose, which runs PerformExit the first time it is called.
            this.Dispose();
        }

        void MenuSettings_Click(object sender, EventArgs e)
        {
            ShowSettings();
        }

        void MenuReloadConfigFile_Click(object sender, EventArgs e)
        {
            LoadConfigurationFile(Settings.Default.ButtonConfig);
            RefreshViewConfigForm();
        }

        void MenuEnable_Click(object sender, EventArgs e)
        {
            SetEnabled(!_isEnabled);
        }

        void MenuButtonTest_Click(object sender, EventArgs e)
        {
            // IgnoreEvent is set even when the test window is already open, and is cleared only
            // when that window is disposed.
            Settings.Default.IgnoreEvent = true;
            if (_buttonTestForm == null || _buttonTestForm.IsDisposed)
            {
                // The test window receives the same device instance, so it decodes buttons exactly
                // as the main window does.
                _buttonTestForm = new ButtonTestForm(_remote);
                _buttonTestForm.Disposed += ButtonTestForm_Disposed;
                _buttonTestForm.Show(this);
            }
            _buttonTestForm.BringToFront();
        }

        void MenuEditConfig_Click(object sender, EventArgs e)
        {
            if (_editConfigForm == null || _editConfigForm.IsDisposed)
            {
                _editConfigForm = new EditConfigForm();
                _editConfigForm.Show(this);
            }
            _editConfigForm.BringToFront();
        }

        void MenuViewConfig_Click(object sender, EventArgs e)
        {
            // A second click refreshes the open window instead of opening another.
            if (_viewConfigForm == null || _viewConfigForm.IsDisposed)
            {
                _viewConfigForm = new ViewConfigForm();
                _viewConfigForm.Show(this);
            }
            else
            {
                RefreshViewConfigForm();
            }
        }

        /// <summary>
        /// Clears every tick, then loads the clicked entry by its text, a file name relative to
        /// configDir. The second loop's body runs at most once: on success it ticks the clicked
        /// item, and on failure no item is left ticked.
        /// </summary>
        void MenuConfigs_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            foreach (ToolStripMenuItem tsmi in MenuConfigFiles.DropDownItems)
            {
                tsmi.Checked = false;
            }
            foreach (ToolStripItem tsi in MenuConfigFiles.DropDownItems)
            {
                bool loaded = LoadConfigurationFile(e.ClickedItem.Text);
                if (!loaded)
                    break;
                if (tsi != e.ClickedItem)
                    ((ToolStripMenuItem)tsi).Checked = false;
                ((ToolStripMenuItem)e.ClickedItem).Checked = true;
                break;
            }
            RefreshViewConfigForm();
        }

        void MenuDropHooks_Click(object sender, EventArgs e)
        {
            // Toggles only the keyboard hook: the Set item becomes clickable when Stop succeeds,
            // and _keyboardHookSet is not updated here.
            MenuSetHooks.Enabled = _kbHook.Stop();
            MenuDropHooks.Enabled = !MenuSetHooks.Enabled;
        }

        void MenuSetHooks_Click(object sender, EventArgs e)
        {
            MenuDropHooks.Enabled = _kbHook.Start();
            MenuSetHooks.Enabled = !MenuDropHooks.Enabled;
        }

        void MenuDropRemote_Click(object sender, EventArgs e)
        {
        }

        void MenuSetRemote_Click(object sender, EventArgs e)
        {
            // Stops and starts the remote again; neither result is checked and _remoteRegistered
            // keeps its previous value.
            _remote.Stop();
            _remote.Start();
        }

        #endregion
    }
}
