/*
 * Binds the report's private fields to objects supplied by a DevExpress ReportInitializer. The
 * constructor runs initializeComponent, which creates one initializer for this report. It then
 * fetches each band, the table and its row and cells, the labels, the page-info control, the data
 * sources and the calculated field by key. No property, binding or event is set in this class, so
 * how the report looks and which data it prints come from the initializer's report definition. The
 * fields only hold references, and they must be assigned before any code reads them, so the
 * lookups run inside the constructor.
 */
namespace LTax4.reports {
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraPrinting;
    using DevExpress.DataAccess.ObjectBinding;
    using DevExpress.DataAccess.Json;
    
    /// <summary>
    /// The bands this report fetches are the report header, page header and page footer, the top
    /// and bottom margins, one detail band and one group footer; it fetches no group header.
    /// </summary>
    public class PDS1Report : DevExpress.XtraReports.UI.XtraReport {
        /// <summary>
        /// Band fields use full DevExpress type names and the fields below use short names from the
        /// using directives; both forms are the same types.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

        /// <summary>
        /// GroupFooter3 is the only group band this class fetches.
        /// </summary>
        private GroupFooterBand GroupFooter3;

        /// <summary>
        /// xrTable1 and xrTableRow1 are fetched as separate objects; nothing here adds the row to
        /// the table or the cells to the row, so any nesting comes from what the initializer
        /// supplies.
        /// </summary>
        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        /// <summary>
        /// There are twenty-eight cell fields, declared from 24 down to 1 and then 25 to 28;
        /// initializeComponent fetches them in the same order, but the keys it passes do not follow
        /// the number in each field name.
        /// </summary>
        private XRTableCell xrTableCell24;
        private XRTableCell xrTableCell23;
        private XRTableCell xrTableCell22;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell18;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell12;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell8;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell6;
        private XRTableCell xrTableCell5;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell25;
        private XRTableCell xrTableCell26;
        private XRTableCell xrTableCell27;
        private XRTableCell xrTableCell28;
        /// <summary>
        /// Label fields are in no numeric order; declaration order has no effect, since each field
        /// is assigned by its own lookup.
        /// </summary>
        private XRLabel xrLabel33;
        private XRLabel xrLabel27;
        private XRLabel xrLabel19;
        private XRLabel xrLabel20;
        private XRLabel xrLabel28;
        private XRLabel xrLabel18;
        private XRLabel xrLabel26;
        private XRLabel xrLabel25;
        private XRLabel xrLabel23;
        private XRLabel xrLabel32;
        private XRLabel xrLabel31;
        private XRLabel xrLabel29;
        private XRLabel xrLabel30;
        private XRLabel xrLabel17;
        private XRLabel xrLabel16;
        private XRLabel xrLabel14;
        private XRLabel xrLabel15;
        private XRLabel xrLabel13;
        private XRLabel xrLabel11;
        private XRLabel xrLabel12;
        private XRLabel xrLabel1;
        private XRLabel xrLabel2;
        private XRLabel xrLabel3;
        private XRLabel xrLabel4;
        private XRPageInfo xrPageInfo2;
        private XRLabel xrLabel36;
        private XRLabel xrLabel35;
        private XRLabel xrLabel34;
        private XRLabel xrLabel24;
        private XRLabel xrLabel21;
        private XRLabel xrLabel22;
        private XRLabel xrLabel5;
        private XRLabel xrLabel6;
        private XRLabel xrLabel7;
        private XRLabel xrLabel8;
        private XRLabel xrLabel9;
        private XRLabel xrLabel37;
        /// <summary>
        /// Fetched with GetCalculatedField rather than the generic control or data-source lookups,
        /// and last of all in initializeComponent.
        /// </summary>
        private CalculatedField calculatedField1;
        /// <summary>
        /// Four JSON sources are declared in the order 2, 1, 4, 3 and fetched in that same order;
        /// this class does not set any of them as the report's data source.
        /// </summary>
        private JsonDataSource jsonDataSource2;
        private JsonDataSource jsonDataSource1;
        private JsonDataSource jsonDataSource4;
        private JsonDataSource jsonDataSource3;
        private XRLabel xrLabel10;
        /// <summary>
        /// The key used for objectDataSource1 here is the one PDS3Name uses for its
        /// objectDataSource2, and the reverse, so the same key is reached under opposite field
        /// names in the two classes.
        /// </summary>
        private ObjectDataSource objectDataSource2;
        private ObjectDataSource objectDataSource1;


        /// <summary>
        /// Assigns every report field before the instance is returned; code that reads the fields
        /// later relies on this call having run.
        /// </summary>
        public PDS1Report() {
            this.initializeComponent();
        }

