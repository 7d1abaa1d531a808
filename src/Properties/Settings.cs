namespace com.dorveren.ControlRemote.Properties {
    
    /// <summary>
    /// The hand-written part of the settings: run-time state that is never saved, and Save.
    /// </summary>
    internal sealed partial class Settings {
        
        private bool _ignoreEvent = false;
        
        private string _notifyMessage = string.Empty;
        
        /// <summary>Run-time only: when true, remote button events are not acted on (never saved).</summary>
        public bool IgnoreEvent {
            get {
                return this._ignoreEvent;
            }
            set {
                this._ignoreEvent = value;
            }
        }
        
        /// <summary>Run-time only: message waiting to be shown in the notify popup (never saved).</summary>
        public string NotifyMessage {
            get {
                return this._notifyMessage;
            }
            set {
                this._notifyMessage = value;
            }
        }
        
        /// <summary>
        /// Saves the user settings. Under Mono a setting still at its default is written as an
        /// empty value (read back as "" next start), so such values are made explicit first.
        /// </summary>
        public override void Save() {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                object current = this[property.Name];
                global::System.Configuration.SettingsPropertyValue value = this.PropertyValues[property.Name];
                if (((value != null) && value.UsingDefaultValue)) {
                    value.PropertyValue = current;
                }
            }
            base.Save();
        }
    }
}
