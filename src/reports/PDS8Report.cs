/*
 * Builds a report whose bands, labels, page-info control and two data sources are not constructed
 * in code but fetched by name from a ReportInitializer tied to this instance. The constructor runs
 * InitializeComponent, which assigns every field in turn. The band keys match those in PP1Report,
 * and several label keys recur there under different field numbers.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.DataAccess.Json;

namespace LTax4.reports {
    /// <summary>
    /// Besides the usual report, page and margin bands, this report has a group header and footer
    /// pair, which PP1Report does not declare.
    /// </summary>
    public class PDS8Report : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.DetailBand detail;
        private DevExpress.XtraReports.UI.ReportHeaderBand reportHeader;
        private DevExpress.XtraReports.UI.PageHeaderBand pageHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand reportFooter;
        private DevExpress.XtraReports.UI.PageFooterBand pageFooter;
        private DevExpress.XtraReports.UI.TopMarginBand topMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMargin;
        private DevExpress.XtraReports.UI.GroupHeaderBand groupHeader;
        private DevExpress.XtraReports.UI.GroupFooterBand groupFooter;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label13;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.XRLabel label15;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label19;
        private DevExpress.XtraReports.UI.XRLabel label20;
        private DevExpress.XtraReports.UI.XRLabel label21;
        private DevExpress.XtraReports.UI.XRLabel label22;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel label24;
        private DevExpress.XtraReports.UI.XRLabel label25;
        private DevExpress.XtraReports.UI.XRLabel label26;
        private DevExpress.XtraReports.UI.XRLabel label27;
        /// <summary>
        /// The only page-info control here, declared and fetched between label27 and label28.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo1;
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel label31;
        private DevExpress.XtraReports.UI.XRLabel label32;
        private DevExpress.XtraReports.UI.XRLabel label33;
        /// <summary>
        /// Two data sources are fetched, one object-based and one JSON-based. The object source
        /// uses the same key as the one in PP1Report.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private DevExpress.DataAccess.Json.JsonDataSource jsonDataSource1;
        /// <summary>
        /// Any setup that reads these fields must come after this call, since until then every
        /// field is null.
        /// </summary>
        public PDS8Report() {
            InitializeComponent();
        }
        /// <summary>
        /// Each field gets its value by passing a key to StringTable.Get and handing the resulting
        /// name, with the expected type, to the initializer. The key, not the field name, decides
        /// which object a field receives.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.Get(-332848571));
            detail = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>(StringTable.Get(-332845011));
            reportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>(StringTable.Get(-332846498));
            pageHeader = initializer.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>(StringTable.Get(-332846517));
            reportFooter = initializer.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>(StringTable.Get(-332847401));
            pageFooter = initializer.GetControl<DevExpress.XtraReports.UI.PageFooterBand>(StringTable.Get(-332846470));
            topMargin = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>(StringTable.Get(-332845056));
            bottomMargin = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>(StringTable.Get(-332845008));
            groupHeader = initializer.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>(StringTable.Get(-332847424));
            groupFooter = initializer.GetControl<DevExpress.XtraReports.UI.GroupFooterBand>(StringTable.Get(-332846699));
            label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332845879));
            label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846152));
            label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846198));
            label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846004));
            label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332845966));
            label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332845984));
            label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846037));
            label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846043));
            label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846025));
            label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846079));
            label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846061));
            label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332845843));
            label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332845825));
            label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846316));
            label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846310));
            label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846301));
            label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846250));
            label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846267));
            label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846264));
            label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846204));
            label21 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846162));
            label22 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847306));
            label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846096));
            label24 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846327));
            label25 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846276));
            label26 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846209));
            label27 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332845991));
            pageInfo1 = initializer.GetControl<DevExpress.XtraReports.UI.XRPageInfo>(StringTable.Get(-332847222));
            label28 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847174));
            label29 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847363));
            label30 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846436));
            label31 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846116));
            label32 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846142));
            label33 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846106));
            objectDataSource1 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.Get(-332846366));
            jsonDataSource1 = initializer.GetDataSource<DevExpress.DataAccess.Json.JsonDataSource>(StringTable.Get(-332847280));
        }
    }
}
