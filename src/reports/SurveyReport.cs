/*
 * Defines a DevExpress report exposing top margin, detail and bottom margin bands as fields,
 * loaded by name from its embedded .repx resource at construction.
 */
#region Using directives

using DevExpress.XtraReports.UI;

#endregion

namespace LTax4.reports
{
    public class SurveyReport : DevExpress.XtraReports.UI.XtraReport
	{
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

        public SurveyReport()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer resources = new DevExpress.XtraReports.ReportInitializer(this, "LTax4.reports.SurveyReport.repx");
            this.TopMargin = resources.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("TopMargin");
            this.Detail = resources.GetControl<DevExpress.XtraReports.UI.DetailBand>("Detail");
            this.BottomMargin = resources.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("BottomMargin");
        }
	}
}
