/*
 * Defines a DevExpress report whose layout lives in an embedded .repx resource, not in C# code.
 * The constructor runs InitializeComponent, which opens that resource through a ReportInitializer.
 * It then pulls each band, table part, label, page-info control and data source out of the
 * resource by its string name into a typed private field. Two object data sources and one JSON
 * data source come from the same resource, so the resource sets both what the report prints and
 * where its rows come from.
 */
namespace LTax4.reports
{
    using DevExpress.XtraReports.UI;

    public class ReportSurveyLand : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The band fields cover the report and page headers and footers, the top and bottom
        /// margins, the detail band and one group footer. Each is filled from the resource under a
        /// name spelled the same as the field.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.ReportHeaderBand reportHeaderBand1;
        private DevExpress.XtraReports.UI.PageHeaderBand pageHeaderBand1;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.PageFooterBand pageFooterBand1;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.GroupFooterBand groupFooterBand1;
        /// <summary>
        /// The table, its row and its cells are separate fields, and each cell is looked up by its
        /// own name. How they are arranged on the page is defined by the resource, not by this
        /// class.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow6;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell7;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell8;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell24;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell22;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell9;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell10;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell11;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell12;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell13;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell14;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell15;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell16;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell17;
        /// <summary>
        /// Labels are declared and loaded in no numeric order. Each lookup key in
        /// InitializeComponent is a literal string, so renaming a field does not change which
        /// resource control it receives.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel xrLabel26;
        private DevExpress.XtraReports.UI.XRLabel xrLabel20;
        private DevExpress.XtraReports.UI.XRLabel xrLabel13;
        private DevExpress.XtraReports.UI.XRLabel xrLabel29;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel44;
        private DevExpress.XtraReports.UI.XRLabel xrLabel45;
        private DevExpress.XtraReports.UI.XRLabel xrLabel33;
        private DevExpress.XtraReports.UI.XRLabel xrLabel36;
        private DevExpress.XtraReports.UI.XRLabel xrLabel34;
        private DevExpress.XtraReports.UI.XRLabel xrLabel37;
        private DevExpress.XtraReports.UI.XRLabel xrLabel35;
        private DevExpress.XtraReports.UI.XRLabel xrLabel38;
        private DevExpress.XtraReports.UI.XRLabel xrLabel87;
        private DevExpress.XtraReports.UI.XRLabel xrLabel88;
        private DevExpress.XtraReports.UI.XRLabel xrLabel89;
        private DevExpress.XtraReports.UI.XRLabel xrLabel47;
        private DevExpress.XtraReports.UI.XRLabel xrLabel90;
        private DevExpress.XtraReports.UI.XRLabel xrLabel91;
        private DevExpress.XtraReports.UI.XRLabel xrLabel48;
        private DevExpress.XtraReports.UI.XRLabel xrLabel52;
        private DevExpress.XtraReports.UI.XRLabel xrLabel98;
        private DevExpress.XtraReports.UI.XRLabel xrLabel53;
        private DevExpress.XtraReports.UI.XRLabel xrLabel55;
        private DevExpress.XtraReports.UI.XRLabel xrLabel56;
        private DevExpress.XtraReports.UI.XRLabel xrLabel57;
        private DevExpress.XtraReports.UI.XRLabel xrLabel58;
        private DevExpress.XtraReports.UI.XRLabel xrLabel59;
        private DevExpress.XtraReports.UI.XRLabel xrLabel60;
        private DevExpress.XtraReports.UI.XRLabel xrLabel54;
        private DevExpress.XtraReports.UI.XRLabel xrLabel63;
        private DevExpress.XtraReports.UI.XRLabel xrLabel62;
        private DevExpress.XtraReports.UI.XRLabel xrLabel64;
        private DevExpress.XtraReports.UI.XRLabel xrLabel65;
        private DevExpress.XtraReports.UI.XRLabel xrLabel67;
        private DevExpress.XtraReports.UI.XRLabel xrLabel66;
        private DevExpress.XtraReports.UI.XRLabel xrLabel69;
        private DevExpress.XtraReports.UI.XRLabel xrLabel68;
        private DevExpress.XtraReports.UI.XRLabel xrLabel71;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        private DevExpress.XtraReports.UI.XRLabel xrLabel39;
        private DevExpress.XtraReports.UI.XRLabel xrLabel31;
        private DevExpress.XtraReports.UI.XRLabel xrLabel50;
        private DevExpress.XtraReports.UI.XRLabel xrLabel49;
        private DevExpress.XtraReports.UI.XRLabel xrLabel41;
        private DevExpress.XtraReports.UI.XRLabel xrLabel51;
        private DevExpress.XtraReports.UI.XRLabel xrLabel42;
        private DevExpress.XtraReports.UI.XRLabel xrLabel46;
        private DevExpress.XtraReports.UI.XRLabel xrLabel40;
        private DevExpress.XtraReports.UI.XRLabel xrLabel32;
        /// <summary>
        /// Data sources are fetched with GetDataSource rather than GetControl. The type argument
        /// states which kind of data source the resource is expected to hold under each name.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource parcelDataSource;
        /// <summary>
        /// This one is read as a JSON data source, unlike the two object data sources beside it.
        /// </summary>
        private DevExpress.DataAccess.Json.JsonDataSource reportParametersDataSource;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource boundaryValuesDataSource;

