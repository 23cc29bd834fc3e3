/*
 * Holds the host-element settings shared by the reporting client controls: id, CSS class, size,
 * text direction, client-side model options and whether the control binds itself.
 */
namespace DevExpress.AspNetCore.Reporting.Native {
	using DevExpress.Utils;
	using DevExpress.XtraReports.Web.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.ReportDesigner;

	public class ClientControlSettingsBase {
		public string Name { get; set; }
		public string CssClassName { get; set; }
		public string Width { get; set; }
		public string Height { get; set; }
		public ClientSideModelSettings SettingsClientSideModel { get; private set; }
		public bool RightToLeft { get; set; }
		public bool AutoBind { get; set; }
		public ClientControlSettingsBase() {
			SettingsClientSideModel = new ClientSideModelSettings();
			// With AutoBind on by default, a content builder renders the div and its own binding
			// script without the caller setting anything else.
			AutoBind = true;
			RightToLeft = false;
			Width = "100%";
			Height = "100%";
		}
	}
}
