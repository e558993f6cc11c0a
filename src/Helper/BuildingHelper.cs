/*
 * Reads building records through a DatabaseContext that each instance creates for itself, and maps
 * material codes and building type ids to display text. It also turns a structure type and an age
 * in years into a depreciation percentage, using three built-in tables. Besides that context and
 * the tables, the methods share no state. Each one queries or computes on its own and returns a
 * fresh list, string or int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LTax4.Models;

namespace LTax4.Helper
{
    public class BuildingHelper
    {
        /// <summary>
        /// Created in the constructor; each BuildingHelper therefore works on its own separate
        /// context rather than one passed in.
        /// </summary>
        private DatabaseContext context;

        /// <summary>
        /// Cumulative percentages for type 1, keyed by year: they rise by 1 a year up to year 10,
        /// then by 2 a year, reaching 76 at year 43. These arrays are public and mutable, so any
        /// change a caller makes alters what depreciation returns.
        /// </summary>
        public BdpRate[] bm_type1 = new[] {
                new BdpRate{ year = 1,percent = 1},
                new BdpRate{ year = 2, percent = 2},
                new BdpRate{ year = 3, percent = 3},
                new BdpRate{ year = 4, percent = 4},
                new BdpRate{ year = 5, percent = 5},
                new BdpRate{ year = 6, percent = 6},
                new BdpRate{ year = 7, percent = 7},
                new BdpRate{ year = 8, percent = 8},
                new BdpRate{ year = 9, percent = 9},
                new BdpRate{ year = 10, percent = 10},
                new BdpRate{ year = 11, percent = 12},
                new BdpRate{ year = 12, percent = 14},
                new BdpRate{ year = 13, percent = 16},
                new BdpRate{ year = 14, percent = 18},
                new BdpRate{ year = 15, percent = 20},
                new BdpRate{ year = 16, percent = 22},
                new BdpRate{ year = 17, percent = 24},
                new BdpRate{ year = 18, percent = 26},
                new BdpRate{ year = 19, percent = 28},
                new BdpRate{ year = 20, percent = 30},
                new BdpRate{ year = 21, percent = 32},
                new BdpRate{ year = 22, percent = 34},
                new BdpRate{ year = 23, percent = 36},
                new BdpRate{ year = 24, percent = 38},
                new BdpRate{ year = 25, percent = 40},
                new BdpRate{ year = 26, percent = 42},
                new BdpRate{ year = 27, percent = 44},
                new BdpRate{ year = 28, percent = 46},
                new BdpRate{ year = 29, percent = 48},
                new BdpRate{ year = 30, percent = 50},
                new BdpRate{ year = 31, percent = 52},
                new BdpRate{ year = 32, percent = 54},
                new BdpRate{ year = 33, percent = 56},
                new BdpRate{ year = 34, percent = 58},
                new BdpRate{ year = 35, percent = 60},
                new BdpRate{ year = 36, percent = 62},
                new BdpRate{ year = 37, percent = 64},
                new BdpRate{ year = 38, percent = 66},
                new BdpRate{ year = 39, percent = 68},
                new BdpRate{ year = 40, percent = 70},
                new BdpRate{ year = 41, percent = 72},
                new BdpRate{ year = 42, percent = 74},
                new BdpRate{ year = 43, percent = 76},
            };

        /// <summary>
        /// Type 2 rises by 2 a year up to year 5, by 4 up to year 15, then by 5, reaching 85 at
        /// year 22.
        /// </summary>
        public BdpRate[] bm_type2 = new[] {
                new BdpRate{ year = 1,percent = 2},
                new BdpRate{ year = 2, percent = 4},
                new BdpRate{ year = 3, percent = 6},
                new BdpRate{ year = 4, percent = 8},
                new BdpRate{ year = 5, percent = 10},
                new BdpRate{ year = 6, percent = 14},
                new BdpRate{ year = 7, percent = 18},
                new BdpRate{ year = 8, percent = 22},
                new BdpRate{ year = 9, percent = 26},
                new BdpRate{ year = 10, percent = 30},
                new BdpRate{ year = 11, percent = 34},
                new BdpRate{ year = 12, percent = 38},
                new BdpRate{ year = 13, percent = 42},
                new BdpRate{ year = 14, percent = 46},
                new BdpRate{ year = 15, percent = 50},
                new BdpRate{ year = 16, percent = 55},
                new BdpRate{ year = 17, percent = 60},
                new BdpRate{ year = 18, percent = 65},
                new BdpRate{ year = 19, percent = 70},
                new BdpRate{ year = 20, percent = 75},
                new BdpRate{ year = 21, percent = 80},
                new BdpRate{ year = 22, percent = 85},
            };

        /// <summary>
        /// Type 3 rises by 3 a year up to year 5, by 5 up to year 15, then by 7, reaching 93 at
        /// year 19.
        /// </summary>
        public BdpRate[] bm_type3 = new[] {
                new BdpRate{ year = 1,percent = 3},
                new BdpRate{ year = 2, percent = 6},
                new BdpRate{ year = 3, percent = 9},
                new BdpRate{ year = 4, percent = 12},
                new BdpRate{ year = 5, percent = 15},
                new BdpRate{ year = 6, percent = 20},
                new BdpRate{ year = 7, percent = 25},
                new BdpRate{ year = 8, percent = 30},
                new BdpRate{ year = 9, percent = 35},
                new BdpRate{ year = 10, percent = 40},
                new BdpRate{ year = 11, percent = 45},
                new BdpRate{ year = 12, percent = 50},
                new BdpRate{ year = 13, percent = 55},
                new BdpRate{ year = 14, percent = 60},
                new BdpRate{ year = 15, percent = 65},
                new BdpRate{ year = 16, percent = 72},
                new BdpRate{ year = 17, percent = 79},
                new BdpRate{ year = 18, percent = 86},
                new BdpRate{ year = 19, percent = 93},
            };

        public BuildingHelper()
        {
            this.context = new DatabaseContext();
        }

        /// <summary>
        /// Whatever annual and oid hold, the caller receives the empty list created on the next
        /// line, since nothing is ever added to it.
        /// </summary>
        public List<Building> getBuildingByOid(string annual, String oid)
        {
            var buildings = new List<Building>();
            // The count computed here is not stored anywhere.
            context.Building.Where(l => l.annual == Convert.ToInt32(annual)).Select(l => l).Count();
            return buildings;
        }

        /// <summary>
        /// The match is exact and case-sensitive: R, T, lowercase y and the Thai key map to text,
        /// while "r", "Y", null or anything else gives an empty string. T and the Thai key map to
        /// the same text.
        /// </summary>
        public string getMaterial(String mtype)
        {
            if (mtype == "R")
            {
                return "คอนกรีตเสริมเหล็ก";
            }
            if (mtype == "T")
            {
                return "ไม้ถาวร";
            }
            if (mtype == "y")
            {
                return "ครึ่งตึกครึ่งไม้";
            }
            if (mtype == "ไม้")
            {
                return "ไม้ถาวร";
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns every building whose ref_luid equals luid, or an empty list when none match.
        /// </summary>
        public List<Building> getBuildingByLuid(int luid)
        {
            var buildings = new List<Building>();
            // Each row is wrapped in an anonymous object and then unwrapped in the loop, so the
            // list ends up holding the Building entities themselves.
            var b = this.context.Building.Where(l => l.ref_luid == luid).Select(l => new { c = l }).ToList();
            foreach (var i in b)
            {
                buildings.Add(i.c);
            }
            return buildings;
        }

        /// <summary>
        /// An id that is null or unknown gives an empty string, as getMaterial does.
        /// </summary>
        public String getBuildingType(int? b_type_id)
        {
            var b = this.context.BuildingType.Find(b_type_id);
            return b == null ? string.Empty : b.bt_desc;
        }

        public void checkBuildingHaveBu(int year)
        {
            // Collects the bid of each building in that year that no BuildingUsed row references
            // by bid. The list stays local, and the method returns nothing.
            var bs = this.context.Building.Where(l => l.annual == year).Where(l => !this.context.BuildingUsed.Any(b => b.bid == l.bid)).Select(l => l.bid).ToList();
        }

        /// <summary>
        /// Types other than 1, 2 or 3 fall through every branch and give 0.
        /// </summary>
        public int depreciation(int type, int year)
        {
            int dep = 0;
            if (type == 1)
            {
                // Below 43 the year is looked up in the table, and at 43 or above the cap applies.
                // The table's year-43 entry equals that cap, so the result is the same either way.
                if (year < 43)
                {
                    // A year of 0 or less matches no entry, and FirstOrDefault then gives 0.
                    dep = bm_type1.Where(l => l.year == year).Select(l => l.percent).FirstOrDefault();
                }
                else
                {
                    // Example: depreciation(1, 50) returns 76, the same value as year 43.
                    dep = 76;
                }
            }
            if (type == 2)
            {
                if (year < 22)
                {
                    // Example: depreciation(2, 10) finds the year-10 entry and returns 30.
                    dep = bm_type2.Where(l => l.year == year).Select(l => l.percent).FirstOrDefault();
                }
                else
                {
                    // Example: depreciation(2, 30) returns the cap of 85.
                    dep = 85;
                }
            }
            if (type == 3)
            {
                if (year < 19)
                {
                    dep = bm_type3.Where(l => l.year == year).Select(l => l.percent).FirstOrDefault();
                }
                else
                {
                    // For type 3, ages from 19 upward all return 93.
                    dep = 93;
                }
            }
            return dep;
        }

        /// <summary>
        /// Pairs an age in years with the cumulative depreciation percent for that age.
        /// </summary>
        public class BdpRate
        {
            private int _year;
            private int _percent;

            public int year { get => _year; set => _year = value; }
            public int percent { get => _percent; set => _percent = value; }
        }
    }
}
