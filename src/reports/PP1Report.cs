/*
 * Builds a report whose bands, a nine-cell table, two rich-text blocks, a picture box, eleven
 * lines, forty labels and one object data source are all fetched by name from a ReportInitializer
 * bound to this instance. The constructor's single call to InitializeComponent assigns every
 * field, so none is set before construction ends. The band keys and the data source key are the
 * same as in PDS8Report. Several label keys also recur there, but under different field numbers,
 * so label numbers cannot be matched across the two reports.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.DataAccess.ObjectBinding;

namespace LTax4.reports {
    /// <summary>
    /// Unlike PDS8Report, this report has no group bands and no JSON data source.
    /// </summary>
    public class PP1Report : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.DetailBand detail;
        private DevExpress.XtraReports.UI.ReportHeaderBand reportHeader;
        private DevExpress.XtraReports.UI.PageHeaderBand pageHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand reportFooter;
        private DevExpress.XtraReports.UI.PageFooterBand pageFooter;
        private DevExpress.XtraReports.UI.TopMarginBand topMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMargin;
        /// <summary>
        /// The table, its row and each cell are fetched into separate fields, so code can reach any
        /// cell directly by its field.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell5;
        private DevExpress.XtraReports.UI.XRTableCell tableCell6;
        private DevExpress.XtraReports.UI.XRTableCell tableCell7;
        private DevExpress.XtraReports.UI.XRTableCell tableCell8;
        private DevExpress.XtraReports.UI.XRTableCell tableCell9;
        /// <summary>
        /// The two rich-text controls are fetched at separate points. richText2 comes between
        /// label10 and label11 in both declaration and assignment order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRRichText richText1;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBox1;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label2;
        /// <summary>
        /// label3, label4 and label5 use the keys that PDS8Report assigns to its label2, label21
        /// and label31.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRRichText richText2;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        /// <summary>
        /// line1 to line11 are interleaved with labels in declaration order, and their keys are not
        /// in numeric order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLine line1;
        private DevExpress.XtraReports.UI.XRLine line2;
        private DevExpress.XtraReports.UI.XRLine line3;
        private DevExpress.XtraReports.UI.XRLine line4;
        private DevExpress.XtraReports.UI.XRLine line5;
        private DevExpress.XtraReports.UI.XRLine line6;
        private DevExpress.XtraReports.UI.XRLine line7;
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
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLine line8;
        private DevExpress.XtraReports.UI.XRLine line9;
        private DevExpress.XtraReports.UI.XRLabel label31;
        private DevExpress.XtraReports.UI.XRLabel label32;
        /// <summary>
        /// label31 to label33 reuse the keys of PDS8Report's label3, label24 and label25.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLine line10;
        private DevExpress.XtraReports.UI.XRLabel label34;
        private DevExpress.XtraReports.UI.XRLabel label35;
        private DevExpress.XtraReports.UI.XRLine line11;
        /// <summary>
        /// label37 to label40 take the keys that PDS8Report gives label16, label17, label26 and
        /// label19.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label36;
        private DevExpress.XtraReports.UI.XRLabel label37;
        private DevExpress.XtraReports.UI.XRLabel label38;
        private DevExpress.XtraReports.UI.XRLabel label39;
        private DevExpress.XtraReports.UI.XRLabel label40;
        /// <summary>
        /// This is the report's only data source, fetched with GetDataSource rather than
        /// GetControl.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        /// <summary>
        /// Fields stay null until this call returns.
        /// </summary>
        public PP1Report() {
            InitializeComponent();
        }
        /// <summary>
        /// Assignments run in the same order the fields are declared. Each assignment looks up a
        /// key through StringTable.Get and asks the initializer, created with this report, for an
        /// object of the stated type under that name.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.Get(-332848543));
            detail = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>(StringTable.Get(-332845011));
            reportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>(StringTable.Get(-332846498));
            pageHeader = initializer.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>(StringTable.Get(-332846517));
            reportFooter = initializer.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>(StringTable.Get(-332847401));
            pageFooter = initializer.GetControl<DevExpress.XtraReports.UI.PageFooterBand>(StringTable.Get(-332846470));
            topMargin = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>(StringTable.Get(-332845056));
            bottomMargin = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>(StringTable.Get(-332845008));
            table1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>(StringTable.Get(-332846714));
            tableRow1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>(StringTable.Get(-332846667));
            tableCell1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846683));
            tableCell2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846636));
            tableCell3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846649));
            tableCell4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846602));
            tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846623));
            tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846832));
            tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846845));
            tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846798));
            tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.Get(-332846803));
            richText1 = initializer.GetControl<DevExpress.XtraReports.UI.XRRichText>(StringTable.Get(-332848766));
            pictureBox1 = initializer.GetControl<DevExpress.XtraReports.UI.XRPictureBox>(StringTable.Get(-332848718));
            label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847127));
            label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847639));
            label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846152));
            label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846162));
            label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846116));
            label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846142));
            label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846096));
            label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846106));
            label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846316));
            label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846310));
            richText2 = initializer.GetControl<DevExpress.XtraReports.UI.XRRichText>(StringTable.Get(-332848733));
            label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846267));
            label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332845991));
            line1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848685));
            line2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848698));
            line3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848694));
            line4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848642));
            line5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848670));
            line6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848874));
            line7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848870));
            label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847622));
            label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847625));
            label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847680));
            label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847110));
            label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847651));
            label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847844));
            label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847113));
            label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847357));
            label21 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847168));
            label22 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846436));
            label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847174));
            label24 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847363));
            label25 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847719));
            label26 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847731));
            label27 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847695));
            label28 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847707));
            label29 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847703));
            label30 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847186));
            line8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848882));
            line9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848835));
            label31 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846198));
            label32 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846327));
            label33 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846276));
            line10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848864));
            label34 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847869));
            label35 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847835));
            line11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLine>(StringTable.Get(-332848812));
            label36 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332847818));
            label37 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846301));
            label38 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846250));
            label39 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846209));
            label40 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.Get(-332846264));
            objectDataSource1 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.Get(-332846366));
        }
    }
}
