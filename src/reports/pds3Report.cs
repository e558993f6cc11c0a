#if DXCORE3
using DevExpress.DataAccess.Json;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.ObjectBinding;
#else
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing.Printing;
#endif
#if !SL
#else
using DevExpress.Xpf.Printing;
#endif

namespace LTax4.reports {
    public class pds3Report : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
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
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo1;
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
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel label31;
        private DevExpress.XtraReports.UI.XRLabel label32;
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLabel label34;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource2;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource3;

        public pds3Report() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            var initializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.akb(-332849126));
            Detail = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>(StringTable.akb(-332845011));
            ReportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>(StringTable.akb(-332846498));
            PageHeader = initializer.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>(StringTable.akb(-332846517));
            ReportFooter = initializer.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>(StringTable.akb(-332847401));
            PageFooter = initializer.GetControl<DevExpress.XtraReports.UI.PageFooterBand>(StringTable.akb(-332846470));
            TopMargin = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>(StringTable.akb(-332845056));
            BottomMargin = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>(StringTable.akb(-332845008));
            table1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>(StringTable.akb(-332846714));
            tableRow1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>(StringTable.akb(-332846667));
            tableCell1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846683));
            tableCell2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846636));
            tableCell3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846649));
            tableCell4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846602));
            tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846832));
            tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846845));
            tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846798));
            tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846803));
            tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846623));
            tableCell10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846756));
            tableCell11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846770));
            tableCell12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846742));
            tableCell13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846728));
            tableCell14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846972));
            tableCell15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846922));
            tableCell16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846894));
            tableCell17 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846900));
            tableCell18 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846872));
            tableCell19 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847066));
            tableCell20 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847024));
            tableCell21 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847038));
            tableCell22 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846850));
            tableCell23 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847052));
            tableCell24 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332847078));
            tableCell25 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>(StringTable.akb(-332846980));
            label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847510));
            label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847869));
            label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847513));
            label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847504));
            label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847539));
            label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846116));
            pageInfo1 = initializer.GetControl<DevExpress.XtraReports.UI.XRPageInfo>(StringTable.akb(-332847222));
            label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847174));
            label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847363));
            label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847719));
            label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847731));
            label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847695));
            label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847707));
            label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847703));
            label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847186));
            label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847139));
            label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847168));
            label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847113));
            label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847651));
            label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847110));
            label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847680));
            label21 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847625));
            label22 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847622));
            label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847639));
            label24 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847127));
            label25 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847332));
            label26 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847357));
            label27 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847844));
            label28 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847818));
            label29 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847832));
            label30 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847777));
            label31 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847806));
            label32 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846436));
            label33 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847306));
            label34 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332847835));
            objectDataSource1 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332848491));
            objectDataSource2 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332846366));
            objectDataSource3 = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332846566));
        }
    }
}
