/*
 * Edits an XML button configuration in a WinForms window. default_doc is parsed from the built-in
 * default config, and doc from the file at cfg. loadTree draws doc into the tree view and then
 * rebuilds default_nodes from default_doc, so ReloadConfig's list refresh must come after it.
 * Combos fill either from those defaults or from elements found in doc. Each edit goes through
 * AddConfigNode, which finds or creates an element and reports the change to changeDelegate; that
 * enables Save. Saving writes doc and reloads it from the file, and disposal asks about any change
 * still pending.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.dorveren.ControlRemote.NonGui;
using com.dorveren.utils;

namespace com.dorveren.ControlRemote
{
    public partial class EditConfigForm : Form
    {
        /// <summary>
        /// DEFAULTS fills a combo from default_nodes, taken from the built-in config; USED fills it
        /// from elements found in the loaded doc.
        /// </summary>
        enum LISTUSE { USED, DEFAULTS }
        /// <summary>
        /// Results of ButtonIsUsed: UNUSED means no element was found, EXISTS means one was found
        /// without children, and USED or USEDINBS mean it has children, depending on whether a set
        /// id was passed.
        /// </summary>
        private enum NODEUSAGE { UNUSED, EXISTS, USED, USEDINBS }
        /// <summary>
        /// Tracks whether edits are pending; its change event drives the Save button through
        /// changeDelegate_OnChangeEventHandler.
        /// </summary>
        private readonly ChangeDelegater changeDelegate;
        /// <summary>
        /// Path of the file being edited; empty for a new config that has not been saved yet.
        /// </summary>
        private string cfg;
        private bool changesMade = false;
        /// <summary>
        /// Parsed once from the embedded default config and only read, as the source of
        /// default_nodes.
        /// </summary>
        private XmlDocument default_doc;
        /// <summary>
        /// Default setting, mouseButton and button elements, keyed as "tag_id", so a button with id
        /// "play" is stored under "button_play".
        /// </summary>
        private Dictionary<string, XmlNode> default_nodes;
        /// <summary>
        /// The document being edited; null before the first load and after any failed load.
        /// </summary>
        private XmlDocument doc;
        /// <summary>
        /// Element names that tvConfig_DoubleClick accepts, compared case-sensitively.
        /// </summary>
        private List<string> nodeNames;
        
        public EditConfigForm()
        {
            // Builds the designer controls first, because the handler below and later code refer
            // to them.
            InitializeComponent();
            changeDelegate = new ChangeDelegater();
            // Hooked up before any edit can happen, so every Change and ChangeDone call reaches
            // the Save button.
            changeDelegate.OnChangeEventHandler += new ChangeDelegater.ChangeEventHandler(changeDelegate_OnChangeEventHandler);
            setNodeNames();
        }

        private void frmConfigView_Load(object sender, EventArgs e)
        {
            // Inputs that depend on a selection start disabled; the selection handlers enable them
            // later.
            cboMouseBtnSelect.Enabled = false;
            txtSettVal.Enabled = false;
            btnSave.Enabled = false;
            btnRemBs.Enabled = false;
            cboBsButtons.Enabled = false;
            cboButtonEvents.Enabled = false;
            HideActionGUIS();

            // default_doc must be parsed before ReloadConfig, because loadTree calls
            // LoadDefaultsList, which reads it.
            default_doc = LoadConfig(Properties.Resources.DefaultConfig);
            tabCtrl.Selected += new TabControlEventHandler(tabCtrl_Selected);
            cboMouseBtnSelect.DrawItem += new DrawItemEventHandler(ButtonCombo_DrawItem);
            cboBsButtons.DrawItem += new DrawItemEventHandler(ButtonCombo_DrawItemBs);
            txtKeySendKey.KeyUp += new KeyEventHandler(txtKeySendKey_KeyUp);
            // Plain string concatenation; no separator is inserted between the directory and the
            // file name.
            cfg = MainForm.configDir + Properties.Settings.Default.ButtonConfig;
            ReloadConfig();
        }
        
        private void txtKeySendKey_KeyUp(Object sender, KeyEventArgs e)
        {
            // Upper-cases the text after each key release; the designer limits this box to one
            // character.
            this.txtKeySendKey.Text = txtKeySendKey.Text.ToUpper();
        }
        
        /// <summary>
        /// Called by Dispose before any cleanup. Returning false skips both component disposal and
        /// base.Dispose, so Cancel keeps the form alive. Yes saves first and lets disposal continue
        /// once the change was written. With no pending change it always returns true.
        /// </summary>
        protected bool BeforeDisposing(bool disposing)
        {
            // Only a pending change prompts; closing with nothing to save goes straight to
            // disposal.
            if(changeDelegate.ChangePending)
            {
                var dr = MessageBox.Show(this,"Save changes before exiting?"
                                        ,"Save changes"
                                        ,MessageBoxButtons.YesNoCancel
                                        ,MessageBoxIcon.Question
                                        ,MessageBoxDefaultButton.Button1);
                switch(dr)
                {
                    case DialogResult.Yes:
                        // Sender and args are not read. For a new config this goes through Save
                        // As, and if that dialog is cancelled the change stays pending, so the
                        // form stays open.
                        btnSave_Click(null,null);
                        return !changeDelegate.ChangePending;
                    case DialogResult.No:
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }

        private bool changeDelegate_OnChangeEventHandler(object sender, ChangeDelegater.ChangeEventArgs e)
        {
            // Mirrors the pending state and enables Save only while changes exist. Always returns
            // true.
            this.changesMade = e.IsChanged;
            this.btnSave.Enabled = e.IsChanged;
            return true;
        }

        private void ButtonCombo_DrawItem(Object sender, DrawItemEventArgs e)
        {
            // A null set id makes DrawComboItem check for a button with children anywhere in doc.
            DrawComboItem(sender, e, null);
        }

        private void ButtonCombo_DrawItemBs(Object sender, DrawItemEventArgs e)
        {
            // With no set selected, nothing is painted for the item at all, not even its
            // background.
            string bsid = (string)cboButtonSets.SelectedItem;
            if (!string.IsNullOrEmpty(bsid))
            {
                DrawComboItem(sender, e, bsid);
            }
        }

        /// <summary>
        /// Owner draw for the button combos. The brush and the bold font made for an item are
        /// disposed once it is drawn.
        /// </summary>
        private void DrawComboItem(Object sender, DrawItemEventArgs e, string bsId)
        {
             // Index -1 is passed when there is no item to paint, so only real items are drawn.
             if (e.Index > -1)
            {
                Color itemColor = System.Drawing.Color.Black;
                ComboBox cbo = (ComboBox)sender;
                string item = (string)cbo.Items[e.Index];
                Font font = null;
                // ButtonIsUsed returns USEDINBS only when a set id is given and USED only without
                // one, so this picks whichever "has child actions" value the caller's mode can
                // produce. Such items are drawn bold red.
                if (ButtonIsUsed(item, "button", bsId) == (bsId != null ? NODEUSAGE.USEDINBS : NODEUSAGE.USED))
                {
                    itemColor = Color.Red;
                    font = new Font(cbo.Font.FontFamily,cbo.Font.Size,FontStyle.Bold);
                }
                else
                {
                    font = cbo.Font;
                }
                // Background and focus rectangle are drawn first so the text lands on top of them.
                e.DrawBackground();
                e.DrawFocusRectangle();
                using (Brush brush = new SolidBrush(itemColor))
                {
                    e.Graphics.DrawString(item, font, brush, e.Bounds);
                }
                // Only a bold font made above is disposed; the combo's own font is still in use by
                // the control.
                if (font != cbo.Font)
                {
                    font.Dispose();
                }
            }
        }

        void tabCtrl_Selected(Object sender, TabControlEventArgs e)
        {
            // Switching tabs refills that tab's combos from the current doc and defaults.
            LoadTabLists(e.TabPage);
        }

        protected void tvConfig_DoubleClick(Object sender, System.EventArgs e)
        {
        	// Prints the node text only for element names in nodeNames; any other node prints a
        	// fixed message.
        	if(nodeNames.Contains(tvConfig.SelectedNode.Name))
			{
				Console.WriteLine(tvConfig.SelectedNode.Text);
			}
			else
			{
				Console.WriteLine("Not available");
			}
        }

        private void btnSave_Click(Object sender, EventArgs e)
        {
            // SaveConfig reloads from the file on success, which already clears the pending state.
            SaveConfig();
            // A new config with no path is written only when Save As got a file name.
            if (!String.IsNullOrEmpty(cfg))
            {
                changeDelegate.ChangeDone();
            }
        }

        private void setNodeNames()
        {
            // Rebuilt from scratch, so a second call does not duplicate entries.
            this.nodeNames = new List<string>();
            this.nodeNames.Add("action");
            this.nodeNames.Add("button");
            this.nodeNames.Add("customAction");
            this.nodeNames.Add("execute");
            this.nodeNames.Add("macro");
            this.nodeNames.Add("mouseButton");
            this.nodeNames.Add("remoteButton");
            this.nodeNames.Add("sendkeys");
            this.nodeNames.Add("setting");
            this.nodeNames.Add("wait");
        }

        private void loadTree(XmlDocument doc)
        {
            try
            {
                // The image list must be attached before nodes are given image keys, so the icons
                // resolve.
                this.tvConfig.ImageList = this.imglistNodes;
                this.tvConfig.Nodes.Clear();
                // The root starts with the element name; AddNode then replaces its text with the
                // formatted string.
                this.tvConfig.Nodes.Add(new TreeNode(doc.DocumentElement.Name));
                TreeNode tNode = this.tvConfig.Nodes[0];
                tNode.ImageKey = tNode.SelectedImageKey = "default";
                // Fills the tree depth-first from the document element downwards.
                AddNode(doc.DocumentElement,tNode);
                this.tvConfig.ExpandAll();
            }
            catch (XmlException xmlEx)
            {
                // Parse and tree errors are only shown to the user; the defaults below are still
                // rebuilt.
                MessageBox.Show(xmlEx.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Runs on every tree load, so default_nodes is fresh before any combo reads it.
            LoadDefaultsList();
        }

        /// <summary>
        /// Recursive and depth-first. Each non-comment child, including text nodes, becomes a tree
        /// node named after its element, and that node is then filled the same way.
        /// </summary>
        private void AddNode(XmlNode inXmlNode, TreeNode inTreeNode)
        {
            XmlNode xNode;
            TreeNode tNode;
            XmlNodeList nodeList;
            String imgKey = null;
            if (inXmlNode.HasChildNodes)
            {
                // A node with children shows its formatted attributes; comment children are
                // skipped below.
                inTreeNode.Text = getNodeString(inXmlNode);
                nodeList = inXmlNode.ChildNodes;
                for (int i = 0; i <= nodeList.Count - 1; i++)
                {
                    xNode = inXmlNode.ChildNodes[i];
                    if (xNode.NodeType != XmlNodeType.Comment)
                    {
                        inTreeNode.Nodes.Add(new TreeNode(xNode.Name));
                        tNode = inTreeNode.Nodes[inTreeNode.Nodes.Count - 1];
                        // Lower-casing matches the image keys, so "mouseButton" uses "mousebutton"
                        // and "customAction" uses "customaction"; unknown names fall back to
                        // "default".
                        imgKey = xNode.Name.ToLower();
                        if (!this.imglistNodes.Images.ContainsKey(imgKey))
                        {
                            imgKey = "default";
                        }
                        tNode.ImageKey = tNode.SelectedImageKey = imgKey;
                        tNode.Name = xNode.Name;
                        // Tag holds the id attribute, or an empty string if there is none;
                        // SelectInTree compares ids against it.
                        tNode.Tag = ButtonProcessor.GetAttributeValue(xNode, "id", String.Empty);
                        AddNode(xNode, tNode);
                    }
                }
            }
            else
            {
                // Leaves, such as text nodes named "#text", get their name and text set here.
                inTreeNode.Name = inXmlNode.Name;
                inTreeNode.Text = getNodeString(inXmlNode);
            }
        }

        /// <summary>
        /// Builds the label shown for a tree node: the element name followed by name="value" pairs,
        /// each ending in a space. For "button" the id value replaces the name, so a button with id
        /// "play" and x="1" shows as play x="1" followed by a trailing space.
        /// </summary>
        private String getNodeString(XmlNode inXmlNode)
        {
            if (inXmlNode != null)
            {
                string nodeString = inXmlNode.Name;
                string attribString = string.Empty;
                // Attributes is null for non-element nodes such as text, which AddNode passes here;
                // they show their name alone.
                if (inXmlNode.Attributes != null)
                {
                    foreach (XmlNode attrib in inXmlNode.Attributes)
                    {
                        // Elements other than "button" list every attribute, including id.
                        if(!nodeString.Equals("button"))
                        {
                            attribString += attrib.Name + "=\"" + attrib.Value + "\" ";
                        }
                        else if(attrib.Name.Equals("id"))
                        {
                            nodeString = attrib.Value;
                        }
                        else
                        {
                            attribString += attrib.Name + "=\"" + attrib.Value + "\" ";
                        }
                    }
                }
                if(attribString.Length > 0)
                {
                    nodeString += " " + attribString;
                }
                return nodeString;
            }
            return String.Empty;
        }

        private String getNodeString_old(XmlNode inXmlNode)
        {
            if (inXmlNode != null)
            {
                String nodeString = "<" + inXmlNode.Name;

                // Prints the node as a start tag, adding "/" when it has no children, for example
                // <wait value="5"/>.
                foreach (XmlNode attrib in inXmlNode.Attributes)
                {
                    nodeString = nodeString + " " + attrib.Name + "=\"" + attrib.Value + "\"";
                }

                if (!inXmlNode.HasChildNodes)
                {
                    nodeString = nodeString + "/";
                }

                nodeString = nodeString + ">";

                return nodeString;
            }
            else
            {
                return String.Empty;
            }
        }

        private void MenuItemOpenConfig_Click(Object sender, EventArgs e)
        {
            // FileName is cleared before the dialog opens, so a cancelled dialog yields an empty
            // name and the reload below is skipped.
            dlgOpen.DefaultExt = ".xml";
            dlgOpen.Filter = "XML files|*.xml";
            // Starts in a "config" folder under the application's startup directory.
            dlgOpen.InitialDirectory = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "config";
            dlgOpen.FileName = string.Empty;
            dlgOpen.ShowDialog(this);
            this.cfg = dlgOpen.FileName;

            if(!string.IsNullOrEmpty(this.cfg))
            {
                ReloadConfig();
            }
        }

        private void MenuItemSaveConfig_Click(Object sender, EventArgs e)
        {
            // Saves to cfg, or asks for a path when there is none.
            SaveConfig();
        }

        private void MenuItemSaveAsConfig_Click(Object sender, EventArgs e)
        {
            // Always asks for a file name, proposing the current path.
            SaveConfigAs();
        }

        private void MenuItemNewConfig_Click(Object sender, EventArgs e)
        {
            // Replaces doc with the built-in defaults.
            SetNewConfig();
        }

        private void MenuItemClose_Click(Object sender, EventArgs e)
        {
            // Disposed after the click, so Mono's menu is closed before its strip goes away.
            this.BeginInvoke(new MethodInvoker(this.Dispose));
        }

        /// <summary>
        /// Each tab fills only its own combos; clearing a combo also drops its selection. Other tab
        /// pages fill nothing.
        /// </summary>
        private void LoadTabLists(TabPage tab)
        {
            if(tab == this.tabCommon)
            {
                this.LoadButtonCombo(this.cboMouseButtons, "mouseButton", "id", LISTUSE.DEFAULTS);
                this.LoadButtonCombo(this.cboSettings, "setting", "id", LISTUSE.DEFAULTS);
                // Mouse buttons are mapped to default remote button ids, so this list comes from
                // defaults, not from doc.
                this.LoadButtonCombo(this.cboMouseBtnSelect, "button", "id", LISTUSE.DEFAULTS);
            }
            else if (tab == this.tabButtonSets)
            {
                // Button sets exist only in the loaded file, so this list reads doc.
                this.LoadButtonCombo(this.cboButtonSets, "buttonset", "id", LISTUSE.USED);
                this.LoadButtonEventsList();
            }
            else if (tab == this.tabActions)
            {
                this.LoadButtonCombo(this.cboActions, "customAction", "id", LISTUSE.USED);
            }
        }

        /// <summary>
        /// Three passes over default_doc, one each for setting, mouseButton and button. Elements
        /// without an id are skipped, and for a repeated tag_id key the first element wins.
        /// </summary>
        private void LoadDefaultsList()
        {
            this.default_nodes = new Dictionary<String, XmlNode>();
            string id = null;
            string tag = null;
            
            tag = "setting";
            XmlNodeList nl = default_doc.GetElementsByTagName(tag);
            foreach (XmlNode n in nl)
            {
                id = ButtonProcessor.GetAttributeValue(n, "id", null);
                if (!string.IsNullOrEmpty(id))
                {
                    // Prefixing the tag keeps a setting and a button that share an id apart.
                    id = tag + "_" + id;
                    if (!this.default_nodes.ContainsKey(id))
                    {
                        this.default_nodes.Add(id, n);
                    }
                }
            }

            tag = "mouseButton";
            nl = default_doc.GetElementsByTagName(tag);
            foreach (XmlNode n in nl)
            {
                id = ButtonProcessor.GetAttributeValue(n, "id", null);
                if (!string.IsNullOrEmpty(id))
                {
                    id = tag + "_" + id;
                    if (!this.default_nodes.ContainsKey(id))
                    {
                        this.default_nodes.Add(id, n);
                    }
                }
            }

            tag = "button";
            nl = default_doc.GetElementsByTagName(tag);
            foreach (XmlNode n in nl)
            {
                id = ButtonProcessor.GetAttributeValue(n, "id", null);
                if (!string.IsNullOrEmpty(id))
                {
                    id = tag + "_" + id;
                    if (!default_nodes.ContainsKey(id))
                    {
                        this.default_nodes.Add(id, n);
                    }
                }
            }
        }

        private void LoadButtonEventsList()
        {
            // The item texts must equal the case labels in LoadButtonAction and
            // btnAddBtnAction_Click; an item that matches none shows no editor and adds no action.
            this.cboButtonEvents.Items.Clear();
            this.cboButtonEvents.Items.Add(NonGui.Action.ActionName);
            this.cboButtonEvents.Items.Add(ButtonExecute.ActionName);
            this.cboButtonEvents.Items.Add(ButtonKeySend.ActionName);
            this.cboButtonEvents.Items.Add(ButtonMacro.ActionName);
            this.cboButtonEvents.Items.Add(ButtonRemote.ActionName);
            this.cboButtonEvents.Items.Add(ButtonWait.ActionName);
        }

        /// <summary>
        /// Combines the user value from doc with the default value from default_nodes. A missing
        /// element or default ends up as an empty string, either through the fallback argument or
        /// through the catch. The default lookup runs last and sets id again, so id ends up as the
        /// default's id, or empty when there is none. userName is always left empty.
        /// </summary>
        private NodeValueObject GetValueObject(string id, string tag, string bsId)
        {
            NodeValueObject nvo = new NodeValueObject();
            nvo.userName = string.Empty;
            string xmlid = id;
            // Default keys are "tag_id", so "setting" with id "volume" gives "setting_volume". An
            // id that already starts with "tag_" is used unchanged as the key.
            if (!xmlid.StartsWith(tag + "_"))
            {
                xmlid = tag + "_" + id;
            }
            nvo.tag = tag;
            
            try
            {
                // Looks up the raw id, not the tag-prefixed key, and only under bsId when one is
                // given.
                XmlNode n = GetUsedButton(id, tag, bsId);
                nvo.userValue = ButtonProcessor.GetAttributeValue(n, "value", string.Empty);
                nvo.id = ButtonProcessor.GetAttributeValue(n, "id", string.Empty);
            }
            catch(Exception)
            {
                nvo.userValue = string.Empty;
                nvo.id = id;
            }
            
            try
            {
                // The indexer throws KeyNotFoundException for a missing key; the catch turns that
                // into empty values.
                XmlNode n = this.default_nodes[xmlid];
                nvo.defaultValue = ButtonProcessor.GetAttributeValue(n, "value", string.Empty);
                nvo.id = ButtonProcessor.GetAttributeValue(n, "id", string.Empty);
            }
            catch (Exception)
            {
                nvo.defaultValue = string.Empty;
                nvo.id = string.Empty;
            }
            return nvo;
        }
        
        private NODEUSAGE ButtonIsUsed(string id, string tag)
        {
            // Without a set id, a match anywhere in doc counts.
            return this.ButtonIsUsed(id,tag,null);
        }

        private NODEUSAGE ButtonIsUsed(string id, string tag, string bsId)
        {
            // HasChildNodes also counts text and comment children, not only action elements.
            XmlNode used = GetUsedButton(id, tag, bsId);
            if (used != null)
            {
                if (used.HasChildNodes && bsId != null)
                {
                    return NODEUSAGE.USEDINBS;
                }
                else if (used.HasChildNodes && bsId == null)
                {
                    return NODEUSAGE.USED;
                }
                else
                {
                    return NODEUSAGE.EXISTS;
                }
            }
            return NODEUSAGE.UNUSED;
        }

        /// <summary>
        /// Scans every element with this tag anywhere in doc and compares ids exactly, so case
        /// matters. Without bsId the first match in document order is returned; with bsId only an
        /// element whose direct parent has id bsId counts. Returns null when nothing matches.
        /// </summary>
        private XmlNode GetUsedButton(string id, string tag, string bsId)
        {
            XmlNodeList nodeList = doc.GetElementsByTagName(tag);
            string nid, bid;
            foreach (XmlNode n in nodeList)
            {
                nid = ButtonProcessor.GetAttributeValue(n, "id", string.Empty);
                if (nid.Equals(id))
                {
                    if (bsId != null)
                    {
                        // The parent is the containing element, for example the buttonset that
                        // holds a button.
                        bid = ButtonProcessor.GetAttributeValue(n.ParentNode, "id", string.Empty);
                        if (!bid.Equals(bsId))
                        {
                            continue;
                        }
                        return n;
                    }
                    return n;
                }
            }
            return null;
        }

        private XmlNode GetMouseButton(string id)
        {
            // Finds the first mouseButton element with this id anywhere in doc.
            return GetUsedButton(id, "mouseButton", null);
        }

        /// <summary>
        /// Asks for a new set name near the clicked button. A duplicate or reserved name shows a
        /// message and asks again by calling itself, so each rejected try adds one level of
        /// recursion. With no document loaded there is nothing to add the set to.
        /// </summary>
        private void btnAddBs_Click(object sender, EventArgs e)
        {
            if (this.doc == null)
            {
                return;
            }
            Control ctrl = (Control)sender;
            // Converts the button's position to screen coordinates, so the input box opens next to
            // it.
            Point screenPoint = ctrl.Parent.PointToScreen(ctrl.Location);
            // The proposed name counts the sets already listed; with two sets it offers "New Set
            // 3".
            var ib = InputBox.Show("Name of new ButtonSet?", "New ButtonSet", "New Set " + (this.cboButtonSets.Items.Count + 1), null, screenPoint.X, screenPoint.Y);
            if (ib.OK)
            {
                string bsName = ib.Text;
                XmlNode bsNode = GetButtonSet(bsName);
                if (bsNode == null)
                {
                    // The reserved-name check ignores case, so "Default" is refused as well, while
                    // GetButtonSet compares names exactly.
                    if (!"default".Equals(bsName.ToLower()))
                    {
                        // The new set has no value attribute yet, so its empty user value differs
                        // from the name and a new buttonset element is created under the first
                        // "buttons" element. An empty name equals the empty userName and adds
                        // nothing.
                        XmlNode n = AddConfigNode(bsName, "id", bsName, "buttonset", "buttons", null, this.btnAddBs);
                        if (n != null)
                        {
                            this.LoadTabLists(this.tabButtonSets);
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "The name \"default\" is reserved. Please enter a different name.", "Name reserved", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.btnAddBs_Click(sender, e);
                    }
                }
                else
                {
                    MessageBox.Show(this, "The ButtonSet \"" + bsName + "\" already exists. Please enter a different name.", "Name exists", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.btnAddBs_Click(sender, e);
                }
            }
        }

        private void btnRemBs_Click(object sender, EventArgs e)
        {
            // Asks before removing; the selected item may be null when no set is chosen.
            if (MessageBox.Show(this, "Remove button set \"" + this.cboButtonSets.SelectedItem + "\"?", "Confirm removal", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                string bsIdStr = (string)this.cboButtonSets.SelectedItem;
                // Removes the first buttonset with this id anywhere in doc, together with every
                // button it holds.
                XmlNode bsNode = GetUsedButton(bsIdStr, "buttonset", null);
                if (bsNode != null)
                {
                    bsNode.ParentNode.RemoveChild(bsNode);
                    // Reported as a change so that Save is enabled; the document is already
                    // modified at this point.
                    this.changeDelegate.Change(this.btnRemBs, bsIdStr, this.cboButtonSets.SelectedItem);
                    // Refills the set list, so the removed set disappears from the combo.
                    this.LoadTabLists(this.tabButtonSets);
                }
            }
        }
        
        private XmlNode GetButtonSet(string bsName)
        {
            // Compares ids exactly; used to reject duplicate set names.
            XmlNodeList buttonSetList = this.doc.GetElementsByTagName("buttonset");
            foreach (XmlNode n in buttonSetList)
            {
                if (ButtonProcessor.GetAttributeValue(n, "id", string.Empty).Equals(bsName))
                {
                    return n;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills cbo with the showAttribute value of each element with buttonTag. DEFAULTS walks
        /// default_nodes in the dictionary's enumeration order; USED walks doc in document order,
        /// so an id repeated in doc is listed twice. An item needs both a non-empty id and a
        /// non-empty shown value; every caller passes "id", so these are the same check.
        /// </summary>
        private void LoadButtonCombo(ComboBox cbo, string buttonTag, string showAttribute, LISTUSE lookIn)
        {
            string id = null;
            string str = null;
            XmlNodeList nl = null;
            cbo.Items.Clear();
            // With no document loaded (a missing or broken file) the combo stays empty.
            if (this.doc == null)
            {
                return;
            }
            if(lookIn == LISTUSE.DEFAULTS)
            {
                foreach (XmlNode n in this.default_nodes.Values )
                {
                    if (n.LocalName.Equals(buttonTag))
                    {
                        id = ButtonProcessor.GetAttributeValue(n, "id", string.Empty);
                        if(!string.IsNullOrEmpty(id))
                        {
                            str = ButtonProcessor.GetAttributeValue(n, showAttribute, string.Empty);
                            if(!string.IsNullOrEmpty(str))
                            {
                                cbo.Items.Add(str);
                            }
                        }
                    }
                }
            }
            else
            {
                nl = doc.GetElementsByTagName(buttonTag);
                foreach (XmlNode n in nl)
                {
                    id = ButtonProcessor.GetAttributeValue(n, "id", string.Empty);
                    if (!string.IsNullOrEmpty(id))
                    {
                        str = ButtonProcessor.GetAttributeValue(n, showAttribute, string.Empty);
                        if (!string.IsNullOrEmpty(str))
                        {
                            cbo.Items.Add(str);
                        }
                    }
                }
            }
        }

        private void SelectInCombo(ComboBox cbo, string value)
        {
            // FindString returns the first item that starts with value, ignoring case, so "vol"
            // selects "volume". With no match the current selection is kept.
            int i = cbo.FindString(value);
            if( i > -1)
            {
                // Setting SelectedIndex raises the combo's SelectedIndexChanged handler.
                cbo.SelectedIndex = i;
            }
        }

        private void cboSettings_SelectedIndexChanged(Object sender, EventArgs e)
        {
            string selected = ((ComboBox)sender).Text;
            // Fills the value box with the file's value and the label with the built-in default.
            NodeValueObject n = this.GetValueObject(selected, "setting", null);
            this.txtSettVal.Text = n.userValue;
            this.lblDefSettVal.Text = n.defaultValue;
            // The value box only makes sense while a setting is chosen.
            this.txtSettVal.Enabled = !string.IsNullOrEmpty(selected);
        }

        private void cboMouseButtons_SelectedIndexChanged(Object sender, EventArgs e)
        {
            string selected = ((ComboBox)sender).Text;
            NodeValueObject n = this.GetValueObject(selected, "mouseButton", null);
            // The target button can be picked only while a mouse button is chosen.
            this.cboMouseBtnSelect.Enabled = !string.IsNullOrEmpty(selected);
            if (string.IsNullOrEmpty(n.userValue))
            {
                // FindString("") would match the first item and map the button to it.
                this.cboMouseBtnSelect.SelectedIndex = -1;
            }
            else
            {
                this.SelectInCombo(this.cboMouseBtnSelect, n.userValue);
            }
            // Also highlights the matching mouseButton node in the tree.
            this.SelectInTree(this.tvConfig, selected, "mouseButton",null);
        }

        /// <summary>
        /// Starts at the node found for bsId, or at the root when there is none. It then searches
        /// descendants named tag for one whose Tag equals id; the first match becomes the
        /// selection. With no match the starting node itself is selected and highlighted.
        /// </summary>
        private void SelectInTree(TreeView tv, string id, string tag, string bsId)
        {
            TreeNode selectedNode = null;
            TreeNode[] tna = null;
            if (!string.IsNullOrEmpty(bsId))
            {
                tna = tv.Nodes.Find(bsId, true);
                if (tna != null)
                {
                    selectedNode = tna[0];
                }
            }
            else
            {
                selectedNode = tv.Nodes[0];
            }

            tna = selectedNode.Nodes.Find(tag, true);
            foreach (TreeNode tn in tna)
            {
                if (tn.Tag.Equals(id))
                {
                    selectedNode = tn;
                    break;
                }
            }
            if (selectedNode != null)
            {
                // The highlight is a BackColor set by hand, so the old node's colour is reset
                // before the selection moves.
                tv.SelectedNode.BackColor = tv.BackColor;
                Console.WriteLine(selectedNode.Tag);
                tv.SelectedNode = selectedNode;
                if (selectedNode.Parent != null && !selectedNode.Parent.IsExpanded)
                {
                    // EnsureVisible expands collapsed ancestors and scrolls the node into view.
                    tv.SelectedNode.EnsureVisible();
                }
                tv.SelectedNode.BackColor = System.Drawing.Color.FromName("Highlight");
            }
        }

        private void cboMouseBtnSelect_SelectedIndexChanged(Object sender, EventArgs e)
        {
            string selected = ((ComboBox)sender).Text;
            string selectedBtn = this.cboMouseButtons.Text;
            // Writes the chosen remote button as the value of the mouseButton element under the
            // first mouseButtons element, creating that element when needed.
            XmlNode n = AddConfigNode(selectedBtn, "value", selected, "mouseButton", "mouseButtons",null, this.cboMouseBtnSelect);
            if (n != null)
            {
                this.LoadTabLists(this.tabCommon);
                // Reselecting runs cboMouseButtons_SelectedIndexChanged, which selects the same
                // value here again. AddConfigNode then finds nothing changed and returns null, so
                // the round trip stops.
                this.SelectInCombo(this.cboMouseButtons, selectedBtn);
            }
        }

        private void txtSettVal_KeyUp(Object sender, KeyEventArgs e)
        {
            // Runs on every key release, so typing "50" writes "5" first and then "50".
            string val = ((TextBox)sender).Text;
            string selected = this.cboSettings.Text;
            // Settings are placed under the first "controlremote" element.
            XmlNode n = AddConfigNode(selected, "value", val, "setting", "controlremote", null, this.txtSettVal);
            if (n != null)
            {
                // Refilling the combos clears their selection, so the setting is reselected right
                // after.
                this.LoadTabLists(this.tabCommon);
                this.SelectInCombo(this.cboSettings, selected);
            }
        }

        /// <summary>
        /// Any selected set other than "default" allows removal. The button list always shows the
        /// default button ids, with no filter for the chosen set.
        /// </summary>
        private void cboButtonSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first so a deselected set leaves no stale buttons behind.
            this.cboBsButtons.Items.Clear();
            ComboBox cbo = (ComboBox)sender;
            this.btnRemBs.Enabled = cbo.SelectedIndex > -1 && !"default".Equals(cbo.SelectedItem);
            if (cbo.SelectedIndex > -1)
            {
                this.LoadButtonCombo(this.cboBsButtons, "button", "id", LISTUSE.DEFAULTS);
                this.cboBsButtons.Enabled = true;
                // No button is preselected; this runs cboBsButtons_SelectedIndexChanged, which
                // resets the event choice.
                this.cboBsButtons.SelectedIndex = -1;
            }
            else
            {
                this.cboBsButtons.Enabled = false;
            }
        }

        private void cboBsButtons_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // A new button starts with no event chosen and an empty action list.
            this.cboButtonEvents.SelectedIndex = -1;
            this.cboButtonEvents.Enabled = ((ComboBox)sender).SelectedIndex > -1;
            this.lstActions.Items.Clear();
        }

        private void cboButtonEvents_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Also runs when the event is reset to -1. SelectedItem is null then, so no case
            // matches and every editor stays hidden, but the Button tab is still brought forward.
            Console.WriteLine(((ComboBox)sender).SelectedItem);
            // Brings the editor tab forward so the matching group box can be seen.
            this.tabLeft.SelectedTab = this.tabButton;
            this.LoadButtonAction((String)((ComboBox)sender).SelectedItem);
        }

        private void tvConfig_BeforeSelect(System.Object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            // Clears the hand-set highlight before the selection moves; the catch covers the case
            // where nothing is selected.
            try
            {
                ((TreeView)sender).SelectedNode.BackColor = ((TreeView)sender).BackColor;
            }
            catch (System.Exception) { }
        }

        
        /// <summary>
        /// The single write path for edits. If newValue differs from the current user value, it
        /// reports the change, then finds the element by id (under buttonSetId when one is given)
        /// or creates it under the first parentNodeType element, or for "buttonset" under the set
        /// whose id matches, and sets valueId. For example, btnId "volume", valueId "value",
        /// newValue "50", nodeType "setting" under "controlremote" changes an existing value to 50
        /// or appends a new setting element with id "volume" and value "50". Returns the element,
        /// or null when nothing changed.
        /// </summary>
        private XmlNode AddConfigNode(string btnId, string valueId, string newValue, string nodeType, string parentNodeType
                                    , string buttonSetId, object changeOwner)
        {
            NodeValueObject old = this.GetValueObject(btnId,nodeType, buttonSetId);
            // userName is always empty, so an empty newValue never writes anything. With valueId
            // "id" the comparison is still against the value attribute, which differs from the id
            // unless set otherwise.
            if (!old.userValue.Equals(newValue) && !old.userName.Equals(newValue))
            {
                // The change is reported before the document is touched, including when an
                // exception is thrown below.
                this.changeDelegate.Change(changeOwner,newValue);
                
                XmlNode newNode = this.GetUsedButton(btnId,nodeType, buttonSetId);
                
                // find config node to place new button under
                XmlNodeList confList = this.doc.GetElementsByTagName(parentNodeType);
                XmlNode confNode = null;
                string id = null;
                if (confList != null)
                {
                    foreach (XmlNode cn in confList)
                    {
                        // Buttons belong under a specific set, so only a buttonset with a matching
                        // id is accepted; any other parent type takes the first element found.
                        if("buttonset".Equals(parentNodeType))
                        {
                            id = ButtonProcessor.GetAttributeValue(cn, "id", string.Empty);
                            if (string.IsNullOrEmpty(id) || !id.Equals(buttonSetId))
                            {
                                continue;
                            }
                            confNode = cn;
                            break;
                        }
                        else
                        {
                            confNode = cn;
                            break;
                        }
                    }
                }
                
                if (confNode != null)
                {
                    if (newNode == null)
                    {
                        // Created without a namespace; it gets its id, so a later GetUsedButton
                        // search finds it, and valueId is set below.
                        newNode = doc.CreateNode(XmlNodeType.Element, nodeType, string.Empty);
                        ButtonProcessor.SetAttributeValue(newNode, "id", btnId);
                        confNode.AppendChild(newNode);
                    }
                    // Also sets valueId on an element that already existed, replacing its old
                    // value.
                    ButtonProcessor.SetAttributeValue(newNode, valueId, newValue);
                    return newNode;
                }
                else if ("buttonset".Equals(parentNodeType))
                {
                    // Thrown when the selected set is not present in doc.
                    throw new Exception("The buttonset \"" + buttonSetId + "\" was not found.\nCheck the config file for errors. (" + cfg + ")");
                }
                else
                {
                    throw new Exception("The config file seems corrupt. Please check it for errors. (" + cfg + ")"); 
                }
            }
            return null;
        }
        
        private void SaveConfig()
        {
            // Saving needs a target path. A new config has an empty cfg, so it asks for one with
            // Save As.
            if(doc != null && !String.IsNullOrEmpty(cfg))
            {
                doc.Save(cfg);
                // Reloading from the written file rebuilds the tree and clears the pending state.
                ReloadConfig();
            }
            else
            {
                SaveConfigAs();
            }
        }
        
        private void SaveConfigAs()
        {
            // With no document loaded there is nothing to write.
            if(doc != null)
            {
                if (!String.IsNullOrEmpty(cfg))
                {
                    // Proposes the current file, or "NewConfig.xml" for a config that was never
                    // saved.
                    this.dlgSave.FileName = cfg;
                }
                else
                {
                    this.dlgSave.FileName = "NewConfig.xml";
                }
                dlgSave.DefaultExt = ".xml";
                // A cancelled dialog changes nothing, and the edits stay pending.
                if (dlgSave.ShowDialog(this) == DialogResult.OK && !String.IsNullOrEmpty(dlgSave.FileName))
                {
                    doc.Save(dlgSave.FileName);
                    // The chosen file becomes the working path for later plain saves.
                    cfg = dlgSave.FileName;
                    ReloadConfig();
                }
            }
        }
        
        /// <summary>
        /// Starts from the built-in default config with no file path, so plain Save asks for one
        /// with Save As.
        /// </summary>
        private void SetNewConfig()
        {
            // Cleared first so a failure below leaves no old document in place.
            doc = null;
            try
            {
                doc = LoadConfig(Properties.Resources.DefaultConfig);
                this.cfg = string.Empty;
                txtPath.Text = "<unsaved>";
                // Only the tree and path box are refreshed here; the combos refill when a tab is
                // selected.
                loadTree(doc);
            }
            catch (System.Exception e)
            {
                Program.Log.Error(e);
                txtPath.Text = "<Failed to create new config>";
            }
        }
        
        private void SetFileConfig()
        {
           // Cleared first so a failed load leaves doc null, which makes LoadButtonCombo return
           // empty lists.
           doc = null;
            try
            {
                doc = LoadFileConfig(cfg);
                txtPath.Text = cfg;
                loadTree(doc);
            }
            catch (System.Exception e)
            {
                Program.Log.Error(e); 
                // Errors are logged and shown in the path box instead of a dialog.
                txtPath.Text = "<Failed to load config from " + cfg + " >";
            }
        }

        private XmlDocument LoadConfig(string xmlContent)
        {
            XmlDocument xDoc = new XmlDocument();
            // LoadXml throws XmlException on malformed text; callers handle it.
            xDoc.LoadXml(xmlContent);
            return xDoc;
        }

        private XmlDocument LoadFileConfig(string path)
        {
            XmlDocument xDoc = new XmlDocument();
            // Load reads from the file path and can throw for a missing or malformed file.
            xDoc.Load(path);
            return xDoc;
        }
        
        private void ReloadConfig(string path)
        {
            // Sets the working path and then reloads from it.
            this.cfg = path;
            ReloadConfig();
        }
        
        /// <summary>
        /// Reloads from the file at cfg, so unsaved edits in doc are lost. SaveConfig and
        /// SaveConfigAs call this only after writing the file, which keeps what was saved.
        /// Nothing is pending afterwards.
        /// </summary>
        private void ReloadConfig()
        {
            // On load failure doc stays null and the lists below stay empty.
            SetFileConfig();
            // Pending changes are cleared even when loading failed, since the old document is
            // gone.
            changeDelegate.ChangeDone();
            LoadTabLists(this.tabCommon);
            LoadTabLists(this.tabButtonSets);
            LoadTabLists(this.tabActions);
            // Selecting the root gives the tree a current node for the highlight handling in
            // SelectInTree and tvConfig_BeforeSelect.
            if(this.tvConfig.Nodes.Count > 0)
            {
                this.tvConfig.SelectedNode = this.tvConfig.Nodes[0];
            }
        }
        
        void btnBrowse_Click(object sender, EventArgs e)
        {
            // Any file type may be chosen; the dialog starts in Program Files.
            dlgOpen.DefaultExt = ".*";
            dlgOpen.Filter = "All files|*.*";
            dlgOpen.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            dlgOpen.FileName = string.Empty;
            dlgOpen.ShowDialog(this);
            // The name is cleared before the dialog opens, so cancelling empties the path box.
            this.txtExecPath.Text = dlgOpen.FileName;
        }

        void HideActionGUIS()
        {
            // All six editors share one spot on the Button tab, so each is hidden before one is
            // shown.
            this.gbExecute.Visible = false;
            this.gbMacro.Visible = false;
            this.gbSendKeys.Visible = false;
            this.gbWait.Visible = false;
            this.gbActions.Visible = false;
            this.gbRemoteButton.Visible = false;
        }

        /// <summary>
        /// Shows the editor group box for the event name and its description text. Lists are filled
        /// the first time they are needed, and any other name leaves every editor hidden.
        /// </summary>
        private void LoadButtonAction(string bid)
        {
            HideActionGUIS();
            GroupBox gb = null;
            switch (bid)
            {
                case "execute":
                    SetWindowModeList();
                    gb = this.gbExecute;
                    this.txtActionDesc.Text = ButtonExecute.Description;
                    break;
                case "macro":
                    SetMacroList();
                    gb = this.gbMacro;
                    this.txtActionDesc.Text = ButtonMacro.Description;
                    break;
                case "sendkeys":
                    gb = this.gbSendKeys;
                    this.txtActionDesc.Text = ButtonKeySend.Description;
                    break;
                case "wait":
                    gb = this.gbWait;
                    this.txtActionDesc.Text = ButtonWait.Description;
                    break;
                case "action":
                    gb = this.gbActions;
                    this.txtActionDesc.Text = NonGui.Action.Description;
                    break;
                case "remoteButton":
                    // Filled once from the default button ids; a later config change does not
                    // refill it.
                    if (this.cboRemoteButtons.Items.Count == 0)
                    {
                        this.LoadButtonCombo(this.cboRemoteButtons, "button", "id", LISTUSE.DEFAULTS);
                    }
                    gb = this.gbRemoteButton;
                    this.txtActionDesc.Text = ButtonRemote.Description;
                    break;
            }
            if (gb != null)
            {
                // Places the chosen editor just below the description box, which ends at y 126.
                gb.Location = new System.Drawing.Point(3, 132);
                gb.Visible = true;
            }
        }

        /// <summary>
        /// Formats an element as "name: a=1, b=2" by removing the trailing ", ". An element without
        /// attributes keeps the trailing ": ".
        /// </summary>
        private string GetXmlString(XmlNode n)
        {
            string str = n.Name + ": ";
            XmlNode a = null;
            for (int i = 0; i < n.Attributes.Count; i++)
            {
                a = n.Attributes.Item(i);
                str += a.Name + "=" + a.Value + ", ";
            }
            if(str.EndsWith(", "))
            {
                str = str.Remove(str.Length-2);
            }
            return str;
        }

        private void SetMacroList(){
            // Fixed macro names, added only once on first use.
            if(this.cboMacros.Items.Count == 0) {
                this.cboMacros.Items.Add("activatemce");
                this.cboMacros.Items.Add("activatemcemax");
                this.cboMacros.Items.Add("activatemcemaxfocus");
                this.cboMacros.Items.Add("minimizemce");
                this.cboMacros.Items.Add("closemce");
                this.cboMacros.Items.Add("changebuttonset");
                this.cboMacros.Items.Add("eject");
                this.cboMacros.Items.Add("monitoroff");
                this.cboMacros.Items.Add("monitoron");
                this.cboMacros.Items.Add("mouselock");
                this.cboMacros.Items.Add("shortcutmenu");
            }
        }
        
        private void SetWindowModeList(){
            // Fixed window mode names, added only once on first use.
            if(this.cboModes.Items.Count == 0) {
                this.cboModes.Items.Add("MAXIMIZED");
                this.cboModes.Items.Add("MINIMIZED");
                this.cboModes.Items.Add("SHOW");
                this.cboModes.Items.Add("DEFAULT");
                this.cboModes.Items.Add("HIDE");
                this.cboModes.Items.Add("RESTORE");
            }
        }

        /// <summary>
        /// Builds an action element from the visible editor for the chosen event and appends it to
        /// the chosen button inside the selected set, creating the button there when the set does
        /// not hold it yet. The change is reported, so Save is enabled.
        /// </summary>
        private void btnAddBtnAction_Click(object sender, EventArgs e)
        {
            XmlNode newNode = null;
            // The button and event come from the Button sets tab; the attribute values come from
            // the visible editor.
            string btnId = this.cboBsButtons.Text;
            string action = this.cboButtonEvents.Text;
            
            switch(action)
            {
                case "execute":
                    newNode = new ButtonExecute("").GetXmlTemplate();
                    ButtonProcessor.SetAttributeValue(newNode, "path", this.txtExecPath.Text);
                    ButtonProcessor.SetAttributeValue(newNode, "params", this.txtParams.Text);
                    ButtonProcessor.SetAttributeValue(newNode, "mode", this.cboModes.Text);
                    // Flags are stored as the literal strings "true" and "false".
                    ButtonProcessor.SetAttributeValue(newNode, "oneinstance", this.chkOneInstance.Checked?"true":"false");
                    break;
                case "macro":
                    newNode = new ButtonMacro("").GetXmlTemplate();
                    ButtonProcessor.SetAttributeValue(newNode, "id", this.cboMacros.Text);
                    break;
                case "sendkeys":
                    newNode = new ButtonKeySend("").GetXmlTemplate();
                    ButtonProcessor.SetAttributeValue(newNode, "alt", this.chkKeyAlt.Checked?"true":"false");
                    ButtonProcessor.SetAttributeValue(newNode, "ctrl", this.chkKeyCtrl.Checked ? "true" : "false");
                    ButtonProcessor.SetAttributeValue(newNode, "shift", this.chkKeyShift.Checked ? "true" : "false");
                    ButtonProcessor.SetAttributeValue(newNode, "win", this.chkKeyWin.Checked ? "true" : "false");
                    ButtonProcessor.SetAttributeValue(newNode, "key", this.txtKeySendKey.Text);
                    break;
                case "wait":
                    newNode = new ButtonWait("").GetXmlTemplate();
                    // Decimal ToString of the up-down value, for example "500" milliseconds.
                    ButtonProcessor.SetAttributeValue(newNode, "value", this.udWaitValue.Value.ToString());
                    break;
                case "action":
                    newNode = new NonGui.Action("").GetXmlTemplate();
                    ButtonProcessor.SetAttributeValue(newNode, "id", this.cboActions.Text);
                    break;
                case "remoteButton":
                    newNode = new ButtonRemote("").GetXmlTemplate();
                    ButtonProcessor.SetAttributeValue(newNode, "id", this.cboRemoteButtons.Text);
                    break;
            }
            // An event name with no case leaves newNode null, so nothing is added.
            if (newNode != null)
            {
                string sel_bsName = (string)this.cboButtonSets.SelectedItem;
                // Finds or creates the button with this id under the selected set, throwing when
                // that set is not in doc. It returns null when nothing changes, for example when
                // no button is chosen, and then no action is added.
                XmlNode buttonSetNode = AddConfigNode(btnId, "id", btnId, "button", "buttonset", sel_bsName, this.btnAddBtnAction);
                if (buttonSetNode != null)
                {
                    // ImportNode copies the template into doc, since AppendChild accepts only
                    // nodes owned by the same document.
                    buttonSetNode.AppendChild(buttonSetNode.OwnerDocument.ImportNode(newNode, true));
                    // The list shows a one-line summary of the template just added.
                    this.lstActions.Items.Add(this.GetXmlString(newNode));
                }
            }
        }
        
    }
}
