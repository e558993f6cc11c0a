namespace LTax4.reports {
    
    public class PDS6Report : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand;
        private DevExpress.XtraReports.UI.DetailBand detailBand;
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
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private DevExpress.DataAccess.Json.JsonDataSource jsonDataSource;
        private DevExpress.XtraReports.UI.GroupHeaderBand groupHeaderBand;
        private DevExpress.XtraReports.UI.PageHeaderBand pageHeaderBand;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label18;

        public PDS6Report() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, StringTable.akb(-332848404));
            this.topMarginBand = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>(StringTable.akb(-332845056));
            this.bottomMarginBand = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>(StringTable.akb(-332845008));
            this.detailBand = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>(StringTable.akb(-332845011));
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846198));
            this.label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846162));
            this.label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846116));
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
            this.groupHeaderBand = initializer.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>(StringTable.akb(-332847424));
            this.pageHeaderBand = initializer.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>(StringTable.akb(-332846517));
            this.label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846152));
            this.label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332845991));
            this.label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>(StringTable.akb(-332846436));
            this.objectDataSource = initializer.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>(StringTable.akb(-332846366));
            this.jsonDataSource = initializer.GetDataSource<DevExpress.DataAccess.Json.JsonDataSource>(StringTable.akb(-332847302));
        }
    }
}
