namespace Mibelix.Banco.Scraping.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        // Adresse des Script-Dienstes; Vorgabe: Stand-in stubs/ScriptService auf diesem Rechner
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8097/Service1.asmx")]
        public string Mibelix_Banco_Scraping_de_alfag_bancopicit_Service1 {
            get {
                return ((string)(this["Mibelix_Banco_Scraping_de_alfag_bancopicit_Service1"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8097/Service1.asmx")]
        public string Mibelix_Banco_Scraping_de_syrinor_bancopicit_Service1 {
            get {
                return ((string)(this["Mibelix_Banco_Scraping_de_syrinor_bancopicit_Service1"]));
            }
        }
    }
}
