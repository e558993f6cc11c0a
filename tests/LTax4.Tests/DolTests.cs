/*
 * Tests the land office flow. CSV files posted to /api/dol/upload/{kind} fill staging tables for
 * deeds (1), NS3 (2), NS3A (3) and condos. Info routes count the staged rows, delete routes empty
 * them, check marks staged deeds against the register, and the importAll routes turn staged rows
 * into lands, owners and condo rooms. CurrentYear seeds a current year and a municipal row when
 * none exist, Upload posts a file and returns its JSON, and AddLand writes a register land with
 * one owner.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LTax4.Helper;
using LTax4.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>Land office (DOL) files: CSV upload to the staging tables, then into the register.</summary>
    [Collection("app")]
    public class DolTests
    {
        private readonly LTaxApp app;
        public DolTests(LTaxApp app) { this.app = app; }

        /// <summary>The current tax year (made when there is none) and a municipal row.</summary>
        internal static int CurrentYear()
        {
            // Only missing rows are seeded, so repeated calls from several tests add at most one
            // current year and one municipal row.
            using (var db = new DatabaseContext())
            {
                if (!db.Annual.Any(a => a.current == 1)) db.Annual.Add(new Annual { annual = 2567, current = 1 });
                if (!db.Municipal.Any()) db.Municipal.Add(new Municipal { m_name = "DOL", amphoe_id = "9601", tambon_id = "960101" });
                db.SaveChanges();
            }
            // The year is read back through General rather than assumed to be 2567, because a
            // current year may already exist.
            return new General().getCurrentYear();
        }

        /// <summary>
        /// Sends csv as a multipart file part named "file" and fails the test unless the reply is
        /// 200; callers read the counts from the returned JSON.
        /// </summary>
        internal static async Task<JToken> Upload(HttpClient client, string path, string csv)
        {
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(csv)), "file", "dol.csv");
            var response = await client.PostAsync(path, form);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Json();
        }

        /// <summary>
        /// Writes a register land with the given rai and wah, Ngan fixed at 2, and a type 1 owner.
        /// The first SaveChanges is needed so that land.lid and o.owner_id are filled in before the
        /// LandOwner link with line_no 1 is made.
        /// </summary>
        private static Land AddLand(DatabaseContext db, int year, string dn, string owner, string rai = "1", string wah = "50")
        {
            var land = new Land { annual = year, dn = dn, l_type = "1", flag = 0, Rai = rai, Ngan = "2", Wah = wah };
            var o = new Owner { o_type = 1, prefix = "นาย", fname = owner, lname = "ทดสอบ" };
            db.Land.Add(land);
            db.Owner.Add(o);
            db.SaveChanges();
            db.LandOwner.Add(new LandOwner { lid = land.lid, owner_id = o.owner_id, line_no = 1 });
            db.SaveChanges();
            return land;
        }

        [Fact]
        public async Task FilesLandInStagingAndTheDeletesClearThem()
        {
            var client = app.Client();
            // No line break at the end: the last record counts too.
            await Upload(client, "/api/dol/upload/1", "parcel_no,fname\nU-1,ก\nU-1,ข\nU-2,ค");
            await Upload(client, "/api/dol/upload/2", "ns3_no,fname\nN-1,ก\nN-2,ข");
            await Upload(client, "/api/dol/upload/3", "ns3a_no,fname\nA-1,ก\nA-2,ข");
            // The condo file ends in a line break, as text files do.
            var condo = await Upload(client, "/api/dol/upload/condo", "reg_no,room_no,line_no\nR-1,101,51\nR-1,102,51\nR-2,201,51\n");
            // count is the number of distinct registration numbers (R-1 and R-2), and countFile
            // counts all three rows.
            Assert.Equal(2, (int)condo["count"]);
            Assert.Equal(3, (int)condo["countFile"]);

            // U-1 appears twice, so three staged rows give a distinct parcel count of 2, including
            // the last row, which had no trailing line break.
            Assert.Equal(2, (int)(await (await client.GetAsync("/api/dol/parcelInfo")).Json())["parcelCount"]);
            Assert.Equal(2, (int)(await (await client.GetAsync("/api/dol/ns3Info")).Json())["count"]);
            Assert.Equal(2, (int)(await (await client.GetAsync("/api/dol/ns3aInfo")).Json())["count"]);
            var condoInfo = await (await client.GetAsync("/api/dol/condoInfo")).Json();
            Assert.Equal(2, (int)condoInfo["countDistinct"]);
            Assert.Equal(3, (int)condoInfo["countFile"]);
            using (var db = new DatabaseContext())
            {
                // All three condo rows are stored; only the count is distinct.
                Assert.Equal(new[] { "101", "102", "201" }, db.DolCondo.Select(c => c.room_no).OrderBy(r => r).ToArray());
            }

            // Each staging table has its own delete route, and all four are then expected to
            // report zero.
            foreach (var table in new[] { "parcel", "ns3", "ns3a", "condo" })
            {
                Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/dol/" + table)).StatusCode);
            }
            Assert.Equal(0, (int)(await (await client.GetAsync("/api/dol/parcelInfo")).Json())["parcelCount"]);
            Assert.Equal(0, (int)(await (await client.GetAsync("/api/dol/ns3Info")).Json())["count"]);
            Assert.Equal(0, (int)(await (await client.GetAsync("/api/dol/ns3aInfo")).Json())["count"]);
            Assert.Equal(0, (int)(await (await client.GetAsync("/api/dol/condoInfo")).Json())["countFile"]);
        }

        [Fact]
        public async Task CheckMarksStagedDeedsFoundInTheRegister()
        {
            int year = CurrentYear();
            using (var db = new DatabaseContext())
            {
                // A land with no rai (checked first), and one imported as wa plus subwa.
                AddLand(db, year, "CHK-0", "สมศรี", rai: null);
                // Register wah 50.5 is meant to match the file's wa 50 plus subwa 0.5.
                AddLand(db, year, "CHK-1", "สมชาย", wah: "50.5");
            }
            var client = app.Client();
            // CHK-1 with matching area and name gets all three marks. CHK-1 with wa 49 and another
            // name matches only the deed. CHK-2 is not in the register and gets no marks. CHK-0
            // matches the deed and name, but its register land has no rai, so area stays unmarked.
            await Upload(client, "/api/dol/upload/1", "parcel_no,rai,ngan,wa,subwa,fname\nCHK-1,1,2,50,0.5,สมชาย\nCHK-1,1,2,49,,วิไลวรรณ\nCHK-2,1,2,50,,สมชาย\nCHK-0,1,2,50,,สมศรี");
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dol/check")).StatusCode);

            using (var db = new DatabaseContext())
            {
                var rows = db.DolParcel.OrderBy(p => p.aid).ToList();
                Assert.Equal(new[] { "1", "1", null, "1" }, rows.Select(p => p.check_dup));
                Assert.Equal(new[] { "1", null, null, null }, rows.Select(p => p.check_area));
                Assert.Equal(new[] { "1", null, null, "1" }, rows.Select(p => p.check_owner));
            }

            // A file with no first names: the deed and area are checked, the owner matches no one.
            await Upload(client, "/api/dol/upload/1", "parcel_no,rai,ngan,wa,subwa\nCHK-1,1,2,50,0.5");
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dol/check")).StatusCode);
            using (var db = new DatabaseContext())
            {
                var row = db.DolParcel.Single();
                Assert.Equal(("1", "1", null), (row.check_dup, row.check_area, row.check_owner));
            }
        }

        [Fact]
        public async Task ImportAllMakesOneLandAParcelWithItsOwners()
        {
            int year = CurrentYear();
            using (var db = new DatabaseContext())
            {
                // Two subdistricts of one district: the deed's tambol selects 960202 for the land,
                // and the owner's own_tambol selects 960201 for the owner's address.
                db.Districts.Add(new Districts { province_code = "96", province = "นราธิวาส", amphoe_code = "9602", amphoe = "อำเภอตากใบ", district_code = "960201", district = "เจ๊ะเห" });
                db.Districts.Add(new Districts { province_code = "96", province = "นราธิวาส", amphoe_code = "9602", amphoe = "อำเภอตากใบ", district_code = "960202", district = "ไพรวัน" });
                db.SaveChanges();
            }
            var client = app.Client();
            await Upload(client, "/api/dol/upload/1",
                "parcel_no,amphur,tambol,utm_map1,utm_map2,utm_map3,utm_map4,rai,ngan,wa,subwa,line_no,pers_id,title,fname,lname,own_province,own_amphur,own_tambol\n"
                + "IMP-1,ตากใบ,ไพรวัน,5,4,3,2,2,1,25,0.5,1,3960100000011,นาย,อาลี,ดอเลาะ,นราธิวาส,ตากใบ,เจ๊ะเห\n"
                + "IMP-1,ตากใบ,ไพรวัน,5,4,3,2,2,1,25,0.5,2,,นาง,ฟาตีมะ,ดอเลาะ,,,");
            // Role 200 may not import; the authorised client then runs the import.
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200").GetAsync("/api/dol/importAll")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dol/importAll")).StatusCode);

            using (var db = new DatabaseContext())
            {
                var land = db.Land.Single(l => l.dn == "IMP-1");
                // rw joins the map parts 5, 4, 3 and 2 into 5432. Wah is wa plus subwa, 25 + 0.5 =
                // 25.5. l_type is 1 for this file, and annual is the current year.
                Assert.Equal((year, "1", "5432", "960202", "2", "1", "25.5"), (land.annual.Value, land.l_type, land.rw, land.tambon_id, land.Rai, land.Ngan, land.Wah));
                var owners = db.LandOwner.Where(lo => lo.lid == land.lid).OrderBy(lo => lo.line_no)
                    .Join(db.Owner, lo => lo.owner_id, o => o.owner_id, (lo, o) => new { lo.line_no, o.fname, o.pop_id, o.province_id, o.amphoe_id, o.tambon_id }).ToList();
                Assert.Equal(2, owners.Count);
                // The first owner gets province, district and subdistrict codes resolved from the
                // named places; the second is still linked under its own line number.
                Assert.Equal((1, "อาลี", "3960100000011", "96", "9602", "960201"), (owners[0].line_no, owners[0].fname, owners[0].pop_id, owners[0].province_id, owners[0].amphoe_id, owners[0].tambon_id));
                Assert.Equal((2, "ฟาตีมะ"), (owners[1].line_no, owners[1].fname));
            }
        }

        [Fact]
        public async Task Ns3AndNs3aHeadRowsBecomeLandsWithTheirOwners()
        {
            int year = CurrentYear();
            var client = app.Client();
            // The NS3 head row is marked by a text line_no rather than a number, and both rows
            // share deed NS3-1.
            await Upload(client, "/api/dol/upload/2", "ns3_no,line_no,book,page,rai,ngan,wa,subwa,pers_id,fname,lname\nNS3-1,หัว,7,8,0,3,10,0.25,3960100000021,มานะ,ใจดี\nNS3-1,2,7,8,0,3,10,0.25,3960100000022,มานี,ใจดี");
            await Upload(client, "/api/dol/upload/3", "ns3a_no,line_no,utm_airmap1,utm_airmap2,land_no,rai,ngan,wa,pers_id,fname,lname\nNS3A-1,1,51,36,12,1,0,0,3960100000031,ปิติ,ชูใจ\nNS3A-1,2,51,36,12,1,0,0,3960100000032,ชูใจ,ชูใจ");
            using (var db = new DatabaseContext())
            {
                // A land whose id is the staged row's key does not stop the import.
                int aid = db.DolNS3.Single(n => n.line_no == "หัว").ParcelId;
                // The land is added only when that id is free, so a rerun on the same database
                // does not fail here.
                if (db.Land.Find(aid) == null) db.Land.Add(new Land { lid = aid, dn = "NS3-other" });
                db.SaveChanges();
            }
            // Both imports are refused to role 200 before the authorised client runs them.
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200").GetAsync("/api/dol/importAll/ns3")).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200").GetAsync("/api/dol/importAll/ns3a")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dol/importAll/ns3")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dol/importAll/ns3a")).StatusCode);

            using (var db = new DatabaseContext())
            {
                var ns3 = db.Land.Single(l => l.dn == "NS3-1");
                // NS3 lands get type ต, book and page go into ln and lp, and wa 10 plus subwa 0.25
                // gives Wah 10.25.
                Assert.Equal((year, "ต", "7", "8", "10.25"), (ns3.annual.Value, ns3.l_type, ns3.ln, ns3.lp, ns3.Wah));
                // The head row's owner is the first owner line.
                Assert.Equal(1, db.LandOwner.Single(lo => lo.lid == ns3.lid).line_no);
                var ns3a = db.Land.Single(l => l.dn == "NS3A-1");
                // NS3A rw joins the two air map parts with a dash, and land_no becomes ln.
                Assert.Equal((year, "51-36", "12"), (ns3a.annual.Value, ns3a.rw, ns3a.ln));
                var holders = db.LandOwner.Where(lo => lo.lid == ns3.lid || lo.lid == ns3a.lid)
                    .Join(db.Owner, lo => lo.owner_id, o => o.owner_id, (lo, o) => o.pop_id).OrderBy(p => p).ToList();
                // Only the first owner of each file is linked: the person ids ending 021 and 031,
                // not 022 or 032.
                Assert.Equal(new[] { "3960100000021", "3960100000031" }, holders);
            }
        }

        [Fact]
        public async Task CondoImportMakesOneBuildingWithARoomAndOwnerAFirstLine()
        {
            // Called only for its seeding; the return value is not used here.
            CurrentYear();
            using (var db = new DatabaseContext())
            {
                // This unrelated owner is already in the table, and the room whose row has no
                // person id must not be linked to it.
                db.Owner.Add(new Owner { fname = "ไม่เกี่ยว", pop_id = "" });
                db.SaveChanges();
            }
            var client = app.Client();
            await Upload(client, "/api/dol/upload/condo",
                "reg_no,condo_name,bld_name,floor_no,room_no,area,person_id,title,fname,lname,line_no\n"
                + "CD-9,ทะเลงาม,A,3,301,32.5,3960100000041,นาย,สุข,สบาย,51\n"
                + "CD-9,ทะเลงาม,A,3,302,40,3960100000042,นาง,สม,สบาย,51\n"
                + "CD-9,ทะเลงาม,A,3,302,40,3960100000043,นาย,แสง,สบาย,52\n"
                + "CD-9,ทะเลงาม,A,4,401,30,,นาย,ไร้,บัตร,51\n");
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dol/importAll/condo")).StatusCode);

            using (var db = new DatabaseContext())
            {
                var condo = db.Condo.Single(c => c.reg_no == "CD-9");
                Assert.Equal(("ทะเลงาม", "A"), (condo.cd_name, condo.bld_name));
                var rooms = db.CondoRoom.Where(r => r.cdid == condo.cdid).OrderBy(r => r.address).ToList();
                // Three distinct room numbers give three rooms, each addressed by its room number.
                Assert.Equal(new[] { "301", "302", "401" }, rooms.Select(r => r.address));
                // area keeps the file's decimal value 32.5.
                Assert.Equal(32.5, rooms[0].area);
                var owners = db.CondoOwner.Where(co => co.cdr_id == rooms[0].cdrid || co.cdr_id == rooms[1].cdrid)
                    .Join(db.Owner, co => co.owner_id, o => o.owner_id, (co, o) => o.pop_id).OrderBy(p => p).ToList();
                Assert.Equal(new[] { "3960100000041", "3960100000042" }, owners);
                // The room without a person id is linked to an owner whose first name comes from
                // its row.
                Assert.Equal("ไร้", db.CondoOwner.Where(co => co.cdr_id == rooms[2].cdrid).Join(db.Owner, co => co.owner_id, o => o.owner_id, (co, o) => o.fname).Single());
            }
        }
    }
}
