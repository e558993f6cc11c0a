/*
 * Binds the report's fields to the bands, labels, page-info control and three data sources held by
 * a ReportInitializer created for this report. The constructor calls initializeComponent, which
 * looks up each of them by key. Nothing is configured here, so layout and data binding come from
 * the initializer's definition. Compared with PDS1Report, it also fetches a report footer and a
 * group header, and it fetches no table.
 */
namespace LTax4.reports {
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraPrinting;
    using DevExpress.DataAccess.Json;
    using DevExpress.DataAccess.ObjectBinding;
    
    /// <summary>
    /// The bands fetched are the report header and footer, the page header and footer, both
    /// margins, the detail band, and one group header with one group footer.
    /// </summary>
    public class PDS2Report : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.DetailBand Detail;
        
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// GroupHeader1 and ReportFooter are the bands PDS1Report does not fetch; their keys appear
        /// in no other class here.
        /// </summary>
        private GroupHeaderBand GroupHeader1;
        private GroupFooterBand GroupFooter3;
        /// <summary>
        /// Label numbers do not match PDS1Report's: xrLabel32 here uses the key PDS1Report gives to
        /// xrLabel31, so labels with the same name in the two classes can be different controls.
        /// </summary>
        private XRLabel xrLabel32;
        private XRLabel xrLabel25;
        private XRLabel xrLabel23;
        private XRLabel xrLabel24;
        private XRLabel xrLabel30;
        private XRLabel xrLabel22;
        private XRLabel xrLabel28;
        private XRLabel xrLabel27;
        private XRLabel xrLabel21;
        private XRLabel xrLabel31;
        private XRLabel xrLabel29;
        private XRLabel xrLabel26;
        private XRLabel xrLabel33;
        private XRLabel xrLabel34;
        private XRLabel xrLabel35;
        private XRLabel xrLabel36;
        private XRLabel xrLabel16;
        private XRLabel xrLabel18;
        private XRLabel xrLabel19;
        private XRLabel xrLabel20;
        private XRLabel xrLabel14;
        private XRLabel xrLabel11;
        private XRLabel xrLabel12;
        private XRLabel xrLabel1;
        private XRLabel xrLabel2;
        private XRPageInfo xrPageInfo2;
        private XRLabel xrLabel15;
        private XRLabel xrLabel10;
        private XRLabel xrLabel3;
        private XRLabel xrLabel4;
        /// <summary>
        /// There is one object source and two JSON sources; the JSON sources are fetched before the
        /// object source even though they are declared after it.
        /// </summary>
        private ObjectDataSource objectDataSource1;
        private JsonDataSource jsonDataSource1;
        private JsonDataSource jsonDataSource2;
        
        /// <summary>
        /// Fills every field before the report instance is used.
        /// </summary>
        public PDS2Report() {
            this.initializeComponent();
        }

        private void initializeComponent() {
            // Uses its own definition key, while the band keys that follow are the same integers
            // PDS1Report uses, resolved within this report's definition.
            DevExpress.XtraReports.ReportInitializer reportInitializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.akb(-332847477));
            this.Detail = reportInitializer.GetControl<DetailBand>(StringTable.akb(-332845011));
            this.ReportHeader = reportInitializer.GetControl<ReportHeaderBand>(StringTable.akb(-332846498));
            this.PageHeader = reportInitializer.GetControl<PageHeaderBand>(StringTable.akb(-332846517));
            this.ReportFooter = reportInitializer.GetControl<ReportFooterBand>(StringTable.akb(-332847401));
            this.PageFooter = reportInitializer.GetControl<PageFooterBand>(StringTable.akb(-332846470));
            this.TopMargin = reportInitializer.GetControl<TopMarginBand>(StringTable.akb(-332845056));
            this.BottomMargin = reportInitializer.GetControl<BottomMarginBand>(StringTable.akb(-332845008));
            this.GroupHeader1 = reportInitializer.GetControl<GroupHeaderBand>(StringTable.akb(-332847424));
            this.GroupFooter3 = reportInitializer.GetControl<GroupFooterBand>(StringTable.akb(-332846699));
            // Keys run in an order unrelated to the label numbers; for instance, xrLabel21 below
            // receives the key PDS1Report uses for xrLabel37.
            this.xrLabel32 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846162));
            this.xrLabel25 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846025));
            this.xrLabel23 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846043));
            this.xrLabel24 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846037));
            this.xrLabel30 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332845984));
            this.xrLabel22 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332845966));
            this.xrLabel28 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846004));
            this.xrLabel27 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846186));
            this.xrLabel21 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846204));
            this.xrLabel31 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846198));
            this.xrLabel29 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846152));
            this.xrLabel26 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846096));
            this.xrLabel33 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846106));
            this.xrLabel34 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846142));
            this.xrLabel35 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846316));
            this.xrLabel36 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846310));
            this.xrLabel16 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846301));
            this.xrLabel18 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846250));
            this.xrLabel19 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846267));
            this.xrLabel20 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846264));
            this.xrLabel14 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847306));
            this.xrLabel11 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846327));
            this.xrLabel12 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846276));
            this.xrLabel1 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846209));
            this.xrLabel2 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332845991));
            this.xrPageInfo2 = reportInitializer.GetControl<XRPageInfo>(StringTable.akb(-332847222));
            this.xrLabel15 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847174));
            // xrLabel10 gets a key used nowhere else in these classes, unlike PDS1Report's
            // xrLabel10.
            this.xrLabel10 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847363));
            this.xrLabel3 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846436));
            this.xrLabel4 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846116));
            // jsonDataSource1 and jsonDataSource2 take the keys PDS1Report uses for its
            // jsonDataSource2 and jsonDataSource1, swapped relative to the field names.
            this.jsonDataSource1 = reportInitializer.GetDataSource<JsonDataSource>(StringTable.akb(-332847302));
            this.jsonDataSource2 = reportInitializer.GetDataSource<JsonDataSource>(StringTable.akb(-332847280));
            // objectDataSource1 shares its key with PDS1Report's objectDataSource2 and PDS3Name's
            // objectDataSource1.
            this.objectDataSource1 = reportInitializer.GetDataSource<ObjectDataSource>(StringTable.akb(-332846366));
        }
    }
}
