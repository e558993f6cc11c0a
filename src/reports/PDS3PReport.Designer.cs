namespace LTax4.reports {
    
    
    /// <summary>
    /// DevExpress Report Designer Report
    /// </summary>
    public class PDS3PReport : DevExpress.XtraReports.UI.XtraReport {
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
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell14;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell15;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell16;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell17;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell18;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell19;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell20;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell21;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell22;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell23;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell24;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell25;
        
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
        
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo1;
        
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
        
        private DevExpress.XtraReports.UI.XRLabel label28;
        
        private DevExpress.XtraReports.UI.XRLabel label29;
        
        private DevExpress.XtraReports.UI.XRLabel label30;
        
        private DevExpress.XtraReports.UI.XRLabel label31;
        
        private DevExpress.XtraReports.UI.XRLabel label32;
        
        private DevExpress.XtraReports.UI.XRLabel label33;
        
        private DevExpress.XtraReports.UI.XRLabel label34;
        
        private DevExpress.XtraReports.UI.XRLabel label35;
        
        private DevExpress.XtraReports.UI.XRLabel label36;
        
        private DevExpress.XtraReports.UI.XRLabel label37;
        
        private DevExpress.XtraReports.UI.XRLabel label38;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox1;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox2;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox3;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox4;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox5;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox6;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox7;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox8;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox9;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox10;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox11;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox12;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox13;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox14;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox15;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox16;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox17;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox18;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox19;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox20;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox21;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox22;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox23;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox24;
        
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox25;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource2;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource3;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource4;
        
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource5;
        
        public PDS3PReport() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.akb(-332847578));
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
            this.tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846832));
            this.tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846845));
            this.tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846798));
            this.tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846803));
            this.tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846623));
            this.tableCell10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846756));
            this.tableCell11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846770));
            this.tableCell12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846742));
            this.tableCell13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846728));
            this.tableCell14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846972));
            this.tableCell15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846922));
            this.tableCell16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846894));
            this.tableCell17 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846900));
            this.tableCell18 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846872));
            this.tableCell19 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847066));
            this.tableCell20 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847024));
            this.tableCell21 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847038));
            this.tableCell22 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846850));
            this.tableCell23 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847052));
            this.tableCell24 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847078));
            this.tableCell25 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846980));
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846267));
            this.label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846264));
            this.label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846209));
            this.label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847539));
            this.label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332845991));
            this.label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847504));
            this.label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847513));
            this.label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847510));
            this.label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847306));
            this.label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846116));
            this.pageInfo1 = initializer.GetControl<DevExpress.XtraReports.UI.XRPageInfo>(StringTable.akb(-332847222));
            this.label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847174));
            this.label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847363));
            this.label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847719));
            this.label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847731));
            this.label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847695));
            this.label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847707));
            this.label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847703));
            this.label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847186));
            this.label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847139));
            this.label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847168));
            this.label21 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847113));
            this.label22 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847651));
            this.label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847110));
            this.label24 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847680));
            this.label25 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847625));
            this.label26 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847622));
            this.label27 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847639));
            this.label28 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847127));
            this.label29 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847332));
            this.label30 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847357));
            this.label31 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847844));
            this.label32 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847869));
            this.label33 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847818));
            this.label34 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847835));
            this.label35 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847832));
            this.label36 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847777));
            this.label37 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847806));
            this.label38 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846436));
            this.crossBandBox1 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847759));
            this.crossBandBox2 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847764));
            this.crossBandBox3 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847973));
            this.crossBandBox4 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847946));
            this.crossBandBox5 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847955));
            this.crossBandBox6 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847912));
            this.crossBandBox7 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847881));
            this.crossBandBox8 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332847902));
            this.crossBandBox9 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848103));
            this.crossBandBox10 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848076));
            this.crossBandBox11 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848093));
            this.crossBandBox12 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848034));
            this.crossBandBox13 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848011));
            this.crossBandBox14 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848032));
            this.crossBandBox15 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848225));
            this.crossBandBox16 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848246));
            this.crossBandBox17 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848223));
            this.crossBandBox18 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848163));
            this.crossBandBox19 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848183));
            this.crossBandBox20 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848155));
            this.crossBandBox21 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848367));
            this.crossBandBox22 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848371));
            this.crossBandBox23 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848327));
            this.crossBandBox24 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848299));
            this.crossBandBox25 = initializer.GetControl<DevExpress.XtraReports.UI.XRCrossBandBox>(StringTable.akb(-332848319));
            this.objectDataSource1 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332848259));
            this.objectDataSource2 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332846366));
            this.objectDataSource3 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332846566));
            this.objectDataSource4 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332848491));
            this.objectDataSource5 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332848499));
        }
    }
}