        /// <summary>
        /// Constructing the report loads the layout and data sources at once, so every field is
        /// assigned before the constructor returns.
        /// </summary>
        public ReportSurveyLand()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The resource name passed to ReportInitializer ties this class to its .repx file, and
        /// renaming the class or its namespace does not change it. Each GetControl string has to
        /// match a control name in that file for the field to receive that control.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer resources = new DevExpress.XtraReports.ReportInitializer(this, "LTax4.reports.ReportSurveyLand.repx");
            this.Detail = resources.GetControl<DevExpress.XtraReports.UI.DetailBand>("Detail");
            this.reportHeaderBand1 = resources.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("reportHeaderBand1");
            this.pageHeaderBand1 = resources.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>("pageHeaderBand1");
            this.ReportFooter = resources.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
            this.pageFooterBand1 = resources.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("pageFooterBand1");
            this.topMarginBand1 = resources.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.bottomMarginBand1 = resources.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.groupFooterBand1 = resources.GetControl<DevExpress.XtraReports.UI.GroupFooterBand>("groupFooterBand1");
            this.xrTable1 = resources.GetControl<DevExpress.XtraReports.UI.XRTable>("xrTable1");
            this.xrTableRow6 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("xrTableRow6");
            this.xrTableCell5 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell5");
            this.xrTableCell6 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell6");
            this.xrTableCell7 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell7");
            this.xrTableCell8 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell8");
            this.xrTableCell24 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell24");
            this.xrTableCell1 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell1");
            this.xrTableCell2 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell2");
            this.xrTableCell3 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell3");
            this.xrTableCell4 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell4");
            this.xrTableCell22 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell22");
            this.xrTableCell9 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell9");
            this.xrTableCell10 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell10");
            this.xrTableCell11 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell11");
            this.xrTableCell12 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell12");
            this.xrTableCell13 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell13");
            this.xrTableCell14 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell14");
            this.xrTableCell15 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell15");
            this.xrTableCell16 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell16");
            this.xrTableCell17 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell17");
            this.xrLabel26 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel26");
            this.xrLabel20 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel20");
            this.xrLabel13 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel13");
            this.xrLabel29 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel29");
            this.xrLabel1 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel1");
            this.xrLabel44 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel44");
            this.xrLabel45 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel45");
            this.xrLabel33 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel33");
            this.xrLabel36 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel36");
            this.xrLabel34 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel34");
            this.xrLabel37 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel37");
            this.xrLabel35 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel35");
            this.xrLabel38 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel38");
            this.xrLabel87 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel87");
            this.xrLabel88 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel88");
            this.xrLabel89 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel89");
            this.xrLabel47 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel47");
            this.xrLabel90 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel90");
            this.xrLabel91 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel91");
            this.xrLabel48 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel48");
            this.xrLabel52 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel52");
            this.xrLabel98 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel98");
            this.xrLabel53 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel53");
            this.xrLabel55 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel55");
            this.xrLabel56 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel56");
            this.xrLabel57 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel57");
            this.xrLabel58 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel58");
            this.xrLabel59 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel59");
            this.xrLabel60 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel60");
            this.xrLabel54 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel54");
            this.xrLabel63 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel63");
            this.xrLabel62 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel62");
            this.xrLabel64 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel64");
            this.xrLabel65 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel65");
            this.xrLabel67 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel67");
            this.xrLabel66 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel66");
            this.xrLabel69 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel69");
            this.xrLabel68 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel68");
            this.xrLabel71 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel71");
            this.xrPageInfo1 = resources.GetControl<DevExpress.XtraReports.UI.XRPageInfo>("xrPageInfo1");
            this.xrLabel25 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel25");
            this.xrLabel39 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel39");
            this.xrLabel31 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel31");
            this.xrLabel50 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel50");
            this.xrLabel49 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel49");
            this.xrLabel41 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel41");
            this.xrLabel51 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel51");
            this.xrLabel42 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel42");
            this.xrLabel46 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel46");
            this.xrLabel40 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel40");
            this.xrLabel32 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel32");
            this.parcelDataSource = resources.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>("parcelDataSource");
            this.reportParametersDataSource = resources.GetDataSource<DevExpress.DataAccess.Json.JsonDataSource>("reportParametersDataSource");
            this.boundaryValuesDataSource = resources.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>("boundaryValuesDataSource");
        }
    }
}
