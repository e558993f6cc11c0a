/*
 * Binds the report's fields to two margin bands, a detail band, a report header, two tables with
 * their rows and cells, and two object data sources held by a ReportInitializer made for this
 * report. All of these lookups run in initializeComponent, which the constructor calls. No page
 * header, page footer or JSON source is fetched, and no property is set, so layout and data
 * binding come from the initializer's definition.
 */
namespace LTax4.reports {
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraPrinting;
    using DevExpress.DataAccess.ObjectBinding;

    /// <summary>
    /// The bands fetched are the two margins, the detail band and the report header, using the same
    /// keys as the other report classes.
    /// </summary>
    public class PDS3Name : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        /// <summary>
        /// xrTable2 and xrTableRow2 use keys found only in this class; xrTableCell2 to
        /// xrTableCell12, fetched right after them, reuse cell keys that PDS1Report assigns to
        /// differently numbered fields.
        /// </summary>
        private XRTable xrTable2;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell5;
        private XRTableCell xrTableCell6;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell8;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell12;
        /// <summary>
        /// xrTable3 and xrTableRow3 are fetched with the same keys as PDS1Report's xrTable1 and
        /// xrTableRow1.
        /// </summary>
        private XRTable xrTable3;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell18;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell22;
        /// <summary>
        /// The names are swapped relative to PDS1Report: objectDataSource2 here is fetched with the
        /// key PDS1Report uses for objectDataSource1.
        /// </summary>
        private ObjectDataSource objectDataSource2;
        private ObjectDataSource objectDataSource1;
        /// <summary>
        /// xrTableCell23 and xrTableCell24 are declared after the data sources but fetched together
        /// with the cells that follow xrTable3; declaration order has no effect on what a field
        /// receives.
        /// </summary>
        private XRTableCell xrTableCell23;
        private XRTableCell xrTableCell24;

        /// <summary>
        /// Constructs the report and fills all fields at once.
        /// </summary>
        public PDS3Name() {
            this.initializeComponent();
        }

        private void initializeComponent() {
            // This definition key is specific to this report, and the lookups below are resolved
            // within it.
            DevExpress.XtraReports.ReportInitializer reportInitializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.akb(-332847391));
            this.TopMargin = reportInitializer.GetControl<TopMarginBand>(StringTable.akb(-332845056));
            this.BottomMargin = reportInitializer.GetControl<BottomMarginBand>(StringTable.akb(-332845008));
            this.Detail = reportInitializer.GetControl<DetailBand>(StringTable.akb(-332845011));
            this.ReportHeader = reportInitializer.GetControl<ReportHeaderBand>(StringTable.akb(-332846498));
            // xrTable2 is the first table control fetched; xrTableCell2 takes the key PDS1Report
            // gives xrTableCell11, so cell numbers do not line up across reports.
            this.xrTable2 = reportInitializer.GetControl<XRTable>(StringTable.akb(-332847613));
            this.xrTableRow2 = reportInitializer.GetControl<XRTableRow>(StringTable.akb(-332847562));
            this.xrTableCell2 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846972));
            this.xrTableCell3 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846922));
            this.xrTableCell4 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846894));
            this.xrTableCell5 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846900));
            this.xrTableCell6 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846872));
            this.xrTableCell7 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847066));
            this.xrTableCell8 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847024));
            this.xrTableCell9 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847038));
            this.xrTableCell10 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846850));
            this.xrTableCell11 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847052));
            this.xrTableCell12 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847078));
            // From here on, the keys are those PDS1Report uses for its single table; for example,
            // xrTableCell1 receives the key of PDS1Report's xrTableCell23.
            this.xrTable3 = reportInitializer.GetControl<XRTable>(StringTable.akb(-332846714));
            this.xrTableRow3 = reportInitializer.GetControl<XRTableRow>(StringTable.akb(-332846667));
            this.xrTableCell1 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846636));
            this.xrTableCell13 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846649));
            this.xrTableCell14 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846602));
            this.xrTableCell15 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846623));
            this.xrTableCell16 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846832));
            this.xrTableCell17 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846845));
            this.xrTableCell18 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846798));
            this.xrTableCell19 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846803));
            this.xrTableCell20 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846756));
            this.xrTableCell21 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846770));
            this.xrTableCell22 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846742));
            // xrTableCell23 takes the key PDS1Report uses for xrTableCell24, and xrTableCell24
            // takes the one used for xrTableCell13.
            this.xrTableCell23 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846683));
            this.xrTableCell24 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846728));
            // The two object sources are fetched last, after every control.
            this.objectDataSource2 = reportInitializer.GetDataSource<ObjectDataSource>(StringTable.akb(-332846566));
            this.objectDataSource1 = reportInitializer.GetDataSource<ObjectDataSource>(StringTable.akb(-332846366));
        }

    }
}
