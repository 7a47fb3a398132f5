#pragma warning disable 1591

namespace NorteRix.Droid {
	
	
	/// <summary>
	///  Auto-generated class containing resources from your application. This includes icons, layouts, menus, strings, and more.
	/// </summary>
	public partial class Resource {
		
		public partial class Style {
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
