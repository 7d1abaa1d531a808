/*
 * Loads a button configuration XML file and turns remote-control button events and shortcut ids
 * into runs of configured actions. Initialize picks a button set, then fills the settings
 * (defaults first, then file values), the mouse button map and the custom actions. Last it loads
 * the set's buttons, shortcuts and global buttons, which may refer to those custom actions.
 * ProcessButtonEvent offers an event to the mouse controller, then to a global or set button,
 * throttling repeats by the sleep setting, and PerformButtonActions runs the actions in order. The
 * static XML helpers are shared with the action classes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;


using com.dorveren.utils;
using com.dorveren.ControlRemote.Properties;


namespace com.dorveren.ControlRemote.NonGui
{
	public sealed class ButtonProcessor

	{
		public const string SETT_SLEEP = "sleep", SETT_MOUSESPEED = "mousespeed", SETT_MOUSEMINMOVE = "mouseminmove", SETT_MOUSEACC = "mouseacc";

		private XmlDocument _xml;


		private string _xmlPath;



		/// <summary>
		/// Custom actions by id. Buttons hold these instances directly, so one custom action object
		/// can sit in many action lists.
		/// </summary>
		private Dictionary<string, ButtonConfig> _actions;

		private List<string> _availableButtonSets;

		/// <summary>
		/// Buttons of the current set, keyed by remote button name; _globals apply to every set and
		/// are looked up first.
		/// </summary>
		private Dictionary<string, ButtonConfig> _buttons;

		private string _currentButtonSet;

		private Dictionary<string, ButtonConfig> _globals;

		/// <summary>
		/// Maps a remote button name (the value attribute) to the mouse command id given to the
		/// mouse controller.
		/// </summary>
		private Dictionary<string, string> _mousebuttons;

		private IntPtr _ownerHWnd;

		private Dictionary<string, string> settings;


		internal ButtonProcessor()
		{
		}


		internal Dictionary<string, ButtonConfig> ShortCutList { get; private set; }


		#region Nested type: ButtonSettings

		/// <summary>
		/// Default settings, stored as the enum's numeric values. Sleep is the millisecond gap
		/// ProcessButtonEvent needs between repeated runs; the three mouse values go to the mouse
		/// controller.
		/// </summary>
		private enum ButtonSettings
		{
			Sleep = 300,
			MouseSpeed = 25,
			MouseMinMove = 4,
			MouseAcc = 5
		}

		#endregion

		internal bool Initialize(String xmlFile, IntPtr ownerHWnd)
		{
			return Initialize(xmlFile, "default", ownerHWnd);
		}

		/// <summary>
		/// Returns false when the file can't be read, no set is chosen, or any loading step throws.
		/// On success the file, document and owner window are kept for later calls.
		/// </summary>
		internal bool Initialize(String xmlFile, string buttonSetName, IntPtr ownerHWnd)
		{
			var d = new XmlDocument();

			try
			{
				d.Load(xmlFile);
				XmlNodeList nodes = d.GetElementsByTagName("buttonset");
				bool bsFound = false;
				_availableButtonSets = new List<string>();
				foreach (XmlNode n in nodes)
				{
					String bsName = ButtonProcessor.GetAttributeValue(n, "id", string.Empty);
					// Matching ignores case, but _currentButtonSet keeps the id as written,
					// because later lookups compare exactly. If several ids match, the last one
					// wins.
					if (bsName.ToLower().Equals(buttonSetName.ToLower()))
					{
						bsFound = true;
						_currentButtonSet = bsName;
					}
					_availableButtonSets.Add(bsName);
				}

				// With no match, the user is asked for another name and Initialize retries with
				// it; an empty answer aborts the load.
				if (!bsFound)
				{
					string bsNames = string.Empty;
					foreach (string s in _availableButtonSets)
					{
						bsNames = bsNames + s + "\n";
					}

					var msg = String.Format("Last used ButtonSet ({0}) could not be found.\r\nPlease enter the name of one of the existing sets:\r\n{1}", buttonSetName, bsNames);
					var handler = new InputBoxValidatingHandler(InputBoxValidator);
					InputBoxResult result = InputBox.Show(msg, "Problems loading ButtonSet", String.Empty, handler);
					if (string.IsNullOrEmpty(result.Text))
					{
						Program.Log.Error("ButtonSet " + buttonSetName + " in file " + xmlFile + " is missing. Loading failed.");
						return false;
					}
					
					// The nested call loads the named set and reports its own result.
					return Initialize(xmlFile, result.Text, ownerHWnd);
				}
			}
			catch (Exception e)
			{
				Program.Log.Error(e);
				return false;
			}

			_xmlPath = xmlFile;
			_xml = d;
			_ownerHWnd = ownerHWnd;

			try
			{
				// Earlier settings and the mouse map are dropped and the mouse controller is
				// turned off before reloading; a failure here is only logged.
				if (settings != null)
				{
					settings.Clear();
					settings = null;
				}
				if (_mousebuttons != null)
				{
					_mousebuttons.Clear();
					_mousebuttons = null;
				}
				Macros.mouseController.Enabled = false;
			}
			catch (Exception e)
			{
				Program.Log.Info(e);
			}

			if (_xml != null)
			{
				try
				{
					// Order matters: defaults must exist before file settings override them, and
					// the mouse values are parsed from the merged table. Custom actions must load
					// before the button set, since toggleAction and action references look them up
					// in _actions.
					LoadDefaultSettings();
					LoadSettings();
					LoadMouseButtons();

					int msSpeed = int.Parse(settings[SETT_MOUSESPEED]);
					int msMMove = int.Parse(settings[SETT_MOUSEMINMOVE]);
					int msAcc = int.Parse(settings[SETT_MOUSEACC]);

					Macros.mouseController.Initialize(msSpeed, msMMove, msAcc);

					ClearDictionaryConfig(_actions);
					LoadActions();
					LoadButtonSet(_currentButtonSet);
				}
				catch (Exception e)
				{
					Program.Log.Error(e);
					return false;
				}
			}

			return true;
		}



		#region Private methods for initialization of the processing


		// nop
		private static void InputBoxValidator(object sender, InputBoxValidatingArgs e)
		{
		}

		/// <summary>
		/// Replaces the current set's buttons, shortcuts and globals; the dictionaries are cleared
		/// and refilled, while _actions and settings stay.
		/// </summary>
		private void LoadButtonSet(string newBsName)
		{
			ClearDictionaryConfig(_buttons);
			ClearDictionaryConfig(ShortCutList);
			ClearDictionaryConfig(_globals);

			_currentButtonSet = newBsName;


			LoadButtons(_currentButtonSet);
			LoadShortCuts(_currentButtonSet);
			LoadGlobals();
		}

		#endregion

		/// <summary>
		/// Mouse mode may consume the event first. Otherwise the button is looked up, a release
		/// resets its timing, and a press runs its actions unless it repeats within the sleep gap.
		/// Handled is set when the mouse controller consumed the event or the button blocks.
		/// </summary>
		internal void ProcessButtonEvent(RemoteControlEventArgs e)
		{
			Settings.Default.NotifyMessage = string.Format("ProcessButtonEvent {0}", e.Button);
			ButtonConfig thisButton = null;

			if (e != null)
			{
				var id = e.Button.ToString();
				string mousebtn = null;

				// In mouse mode, key-down and raw input events go to the mouse controller, using
				// the mapped command id or, with no mapping, the button name itself.
				if (Macros.mouseController.Enabled && (e.message.Msg == (int)RemoteMsg.WM_KEYDOWN || e.message.Msg == (int)RemoteMsg.WM_INPUT))
				{
					_mousebuttons.TryGetValue(id, out mousebtn);

					if (mousebtn == null || string.Empty.Equals(mousebtn))
					{
						mousebtn = id;
					}

					e.Handled = Macros.mouseController.Execute(mousebtn);
				}

				if (e.Handled || "clicklock".Equals(mousebtn))
				{
					return;
				}

				try
				{
					// Globals win over set buttons with the same id; an id missing from both is
					// logged and ignored.
					thisButton = _globals[id];
				}
				catch (KeyNotFoundException)
				{
				}

				if (thisButton == null)
				{
					try
					{
						thisButton = _buttons[id];
					}
					catch (KeyNotFoundException)
					{
						Program.Log.Info("processButtonEvent: " + id + " was not found.");
						return;
					}
				}

				if (thisButton != null)
				{
					try
					{
						// These cases count as a release: timing is reset so the next press runs
						// at once, and a blocking button still swallows the release.
						if (e.message.WParam.ToInt32() == (int)RemoteMsg.WM_KEYUP || e.message.WParam.ToInt32() == 0x105 || e.Button.Equals(RemoteControlButton.Unknown))
						{
							thisButton.Timestamp = ButtonConfigSpec.VAL_RESET;
							thisButton.Downtime = ButtonConfigSpec.VAL_RESET;

							if (thisButton.Blocks)
							{
								e.Handled = true;
							}
							return;
						}
					}
					catch (Exception ex)
					{
						Program.Log.Error("processButtonEvent (keyupcheck): " + ex);
					}

					try
					{
						// With the default sleep of 300, a first press (Timestamp reset) gives
						// diffTime 0 and runs. A repeat 200 ms later is skipped, and one 350 ms
						// after the last run is over 300 and runs again. Downtime grows by each
						// gap measured from the last run.
						long nowMillisec = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
						long tstampMillisec = nowMillisec;
						if (thisButton.Timestamp != ButtonConfigSpec.VAL_RESET)
						{
							tstampMillisec = thisButton.Timestamp / TimeSpan.TicksPerMillisecond;
						}

						long diffTime = nowMillisec - tstampMillisec;

						if (thisButton.Timestamp == ButtonConfigSpec.VAL_RESET || diffTime > int.Parse(settings[SETT_SLEEP]))
						{
							// With a toggleAction, runs alternate: after the button's own actions
							// (state 1), the next run performs the toggle action and sets state 2,
							// then the own actions run again.
							if (thisButton.ToggleAction != null && thisButton.ClickState == 1)
							{
								thisButton.ClickState = 2;
								PerformButtonActions(thisButton.ToggleAction);
							}
							else
							{
								thisButton.ClickState = 1;
								PerformButtonActions(thisButton);
							}

							// The stamp is taken after the actions, so their run time counts
							// toward the next gap; skipped repeats leave it as it is.
							thisButton.Timestamp = DateTime.Now.Ticks;
						}
						thisButton.Downtime += diffTime;
					}
					catch (Exception ex)
					{
						Program.Log.Error("processButtonEvent (timestamp): " + ex);
					}

					if (thisButton.Blocks)
					{
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Runs the shortcut's actions at once, with no repeat throttling or blocking.
		/// </summary>
		internal void ProcessShortCut(String scid)
		{
			ButtonConfig thisButton = null;
			try
			{
				thisButton = ShortCutList[scid];
			}
			catch (KeyNotFoundException)
			{
				Program.Log.Info("processShortcut: " + scid + " was not found.");
				return;
			}

			if (thisButton != null)
			{
				PerformButtonActions(thisButton);
			}
		}

		/// <summary>
		/// Runs actions in list order on the calling thread, so a wait delays the rest. Nested
		/// configs come only from custom actions, which can't contain action references, so
		/// recursion is one level deep. Macros get the owner window first, and elements of other
		/// types are skipped.
		/// </summary>
		private void PerformButtonActions(ButtonConfig b)
		{
			foreach (var element in b.Actions)
			{
				if (element is ButtonConfig)
				{
					PerformButtonActions((ButtonConfig)element);
				}
				else if (element is ButtonMacro)
				{
					((ButtonMacro)element).Hwnd = _ownerHWnd;
					((ButtonMacro)element).Execute(this);
				}
				else if (element is ButtonKeySend)
				{
					((ButtonKeySend)element).Execute();
				}
				else if (element is ButtonExecute)
				{
					((ButtonExecute)element).Execute();
				}
				else if (element is ButtonWait)
				{
					((ButtonWait)element).Execute();
				}
				else if (element is ButtonRemote)
				{
					((ButtonRemote)element).Execute();
				}
			}
		}

		#region Private XML helper functions


		/// <summary>
		/// Names and values both come in ascending value order, so index c pairs them:
		/// mouseminmove=4, mouseacc=5, mousespeed=25, sleep=300.
		/// </summary>
		private void LoadDefaultSettings()
		{
			settings = new Dictionary<string, string>();
			Type type = typeof(ButtonSettings);

			Array values = Enum.GetValues(typeof(ButtonSettings));

			int i = 0, c = 0;

			foreach (string name in Enum.GetNames(type))
			{
				i = (int)values.GetValue(c);
				settings.Add(name.ToLower(), i.ToString());
				c++;
			}
		}

		/// <summary>
		/// Global buttons are read from the whole document, not from one set, so they apply to
		/// whichever set is active.
		/// </summary>
		private void LoadGlobals()
		{
			if (_globals == null)
			{
				_globals = new Dictionary<string, ButtonConfig>();
			}

			XmlNodeList nodes = _xml.GetElementsByTagName("globalbutton");

			foreach (XmlNode node in nodes)
			{
				var id = GetAttributeValue(node, "id", null);
				if (id != null && !string.Empty.Equals(id))
				{
					try
					{
						_globals.Add(id, GetActionConfig(node));
					}
					catch (KeyNotFoundException)
					{
						Program.Log.Info("Button: " + id + " was not found.");
					}
				}
				else
				{
					Program.Log.Error("Button xml node " + id + " is missing attribute id.");
				}
			}
		}

		/// <summary>
		/// Only values are lower-cased; ids must match the lower-case default keys to override
		/// them. Assigning through the indexer adds unknown ids as new entries.
		/// </summary>
		private void LoadSettings()
		{
			XmlNodeList nodes = _xml.GetElementsByTagName("setting");

			foreach (XmlNode node in nodes)
			{
				var id = GetAttributeValue(node, "id", null);
				if (id != null)
				{
					var value = GetAttributeValue(node, "value", null);
					if (value != null)
					{
						value = value.ToLower();
						SetSetting(id, value);
					}
				}
			}
		}

		private void SetSetting(string sid, string val)
		{
			try
			{
				settings[sid] = val;
			}
			catch (KeyNotFoundException)
			{
				Program.Log.Info("setSetting: " + sid + " was not found.");
			}
		}

		private string GetSetting(string sid)
		{
			try
			{
				return settings[sid];
			}
			catch (KeyNotFoundException)
			{
				Program.Log.Info("getSetting: " + sid + " was not found.");
			}
			return null;
		}

		/// <summary>
		/// Rebuilt on each load from every customAction element; entries with a missing or empty id
		/// are logged and left out.
		/// </summary>
		private void LoadActions()
		{
			_actions = new Dictionary<string, ButtonConfig>();
			XmlNodeList nodes = _xml.GetElementsByTagName("customAction");

			foreach (XmlNode action in nodes)
			{
				var id = GetAttributeValue(action, "id", null);
				if (id != null && !string.Empty.Equals(id))
				{
					try
					{
						var actConfig = GetActionConfig(action);
						if (actConfig != null)
						{
							_actions.Add(id, actConfig);

						}
					}
					catch (KeyNotFoundException)
					{
						Program.Log.Info("Custom action: " + id + " was not found.");
					}
				}
				else
				{
					Program.Log.Error("Custom action xml node " + id + " is missing attribute id.");
				}
			}
		}

		/// <summary>
		/// Takes button elements under the first buttonset with exactly this id, including ones
		/// nested deeper inside its children. A toggleAction naming an unknown custom action throws
		/// KeyNotFoundException, so that button is logged and skipped.
		/// </summary>
		private void LoadButtons(String bsName)
		{
			if (_buttons == null)
			{
				_buttons = new Dictionary<string, ButtonConfig>();
			}
			var nodes = GetNodesOfChildByTag(_xml, "buttonset", "id", bsName, "button", true);
			foreach (XmlNode node in nodes)
			{
				var id = GetAttributeValue(node, "id", null);
				if (id != null && !string.Empty.Equals(id))
				{
					try
					{
						_buttons.Add(id, GetActionConfig(node));
					}
					catch (KeyNotFoundException)
					{
						Program.Log.Info("Button: " + id + " was not found.");
					}
				}
				else
				{
					Program.Log.Error("Button xml node " + id + " is missing attribute id.");
				}
			}
		}

		/// <summary>
		/// Uses the first direct shortcuts child of the set and collects shortcut elements by
		/// walking from it with GetNodesInTreeByTag.
		/// </summary>
		private void LoadShortCuts(String bsName)
		{
			if (ShortCutList == null)
			{
				ShortCutList = new Dictionary<string, ButtonConfig>();
			}
			var nodes = GetNodesOfChildByTag(_xml, "buttonset", "id", bsName, "shortcuts", false);
			if (nodes.Count > 0)
			{
				XmlNode parent = nodes[0];
				var list = new List<XmlNode>();
				GetNodesInTreeByTag(list, parent, "shortcut");

				foreach (XmlNode node in list)
				{
					var id = GetAttributeValue(node, "id", null);
					if (id != null && !string.Empty.Equals(id))
					{
						try
						{
							ShortCutList.Add(id, GetActionConfig(node));
						}
						catch (KeyNotFoundException)
						{
							Program.Log.Info("Shortcut: " + id + " was not found.");
						}
					}
					else
					{
						Program.Log.Error("Shortcut xml node " + id + " is missing attribute id.");
					}
				}
			}
		}

		/// <summary>
		/// Keyed by the value attribute, so each remote button maps to one mouse command; a
		/// repeated value is logged and rethrown, failing Initialize.
		/// </summary>
		private void LoadMouseButtons()
		{
			if (_mousebuttons == null)
			{
				_mousebuttons = new Dictionary<string, string>();
			}
			XmlNodeList nodes = _xml.GetElementsByTagName("mouseButton");

			foreach (XmlNode node in nodes)
			{
				var value = GetAttributeValue(node, "value", null);
				if (value != null && !string.Empty.Equals(value))
				{
					try
					{
						var commandId = GetAttributeValue(node, "id", null);
						if (commandId != null && !string.Empty.Equals(commandId))
						{
							_mousebuttons.Add(value, commandId);
						}
					}
					catch (KeyNotFoundException)
					{
						Program.Log.Info("Mapped id for mouseButton: " + value + " was not found.");
					}
					catch (ArgumentException e)
					{
						var message = "The button \"" + value + "\" is already mapped as a \"mouseButton\".\n" + e.Message;
						Program.Log.Error(message + "\n" + e.InnerException);
						throw e;
					}
				}
				else
				{
					Program.Log.Info("Button xml node " + value + " is missing attribute value.");
				}
			}
		}

		/// <summary>
		/// Builds a config from an element's children in document order, ignoring unknown tags.
		/// Execute, macro, wait and remoteButton children without their key attribute are skipped.
		/// Only button elements read blocks and toggleAction or may hold action references. Returns
		/// null only when the element has no id.
		/// </summary>
		private ButtonConfig GetActionConfig(XmlNode actNode)
		{
			var id = GetAttributeValue(actNode, "id", null);
			if (id != null)
			{
				var newConfig = new ButtonConfig(id);

				if ("button".Equals(actNode.Name))
				{
					// blocked?
					var blocksStr = GetAttributeValue(actNode, "blocks", "false");
					newConfig.Blocks = blocksStr.ToLower().Equals("true");

					var toggleActionStr = GetAttributeValue(actNode, "toggleAction", null);
					if (toggleActionStr != null)
					{
						newConfig.ToggleAction = _actions[toggleActionStr];
					}
				}

				// and any actions
				string path, key;
				foreach (XmlNode ac in actNode.ChildNodes)
				{
					var tag = ac.Name;
					switch (tag)
					{
						case "execute":
							path = GetAttributeValue(ac, "path", null);
							if (path == null)
							{
								continue;
							}
							var parameters = GetAttributeValue(ac, "params", null);

							var oneInstanceStr = GetAttributeValue(ac, "oneinstance", string.Empty);

							// Flags are true only for the exact lower-case text true, unlike
							// blocks, which ignores case.
							bool oneInstanceBool = oneInstanceStr.Equals("true");

							var showModeStr = GetAttributeValue(ac, "mode", null);
							// The path doubles as the action id; setting Path also derives the
							// process name that OneInstance uses.
							var executionAction = new ButtonExecute(path);
							executionAction.Path = path;
							executionAction.ExeParams = parameters;
							executionAction.SetShowMode(showModeStr);
							executionAction.OneInstance = oneInstanceBool;
							newConfig.AddAction(executionAction);
							break;

						case "macro":
							var mrid = GetAttributeValue(ac, "id", null);
							if (mrid == null)
							{
								continue;
							}
							newConfig.AddAction(new ButtonMacro(mrid));
							break;

						case "sendkeys":
							key = GetAttributeValue(ac, "key", null);

							var ctrlBool = GetAttributeValue(ac, "ctrl", string.Empty).Equals("true");
							var altBool = GetAttributeValue(ac, "alt", string.Empty).Equals("true");
							var shiftBool = GetAttributeValue(ac, "shift", string.Empty).Equals("true");
							var winBool = GetAttributeValue(ac, "win", string.Empty).Equals("true");
							newConfig.AddAction(new ButtonKeySend(ctrlBool, altBool, shiftBool, winBool, key));
							break;

						case "wait":
							var value = GetAttributeValue(ac, "value", null);
							if (value == null)
							{
								continue;
							}
							// The value is in milliseconds; non-numeric text throws
							// FormatException, which propagates out of the loader.
							newConfig.AddAction(new ButtonWait("wait_" + value, int.Parse(value)));
							break;

						case "action":
							if (!"button".Equals(actNode.Name))
							{
								continue;
							}
							var sid = GetAttributeValue(ac, "id", null);
							if (sid == null || !_actions.ContainsKey(sid))
							{
								continue;
							}
							// Adds the shared custom action object itself; unknown ids are skipped
							// silently.
							newConfig.AddAction(_actions[sid]);
							break;

						case "remoteButton":
							var remId = GetAttributeValue(ac, "id", null);
							if (remId != null)
							{
								newConfig.AddAction(new ButtonRemote(remId));
							}
							break;
					}
				}
				return newConfig;
			}
			return null;
		}


		/// <summary>
		/// Drops the loaded document, the action, button, shortcut, mouse and settings tables and
		/// the owner window; Initialize rebuilds them.
		/// </summary>
		public void Reset()
		{
			Macros.Reset();
			_xml = null;
			if (_actions != null)
			{
				_actions.Clear();
				_actions = null;
			}

			if (_buttons != null)
			{
				_buttons.Clear();
				_buttons = null;
			}

			if (ShortCutList != null)
			{
				ShortCutList.Clear();
				ShortCutList = null;
			}


			if (_mousebuttons != null)
			{
				_mousebuttons.Clear();
				_mousebuttons = null;
			}

			if (settings != null)
			{
				settings.Clear();
				settings = null;
			}

			_ownerHWnd = IntPtr.Zero;
		}

		#endregion

		internal void ExecuteGlobal(IntPtr hwnd, String gId)
		{
			ExecuteGlobal(hwnd, null, gId);
		}

		/// <summary>
		/// Only changebuttonset is handled: it loads the next set in document order and wraps, e.g.
		/// with sets a, b, c and c active it loads a. With one set, or a current set not in the
		/// list, nothing changes.
		/// </summary>
		internal void ExecuteGlobal(IntPtr hwnd, String bId, String gId)
		{
			int thisIndex;
			String nextSet;
			switch (gId)
			{
				case "changebuttonset":
					if (_availableButtonSets.Count > 1)
					{
						thisIndex = FindListIndex(_availableButtonSets, _currentButtonSet);
						if (thisIndex >= 0)
						{
							if (thisIndex < _availableButtonSets.Count - 1)
							{
								thisIndex += 1;
							}
							else
							{
								thisIndex = 0;
							}
							nextSet = _availableButtonSets[thisIndex];
							LoadButtonSet(nextSet);
						}
					}
					break;

			}
		}

		private static int FindListIndex(List<string> lst, String find)
		{
			for (int i = 0; i < lst.Count; i++)
			{
				if (find.Equals(lst[i]))
				{
					return i;
				}
			}
			return -1;
		}

		public static String GetAttributeValue(XmlNode n, String attr, String defaultVal)
		{
			String s;
			// Text and other non-element nodes have no attributes and give the default.
			var item = n.Attributes == null ? null : n.Attributes.GetNamedItem(attr);
			if (item != null)
			{
				s = item.Value;
			}
			else
			{
				s = defaultVal;
			}
			return s;
		}

		/// <summary>
		/// Updates the attribute if present; otherwise creates one through the node's owner
		/// document and attaches it, so n must be an element with an owner document.
		/// </summary>
		public static void SetAttributeValue(XmlNode n, String attr, String val)
		{
			var item = GetAttributeNode(n, attr);
			if (item != null)
			{
				item.Value = val;
				return;
			}

			item = n.OwnerDocument.CreateNode(XmlNodeType.Attribute, attr, string.Empty);
			item.Value = val;
			n.Attributes.SetNamedItem(item);
		}

		public static XmlNode GetAttributeNode(XmlNode n, String attr)
		{
			return n.Attributes.GetNamedItem(attr);
		}

		public static void ClearDictionaryConfig(Dictionary<string, ButtonConfig> d)
		{
			if (d != null)
			{
				d.Clear();
			}
		}

		/// <summary>
		/// Finds the first parentTag element whose attribute equals the value exactly, then returns
		/// its direct children named childTag. With goDeep, matching descendants of each child are
		/// added too, without duplicates. No matching parent gives an empty list.
		/// </summary>
		public static List<XmlNode> GetNodesOfChildByTag(XmlDocument doc, String parentTag, String parentAttribute, String parentAttributeValue, String childTag, bool goDeep)
		{
			XmlNodeList bs = doc.GetElementsByTagName(parentTag);
			List<XmlNode> retList = new List<XmlNode>();
			XmlNode parent = null;
			String attributeValue = null;
			foreach (XmlNode n in bs)
			{
				attributeValue = GetAttributeValue(n, parentAttribute, string.Empty);
				if (attributeValue.Equals(parentAttributeValue))
				{
					parent = n;
					break;
				}
			}
			if (parent != null)
			{
				foreach (XmlNode n in parent.ChildNodes)
				{
					if (n.Name.Equals(childTag))
					{
						retList.Add(n);
					}
					if (goDeep)
					{
						GetNodesInTreeByTag(retList, n.FirstChild, childTag);
					}
				}
			}
			return retList;
		}

		/// <summary>
		/// Walks p, its descendants and then p's following siblings depth-first, adding nodes named
		/// childTag that the list doesn't already hold.
		/// </summary>
		private static void GetNodesInTreeByTag(List<XmlNode> lst, XmlNode p, String childTag)
		{
			while (p != null)
			{
				if (!lst.Contains(p) && p.Name.Equals(childTag))
				{
					lst.Add(p);
				}
				GetNodesInTreeByTag(lst, p.FirstChild, childTag);
				p = p.NextSibling;
			}
		}

		/// <summary>
		/// Rewrites buttonset elements that carry both name and id: name is removed and its value
		/// becomes the id, e.g. name=TV id=1 becomes id=TV. The file is saved only if something
		/// changed, and failures are logged and shown, not thrown.
		/// </summary>
		public void ConvertToNewXmlFormat(string xmlFile)
		{
			var d = new XmlDocument();

			try
			{
				d.Load(xmlFile);
				XmlNodeList buttonSetNodes = d.GetElementsByTagName("buttonset");
				string nameStr, idStr;
				bool updated = false;

				foreach (XmlNode n in buttonSetNodes)
				{
					nameStr = GetAttributeValue(n, "name", string.Empty);
					idStr = GetAttributeValue(n, "id", string.Empty);

					if (!string.IsNullOrEmpty(nameStr) && !string.IsNullOrEmpty(idStr))
					{
						// remove the name attribute...
						n.Attributes?.RemoveNamedItem("name", string.Empty);
						// and smash the id value
						SetAttributeValue(n, "id", nameStr);
						updated = true;
					}
				}

				if (updated)
				{
					d.Save(xmlFile);
				}
			}
			catch (Exception e)
			{
				Program.Log.Warn(e);
				MessageBox.Show("Failed to convert xml file to new format. This is harmless, but no update will occurr.", "Error converting XML", MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Checks only the first buttonset element and returns true if it has a non-empty id. A
		/// file with no buttonset shows a message, and a load failure is logged; both return false.
		/// </summary>
		internal bool VerifyXmlFile(string xmlFile)
		{
			bool result = false;
			var d = new XmlDocument();

			try
			{
				d.Load(xmlFile);
				XmlNodeList buttonSetNodes = d.GetElementsByTagName("buttonset");

				foreach (XmlNode n in buttonSetNodes)
				{
					result = !string.IsNullOrEmpty(GetAttributeValue(n, "id", string.Empty));

					if (!result)
					{
						MessageBox.Show("A 'buttonset' node was found in the XML file, but it's missing the 'id' attribute or value.", "Error parsing XML", MessageBoxButtons.OK);
					}

					return result;
				}

				MessageBox.Show("A 'buttonset' node was not found in the XML file.", "Error parsing XML", MessageBoxButtons.OK);
			}
			catch (Exception e)
			{
				Program.Log.Error($"Failed to parse XML file. Please review error below.\r\n{e}");
			}

			return result;
		}
	}
}
