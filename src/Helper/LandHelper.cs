/*
 * Reads land parcels, their buildings and land-use rows through one shared DatabaseContext and
 * turns them into display rows for a report. Parcel lookups return the first match or an empty
 * Land. getBuildingPDS joins each building to its type and, per building, calls getBUsedPDS for
 * its per-use areas. getLandUsedPDS and getLandUsedByLuid do the same job for land-use rows, with
 * getLandType and getLuType supplying labels. The conversion methods move areas between
 * rai-ngan-wa parts and single totals, and updatePrice writes the per-wa price and totals back to
 * each land-use row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LTax4.Models;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Helper
{
    /// <summary>
    /// Every query and update in the class goes through the context field, so one instance reads
    /// and writes through a single change tracker.
    /// </summary>
    public class LandHelper
    {
        /// <summary>
        /// Created once per helper and shared by every method; a DbContext is not thread-safe, so
        /// one helper should not be used by several threads at once.
        /// </summary>
        DatabaseContext context;
        public LandHelper()
        {
            context = new DatabaseContext();
        }

        /// <summary>
        /// Finds a parcel by year and document number. annual is converted to an int inside the
        /// query, so it has to be whole-number text.
        /// </summary>
        public Land getLandByDoc(String annual, String dn)
        {
            Land dat = new Land();
            var items = from m in context.Land
                        where m.annual == Convert.ToInt32(annual)
                        where m.dn.Equals(dn)
                        select m;
            // Count and First each run their own query. When nothing matches, the caller gets a
            // new, unsaved Land with default fields rather than null.
            if (items.Count() > 0)
            {
                return items.First();
            }
            return dat;
        }

        /// <summary>
        /// Same lookup as getLandByDoc, keyed on parcel_code, with the same empty-Land result when
        /// nothing matches.
        /// </summary>
        public Land getLandByPC(String annual, String pc)
        {
            Land dat = new Land();
            var items = from m in context.Land
                        where m.annual == Convert.ToInt32(annual)
                        where m.parcel_code.Equals(pc)
                        select m;
            if (items.Count() > 0)
            {
                return items.First();
            }
            return dat;
        }

        /// <summary>
        /// Builds one numbered report row per building on parcel lid; a parcel with no buildings
        /// gives an empty list.
        /// </summary>
        public List<BD_PDS> getBuildingPDS(int lid)
        {
            BD_PDS bt;
            List<BD_PDS> list = new List<BD_PDS>();

            // GroupJoin followed by DefaultIfEmpty is a left join. A building whose b_type is null
            // or matches no BuildingType still yields a row, with no type description. aid is cast
            // to int? so its key type matches the nullable b_type.
            var joined = (from m in context.Building
                         where m.ref_lid == lid
                         select m)
                .GroupJoin(context.BuildingType,
                o=>o.b_type,
                i=> (int?)i.aid, 
                (o,i) => new { c = o, d2 = i });
            // Flattens the join into only the columns the row needs, so the database does not have
            // to return whole entities.
            var items = joined.SelectMany(e=>e.d2.DefaultIfEmpty(),(e,f2)=>
                new
                {
                    bid = e.c.bid,
                    address = e.c.address,
                    bt_desc = f2.bt_desc,
                    b_material = e.c.b_material,
                    all_area = e.c.all_area,
                    build_year = e.c.build_year,
                    annual = e.c.annual
                });
            // Count runs one query and the foreach runs the query again, so the list reflects the
            // second read.
            if (items.Count() > 0)
            {
                // k numbers the rows from 1 in the order the query returns them, with no explicit
                // sort.
                int k = 1;
                foreach (var m in items)
                {
                    int sy = m.build_year;
                    // Building age in years, never below 1. For example, annual 2563 and
                    // build_year 2560 give 3, while a build_year of 2563 or later gives 1.
                    int years_num = m.annual - sy;
                        if (years_num <= 0)
                        {
                            years_num = 1;
                        }
                    bt = new BD_PDS();
                    bt.order = k;
                    bt.address = m.address;
                    bt.b_type_desc = m.bt_desc;
                    int b_material = m.b_material;

                    double? all_area = m.all_area;
                    bt.area = all_area.GetValueOrDefault().ToString();
                    // Material codes 1 to 4 map to fixed labels. Any other code leaves b_material
                    // null on the row.
                    if (b_material == 2)
                    {
                        bt.b_material = "ไม้";
                    }
                    if (b_material == 1)
                    {
                        bt.b_material = "คอนกรีต";
                    }
                    if (b_material == 3)
                    {
                        bt.b_material = "สังกะสี";
                    }
                    if (b_material == 4)
                    {
                        bt.b_material = "OTHER";
                    }
                    bt.count_year = Convert.ToString(years_num);

                    // One extra query per building for its use breakdown. The four strings are
                    // copied as getBUsedPDS formatted them, including null when the building has
                    // no use rows.
                    U_PDS usedBD = getBUsedPDS(m.bid);
                    bt.agri = usedBD.agri_area;
                    bt.living = usedBD.living_area;
                    bt.other = usedBD.other_area;
                    bt.waste = usedBD.waste_area;

                    list.Add(bt);
                    k++;
                }
            }
            return list;
        }

        /// <summary>
        /// Sums a building's BuildingUsed areas by used_type (1 agriculture, 2 living, 3 other, 4
        /// waste). If the building has no rows, every field of the result stays null.
        /// </summary>
        public U_PDS getBUsedPDS(int bid)
        {
            U_PDS u_pds = new U_PDS();
            var items = from m in context.BuildingUsed
                        where m.bid == bid
                        select m;
            if (items.Count() > 0)
            {
                u_pds.agri_area = "-";
                u_pds.living_area = "-";
                u_pds.other_area = "-";
                u_pds.waste_area = "-";
                u_pds.mix_area = "-";
                double agri = 0;
                double living = 0;
                double other = 0;
                double waste = 0;
                foreach (BuildingUsed m in items)
                {
                    // A null area counts as 0. Codes outside 1 to 4 are read but added to no
                    // total.
                    double area = Convert.ToDouble(m.area.GetValueOrDefault().ToString());
                    if (m.used_type == 1)
                    {
                        agri = agri + area;
                    }
                    if (m.used_type == 2)
                    {
                        living = living + area;
                    }
                    if (m.used_type == 3)
                    {
                        other = other + area;
                    }
                    if (m.used_type == 4)
                    {
                        waste = waste + area;
                    }
                }

                // Each total prints with thousands separators and two decimals; for example,
                // 1234.5 becomes "1,234.50". A total of zero or less prints "-". Building areas
                // are printed as summed, with no unit conversion, and mix_area stays "-" whenever
                // rows exist.
                if (agri > 0)
                {
                    u_pds.agri_area = string.Format("{0:#,0.00}", agri);
                }
                else
                {
                    u_pds.agri_area = "-";
                }

                if (living > 0)
                {
                    u_pds.living_area = string.Format("{0:#,0.00}", living);
                }
                else
                {
                    u_pds.living_area = "-";
                }

                if (other > 0)
                {
                    u_pds.other_area = string.Format("{0:#,0.00}", other);
                }
                else
                {
                    u_pds.other_area = "-";
                }

                if (waste > 0)
                {
                    u_pds.waste_area = string.Format("{0:#,0.00}", waste);
                }
                else
                {
                    u_pds.waste_area = "-";
                }
            }
            return u_pds;
        }

        /// <summary>
        /// Labels one land-use row by luid, combining its parcel's document type, its use type, its
        /// document number and its area.
        /// </summary>
        public LuLand getLandUsedByLuid(int luid)
        {
            LuLand luLand = new LuLand();
            // An inner join, so a land-use row whose lid matches no Land gives nothing, and the
            // result keeps null fields.
            var items = (from m in context.Landused
                         where m.luid.Equals(luid)
                         select m)
                        .Join(context.Land,
                        m => m.lid,
                        l => l.lid,
                        (m, l) => new
                        {
                            l_type = l.l_type,
                            parcel_code = l.parcel_code,
                            dn = l.dn,
                            lu_type = m.lu_type,
                            total_wa = m.total_wa
                        });

            // Each pass overwrites the same object, so if several rows come back, the last one
            // wins.
            foreach (var m in items)
            {
                // Either half can be empty when the code is unknown, leaving text such as "-" plus
                // the use label.
                luLand.l_type = getLandType(m.l_type) + "-" + getLuType(m.lu_type);
                luLand.no = m.dn;
                luLand.area = m.total_wa.ToString() + "  ตรว.";
            }
            return luLand;
        }

        /// <summary>
        /// Totals a parcel's land-use rows by lu_type, including type 5 (mixed), and returns each
        /// total in square wa as text. A parcel with no rows gives null fields.
        /// </summary>
        public U_PDS getLandUsedPDS(int lid)
        {
            U_PDS u_pds = new U_PDS();
            var items = from m in context.Landused
                        where m.lid.Equals(lid)
                        select m;
            if (items.Count() > 0)
            {
                u_pds.agri_area = "-";
                u_pds.living_area = "-";
                u_pds.other_area = "-";
                u_pds.waste_area = "-";
                u_pds.mix_area = "-";
                double agri = 0;
                double living = 0;
                double other = 0;
                double waste = 0;
                double mix_area = 0;
                string u_r, u_y, u_w;
                foreach (Landused m in items)
                {
                    u_r = m.u_r;
                    u_y = m.u_y;
                    u_w = m.u_w;
                    int r_num = 0, y_num = 0;
                    double w_num = 0;
                    // A null or empty part counts as 0. rai and ngan must be whole-number text and
                    // wa any number text; anything else makes Convert throw.
                    if (u_r != null && u_r != String.Empty)
                    {
                        r_num = Convert.ToInt32(u_r);
                    }

                    if (u_y != null && u_y != String.Empty)
                    {
                        y_num = Convert.ToInt32(u_y);
                    }

                    if (u_w != null && u_w != String.Empty)
                    {
                        w_num = Convert.ToDouble(u_w);
                    }

                    // Adds the parts in square metres (1 rai = 1600, 1 ngan = 400, 1 wa = 4). For
                    // example, 1 rai, 2 ngan and 30 wa give 2520, which the formatting below
                    // divides by 4 to print "630.00" square wa.
                    double area = (r_num * 1600) + (y_num * 400) + (w_num * 4);
                    if (m.lu_type == 1)
                    {
                        agri = agri + area;
                    }
                    if (m.lu_type == 2)
                    {
                        living = living + area;
                    }
                    if (m.lu_type == 3)
                    {
                        other = other + area;
                    }
                    if (m.lu_type == 4)
                    {
                        waste = waste + area;
                    }
                    if (m.lu_type == 5)
                    {
                        mix_area = mix_area + area;
                    }
                }

                // The division by 4 turns square metres back into square wa. A total of zero or
                // less prints "-".
                if (agri > 0)
                {
                    u_pds.agri_area = string.Format("{0:#,0.00}", agri / 4);
                }
                else
                {
                    u_pds.agri_area = "-";
                }

                if (living > 0)
                {
                    u_pds.living_area = string.Format("{0:#,0.00}", living / 4);
                }
                else
                {
                    u_pds.living_area = "-";
                }

                if (other > 0)
                {
                    u_pds.other_area = string.Format("{0:#,0.00}", other / 4);
                }
                else
                {
                    u_pds.other_area = "-";
                }

                if (waste > 0)
                {
                    u_pds.waste_area = string.Format("{0:#,0.00}", waste / 4);
                }
                else
                {
                    u_pds.waste_area = "-";
                }

                if (mix_area > 0)
                {
                    u_pds.mix_area = string.Format("{0:#,0.00}", mix_area / 4);
                }
                else
                {
                    u_pds.mix_area = "-";
                }

            }
            return u_pds;
        }

        /// <summary>
        /// Splits a square-metre area into rai, ngan and wa, returned in that order.
        /// </summary>
        public double[] convertArea(double area)
        {
            double[] param_arr = new double[3];
            // For example, 2523 square metres gives 1 rai (2523 / 1600, floored), then 923 left
            // over gives 2 ngan, and 123 is left for wa.
            double r = Math.Floor(area / 1600);
            double y = Math.Floor((area % 1600) / 400);
            // remain is non-zero only when the leftover is not a multiple of 4, meaning the wa
            // part has a fraction.
            double remain = ((area % 1600) % 400) % 4;

            double w = 0;
            if (remain > 0)
            {
                // With the leftover of 123, wa is 30.75, rounded to two decimals with halves going
                // away from zero. When remain is 0 the division is exact, so the else branch skips
                // rounding.
                w = Convert.ToDouble(Decimal.Round(Convert.ToDecimal(((area % 1600) % 400) / 4), 2, MidpointRounding.AwayFromZero));
            }
            else
            {
                w = Convert.ToDouble(Convert.ToDecimal(((area % 1600) % 400) / 4));
            }

            param_arr[0] = r;
            param_arr[1] = y;
            param_arr[2] = w;
            return param_arr;
        }

        /// <summary>
        /// Takes rai-ngan-wa text and returns total square wa (1 rai = 400 wa, 1 ngan = 100 wa).
        /// For example, "1", "2", "30" gives 530. A null part counts as 0, but empty or non-numeric
        /// text throws.
        /// </summary>
        public static double convert2Area(string r, string y, string w)
        {
            double r_area = Convert.ToDouble(r) * 400;
            double y_area = Convert.ToDouble(y) * 100;
            double w_area = Convert.ToDouble(w);
            return r_area + y_area + w_area;
        }

        /// <summary>
        /// The area as "rai-ngan-wa", each part read as convert2Area reads it. For example, "1",
        /// null, "50" gives "1-0-50".
        /// </summary>
        public static string convert2AreaString(string r, string y, string w)
        {
            return Convert.ToDouble(r) + "-" + Convert.ToDouble(y) + "-" + Convert.ToDouble(w);
        }

        /// <summary>
        /// The numbers that place a title deed on the land office map: map sheet, land number and
        /// survey page, as "rw-ln-sn".
        /// </summary>
        public static string convert2TN(Land l)
        {
            return l.rw + "-" + l.ln + "-" + l.sn;
        }

        /// <summary>
        /// Same arithmetic as convert2Area, but an empty part counts as 0, as in getLandUsedPDS.
        /// updatePrice uses it to compute each land-use row's total_wa.
        /// </summary>
        public double convertAreaToWa(string r, string y, string w)
        {
            double r_area = Convert.ToDouble(r == "" ? null : r) * 400;
            double y_area = Convert.ToDouble(y == "" ? null : y) * 100;
            double w_area = Convert.ToDouble(w == "" ? null : w);
            return r_area + y_area + w_area;
        }

        /// <summary>
        /// Maps a stored document-type code to its display label by exact string match. "OTHER"
        /// passes through unchanged.
        /// </summary>
        public string getLandType(String doc_type)
        {
            if (doc_type == "CH")
            {
                return "โฉนด";
            }
            else if (doc_type == "บ.ล.")
            {
                return "น.ส.๓";
            }
            else if (doc_type == "บ.ส.")
            {
                return "น.ส.๓ ก";
            }
            else if (doc_type == "บ.น.")
            {
                return "น.ส.๓ ข";
            }
            else if (doc_type == "นค")
            {
                return "น.ค.3";
            }
            else if (doc_type == "ส.ค.")
            {
                return "ส.ค.1&3.ก";
            }
            else if (doc_type == "ส.ท.")
            {
                return "ส.ท.1&3.ก";
            }
            else if (doc_type == "นค1")
            {
                return "น.ค.2";
            }
            else if (doc_type == "น.ส.2")
            {
                return "น.ส.2";
            }
            else if (doc_type == "หนังสือรับรองการทำธมมฯ")
            {
                return "หนังสือรับรอง";
            }
            else if (doc_type == "บัญชีกรรมสิทธิอสังหาริมิทรัพย์")
            {
                return "บ.ก.ม";
            }
            else if (doc_type == "หนังสือสำคัญของแผนที่เดินเสาหลักกฎหมายปกครอง")
            {
                return "แผนที่เดิน";
            }
            else if (doc_type == "OTHER")
            {
                return "OTHER";
            }
            else
            {
                // A null, unknown or differently spelled code gives an empty string.
                return String.Empty;
            }
        }

        /// <summary>
        /// The codes of getLandUsedPDS: 1 agriculture, 2 living, 3 other, 4 waste, 5 mixed. A null
        /// or out-of-range code gives an empty string.
        /// </summary>
        public string getLuType(Int32? lu_type)
        {
            if (lu_type == 1)
            {
                return "เกษตร";
            }
            else if (lu_type == 2)
            {
                return "ที่อยู่อาศัย";
            }
            else if (lu_type == 3)
            {
                return "OTHER";
            }
            else if (lu_type == 4)
            {
                return "ที่รกร้างว่างเปล่าหรือไม่ได้ทำประโยชน์ใดๆ";
            }
            else if (lu_type == 5)
            {
                return "ใช้ประโยชน์หลายประเภท";
            }
            return String.Empty;
        }

        /// <summary>
        /// Recomputes price_per_wa, total_wa and total_price for every land-use row of parcel lid
        /// from the parcel's price. lid must name an existing Land, because Find returns null
        /// otherwise and reading price would throw.
        /// </summary>
        public void updatePrice(int lid)
        {
            Land land = context.Land.Find(lid);
            double price = 0;
            // If price is null or not a number, TryParse leaves 0, so every row gets a total_price
            // of 0.
            double.TryParse(land.price, out price);
            var items = from m in context.Landused
                        where m.lid.Equals(lid)
                        select m;
            // ToList loads all rows before any update, so the saves inside the loop do not run
            // against an open query.
            foreach (Landused u in items.Select(o => o).ToList())
            {
                double total_wa = convertAreaToWa(u.u_r, u.u_y, u.u_w);
                // For example, rows of 1 rai, 2 ngan and 30 wa give total_wa 530, which at price
                // "1000" gives total_price 530000.
                double total_price = total_wa * price;
                u.price_per_wa = price;
                u.total_wa = total_wa;
                u.total_price = total_price;
                context.Landused.Update(u);
                // Saving inside the loop commits each row on its own. A failure partway leaves the
                // earlier rows already saved.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// One report row per building, filled by getBuildingPDS: the running number, labels, area
        /// text, age in years and the four use areas formatted by getBUsedPDS.
        /// </summary>
        public class BD_PDS
        {
            private int _order;
            private string _address;

            private string _b_type_desc;
            private string _b_material;
            private string _area;

            private string _agri;
            private string _living;
            private string _other;
            private string _waste;
            private string _count_year;
            public int order { get => _order; set => _order = value; }
            public string address { get => _address; set => _address = value; }
            public string b_type_desc { get => _b_type_desc; set => _b_type_desc = value; }
            public string b_material { get => _b_material; set => _b_material = value; }
            public string area { get => _area; set => _area = value; }
            public string agri { get => _agri; set => _agri = value; }
            public string living { get => _living; set => _living = value; }
            public string other { get => _other; set => _other = value; }
            public string waste { get => _waste; set => _waste = value; }
            public string count_year { get => _count_year; set => _count_year = value; }

        }

        /// <summary>
        /// A display summary of a single land-use row, filled by getLandUsedByLuid. l_type holds
        /// the combined document and use labels.
        /// </summary>
        public class LuLand
        {
            private string _l_type;
            private string _area;
            private string _no;

            public string l_type { get => _l_type; set => _l_type = value; }
            public string area { get => _area; set => _area = value; }
            public string no { get => _no; set => _no = value; }
        }

        /// <summary>
        /// Use-type area totals as display text, either a formatted number or "-". Building
        /// breakdowns leave mix_area as "-", while land-use breakdowns fill it from type 5.
        /// </summary>
        public class U_PDS
        {
            private int _luid;
            private string _agri_area;
            private string _living_area;
            private string _other_area;
            private string _waste_area;
            private string _mix_area;
            public int luid { get => _luid; set => _luid = value; }
            public string agri_area { get => _agri_area; set => _agri_area = value; }
            public string living_area { get => _living_area; set => _living_area = value; }
            public string other_area { get => _other_area; set => _other_area = value; }
            public string waste_area { get => _waste_area; set => _waste_area = value; }
            public string mix_area { get => _mix_area; set => _mix_area = value; }
        }
    }
}
