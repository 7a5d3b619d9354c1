namespace Mibelix.Banco.Print {
	/// <summary>
	///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
	/// </summary>
	// Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
	// -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
	// Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
	// mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	public class MyResources {
		private static System.Resources.ResourceManager resourceMan;
		
		private static System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal MyResources() {
		}
		
		/// <summary>
		///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager(ns, typeof(MyResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		private static string ns = "Mibelix.Banco.Print.Properties.Resources";

		/// <summary>
		///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
		///   Ressourcenlookups, die diese stark typisierte Ressourcenklasse verwenden.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Icon.
		/// </summary>
		internal static System.Drawing.Icon MibelixBas {
			get {
				object obj = ResourceManager.GetObject("MibelixBas", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap anfang {
			get {
				object obj = ResourceManager.GetObject("anfang", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap auswerten {
			get {
				object obj = ResourceManager.GetObject("auswerten", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap beenden {
			get {
				object obj = ResourceManager.GetObject("beenden", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap drucker {
			get {
				object obj = ResourceManager.GetObject("drucker", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap ende {
			get {
				object obj = ResourceManager.GetObject("ende", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap exit {
			get {
				object obj = ResourceManager.GetObject("exit", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap navigate_left {
			get {
				object obj = ResourceManager.GetObject("navigate_left", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap navigate_left2 {
			get {
				object obj = ResourceManager.GetObject("navigate_left2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap navigate_right {
			get {
				object obj = ResourceManager.GetObject("navigate_right", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap navigate_right2 {
			get {
				object obj = ResourceManager.GetObject("navigate_right2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap print_copies {
			get {
				object obj = ResourceManager.GetObject("print_copies", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Icon.
		/// </summary>
		internal static System.Drawing.Icon printer3 {
			get {
				object obj = ResourceManager.GetObject("printer3", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap check_all {
			get {
				object obj = ResourceManager.GetObject("check_all", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap check_no {
			get {
				object obj = ResourceManager.GetObject("check_no", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap refresh {
			get {
				object obj = ResourceManager.GetObject("refresh", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap schliessen {
			get {
				object obj = ResourceManager.GetObject("schliessen", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap seiten1 {
			get {
				object obj = ResourceManager.GetObject("seiten1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap seiten2 {
			get {
				object obj = ResourceManager.GetObject("seiten2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap seiten4 {
			get {
				object obj = ResourceManager.GetObject("seiten4", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap vor {
			get {
				object obj = ResourceManager.GetObject("vor", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap zurueck {
			get {
				object obj = ResourceManager.GetObject("zurueck", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
