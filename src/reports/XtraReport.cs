/*
 * Defines a DevExpress report whose layout and data sources are loaded at construction from an
 * embedded .repx resource. InitializeComponent builds a ReportInitializer and looks up each band,
 * table cell, label, page-info control and data source by string name into a typed private field.
 * Compared with ReportSurveyLand, it also exposes a group header band and more table cells. All
 * three of its data sources are requested as object data sources.
 */
#region Using directives

using DevExpress.XtraReports.UI;

#endregion

namespace LTax4.reports
{
    /// <summary>
    /// The base type is written in full because, inside LTax4.reports, the bare name XtraReport
    /// resolves to this class itself, which would make it its own base.
    /// </summary>
    public class XtraReport : DevExpress.XtraReports.UI.XtraReport
	{
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.ReportHeaderBand reportHeaderBand1;
        private DevExpress.XtraReports.UI.PageHeaderBand pageHeaderBand1;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.PageFooterBand pageFooterBand1;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        /// <summary>
        /// GroupHeader1 is the one band field here that ReportSurveyLand lacks, and it is loaded
        /// the same way as the rest.
        /// </summary>
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.GroupFooterBand groupFooterBand1;
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow6;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell7;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell8;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell24;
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
        /// These six cells have no counterpart in ReportSurveyLand. Like the others, they are bound
        /// only through their name strings.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell18;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell19;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell20;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell21;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell23;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell25;
        private DevExpress.XtraReports.UI.XRLabel xrLabel46;
        private DevExpress.XtraReports.UI.XRLabel xrLabel86;
        private DevExpress.XtraReports.UI.XRLabel xrLabel40;
        private DevExpress.XtraReports.UI.XRLabel xrLabel71;
        private DevExpress.XtraReports.UI.XRLabel xrLabel38;
        private DevExpress.XtraReports.UI.XRLabel xrLabel37;
        private DevExpress.XtraReports.UI.XRLabel xrLabel31;
        private DevExpress.XtraReports.UI.XRLabel xrLabel68;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        private DevExpress.XtraReports.UI.XRLabel xrLabel39;
        private DevExpress.XtraReports.UI.XRLabel xrLabel21;
        private DevExpress.XtraReports.UI.XRLabel xrLabel28;
        private DevExpress.XtraReports.UI.XRLabel xrLabel30;
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
        private DevExpress.XtraReports.UI.XRLabel xrLabel15;
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
        private DevExpress.XtraReports.UI.XRLabel xrLabel19;
        private DevExpress.XtraReports.UI.XRLabel xrLabel75;
        private DevExpress.XtraReports.UI.XRLabel xrLabel20;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRLabel xrLabel62;
        private DevExpress.XtraReports.UI.XRLabel xrLabel61;
        private DevExpress.XtraReports.UI.XRLabel xrLabel60;
        private DevExpress.XtraReports.UI.XRLabel xrLabel59;
        private DevExpress.XtraReports.UI.XRLabel xrLabel58;
        private DevExpress.XtraReports.UI.XRLabel xrLabel57;
        private DevExpress.XtraReports.UI.XRLabel xrLabel56;
        private DevExpress.XtraReports.UI.XRLabel xrLabel55;
        private DevExpress.XtraReports.UI.XRLabel xrLabel87;
        private DevExpress.XtraReports.UI.XRLabel xrLabel85;
        private DevExpress.XtraReports.UI.XRLabel xrLabel83;
        private DevExpress.XtraReports.UI.XRLabel xrLabel64;
        /// <summary>
        /// reportParametersDataSource is requested here as an ObjectDataSource, while
        /// ReportSurveyLand requests it as a JsonDataSource. Each type argument states what this
        /// class's resource is expected to hold under that name.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource reportParametersDataSource;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource boundaryValuesDataSource;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource parcelDataSource;

        /// <summary>
        /// Construction loads every band, control and data source field before returning.
        /// </summary>
        public XtraReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The resource name here does not follow this class's namespace and name, so moving or
        /// renaming the class leaves the lookup unchanged. The label and cell keys are the literal
        /// strings below, not the field names.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer resources = new DevExpress.XtraReports.ReportInitializer(this, "LTax4.repository.reports.XtraReport1.repx");
            this.Detail = resources.GetControl<DevExpress.XtraReports.UI.DetailBand>("Detail");
            this.reportHeaderBand1 = resources.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("reportHeaderBand1");
            this.pageHeaderBand1 = resources.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>("pageHeaderBand1");
            this.ReportFooter = resources.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
            this.pageFooterBand1 = resources.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("pageFooterBand1");
            this.topMarginBand1 = resources.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.bottomMarginBand1 = resources.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.GroupHeader1 = resources.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>("GroupHeader1");
            this.groupFooterBand1 = resources.GetControl<DevExpress.XtraReports.UI.GroupFooterBand>("groupFooterBand1");
            this.xrTable1 = resources.GetControl<DevExpress.XtraReports.UI.XRTable>("xrTable1");
            this.xrTableRow6 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("xrTableRow6");
            this.xrTableCell5 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell5");
            this.xrTableCell6 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell6");
            this.xrTableCell7 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell7");
            this.xrTableCell8 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell8");
            this.xrTableCell1 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell1");
            this.xrTableCell2 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell2");
            this.xrTableCell3 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell3");
            this.xrTableCell4 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell4");
            this.xrTableCell24 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell24");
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
            this.xrTableCell18 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell18");
            this.xrTableCell19 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell19");
            this.xrTableCell20 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell20");
            this.xrTableCell21 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell21");
            this.xrTableCell23 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell23");
            this.xrTableCell25 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("xrTableCell25");
            this.xrLabel46 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel46");
            this.xrLabel86 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel86");
            this.xrLabel40 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel40");
            this.xrLabel71 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel71");
            this.xrLabel38 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel38");
            this.xrLabel37 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel37");
            this.xrLabel31 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel31");
            this.xrLabel68 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel68");
            this.xrPageInfo1 = resources.GetControl<DevExpress.XtraReports.UI.XRPageInfo>("xrPageInfo1");
            this.xrLabel25 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel25");
            this.xrLabel39 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel39");
            this.xrLabel21 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel21");
            this.xrLabel28 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel28");
            this.xrLabel30 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel30");
            this.xrLabel16 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel16");
            this.xrLabel15 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel15");
            this.xrLabel18 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel18");
            this.xrLabel17 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel17");
            this.xrLabel19 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel19");
            this.xrLabel75 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel75");
            this.xrLabel20 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel20");
            this.xrLabel1 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel1");
            this.xrLabel2 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel2");
            this.xrLabel11 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel11");
            this.xrLabel10 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel10");
            this.xrLabel62 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel62");
            this.xrLabel61 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel61");
            this.xrLabel60 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel60");
            this.xrLabel59 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel59");
            this.xrLabel58 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel58");
            this.xrLabel57 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel57");
            this.xrLabel56 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel56");
            this.xrLabel55 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel55");
            this.xrLabel87 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel87");
            this.xrLabel85 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel85");
            this.xrLabel83 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel83");
            this.xrLabel64 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("xrLabel64");
            this.reportParametersDataSource = resources.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>("reportParametersDataSource");
            this.boundaryValuesDataSource = resources.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>("boundaryValuesDataSource");
            this.parcelDataSource = resources.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>("parcelDataSource");
        }
	}
}
