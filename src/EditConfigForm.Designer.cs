using System;
namespace com.dorveren.ControlRemote
{
    partial class EditConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (BeforeDisposing(disposing))
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(com.dorveren.ControlRemote.EditConfigForm));
            this.imglistNodes = new System.Windows.Forms.ImageList(this.components);
            this.EditorMenuStrip = new System.Windows.Forms.MenuStrip();
            this.MenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemOpenConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemNewConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSaveConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSaveAsConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.openConfigToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.newConfigToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tabCommon = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblDefSettVal = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSettVal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cboSettings = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cboMouseBtnSelect = new System.Windows.Forms.ComboBox();
            this.lblVal2 = new System.Windows.Forms.Label();
            this.cboMouseButtons = new System.Windows.Forms.ComboBox();
            this.tabButtonSets = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cboButtonEvents = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboBsButtons = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnRemBs = new System.Windows.Forms.Button();
            this.btnAddBs = new System.Windows.Forms.Button();
            this.cboButtonSets = new System.Windows.Forms.ComboBox();
            this.tabActions = new System.Windows.Forms.TabPage();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabLeft = new System.Windows.Forms.TabControl();
            this.tabView = new System.Windows.Forms.TabPage();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.tvConfig = new System.Windows.Forms.TreeView();
            this.tabButton = new System.Windows.Forms.TabPage();
            this.gbWait = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.udWaitValue = new System.Windows.Forms.NumericUpDown();
            this.txtActionDesc = new System.Windows.Forms.TextBox();
            this.gbMacro = new System.Windows.Forms.GroupBox();
            this.cboMacros = new System.Windows.Forms.ComboBox();
            this.btnRemBtnAction = new System.Windows.Forms.Button();
            this.gbActions = new System.Windows.Forms.GroupBox();
            this.cboActions = new System.Windows.Forms.ComboBox();
            this.btnAddBtnAction = new System.Windows.Forms.Button();
            this.gbRemoteButton = new System.Windows.Forms.GroupBox();
            this.cboRemoteButtons = new System.Windows.Forms.ComboBox();
            this.lstActions = new System.Windows.Forms.ListBox();
            this.gbSendKeys = new System.Windows.Forms.GroupBox();
            this.chkKeyShift = new System.Windows.Forms.CheckBox();
            this.chkKeyWin = new System.Windows.Forms.CheckBox();
            this.chkKeyCtrl = new System.Windows.Forms.CheckBox();
            this.chkKeyAlt = new System.Windows.Forms.CheckBox();
            this.txtKeySendKey = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.gbExecute = new System.Windows.Forms.GroupBox();
            this.chkOneInstance = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtParams = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cboModes = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtExecPath = new System.Windows.Forms.TextBox();
            this.EditorMenuStrip.SuspendLayout();
            this.tabCtrl.SuspendLayout();
            this.tabCommon.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabButtonSets.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabLeft.SuspendLayout();
            this.tabView.SuspendLayout();
            this.tabButton.SuspendLayout();
            this.gbWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udWaitValue)).BeginInit();
            this.gbMacro.SuspendLayout();
            this.gbActions.SuspendLayout();
            this.gbRemoteButton.SuspendLayout();
            this.gbSendKeys.SuspendLayout();
            this.gbExecute.SuspendLayout();
            this.SuspendLayout();
            // 
            // imglistNodes
            // 
            this.imglistNodes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglistNodes.ImageStream")));
            this.imglistNodes.TransparentColor = System.Drawing.Color.Transparent;
            this.imglistNodes.Images.SetKeyName(0, "execute");
            this.imglistNodes.Images.SetKeyName(1, "setting");
            this.imglistNodes.Images.SetKeyName(2, "wait");
            this.imglistNodes.Images.SetKeyName(3, "action");
            this.imglistNodes.Images.SetKeyName(4, "customaction");
            this.imglistNodes.Images.SetKeyName(5, "macro");
            this.imglistNodes.Images.SetKeyName(6, "default");
            this.imglistNodes.Images.SetKeyName(7, "mousebutton");
            this.imglistNodes.Images.SetKeyName(8, "remotebutton");
            this.imglistNodes.Images.SetKeyName(9, "button");
            // 
            // EditorMenuStrip
            // 
            this.EditorMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFile});
            this.EditorMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.EditorMenuStrip.Name = "EditorMenuStrip";
            this.EditorMenuStrip.Size = new System.Drawing.Size(821, 24);
            this.EditorMenuStrip.TabIndex = 5;
            this.EditorMenuStrip.Text = "EditorMenuStrip";
            // 
            // MenuItemFile
            // 
            this.MenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemOpenConfig,
            this.MenuItemNewConfig,
            this.MenuItemSaveConfig,
            this.MenuItemSaveAsConfig,
            this.MenuItemClose});
            this.MenuItemFile.Name = "MenuItemFile";
            this.MenuItemFile.Size = new System.Drawing.Size(37, 20);
            this.MenuItemFile.Text = "&File";
            // 
            // MenuItemOpenConfig
            // 
            this.MenuItemOpenConfig.Name = "MenuItemOpenConfig";
            this.MenuItemOpenConfig.Size = new System.Drawing.Size(158, 22);
            this.MenuItemOpenConfig.Text = "&Open config";
            this.MenuItemOpenConfig.Click += new System.EventHandler(this.MenuItemOpenConfig_Click);
            // 
            // MenuItemNewConfig
            // 
            this.MenuItemNewConfig.Name = "MenuItemNewConfig";
            this.MenuItemNewConfig.Size = new System.Drawing.Size(158, 22);
            this.MenuItemNewConfig.Text = "&New config";
            this.MenuItemNewConfig.Click += new System.EventHandler(this.MenuItemNewConfig_Click);
            // 
            // MenuItemSaveConfig
            // 
            this.MenuItemSaveConfig.Name = "MenuItemSaveConfig";
            this.MenuItemSaveConfig.Size = new System.Drawing.Size(158, 22);
            this.MenuItemSaveConfig.Text = "&Save config";
            this.MenuItemSaveConfig.Click += new System.EventHandler(this.MenuItemSaveConfig_Click);
            // 
            // MenuItemSaveAsConfig
            // 
            this.MenuItemSaveAsConfig.Name = "MenuItemSaveAsConfig";
            this.MenuItemSaveAsConfig.Size = new System.Drawing.Size(158, 22);
            this.MenuItemSaveAsConfig.Text = "Save config &as...";
            this.MenuItemSaveAsConfig.Click += new System.EventHandler(this.MenuItemSaveAsConfig_Click);
            // 
            // MenuItemClose
            // 
            this.MenuItemClose.Name = "MenuItemClose";
            this.MenuItemClose.Size = new System.Drawing.Size(158, 22);
            this.MenuItemClose.Text = "&Close";
            this.MenuItemClose.Click += new System.EventHandler(this.MenuItemClose_Click);
            // 
            // openConfigToolStripMenuItem1
            // 
            this.openConfigToolStripMenuItem1.Name = "openConfigToolStripMenuItem1";
            this.openConfigToolStripMenuItem1.Size = new System.Drawing.Size(32, 19);
            // 
            // newConfigToolStripMenuItem1
            // 
            this.newConfigToolStripMenuItem1.Name = "newConfigToolStripMenuItem1";
            this.newConfigToolStripMenuItem1.Size = new System.Drawing.Size(32, 19);
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tabCommon);
            this.tabCtrl.Controls.Add(this.tabButtonSets);
            this.tabCtrl.Controls.Add(this.tabActions);
            this.tabCtrl.Location = new System.Drawing.Point(12, 43);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(168, 414);
            this.tabCtrl.TabIndex = 6;
            // 
            // tabCommon
            // 
            this.tabCommon.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabCommon.Controls.Add(this.groupBox3);
            this.tabCommon.Controls.Add(this.groupBox2);
            this.tabCommon.Location = new System.Drawing.Point(4, 22);
            this.tabCommon.Name = "tabCommon";
            this.tabCommon.Size = new System.Drawing.Size(160, 388);
            this.tabCommon.TabIndex = 3;
            this.tabCommon.Text = "Common";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblDefSettVal);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.txtSettVal);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.cboSettings);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBox3.Location = new System.Drawing.Point(9, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(148, 100);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Settings";
            // 
            // lblDefSettVal
            // 
            this.lblDefSettVal.AutoSize = true;
            this.lblDefSettVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblDefSettVal.Location = new System.Drawing.Point(57, 75);
            this.lblDefSettVal.Name = "lblDefSettVal";
            this.lblDefSettVal.Size = new System.Drawing.Size(52, 13);
            this.lblDefSettVal.TabIndex = 13;
            this.lblDefSettVal.Text = "<value>";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label4.Location = new System.Drawing.Point(8, 75);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Default:";
            // 
            // txtSettVal
            // 
            this.txtSettVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtSettVal.Location = new System.Drawing.Point(58, 46);
            this.txtSettVal.Name = "txtSettVal";
            this.txtSettVal.Size = new System.Drawing.Size(84, 20);
            this.txtSettVal.TabIndex = 11;
            this.txtSettVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSettVal_KeyUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label3.Location = new System.Drawing.Point(8, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Value:";
            // 
            // cboSettings
            // 
            this.cboSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cboSettings.FormattingEnabled = true;
            this.cboSettings.Location = new System.Drawing.Point(6, 19);
            this.cboSettings.Name = "cboSettings";
            this.cboSettings.Size = new System.Drawing.Size(136, 21);
            this.cboSettings.TabIndex = 2;
            this.cboSettings.SelectedIndexChanged += new System.EventHandler(this.cboSettings_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cboMouseBtnSelect);
            this.groupBox2.Controls.Add(this.lblVal2);
            this.groupBox2.Controls.Add(this.cboMouseButtons);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBox2.Location = new System.Drawing.Point(8, 108);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(149, 95);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Mouse buttons";
            // 
            // cboMouseBtnSelect
            // 
            this.cboMouseBtnSelect.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboMouseBtnSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMouseBtnSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cboMouseBtnSelect.FormattingEnabled = true;
            this.cboMouseBtnSelect.Location = new System.Drawing.Point(7, 63);
            this.cboMouseBtnSelect.Name = "cboMouseBtnSelect";
            this.cboMouseBtnSelect.Size = new System.Drawing.Size(136, 21);
            this.cboMouseBtnSelect.TabIndex = 11;
            this.cboMouseBtnSelect.SelectedIndexChanged += new System.EventHandler(this.cboMouseBtnSelect_SelectedIndexChanged);
            // 
            // lblVal2
            // 
            this.lblVal2.AutoSize = true;
            this.lblVal2.BackColor = System.Drawing.Color.Transparent;
            this.lblVal2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblVal2.Location = new System.Drawing.Point(9, 47);
            this.lblVal2.Name = "lblVal2";
            this.lblVal2.Size = new System.Drawing.Size(70, 13);
            this.lblVal2.TabIndex = 9;
            this.lblVal2.Text = "Select button";
            // 
            // cboMouseButtons
            // 
            this.cboMouseButtons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMouseButtons.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cboMouseButtons.FormattingEnabled = true;
            this.cboMouseButtons.Location = new System.Drawing.Point(7, 19);
            this.cboMouseButtons.Name = "cboMouseButtons";
            this.cboMouseButtons.Size = new System.Drawing.Size(136, 21);
            this.cboMouseButtons.TabIndex = 8;
            this.cboMouseButtons.SelectedIndexChanged += new System.EventHandler(this.cboMouseButtons_SelectedIndexChanged);
            // 
            // tabButtonSets
            // 
            this.tabButtonSets.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabButtonSets.Controls.Add(this.groupBox5);
            this.tabButtonSets.Controls.Add(this.groupBox4);
            this.tabButtonSets.Location = new System.Drawing.Point(4, 22);
            this.tabButtonSets.Name = "tabButtonSets";
            this.tabButtonSets.Padding = new System.Windows.Forms.Padding(3);
            this.tabButtonSets.Size = new System.Drawing.Size(160, 388);
            this.tabButtonSets.TabIndex = 1;
            this.tabButtonSets.Text = "Button sets";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cboButtonEvents);
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.cboBsButtons);
            this.groupBox5.Location = new System.Drawing.Point(6, 87);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(151, 231);
            this.groupBox5.TabIndex = 15;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Remote buttons";
            // 
            // cboButtonEvents
            // 
            this.cboButtonEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboButtonEvents.FormattingEnabled = true;
            this.cboButtonEvents.Location = new System.Drawing.Point(6, 77);
            this.cboButtonEvents.Name = "cboButtonEvents";
            this.cboButtonEvents.Size = new System.Drawing.Size(139, 21);
            this.cboButtonEvents.TabIndex = 17;
            this.cboButtonEvents.SelectedIndexChanged += new System.EventHandler(this.cboButtonEvents_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(6, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Button event";
            // 
            // cboBsButtons
            // 
            this.cboBsButtons.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboBsButtons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBsButtons.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cboBsButtons.FormattingEnabled = true;
            this.cboBsButtons.Location = new System.Drawing.Point(6, 19);
            this.cboBsButtons.Name = "cboBsButtons";
            this.cboBsButtons.Size = new System.Drawing.Size(139, 21);
            this.cboBsButtons.TabIndex = 14;
            this.cboBsButtons.SelectedIndexChanged += new System.EventHandler(this.cboBsButtons_SelectedIndexChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnRemBs);
            this.groupBox4.Controls.Add(this.btnAddBs);
            this.groupBox4.Controls.Add(this.cboButtonSets);
            this.groupBox4.Location = new System.Drawing.Point(6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(151, 75);
            this.groupBox4.TabIndex = 14;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Button sets";
            // 
            // btnRemBs
            // 
            this.btnRemBs.Location = new System.Drawing.Point(83, 46);
            this.btnRemBs.Name = "btnRemBs";
            this.btnRemBs.Size = new System.Drawing.Size(62, 23);
            this.btnRemBs.TabIndex = 3;
            this.btnRemBs.Text = "Remove";
            this.btnRemBs.UseVisualStyleBackColor = true;
            this.btnRemBs.Click += new System.EventHandler(this.btnRemBs_Click);
            // 
            // btnAddBs
            // 
            this.btnAddBs.Location = new System.Drawing.Point(6, 46);
            this.btnAddBs.Name = "btnAddBs";
            this.btnAddBs.Size = new System.Drawing.Size(71, 23);
            this.btnAddBs.TabIndex = 2;
            this.btnAddBs.Text = "Add";
            this.btnAddBs.UseVisualStyleBackColor = true;
            this.btnAddBs.Click += new System.EventHandler(this.btnAddBs_Click);
            // 
            // cboButtonSets
            // 
            this.cboButtonSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboButtonSets.FormattingEnabled = true;
            this.cboButtonSets.Location = new System.Drawing.Point(6, 19);
            this.cboButtonSets.Name = "cboButtonSets";
            this.cboButtonSets.Size = new System.Drawing.Size(139, 21);
            this.cboButtonSets.TabIndex = 1;
            this.cboButtonSets.SelectedIndexChanged += new System.EventHandler(this.cboButtonSets_SelectedIndexChanged);
            // 
            // tabActions
            // 
            this.tabActions.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabActions.Location = new System.Drawing.Point(4, 22);
            this.tabActions.Name = "tabActions";
            this.tabActions.Size = new System.Drawing.Size(160, 388);
            this.tabActions.TabIndex = 2;
            this.tabActions.Text = "Actions";
            // 
            // dlgOpen
            // 
            this.dlgOpen.FileName = "openFileDialog1";
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(696, 65);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(119, 23);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "Save changes";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tabLeft
            // 
            this.tabLeft.Controls.Add(this.tabView);
            this.tabLeft.Controls.Add(this.tabButton);
            this.tabLeft.Location = new System.Drawing.Point(179, 43);
            this.tabLeft.Name = "tabLeft";
            this.tabLeft.SelectedIndex = 0;
            this.tabLeft.Size = new System.Drawing.Size(515, 414);
            this.tabLeft.TabIndex = 12;
            // 
            // tabView
            // 
            this.tabView.Controls.Add(this.txtPath);
            this.tabView.Controls.Add(this.tvConfig);
            this.tabView.Location = new System.Drawing.Point(4, 22);
            this.tabView.Name = "tabView";
            this.tabView.Padding = new System.Windows.Forms.Padding(3);
            this.tabView.Size = new System.Drawing.Size(507, 388);
            this.tabView.TabIndex = 1;
            this.tabView.Text = "View config";
            this.tabView.UseVisualStyleBackColor = true;
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(7, 4);
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(305, 20);
            this.txtPath.TabIndex = 16;
            // 
            // tvConfig
            // 
            this.tvConfig.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tvConfig.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tvConfig.Location = new System.Drawing.Point(7, 30);
            this.tvConfig.Name = "tvConfig";
            this.tvConfig.Size = new System.Drawing.Size(496, 352);
            this.tvConfig.TabIndex = 14;
            this.tvConfig.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvConfig_BeforeSelect);
            // 
            // tabButton
            // 
            this.tabButton.Controls.Add(this.gbWait);
            this.tabButton.Controls.Add(this.txtActionDesc);
            this.tabButton.Controls.Add(this.gbMacro);
            this.tabButton.Controls.Add(this.btnRemBtnAction);
            this.tabButton.Controls.Add(this.gbActions);
            this.tabButton.Controls.Add(this.btnAddBtnAction);
            this.tabButton.Controls.Add(this.gbRemoteButton);
            this.tabButton.Controls.Add(this.lstActions);
            this.tabButton.Controls.Add(this.gbSendKeys);
            this.tabButton.Controls.Add(this.gbExecute);
            this.tabButton.Location = new System.Drawing.Point(4, 22);
            this.tabButton.Name = "tabButton";
            this.tabButton.Padding = new System.Windows.Forms.Padding(3);
            this.tabButton.Size = new System.Drawing.Size(507, 388);
            this.tabButton.TabIndex = 0;
            this.tabButton.Text = "Button";
            this.tabButton.UseVisualStyleBackColor = true;
            // 
            // gbWait
            // 
            this.gbWait.Controls.Add(this.label7);
            this.gbWait.Controls.Add(this.udWaitValue);
            this.gbWait.Location = new System.Drawing.Point(1, 237);
            this.gbWait.Name = "gbWait";
            this.gbWait.Size = new System.Drawing.Size(308, 58);
            this.gbWait.TabIndex = 26;
            this.gbWait.TabStop = false;
            this.gbWait.Text = "Wait";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(238, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "milliseconds";
            // 
            // udWaitValue
            // 
            this.udWaitValue.Location = new System.Drawing.Point(6, 19);
            this.udWaitValue.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.udWaitValue.Name = "udWaitValue";
            this.udWaitValue.Size = new System.Drawing.Size(226, 20);
            this.udWaitValue.TabIndex = 0;
            // 
            // txtActionDesc
            // 
            this.txtActionDesc.BackColor = System.Drawing.Color.White;
            this.txtActionDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtActionDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtActionDesc.ForeColor = System.Drawing.Color.DarkGreen;
            this.txtActionDesc.Location = new System.Drawing.Point(3, 106);
            this.txtActionDesc.Multiline = true;
            this.txtActionDesc.Name = "txtActionDesc";
            this.txtActionDesc.ReadOnly = true;
            this.txtActionDesc.Size = new System.Drawing.Size(313, 20);
            this.txtActionDesc.TabIndex = 23;
            // 
            // gbMacro
            // 
            this.gbMacro.Controls.Add(this.cboMacros);
            this.gbMacro.Location = new System.Drawing.Point(8, 222);
            this.gbMacro.Name = "gbMacro";
            this.gbMacro.Size = new System.Drawing.Size(307, 72);
            this.gbMacro.TabIndex = 24;
            this.gbMacro.TabStop = false;
            this.gbMacro.Text = "Macro";
            // 
            // cboMacros
            // 
            this.cboMacros.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMacros.FormattingEnabled = true;
            this.cboMacros.Location = new System.Drawing.Point(7, 20);
            this.cboMacros.Name = "cboMacros";
            this.cboMacros.Size = new System.Drawing.Size(294, 21);
            this.cboMacros.TabIndex = 0;
            // 
            // btnRemBtnAction
            // 
            this.btnRemBtnAction.Location = new System.Drawing.Point(161, 265);
            this.btnRemBtnAction.Name = "btnRemBtnAction";
            this.btnRemBtnAction.Size = new System.Drawing.Size(75, 23);
            this.btnRemBtnAction.TabIndex = 21;
            this.btnRemBtnAction.Text = "Remove";
            this.btnRemBtnAction.UseVisualStyleBackColor = true;
            // 
            // gbActions
            // 
            this.gbActions.Controls.Add(this.cboActions);
            this.gbActions.Location = new System.Drawing.Point(13, 203);
            this.gbActions.Name = "gbActions";
            this.gbActions.Size = new System.Drawing.Size(308, 54);
            this.gbActions.TabIndex = 27;
            this.gbActions.TabStop = false;
            this.gbActions.Text = "Action";
            // 
            // cboActions
            // 
            this.cboActions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboActions.FormattingEnabled = true;
            this.cboActions.Location = new System.Drawing.Point(7, 20);
            this.cboActions.Name = "cboActions";
            this.cboActions.Size = new System.Drawing.Size(295, 21);
            this.cboActions.TabIndex = 0;
            // 
            // btnAddBtnAction
            // 
            this.btnAddBtnAction.Location = new System.Drawing.Point(242, 265);
            this.btnAddBtnAction.Name = "btnAddBtnAction";
            this.btnAddBtnAction.Size = new System.Drawing.Size(75, 23);
            this.btnAddBtnAction.TabIndex = 20;
            this.btnAddBtnAction.Text = "Add";
            this.btnAddBtnAction.UseVisualStyleBackColor = true;
            this.btnAddBtnAction.Click += new System.EventHandler(this.btnAddBtnAction_Click);
            // 
            // gbRemoteButton
            // 
            this.gbRemoteButton.Controls.Add(this.cboRemoteButtons);
            this.gbRemoteButton.Location = new System.Drawing.Point(20, 187);
            this.gbRemoteButton.Name = "gbRemoteButton";
            this.gbRemoteButton.Size = new System.Drawing.Size(308, 54);
            this.gbRemoteButton.TabIndex = 26;
            this.gbRemoteButton.TabStop = false;
            this.gbRemoteButton.Text = "RemoteButton";
            // 
            // cboRemoteButtons
            // 
            this.cboRemoteButtons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRemoteButtons.FormattingEnabled = true;
            this.cboRemoteButtons.Location = new System.Drawing.Point(7, 20);
            this.cboRemoteButtons.Name = "cboRemoteButtons";
            this.cboRemoteButtons.Size = new System.Drawing.Size(294, 21);
            this.cboRemoteButtons.TabIndex = 0;
            // 
            // lstActions
            // 
            this.lstActions.FormattingEnabled = true;
            this.lstActions.HorizontalScrollbar = true;
            this.lstActions.Location = new System.Drawing.Point(3, 5);
            this.lstActions.Name = "lstActions";
            this.lstActions.Size = new System.Drawing.Size(314, 95);
            this.lstActions.TabIndex = 18;
            // 
            // gbSendKeys
            // 
            this.gbSendKeys.Controls.Add(this.chkKeyShift);
            this.gbSendKeys.Controls.Add(this.chkKeyWin);
            this.gbSendKeys.Controls.Add(this.chkKeyCtrl);
            this.gbSendKeys.Controls.Add(this.chkKeyAlt);
            this.gbSendKeys.Controls.Add(this.txtKeySendKey);
            this.gbSendKeys.Controls.Add(this.label8);
            this.gbSendKeys.Location = new System.Drawing.Point(27, 170);
            this.gbSendKeys.Name = "gbSendKeys";
            this.gbSendKeys.Size = new System.Drawing.Size(307, 54);
            this.gbSendKeys.TabIndex = 26;
            this.gbSendKeys.TabStop = false;
            this.gbSendKeys.Text = "SendKeys";
            // 
            // chkKeyShift
            // 
            this.chkKeyShift.AutoSize = true;
            this.chkKeyShift.Location = new System.Drawing.Point(164, 20);
            this.chkKeyShift.Name = "chkKeyShift";
            this.chkKeyShift.Size = new System.Drawing.Size(47, 17);
            this.chkKeyShift.TabIndex = 5;
            this.chkKeyShift.Text = "Shift";
            this.chkKeyShift.UseVisualStyleBackColor = true;
            // 
            // chkKeyWin
            // 
            this.chkKeyWin.AutoSize = true;
            this.chkKeyWin.Location = new System.Drawing.Point(217, 20);
            this.chkKeyWin.Name = "chkKeyWin";
            this.chkKeyWin.Size = new System.Drawing.Size(45, 17);
            this.chkKeyWin.TabIndex = 4;
            this.chkKeyWin.Text = "Win";
            this.chkKeyWin.UseVisualStyleBackColor = true;
            // 
            // chkKeyCtrl
            // 
            this.chkKeyCtrl.AutoSize = true;
            this.chkKeyCtrl.Location = new System.Drawing.Point(117, 19);
            this.chkKeyCtrl.Name = "chkKeyCtrl";
            this.chkKeyCtrl.Size = new System.Drawing.Size(41, 17);
            this.chkKeyCtrl.TabIndex = 3;
            this.chkKeyCtrl.Text = "Ctrl";
            this.chkKeyCtrl.UseVisualStyleBackColor = true;
            // 
            // chkKeyAlt
            // 
            this.chkKeyAlt.AutoSize = true;
            this.chkKeyAlt.Location = new System.Drawing.Point(73, 19);
            this.chkKeyAlt.Name = "chkKeyAlt";
            this.chkKeyAlt.Size = new System.Drawing.Size(38, 17);
            this.chkKeyAlt.TabIndex = 2;
            this.chkKeyAlt.Text = "Alt";
            this.chkKeyAlt.UseVisualStyleBackColor = true;
            // 
            // txtKeySendKey
            // 
            this.txtKeySendKey.Location = new System.Drawing.Point(41, 17);
            this.txtKeySendKey.MaxLength = 1;
            this.txtKeySendKey.Name = "txtKeySendKey";
            this.txtKeySendKey.Size = new System.Drawing.Size(26, 20);
            this.txtKeySendKey.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 20);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(28, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Key:";
            // 
            // gbExecute
            // 
            this.gbExecute.Controls.Add(this.chkOneInstance);
            this.gbExecute.Controls.Add(this.label6);
            this.gbExecute.Controls.Add(this.txtParams);
            this.gbExecute.Controls.Add(this.label5);
            this.gbExecute.Controls.Add(this.cboModes);
            this.gbExecute.Controls.Add(this.label2);
            this.gbExecute.Controls.Add(this.btnBrowse);
            this.gbExecute.Controls.Add(this.txtExecPath);
            this.gbExecute.Location = new System.Drawing.Point(33, 157);
            this.gbExecute.Name = "gbExecute";
            this.gbExecute.Size = new System.Drawing.Size(310, 127);
            this.gbExecute.TabIndex = 25;
            this.gbExecute.TabStop = false;
            this.gbExecute.Text = "Execute";
            // 
            // chkOneInstance
            // 
            this.chkOneInstance.AutoSize = true;
            this.chkOneInstance.Checked = true;
            this.chkOneInstance.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOneInstance.Location = new System.Drawing.Point(56, 102);
            this.chkOneInstance.Name = "chkOneInstance";
            this.chkOneInstance.Size = new System.Drawing.Size(150, 17);
            this.chkOneInstance.TabIndex = 7;
            this.chkOneInstance.Text = "Only one instance allowed";
            this.chkOneInstance.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 78);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Params:";
            // 
            // txtParams
            // 
            this.txtParams.Location = new System.Drawing.Point(56, 75);
            this.txtParams.Name = "txtParams";
            this.txtParams.Size = new System.Drawing.Size(219, 20);
            this.txtParams.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Mode:";
            // 
            // cboModes
            // 
            this.cboModes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboModes.FormattingEnabled = true;
            this.cboModes.Location = new System.Drawing.Point(56, 44);
            this.cboModes.Name = "cboModes";
            this.cboModes.Size = new System.Drawing.Size(219, 21);
            this.cboModes.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Path:";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Image = global::com.dorveren.ControlRemote.Properties.Resources.folder_trans;
            this.btnBrowse.Location = new System.Drawing.Point(278, 17);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(26, 22);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtExecPath
            // 
            this.txtExecPath.Location = new System.Drawing.Point(56, 17);
            this.txtExecPath.Name = "txtExecPath";
            this.txtExecPath.Size = new System.Drawing.Size(219, 20);
            this.txtExecPath.TabIndex = 0;
            // 
            // EditConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(821, 462);
            this.Controls.Add(this.tabLeft);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tabCtrl);
            this.Controls.Add(this.EditorMenuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit config";
            this.Load += new System.EventHandler(this.frmConfigView_Load);
            this.EditorMenuStrip.ResumeLayout(false);
            this.EditorMenuStrip.PerformLayout();
            this.tabCtrl.ResumeLayout(false);
            this.tabCommon.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabButtonSets.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.tabLeft.ResumeLayout(false);
            this.tabView.ResumeLayout(false);
            this.tabView.PerformLayout();
            this.tabButton.ResumeLayout(false);
            this.tabButton.PerformLayout();
            this.gbWait.ResumeLayout(false);
            this.gbWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udWaitValue)).EndInit();
            this.gbMacro.ResumeLayout(false);
            this.gbActions.ResumeLayout(false);
            this.gbRemoteButton.ResumeLayout(false);
            this.gbSendKeys.ResumeLayout(false);
            this.gbSendKeys.PerformLayout();
            this.gbExecute.ResumeLayout(false);
            this.gbExecute.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private System.Windows.Forms.ImageList imglistNodes;
        private System.Windows.Forms.MenuStrip EditorMenuStrip;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tabButtonSets;
        private System.Windows.Forms.TabPage tabActions;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.SaveFileDialog dlgSave;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem MenuItemOpenConfig;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSaveConfig;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSaveAsConfig;
        private System.Windows.Forms.ToolStripMenuItem MenuItemNewConfig;
        private System.Windows.Forms.ToolStripMenuItem MenuItemClose;
        private System.Windows.Forms.TabPage tabCommon;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox cboSettings;
        private System.Windows.Forms.ComboBox cboMouseBtnSelect;
        private System.Windows.Forms.Label lblVal2;
        private System.Windows.Forms.ComboBox cboMouseButtons;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSettVal;
        private System.Windows.Forms.Label lblDefSettVal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox cboButtonSets;
        private System.Windows.Forms.Button btnRemBs;
        private System.Windows.Forms.Button btnAddBs;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ComboBox cboBsButtons;
        private System.Windows.Forms.TabControl tabLeft;
        private System.Windows.Forms.TabPage tabButton;
        private System.Windows.Forms.TabPage tabView;
        private System.Windows.Forms.TreeView tvConfig;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboButtonEvents;
        private System.Windows.Forms.ListBox lstActions;
        private System.Windows.Forms.Button btnRemBtnAction;
        private System.Windows.Forms.Button btnAddBtnAction;
        private System.Windows.Forms.TextBox txtActionDesc;
        private System.Windows.Forms.GroupBox gbExecute;
        private System.Windows.Forms.GroupBox gbMacro;
        private System.Windows.Forms.GroupBox gbWait;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown udWaitValue;
        private System.Windows.Forms.ComboBox cboMacros;
        private System.Windows.Forms.CheckBox chkOneInstance;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtParams;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cboModes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtExecPath;
        private System.Windows.Forms.GroupBox gbActions;
        private System.Windows.Forms.ComboBox cboActions;
        private System.Windows.Forms.GroupBox gbSendKeys;
        private System.Windows.Forms.CheckBox chkKeyShift;
        private System.Windows.Forms.CheckBox chkKeyWin;
        private System.Windows.Forms.CheckBox chkKeyCtrl;
        private System.Windows.Forms.CheckBox chkKeyAlt;
        private System.Windows.Forms.TextBox txtKeySendKey;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox gbRemoteButton;
        private System.Windows.Forms.ComboBox cboRemoteButtons;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem openConfigToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem newConfigToolStripMenuItem1;
    }
}
