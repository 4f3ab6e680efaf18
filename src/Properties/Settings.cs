/*
 * Before every save, assigns each loaded setting's value back to itself so that values still at
 * their defaults are treated as set and written out.
 */
namespace SongRelocateR.Properties {
    
    
    // このクラスでは設定クラスでの特定のイベントを処理することができます:
    //  SettingsSaving イベントは、設定値が保存される前に発生します。
    internal sealed partial class Settings {
        
        public Settings() {
            // The handler is attached per instance, so Settings.Default runs it on each Save.
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
            // Mono は既定値のままの設定を空の値で保存するので、既定値も値として設定してから保存する
            foreach (global::System.Configuration.SettingsPropertyValue value in this.PropertyValues) {
                value.PropertyValue = value.PropertyValue;
            }
        }
    }
}
