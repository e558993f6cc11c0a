/*
 * Reads reference and owner data through one Entity Framework context and shapes it into the view
 * models and strings that the rest of the program uses. Instance methods query the DatabaseContext
 * created in the constructor. Most of the read-only lists use AsNoTracking. The static helpers
 * need no database: a CSV-to-DataTable reader, a character-to-digit table, the owner code builder
 * that uses that table, and a local IPv4 lookup. Location lookups run over the Districts table,
 * and owner views combine Owner with OwnerDetailsView. Land-use rows are combined with building
 * prices from BuildingHelper to give an amount for each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using LTax4.Models;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Helper
{
    public class General
    {
        /// <summary>
        /// The one context that every instance method queries; the static methods never touch it.
        /// </summary>
        DatabaseContext db;
        public General() 
        {
            db = new DatabaseContext();
        } 

        /// <summary>
        /// Reads the whole file and makes the first line the column names. Every later line becomes
        /// one row, with fields matched to columns by position. Lines are split on '\n', less a '\r'
        /// at their end (a line break at the end of the file makes no row), and fields on every
        /// comma, with no quote handling.
        /// </summary>
        public static DataTable GetDataTableFromCSVFile(string csv_file_path)
        {
            DataTable csvData = new DataTable();
            csvData.Clear();

            IEnumerable<string[]> rows = File.ReadAllText(csv_file_path).TrimEnd('\r', '\n').Split('\n').Select(row => row.TrimEnd('\r').Split(','));

            int j, i;
            int count = 0;
            foreach (var row in rows)
            {
                // count only separates the first line, which supplies the column names, from the
                // data lines that follow.
                if (count == 0)
                {
                    for (i = 0; i < row.Length; i++)
                    {
                        // A header with the same name twice makes Columns.Add throw
                        // DuplicateNameException.
                        csvData.Columns.Add(row[i]);
                    }
                }
                else
                {
                    DataRow dr = csvData.NewRow();
                    for (j = 0; j < row.Length; j++)
                    {
                        // A data line with more fields than the header makes Columns[j] throw. A
                        // shorter line leaves its trailing columns as DBNull.
                        dr[csvData.Columns[j].ColumnName] = row[j];
                    }
                    csvData.Rows.Add(dr);
                }
                count++;

            }
            return csvData;
        }
    	public static int convertChar(string character)
        {
	        // The table is rebuilt on every call and maps single characters to digits 0 to 9, for
	        // example "1" to 1. A key assigned more than once keeps its last value, because the
	        // indexer overwrites rather than adds.
	        Dictionary<string, int> convert = new Dictionary<string, int>();
	        convert["1"] = 1;
	        convert["\u0E41"] = 1;
	        convert["\u0E40"] = 1;
	        convert["\u0E47"] = 1;
	        convert["\u0E48"] = 1;
	        convert["\u0E59"] = 2;
	        convert["\u0E4A"] = 2;
	        convert["\u0E4B"] = 2;
	        convert["\u0E49"] = 2;
	        convert["\u0E4C"] = 2;
	        convert["\u0E04"] = 3;
	        convert["\u0E05"] = 3;
	        convert["\u0E06"] = 3;
	        convert["\u0E2F"] = 3;
	        convert["\u0E30"] = 3;
	        convert["\u0E02"] = 4;
	        convert["\u0E07"] = 4;
	        convert["\u0E43"] = 4;
	        convert["\u0E44"] = 4;
	        convert["\u0E31"] = 4;
            convert["\u0E58"] = 5;
	        convert["\u0E55"] = 5;
	        convert["\u0E4D"] = 5;
	        convert["\u0E45"] = 5;
	        convert["\u0E4E"] = 5;
	        convert["\u0E08"] = 6;
	        convert["\u0E47"] = 6;
	        convert["\u0E54"] = 6;
	        convert["\u0E5A"] = 6;
	        convert["\u0E51"] = 6;
	        convert["\u0E4F"] = 7;
	        convert["\u0E0F"] = 7;
	        convert["\u0E41"] = 7;
	        convert["\u0E48"] = 7;
	        convert["\u0E49"] = 7;
	        convert["\u0E0C"] = 8;
	        convert["\u0E0D"] = 8;
	        convert["\u0E52"] = 8;
	        convert["\u0E5B"] = 8;
	        convert["\u0E20"] = 9;
	        convert["\u0E0B"] = 9;
	        convert["\u0E0E"] = 9;
	        convert["\u0E51"] = 9;
	        convert["\u0E50"] = 0;
	        convert["\u0E53"] = 0;
	        convert["\u0E52"] = 0;
            try
            {
                // A key not in the table raises KeyNotFoundException, and a null key raises
                // ArgumentNullException. Both are caught and turned into -1, the value that
                // callers check for "no digit".
                return convert[character];
            }catch(Exception)
            {
                return (-1);
            }		
        }

        /// <summary>
        /// For type 1 it builds a 12-character code: four characters from the first name, then
        /// "0000", then four digits from the last name. For types 2 to 8 it returns a fixed
        /// four-digit prefix followed by both arguments unchanged. Any other type, or type 1 with a
        /// null firstname, gives an empty string.
        /// </summary>
        public static string genCodePt4(int type, string firstname, string lastname)
        {
            int count;
            string pt4 = string.Empty;
            if (type == 1)
            {
                count = 0;

                string t_firstname = string.Empty;
                if (firstname != null)
                {
                    foreach (var ch in firstname)
                    {
                        var digit = convertChar(ch.ToString());
                        if (digit != -1)
                        {
                            // Only the first mapped character is kept as written; later mapped
                            // ones are replaced by their digit, and unmapped characters are
                            // skipped without counting. Example: firstname "1x1" keeps "1", skips
                            // "x", then adds digit 1, giving "11", which is padded to "1100".
                            if (count > 0)
                            {
                                t_firstname += digit.ToString();
                                count++;
                            }
                            else
                            {
                                t_firstname = ch.ToString();
                                count++;
                            }
                        }
                        // Stopping after four kept characters means t_firstname never exceeds four
                        // characters, so PadRight only ever fills.
                        if (count == 4) break;
                    }
                    t_firstname = t_firstname.PadRight(4, '0');


                    count = 0;
                    string t_lastname = string.Empty;
                    // A null lastname gives "0000", and every kept last-name character is a digit.
                    // With firstname "1x1" and a null lastname the code is "1100" + "0000" +
                    // "0000" = "110000000000".
                    if (lastname != null)
                    {
                        foreach (var ch in lastname)
                        {
                            int digit = convertChar(ch.ToString());
                            if (digit != -1)
                            {
                                t_lastname += digit.ToString();
                                count++;
                            }
                            if (count == 4) break;
                        }
                    }

                    t_lastname = t_lastname.PadRight(4, '0');
                    pt4 = t_firstname+"0000"+t_lastname;
                }
            }
            else if (type == 2) pt4 = "1760" + firstname + lastname;
            else if (type == 3) pt4 = "1655" + firstname + lastname;
            else if (type == 4) pt4 = "1725" + firstname + lastname;
            else if (type == 7) pt4 = "1659" + firstname + lastname;
            else if (type == 5) pt4 = "1635" + firstname + lastname;
            else if (type == 6) pt4 = "1501" + firstname + lastname;
            else if (type == 8) pt4 = "1691" + firstname + lastname;

            return pt4;
        }

        /// <summary>
        /// Returns the annual of a row flagged current == 1. If several are flagged, the last one
        /// enumerated wins, which depends on database order. With none, it returns 0.
        /// </summary>
        public int getCurrentYear()
        {
            int annual = 0;
            var query = from a in db.Annual
                        where a.current == 1
                        select new
                        {
                            annual = a.annual
                        };
            foreach (var q in query)
            {
                annual = q.annual;
            }
            return annual;
        }

        /// <summary>
        /// Takes tambon_id from the last Municipal row read, or returns an empty string when the
        /// table is empty.
        /// </summary>
        public string getCurrentTambon()
        {
            string current_tambon = string.Empty;
            var query = from a in db.Municipal
                        select new
                        {
                            tambon_id = a.tambon_id
                        };
            foreach (var q in query)
            {
                current_tambon = q.tambon_id;
            }
            return current_tambon;
        }

        /// <summary>
        /// The district name is matched by substring, so a short name can match several rows, and
        /// the first returned is used with no ordering. Count and FirstOrDefault run as two
        /// separate queries. Returns an empty string when nothing matches.
        /// </summary>
        public string getTambonCode(string amphoe_code, string tambon_name)
        {
            var query = from a in db.Districts
                        where a.amphoe_code.Equals(amphoe_code) && a.district.Contains(tambon_name)
                        select new
                        {
                            district_code = a.district_code
                        };
            string r_val = string.Empty;
            if (query != null && query.Count() > 0)
            {
                r_val = query.FirstOrDefault().district_code;
            }
            
            return r_val;
        }

        /// <summary>
        /// Uses the same substring-and-first-match rule as getTambonCode, over province names
        /// alone.
        /// </summary>
        public string getProvinceCode(string province_name)
        {
            var query = from a in db.Districts
                        where a.province.Contains(province_name)
                        select new
                        {
                            province_code = a.province_code
                        };
            string r_val = string.Empty;
            if (query != null && query.Count() > 0)
            {
                r_val = query.FirstOrDefault().province_code;
            }
                
            return r_val;
        }

        /// <summary>
        /// The amphoe name is matched by substring within the given province; returns an empty
        /// string when nothing matches.
        /// </summary>
        public string getAmphoeCode(string province_id, string amphoe_name)
        {
            var query = from a in db.Districts
                        where a.province_code.Equals(province_id) 
                        && a.amphoe.Contains(amphoe_name)
                        select new
                        {
                            amphoe_code = a.amphoe_code
                        };
            string r_val = string.Empty;
            if (query != null && query.Count() > 0)
            {
                r_val = query.FirstOrDefault().amphoe_code;
            }

            return r_val;
        }

        /// <summary>
        /// Never returns null: with no match it returns a new, empty Owner, so callers must check
        /// its fields rather than test for null.
        /// </summary>
        public Owner getOwnerByPersonID(string person_id)
        {
            var query = from a in db.Owner
                        where a.pop_id.Equals(person_id)
                        select a;
            Owner own = new Owner();
            if (query != null && query.Count() > 0)
            {
                own = query.FirstOrDefault();
            }
                
            return own;
        }

        /// <summary>
        /// Prefix, first name and last name must all match exactly. Like getOwnerByPersonID, it
        /// falls back to an empty Owner.
        /// </summary>
        public Owner getOwnerByName(string title,string fname, string lname)
        {
            var query = from a in db.Owner
                        where a.prefix.Equals(title) 
                        && a.fname.Equals(fname)
                        && a.lname.Equals(lname)
                        select a;
            Owner r_own = new Owner();
            if (query != null && query.Count() > 0)
            {
                r_own = query.FirstOrDefault();
            }
                
            return r_own;
        }

        /// <summary>
        /// The owner with the full name and the address written out from owner_details, or null
        /// when there is no such owner. The asset counts are left at 0.
        /// </summary>
        public OwnerDetail getOwnerDetail(int owner_id)
        {
            var owner = db.Owner.AsNoTracking().FirstOrDefault(o => o.owner_id == owner_id);
            if (owner == null)
            {
                return null;
            }
            // A missing view row becomes an empty view, so the tambon, amphoe and province parts
            // are left out of the address instead of throwing.
            var view = db.OwnerDetailsView.AsNoTracking().FirstOrDefault(o => o.owner_id == owner_id) ?? new OwnerDetailsView();
            string long_address = owner.address;
            // Each part is appended only when non-empty, with its label in front. owner.address
            // starts the string even when null, since concatenation treats null as empty.
            if (!string.IsNullOrEmpty(owner.moo)) long_address += " หมู่ที่ " + owner.moo;
            if (!string.IsNullOrEmpty(owner.soi)) long_address += " ซอย" + owner.soi;
            if (!string.IsNullOrEmpty(owner.road)) long_address += " ถนน" + owner.road;
            if (!string.IsNullOrEmpty(view.tambon_name)) long_address += " ตำบล/แขวง" + view.tambon_name;
            if (!string.IsNullOrEmpty(view.amphoe_name)) long_address += " อำเภอ/เขต" + view.amphoe_name;
            if (!string.IsNullOrEmpty(view.province_name)) long_address += " จังหวัด" + view.province_name;
            if (!string.IsNullOrEmpty(owner.zip_code)) long_address += " " + owner.zip_code;
            // name joins prefix and fname with no space between them, and puts one space before
            // lname.
            return new OwnerDetail
            {
                owner_id = owner.owner_id,
                owner_type = owner.o_type,
                pop_id = owner.pop_id,
                name = owner.prefix + owner.fname + " " + owner.lname,
                fname = owner.fname,
                lname = owner.lname,
                long_address = long_address,
                address = owner.address,
                MooNumber = owner.moo,
                SoiName = owner.soi,
                RoadName = owner.road,
                tambon_id = owner.tambon_id,
                amphoe_id = owner.amphoe_id,
                province_id = owner.province_id,
                codept4 = owner.codept4,
                zipcode = owner.zip_code
            };
        }

        /// <summary>
        /// The owners of a parcel in line order, each with its owner detail.
        /// </summary>
        public List<LandOwnerModel> getLandOwner(int lid)
        {
            var query = db.LandOwner.Where(o => o.lid == lid).OrderBy(o => o.line_no).AsNoTracking().ToList();
            List<LandOwnerModel> r_list = new List<LandOwnerModel>();
            foreach (var q in query)
            {
                // getOwnerDetail runs two queries per owner. owner_detail is null for a land_owner
                // line whose owner_id has no Owner row.
                r_list.Add(new LandOwnerModel { landOwner = q, owner_detail = getOwnerDetail(q.owner_id) });
            }
            return r_list;
        }

        public List<Sys_province> getProvince()
        {
            // Grouping by province_code gives one entry per province, with the name taken from the
            // group's first district row.
            var query = (from a in db.Districts
                         group a by a.province_code
                         into g
                         select new
                         {
                             province_id = g.FirstOrDefault().province_code,
                             province_name = g.Select(m => m.province).FirstOrDefault()
                         }).AsNoTracking();
            List<Sys_province> r_list = new List<Sys_province>();
            Sys_province loc;
            foreach (var q in query)
            {
                loc = new Sys_province();
                loc.province_id = q.province_id;
                loc.province_name = q.province_name;
                r_list.Add(loc);
            }
            // Sorted in memory with a th-TH comparer that ignores case. The amphoe and tambon
            // lists below come back in database order.
            return r_list.OrderBy(k => k.province_name, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), true)).ToList();
        }

        public List<Sys_amphoe> getAmphoe()
        {
            // One entry per amphoe_code, with the name and province taken from the group's first
            // row.
            var query = (from a in db.Districts
                         group a by a.amphoe_code
                         into g
                         select new
                         {
                             amphoe_id = g.FirstOrDefault().amphoe_code,
                             amphoe_name = g.Select(m => m.amphoe).FirstOrDefault(),
                             province_id = g.FirstOrDefault().province_code
                         }).AsNoTracking();
            List<Sys_amphoe> r_list = new List<Sys_amphoe>();
            Sys_amphoe loc;
            foreach (var q in query)
            {
                loc = new Sys_amphoe();
                loc.amphoe_id = q.amphoe_id;
                loc.amphoe_name = q.amphoe_name;
                loc.province_id = q.province_id;
                r_list.Add(loc);
            }
            return r_list;
        }

        public List<Sys_amphoe> getAmphoeByProvinceID(string province_id)
        {
            // Filters to one province before grouping, so only its amphoes come back. An unknown
            // code gives an empty list.
            var query = (from a in db.Districts
                        where a.province_code == province_id
                        group a by a.amphoe_code into g
                         select new
                         {
                             amphoe_id = g.FirstOrDefault().amphoe_code,
                             amphoe_name = g.Select(m => m.amphoe).FirstOrDefault(),
                             province_id = g.FirstOrDefault().province_code
                         }).AsNoTracking();

            List<Sys_amphoe> r_list = new List<Sys_amphoe>();
            Sys_amphoe loc;
            foreach (var q in query)
            {
                loc = new Sys_amphoe();
                loc.amphoe_id = q.amphoe_id;
                loc.amphoe_name = q.amphoe_name;
                loc.province_id = q.province_id;
                r_list.Add(loc);
            }
            return r_list;
        }

        public List<Sys_tambon> getTambon()
        {
            // One entry per district_code, with name, amphoe and zipcode from the group's first
            // row. A district whose rows differ in zipcode therefore reports just one.
            var query = (from a in db.Districts
                         group a by a.district_code
                         into g
                         select new
                         {
                             tambon_id = g.FirstOrDefault().district_code,
                             tambon_name = g.Select(m => m.district).FirstOrDefault(),
                             amphoe_id = g.Select(m => m.amphoe_code).FirstOrDefault(),
                             zipcode = g.Select(m => m.zipcode).FirstOrDefault()
                         }).AsNoTracking();

            List<Sys_tambon> r_list = new List<Sys_tambon>();
            Sys_tambon loc;
            foreach (var q in query)
            {
                loc = new Sys_tambon();
                loc.tambon_id = q.tambon_id;
                loc.tambon_name = q.tambon_name;
                loc.amphoe_id = q.amphoe_id;
                loc.zipcode = q.zipcode;
                r_list.Add(loc);
            }
            return r_list;
        }

        public List<Sys_tambon> getTambonByID(string amphoe_id)
        {
            // Works like getTambon but is limited to one amphoe_code; an unknown code gives an
            // empty list.
            var query = (from a in db.Districts
                         where a.amphoe_code == amphoe_id
                         group a by a.district_code into g
                         select new
                         {
                             tambon_id = g.FirstOrDefault().district_code,
                             tambon_name = g.Select(m => m.district).FirstOrDefault(),
                             amphoe_id = g.Select(m => m.amphoe_code).FirstOrDefault(),
                             zipcode = g.Select(m => m.zipcode).FirstOrDefault()
                         }).AsNoTracking();

            List<Sys_tambon> r_list = new List<Sys_tambon>();
            Sys_tambon loc;
            foreach (var q in query)
            {
                loc = new Sys_tambon();
                loc.tambon_id = q.tambon_id;
                loc.tambon_name = q.tambon_name;
                loc.amphoe_id = q.amphoe_id;
                loc.zipcode = q.zipcode;
                r_list.Add(loc);
            }
            return r_list;
        }

        public List<BuildingType> getBType()
        {
            int annual = getCurrentYear();
            var query = from a in db.BuildingType
                        select a;
            return query.AsNoTracking().ToList();
        }

        public List<Title_code> getTitle()
        {
            var query = from a in db.Title_code
                        select a;
            return query.AsNoTracking().ToList();
        }

        /// <summary>
        /// Needs at least one Municipal row; with none, the first use of municipal throws
        /// NullReferenceException. The location and name come from the first Municipal row. It also
        /// throws when GetLocalIPAddress finds no IPv4 address.
        /// </summary>
        public DefConfig getDefaultConfig()
        {
            // Every year in Annual, in database order, becomes the list of years. current_annual
            // is taken separately, from the current flag.
            var query = db.Annual.ToList();
            List<int> annual = new List<int>();
            foreach (var q in query)
            {
                annual.Add(q.annual);
            }
            DefConfig defc = new DefConfig();
            General gen = new General();
            defc.current_annual = gen.getCurrentYear();
            defc.extent = string.Empty;
            // Province, amphoe, tambon, organisation name and zip code all come from this single
            // row.
            var municipal = db.Municipal.FirstOrDefault();
            defc.province = municipal.province_id;
            defc.amphoe = municipal.amphoe_id;
            defc.tambon = municipal.tambon_id;
            defc.extent = "ทั่วทั้งเขตท้องที่";
            defc.annual = annual;
            defc.org_name = municipal.m_name;
            defc.zipcode = municipal.m_zipcode;
            defc.server_ip = GetLocalIPAddress();
            return defc;
        }

        public void getAllLand(int annual)
        {
            var query = from a in db.Land
                        where a.annual == ((int?)annual)
                        select a;
        }

        public List<LandusedModel> getLandUsed(int lid)
        {
            // Rows come in database order and are numbered from 1 in that order.
            var query = from a in db.Landused
                        where a.lid == lid
                        select a;

            List<LandusedModel> lum = new List<LandusedModel>();
            LandusedModel loc;
            int num = 0;
            foreach (var q in query)
            {
                loc = new LandusedModel();
                num = num + 1;
                loc.index = num;
                loc.luid = q.luid;
                // This first pass sets label and rate before the building prices are summed. The
                // pass after the sum runs last, so its values are the ones kept.
                if (q.lu_type == 1)
                {
                    loc.lu_type = "เพื่อเป็นที่อยู่อาศัย";
                    loc.rate = 0.01;
                }
                if (q.lu_type == 2)
                {
                    loc.lu_type = "ใช้ประกอบการเกษตร";
                    loc.rate = 0.02;
                }
                if (q.lu_type == 3)
                {
                    loc.lu_type = "ที่รกร้างว่างเปล่า (คร. นิยาม)";
                    loc.rate = 0.30;
                }
                if (q.lu_type == 4)
                {
                    loc.lu_type = "ที่รกร้างว่างเปล่า (ท้องถิน นิยาม)";
                    loc.rate = 0.30;
                }
                if (q.lu_type == 5)
                {
                    loc.lu_type = "อื่นๆ";
                }
                // Each empty part of area shows as "-", while u_r, u_y and u_w keep the raw
                // values. Example: r "2", y empty, w "50" gives "2---50".
                string r = !string.IsNullOrEmpty(q.u_r) ? q.u_r : "-";
                string y = !string.IsNullOrEmpty(q.u_y) ? q.u_y : "-";
                string w = !string.IsNullOrEmpty(q.u_w) ? q.u_w : "-";
                loc.u_r = q.u_r;
                loc.u_y = q.u_y;
                loc.u_w = q.u_w;
                loc.area = r + "-" + y + "-" + w;
                // owner_used values other than 1, 2 and 3 show as "-".
                string owner_used = "-";
                if (q.owner_used == 1) owner_used = "ใช้ประโยชน์เอง";
                else if (q.owner_used == 2) owner_used = "บุคคลในครอบครัว";
                else if (q.owner_used == 3) owner_used = "ให้ผู้อื่นใช้";

                loc.land_asset_price = Convert.ToDouble(q.total_price);

                // Adds the net price of every building linked to this land use by luid onto the
                // base used for the amount.
                BuildingHelper bh = new BuildingHelper();
                var bquery = bh.getBuildingByLuid(q.luid);
                foreach (var bq in bquery)
                {
                    loc.b_asset_price += Convert.ToDouble(bq.net_b_price);
                }

                // Rates after this pass: type 1 gets 0.01, 2 gets 0.03, 3 and 4 get 0.30, and 6
                // and 7 get 0.02. Type 5 gets only a label, and types 5 and others keep whatever
                // rate the model starts with.
                if (q.lu_type == 1)
                {
                    loc.lu_type = "เพื่อเป็นที่อยู่อาศัย";
                    loc.rate = 0.01;
                }
                if (q.lu_type == 2)
                {
                    loc.lu_type = "ใช้ประกอบการเกษตร";
                    loc.rate = 0.03;
                }
                if (q.lu_type == 6)
                {
                    loc.lu_type = "ที่รกร้างว่างเปล่า (ตร.ม.)";
                    loc.rate = 0.02;
                }
                if (q.lu_type == 7)
                {
                    loc.lu_type = "ที่รกร้างว่างเปล่า (บ้านจัดสรร)";
                    loc.rate = 0.02;
                }
                if (q.lu_type == 3)
                {
                    loc.lu_type = "ที่รกร้างว่างเปล่า (คร. นิยาม)";
                    loc.rate = 0.30;
                }
                if (q.lu_type == 4)
                {
                    loc.lu_type = "ที่รกร้างว่างเปล่า (ท้องถิน นิยาม)";
                    loc.rate = 0.30;
                }
                if (q.lu_type == 5)
                {
                    loc.lu_type = "อื่นๆ";
                }

                // rate is a percentage, hence the division by 100. Example: a land price of
                // 1,000,000 plus buildings of 500,000 at type 2's 0.03 gives 1,500,000 × 0.03 /
                // 100 = 450.
                loc.netall_tax_prices = ((loc.land_asset_price + loc.b_asset_price) * loc.rate) / 100;
                loc.who_used = owner_used;
                loc.notes = q.lu_notes;
                lum.Add(loc);
            }
            return lum;
        }

        /// <summary>
        /// The buildings on a parcel (ref_lid), numbered from 1, with their type description.
        /// </summary>
        public List<BuildingList> getBuildingList(int lid)
        {
            return getBuildingList(db.Building.Where(b => b.ref_lid == lid));
        }

        /// <summary>
        /// The buildings on a land use (ref_luid), numbered from 1, with their type description.
        /// </summary>
        public List<BuildingList> getBuildingListByLuid(int luid)
        {
            return getBuildingList(db.Building.Where(b => b.ref_luid == luid));
        }

        private List<BuildingList> getBuildingList(IQueryable<Building> buildings)
        {
            // Left join on building type: a building whose b_type has no matching aid still
            // appears, with a null building_type.
            var query = from b in buildings.AsNoTracking()
                        join t in db.BuildingType on b.b_type equals (int?)t.aid into bt
                        from t in bt.DefaultIfEmpty()
                        select new { b, bt_desc = t.bt_desc };
            List<BuildingList> r_list = new List<BuildingList>();
            int num = 1;
            foreach (var q in query)
            {
                // no counts from 1 in query order, and area is all_area turned into text.
                r_list.Add(new BuildingList { no = num++, bid = q.b.bid, address = q.b.address, building_type = q.bt_desc, room = q.b.no_room, floor = q.b.no_floor, area = q.b.all_area.ToString() });
            }
            return r_list;
        }

        public List<SignList> getSignList(string parcel_code,int annual)
        {
            // Only the empty string short-circuits to an empty list; a null parcel_code still goes
            // on to the query.
            if(parcel_code != string.Empty)
            {
                var query = from a in db.Signboards
                            where a.annual == ((int?)annual)
                            && a.parcel_code.Equals(parcel_code)
                            select a;
                List<SignList> lstr = new List<SignList>();
                int num = 1;
                SignList loc;
                foreach (var q in query)
                {
                    loc = new SignList();
                    loc.id = q.id;
                    loc.no = num;num++;
                    loc.sign_desc = q.s_desc;
                    lstr.Add(loc);
                }
                return lstr;
            }
            return new List<SignList>();
        }

        /// <summary>
        /// Returns the first IPv4 address in the order DNS lists them for this host. IPv6 addresses
        /// are skipped, and an exception is thrown when there is no IPv4 address.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            throw new Exception("Local IP Address Not Found!");
        }


        /// <summary>
        /// Throws NullReferenceException when Municipal has no rows.
        /// </summary>
        public string getMunicipal()
        {
            var query = db.Municipal.FirstOrDefault();
            return query.m_name;
        }
        public string getMunicipalLong()
        {
            // An inner join: if the municipal tambon_id has no Districts row, or Municipal is
            // empty, query is null and the return line throws. A null amphoe or province becomes
            // "", so the joined text stays in its fixed format.
            var query = (from m in db.Municipal
                                    join a in db.Districts on m.tambon_id equals a.district_code 
                                    select new
                                    {
                                        m_name = m.m_name,
                                        amphoe = a.amphoe == null ? "" : a.amphoe,
                                        province = a.province == null ? "" : a.province
                                    }).FirstOrDefault();
            return query.m_name + " " + query.amphoe + " จ" + query.province;
        }

        /// <summary>
        /// Only 2, 3 and 4 have labels; null, 1 and any other value give an empty string.
        /// </summary>
        public string condoUsedType(int? use_type)
        {
            if (use_type == 2) return "เพื่ออยู่อาศัย";
            else if (use_type == 3) return "เพื่อการพาณิชย์";
            else if (use_type == 4) return "อื่นๆ";
            else return string.Empty;
        }
        /// <summary>
        /// Counts the owner's parcels (through land_owner), buildings, signboards and condo rooms
        /// of the year.
        /// </summary>
        public ListNumAsset getNumProperty(int owner_id, int annual)
        {
            ListNumAsset num = new ListNumAsset();
            // Distinct counts each parcel once, even when the owner has several land_owner lines
            // on it.
            num.land = (from lo in db.LandOwner join l in db.Land on lo.lid equals l.lid
                        where lo.owner_id == owner_id && l.annual == annual select l.lid).Distinct().Count();
            // Buildings and signboards are counted by their own owner column, not through a link
            // table.
            num.building = db.Building.Count(b => b.oid == owner_id && b.annual == annual);
            num.signboard = db.Signboards.Count(b => b.owner_id == owner_id && b.annual == annual);
            // Each room is counted once, even with several condo_owner lines for this owner.
            // license is never set here, so it stays 0.
            num.condo = (from co in db.CondoOwner join r in db.CondoRoom on co.cdr_id equals r.cdrid
                         where co.owner_id == owner_id && r.annual == annual select r.cdrid).Distinct().Count();
            return num;
        }
	/// <summary>
	/// Holds the asset counts for one owner, filled in by getNumProperty; each property only reads
	/// and writes its backing field, and all start at 0.
	/// </summary>
	public class ListNumAsset
        {
            private int _land, _building, _signboard, _license, _condo;
            public ListNumAsset()
            {

            }

            public int land
            {
                get
                {
                    return _land;
                }
                set
                {
                    _land = value;
                }
            }
            public int building
            {
                get
                {
                    return _building;
                }
                set
                {
                    _building = value;
                }
            }
            public int signboard
            {
                get
                {
                    return _signboard;
                }
                set
                {
                    _signboard = value;
                }
            }
            public int license
            {
                get
                {
                    return _license;
                }
                set
                {
                    _license = value;
                }
            }
            public int condo
            {
                get
                {
                    return _condo;
                }
                set
                {
                    _condo = value;
                }
            }
        }
    }
}