        /// <summary>
        /// Uses a single ReportInitializer for every lookup, so all fields come from the same
        /// definition; the type argument of each GetControl or GetDataSource call matches the
        /// declared type of the field it fills.
        /// </summary>
        private void initializeComponent() {
            // The key passed here selects the definition for this report; PDS2Report and PDS3Name
            // pass different keys here, while many control keys below are shared with them.
            DevExpress.XtraReports.ReportInitializer reportInitializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.akb(-332846542));
            // The band keys for Detail, ReportHeader, PageHeader, PageFooter, TopMargin and
            // BottomMargin are the same integers the other report classes pass, so a key names a
            // control within the chosen definition and need not be unique across reports.
            this.Detail = reportInitializer.GetControl<DetailBand>(StringTable.akb(-332845011));
            this.ReportHeader = reportInitializer.GetControl<ReportHeaderBand>(StringTable.akb(-332846498));
            this.PageHeader = reportInitializer.GetControl<PageHeaderBand>(StringTable.akb(-332846517));
            this.PageFooter = reportInitializer.GetControl<PageFooterBand>(StringTable.akb(-332846470));
            this.TopMargin = reportInitializer.GetControl<TopMarginBand>(StringTable.akb(-332845056));
            this.BottomMargin = reportInitializer.GetControl<BottomMarginBand>(StringTable.akb(-332845008));
            // GroupFooter3 is fetched with the same key in PDS2Report.
            this.GroupFooter3 = reportInitializer.GetControl<GroupFooterBand>(StringTable.akb(-332846699));
            // xrTable1 and xrTableRow1 share their keys with PDS3Name's xrTable3 and xrTableRow3,
            // so matching controls across reports must be traced by key, not by field name.
            this.xrTable1 = reportInitializer.GetControl<XRTable>(StringTable.akb(-332846714));
            this.xrTableRow1 = reportInitializer.GetControl<XRTableRow>(StringTable.akb(-332846667));
            // Cell keys are not sorted by field number: xrTableCell24 gets the first key in this
            // run and xrTableCell28 the last. Renaming or reordering fields never changes which
            // cell a field receives, but editing a key does.
            this.xrTableCell24 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846683));
            this.xrTableCell23 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846636));
            this.xrTableCell22 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846649));
            this.xrTableCell21 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846602));
            this.xrTableCell20 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846623));
            this.xrTableCell19 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846832));
            this.xrTableCell18 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846845));
            this.xrTableCell17 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846798));
            this.xrTableCell16 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846803));
            this.xrTableCell15 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846756));
            this.xrTableCell14 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846770));
            this.xrTableCell13 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846728));
            this.xrTableCell12 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846742));
            this.xrTableCell11 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846972));
            this.xrTableCell10 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846922));
            this.xrTableCell9 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846944));
            this.xrTableCell8 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846894));
            this.xrTableCell7 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846900));
            this.xrTableCell6 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846850));
            this.xrTableCell5 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846872));
            this.xrTableCell4 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847078));
            this.xrTableCell3 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847052));
            this.xrTableCell2 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847066));
            this.xrTableCell1 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847024));
            this.xrTableCell25 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847038));
            this.xrTableCell26 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846980));
            this.xrTableCell27 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332846994));
            this.xrTableCell28 = reportInitializer.GetControl<XRTableCell>(StringTable.akb(-332847208));
            // Several label keys reappear in PDS2Report under other numbers; for example, the key
            // given to xrLabel19 here is given to xrLabel25 there.
            this.xrLabel33 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846079));
            this.xrLabel27 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332845991));
            this.xrLabel19 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846025));
            this.xrLabel20 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846043));
            this.xrLabel28 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846152));
            this.xrLabel18 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846037));
            this.xrLabel26 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332845984));
            this.xrLabel25 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332845966));
            this.xrLabel23 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846004));
            this.xrLabel32 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846186));
            this.xrLabel31 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846162));
            this.xrLabel29 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846116));
            this.xrLabel30 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846142));
            this.xrLabel17 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846096));
            this.xrLabel16 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846106));
            this.xrLabel14 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846316));
            this.xrLabel15 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846310));
            this.xrLabel13 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846327));
            this.xrLabel11 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846276));
            this.xrLabel12 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846301));
            this.xrLabel1 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846250));
            this.xrLabel2 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846267));
            this.xrLabel3 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846264));
            this.xrLabel4 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846209));
            // xrPageInfo2 is fetched with the same key in PDS2Report.
            this.xrPageInfo2 = reportInitializer.GetControl<XRPageInfo>(StringTable.akb(-332847222));
            this.xrLabel36 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847174));
            this.xrLabel35 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847186));
            this.xrLabel34 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847139));
            this.xrLabel24 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847168));
            this.xrLabel21 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847113));
            this.xrLabel22 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847110));
            // xrLabel10 is fetched among the later labels although its field is declared after the
            // JSON sources, which shows that field order and fetch order are independent.
            this.xrLabel10 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847127));
            this.xrLabel5 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847332));
            this.xrLabel6 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847357));
            this.xrLabel7 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846436));
            this.xrLabel8 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332847306));
            this.xrLabel9 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846198));
            this.xrLabel37 = reportInitializer.GetControl<XRLabel>(StringTable.akb(-332846204));
            // Data sources are fetched after all controls; the keys for jsonDataSource2 and
            // jsonDataSource1 are the ones PDS2Report uses for its jsonDataSource1 and
            // jsonDataSource2.
            this.jsonDataSource2 = reportInitializer.GetDataSource<JsonDataSource>(StringTable.akb(-332847302));
            this.jsonDataSource1 = reportInitializer.GetDataSource<JsonDataSource>(StringTable.akb(-332847280));
            this.jsonDataSource4 = reportInitializer.GetDataSource<JsonDataSource>(StringTable.akb(-332847282));
            this.jsonDataSource3 = reportInitializer.GetDataSource<JsonDataSource>(StringTable.akb(-332847260));
            // Both object sources are kept in fields but are not attached to any control or band
            // in this method.
            this.objectDataSource2 = reportInitializer.GetDataSource<ObjectDataSource>(StringTable.akb(-332846366));
            this.objectDataSource1 = reportInitializer.GetDataSource<ObjectDataSource>(StringTable.akb(-332846566));
            // The calculated field is fetched last, and no earlier lookup here refers to it.
            this.calculatedField1 = reportInitializer.GetCalculatedField(StringTable.akb(-332847470));
        }
    }
}
