namespace LTax4.reports {
    
    
    /// <summary>
    /// DevExpress Report Designer Report
    /// </summary>
    public class PDS4PReport : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.DetailBand detail;
        
        private DevExpress.XtraReports.UI.ReportHeaderBand reportHeader;
        
        private DevExpress.XtraReports.UI.PageHeaderBand pageHeader;
        
        private DevExpress.XtraReports.UI.ReportFooterBand reportFooter;
        
        private DevExpress.XtraReports.UI.PageFooterBand pageFooter;
        
        private DevExpress.XtraReports.UI.TopMarginBand topMargin;
        
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMargin;
        
        private DevExpress.XtraReports.UI.GroupHeaderBand groupHeader1;
        
        private DevExpress.XtraReports.UI.GroupFooterBand groupFooter1;
        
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
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell10;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell11;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell12;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell13;
        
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
        
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo1;
        
        private DevExpress.XtraReports.UI.XRLabel label17;
        
        private DevExpress.XtraReports.UI.XRLabel label18;
        
        private DevExpress.XtraReports.UI.XRLabel label19;
        
        private DevExpress.XtraReports.UI.XRLabel label20;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        
        private DevExpress.DataAccess.Json.JsonDataSource jsonDataSource1;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource2;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource3;
        
        public PDS4PReport() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.akb(-332848475));
            this.detail = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>(StringTable.akb(-332845011));
            this.reportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>(StringTable.akb(-332846498));
            this.pageHeader = initializer.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>(StringTable.akb(-332846517));
            this.reportFooter = initializer.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>(StringTable.akb(-332847401));
            this.pageFooter = initializer.GetControl<DevExpress.XtraReports.UI.PageFooterBand>(StringTable.akb(-332846470));
            this.topMargin = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>(StringTable.akb(-332845056));
            this.bottomMargin = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>(StringTable.akb(-332845008));
            this.groupHeader1 = initializer.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>(StringTable.akb(-332847424));
            this.groupFooter1 = initializer.GetControl<DevExpress.XtraReports.UI.GroupFooterBand>(StringTable.akb(-332846699));
            this.table1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>(StringTable.akb(-332846714));
            this.tableRow1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>(StringTable.akb(-332846667));
            this.tableCell1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846683));
            this.tableCell2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846636));
            this.tableCell3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846649));
            this.tableCell4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846602));
            this.tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846623));
            this.tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846832));
            this.tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846845));
            this.tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846798));
            this.tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846803));
            this.tableCell10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846756));
            this.tableCell11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846770));
            this.tableCell12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846742));
            this.tableCell13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846728));
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846204));
            this.label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846162));
            this.label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847306));
            this.label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846142));
            this.label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846096));
            this.label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846106));
            this.label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846316));
            this.label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846310));
            this.label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846327));
            this.label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846276));
            this.label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846301));
            this.label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846250));
            this.label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846267));
            this.label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846264));
            this.label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846209));
            this.label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332845991));
            this.pageInfo1 = initializer.GetControl<DevExpress.XtraReports.UI.XRPageInfo>(StringTable.akb(-332847222));
            this.label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847174));
            this.label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847363));
            this.label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846436));
            this.label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846116));
            this.objectDataSource1 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332848491));
            this.jsonDataSource1 = initializer.GetDataSource<DevExpress.DataAccess.Json.JsonDataSource>(StringTable.akb(-332847280));
            this.objectDataSource2 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332846366));
            this.objectDataSource3 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332846566));
        }
    }
}
