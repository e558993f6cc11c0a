using LTax4.Helper;
using LTax4.Models.assesment;
using LTax4.Models.payment;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Console;
using System;
using System.IO;
using Z.EntityFramework.Extensions;
using LTax4.Models.task;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using LTax4.Models.report;
using LTax4.Models.Queue;

namespace LTax4.Models {
    public class DatabaseContext : DbContext {
        private string connectionStr;

        /// <summary>
        /// Context Constructor
        /// </summary>
        public DatabaseContext () {
            // Change detection is off for every instance, so edits to tracked entities are saved
            // only after calling DetectChanges, Update or setting the entry state.
            LicenseManager.AddLicense ("YOUR_LICENSE_NAME", "YOUR_LICENSE_KEY");
            this.ChangeTracker.AutoDetectChangesEnabled = false;
        }

        public string getConnectionString () {
            return this.connectionStr;
        }

        public static readonly ILoggerFactory loggerFactory = LoggerFactory.Create (builder => builder.AddConsole ()
            .AddFilter ((category, level) => category == DbLoggerCategory.Database.Command.Name && level == LogLevel.Information));

        /// <summary>
        /// OnConfiguring initial
        /// </summary>
        protected override void OnConfiguring (DbContextOptionsBuilder optionsBuilder) {
            // Stays null when the settings file is absent or lacks
            // ConnectionStrings:LTaxConnection, which selects the fallback below.
            string connectionString = null;

            // The settings file is looked up under DB in the parent of the application base
            // directory, not beside the binaries.
            var directory = Directory.GetParent (AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent (directory.FullName);
            var settingJsonPath = directory.FullName + @"/DB/setting.json";

            if (File.Exists (settingJsonPath)) {
                var configBuilder = new ConfigurationBuilder ();
                var config = configBuilder.SetBasePath (directory.FullName).AddJsonFile ("DB/setting.json").Build ();
                connectionString = config["ConnectionStrings:LTaxConnection"];
            }
            if (connectionString == null) {
                connectionString = @"server=localhost;Port=10500;userid=test;password=YOUR_PASSWORD;database=assesment;Maximum Pool Size=300; Minimum Pool Size=5;CharSet=tis620;AllowUserVariables=True;";
            }
            LicenseManager.AddLicense ("YOUR_LICENSE_NAME", "YOUR_LICENSE_KEY");
            this.connectionStr = connectionString;
            // The connection string is kept in connectionStr as well, so it stays readable after
            // configuration.
            optionsBuilder.UseMySQL (this.connectionStr);
        }
        /// <summary>
        /// OnModelCreating initial entity convert valute fields parcel_code and dn
        /// </summary>
        protected override void OnModelCreating (ModelBuilder modelBuilder) {
            // Stays null unless the settings file exists and defines ENV, and only a null value
            // turns on the conversions below.
            string env = null;

            var directory = Directory.GetParent (AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent (directory.FullName);
            // EF Core builds the model once per context type and caches it, so this check and the
            // ENV value are read only on the first context use in the process.
            if (File.Exists (directory.FullName + @"/DB/setting.json")) {
                var configBuilder = new ConfigurationBuilder ();
                var config = configBuilder.SetBasePath (directory.FullName).AddJsonFile ("DB/setting.json").Build ();
                env = config["ENV"];
            }

            // Without ENV, Land.parcel_code and Land.dn are stored encrypted and decrypted on
            // load. Rows written under one setting read back wrong under the other, and queries
            // compare against the stored encrypted text.
            if (env == null) {
                // Property access mode makes the conversion run through the property accessors
                // rather than the backing field.
                modelBuilder.Entity<Land> ()
                    .Property (x => x.parcel_code)
                    .UsePropertyAccessMode (PropertyAccessMode.Property)
                    .HasConversion (
                        v => TextEncrypt.Encrypt (v),
                        v => TextEncrypt.Decrypt (v)
                    );

                modelBuilder.Entity<Land> ()
                    .Property (x => x.dn)
                    .UsePropertyAccessMode (PropertyAccessMode.Property)
                    .HasConversion (
                        v => TextEncrypt.Encrypt (v),
                        v => TextEncrypt.Decrypt (v)
                    );

                // The views that show a land's dn give the stored text, and read back as Land.dn.
                modelBuilder.Entity<OwnerPropertyView> ()
                    .Property (x => x.dn)
                    .HasConversion (
                        v => TextEncrypt.Encrypt (v),
                        v => TextEncrypt.Decrypt (v)
                    );
            }
        }

        /// <summary>
        /// User_table of system
        /// </summary>
        public DbSet<User_table> user_table { get; set; }

        /// <summary>
        /// Municipal or city of Assessment
        /// </summary>
        public DbSet<Municipal> Municipal { get; set; }

        /// <summary>
        /// Districs for asessment city
        /// </summary>
        public DbSet<Districts> Districts { get; set; }

        /// <summary>
        /// Province of asessment city
        /// </summary>
        public DbSet<Sys_province> Sys_province { get; set; }

        /// <summary>
        /// Amper of asessment city
        /// </summary>
        public DbSet<Sys_amphoe> Sys_amphoe { get; set; }

        /// <summary>
        /// Tambon of asessment city
        /// </summary>
        public DbSet<Sys_tambon> Sys_tambon { get; set; }

        /// <summary>
        /// Owner of majoy city
        /// </summary>
        public DbSet<Owner> Owner { get; set; }

        /// <summary>
        /// OwnerAssets devide table to store mortgaged
        /// </summary>
        public DbSet<OwnerAsset> OwnerAsset { get; set; }

        /// <summary>
        /// Owner Detail of city
        /// </summary>
        public DbSet<OwnerDetailsView> OwnerDetailsView { get; set; }

        /// <summary>
        /// Code of prefix title
        /// </summary>
        public DbSet<Title_code> Title_code { get; set; }

        /// <summary>
        /// Land data of majory city
        /// </summary>
        public DbSet<Land> Land { get; set; }

        /// <summary>
        /// LandOwner is devide table between land and owner
        /// </summary>
        public DbSet<LandOwner> LandOwner { get; set; }

        /// <summary>
        /// BuildingType of majory city
        /// </summary>
        public DbSet<BuildingType> BuildingType { get; set; }

        /// <summary>
        /// TAX SIGNBOARD CONGIG
        /// </summary>
        public DbSet<SignboardConfig> SignboardConfigs { get; set; }

        /// <summary>
        /// TAX SIGNBOARD
        /// </summary>
        public DbSet<Signboard> Signboards { get; set; }

        /// <summary>
        /// DolParcel of majory city
        /// </summary>
        public DbSet<DolParcel> DolParcel { get; set; }

        /// <summary>
        /// DolNS3 of majory city
        /// </summary>
        public DbSet<DolNS3> DolNS3 { get; set; }

        /// <summary>
        /// DolNS3A of majory city
        /// </summary>
        public DbSet<DolNS3A> DolNS3A { get; set; }

        /// <summary>
        /// DolCondo of majory city
        /// </summary>
        public DbSet<DolCondo> DolCondo { get; set; }

        /// <summary>
        /// Tax table of majory city
        /// </summary>
        public DbSet<Annual> Annual { get; set; }

        /// <summary>
        /// Document config one row per one city or majory city
        /// </summary>
        public DbSet<DocumentConfig> DocumentConfig { get; set; }

        /// <summary>
        /// Land used type of majory city
        /// </summary>
        public DbSet<Landused> Landused { get; set; }

        /// <summary>
        /// Building of majory city
        /// </summary>
        public DbSet<Building> Building { get; set; }

        /// <summary>
        /// Building used type of majory city
        /// </summary>
        public DbSet<BuildingUsed> BuildingUsed { get; set; }

        /// <summary>
        /// LtaxTask of system tax assement majory city
        /// </summary>
        public DbSet<LtaxTask> LtaxTask { get; set; }

        /// <summary>
        /// TaxSetting full system
        /// </summary>
        public DbSet<TaxSetting> TaxSetting { get; set; }

        /// <summary>
        /// Condo of majory city
        /// </summary>
        public DbSet<Condo> Condo { get; set; }

        /// <summary>
        /// Condo_owner devide condo and owner
        /// </summary>
        public DbSet<Condo_owner> CondoOwner { get; set; }

        /// <summary>
        /// Cd_room of majory city
        /// </summary>
        public DbSet<Cd_room> CondoRoom { get; set; }

        /// <summary>
        /// Condo_land of majory city
        /// </summary>
        public DbSet<CondoLand> CondoLand { get; set; }

        /// <summary>
        /// ชื่อ ที่อยู่เจ้าของห้องชุด
        /// </summary>
        public DbSet<CondoOwnerView> CondoOwnerView { get; set; }
        public DbSet<Assessment> Assessment { get; set; }
        public DbSet<PropertiesAssessment> PropertiesAssessment { get; set; }
        public DbSet<UploadImage> UploadImage { get; set; }
        public DbSet<PDS3_NEW> PDS3_NEW { get; set; }
        public DbSet<PDS3_VIEW> LandView { get; set; }
        public DbSet<PDS3Management> PDS3Management { get; set; }
        public DbSet<PDS4_NEW> PDS4_NEW { get; set; }
        public DbSet<PDS4Management> PDS4Management { get; set; }
        public DbSet<PropertyAssessment> PA { get; set; }
        public DbSet<PA_PDS_LIST> PA_PDS_LIST { get; set; }

        public DbSet<Payment> Payment { get; set; }

        public DbSet<Recp> Recp { get; set; }

        public DbSet<Dissent> Dissent { get; set; }
        public DbSet<QueueEntry> Que { get; set; }
        public DbSet<Photo> Photo { get; set; }
        public DbSet<PDS_M> PDS_M { get; set; }
        public DbSet<OwnerPropertyView> OwnerPropertyView { get; set; }
        public DbSet<GuildView> GuildView { get; set; }
        public DbSet<WellView> WellView { get; set; }
        public DbSet<WaterSupply> WaterSupply { get; set; }
    }

}
