/*
 * Staging-row entity for the tmp_condo table that also imports those rows into condo, room, owner
 * and ownership records. condoImport reads the staged rows whose line_no is "51". For each row it
 * finds or adds the building through condoUpdateOrCreate, adds a Cd_room, finds or adds the person
 * through ownerUpdateOrCreate, then adds a Condo_owner linking room and owner. Every step uses the
 * one DatabaseContext built in the constructor. Each step saves before the next, so the key it
 * gets can be used by the following step.
 */
using LTax4.Helper;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Transactions;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace LTax4.Models
{
    [Table("tmp_condo")]
    public class DolCondo
    {
        private int _aid;
        private string _province;
        private string _reg_no;
        private string _condo_name;
        private string _bld_name;
        private string _floor_no;
        private string _room_no;
        private string _area;

        private string _person_id;
        private string _title;
        private string _fname;
        private string _lname;

        private string _line_no;

        private string _own_no;
        private string _own_moo;
        private string _own_soi;
        private string _own_village;
        private string _own_road;
        private string _own_tambol;
        private string _own_amphur;
        private string _own_province;
        private string _own_tel;

        /// <summary>
        /// One context per instance; every query, Add and save in the import methods goes through
        /// it.
        /// </summary>
        private readonly DatabaseContext _context;

        public DolCondo()
        {
            _context = new DatabaseContext();
        }

        [System.ComponentModel.DataAnnotations.Key]
        public int aid
        {
            get
            {
                return _aid;
            }
            set
            {
                _aid = value;
            }
        }
        public string province
        {
            get
            {
                return _province;
            }
            set
            {
                _province = value;
            }
        }
        /// <summary>
        /// Together with bld_name this is the pair condoUpdateOrCreate matches on to reuse an
        /// existing condo.
        /// </summary>
        public string reg_no
        {
            get
            {
                return _reg_no;
            }
            set
            {
                _reg_no = value;
            }
        }
        public string condo_name
        {
            get
            {
                return _condo_name;
            }
            set
            {
                _condo_name = value;
            }
        }
        public string bld_name
        {
            get
            {
                return _bld_name;
            }
            set
            {
                _bld_name = value;
            }
        }
        public string floor_no
        {
            get
            {
                return _floor_no;
            }
            set
            {
                _floor_no = value;
            }
        }
        public string room_no
        {
            get
            {
                return _room_no;
            }
            set
            {
                _room_no = value;
            }
        }
        /// <summary>
        /// Held as text; condoImport parses it to a double and uses 0 when it does not parse.
        /// </summary>
        public string area
        {
            get
            {
                return _area;
            }
            set
            {
                _area = value;
            }
        }

        /// <summary>
        /// When non-empty the owner is looked up by this id; when null or empty the lookup falls
        /// back to title and names.
        /// </summary>
        public string person_id
        {
            get
            {
                return _person_id;
            }
            set
            {
                _person_id = value;
            }
        }

        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string fname
        {
            get
            {
                return _fname;
            }
            set
            {
                _fname = value;
            }
        }

        public string lname
        {
            get
            {
                return _lname;
            }
            set
            {
                _lname = value;
            }
        }

        /// <summary>
        /// Only rows whose value is exactly "51" are picked up by condoImport.
        /// </summary>
        public string line_no
        {
            get
            {
                return _line_no;
            }
            set
            {
                _line_no = value;
            }
        }

        public string own_no
        {
            get
            {
                return _own_no;
            }
            set
            {
                _own_no = value;
            }
        }

        public string own_moo
        {
            get
            {
                return _own_moo;
            }
            set
            {
                _own_moo = value;
            }
        }

        public string own_soi
        {
            get
            {
                return _own_soi;
            }
            set
            {
                _own_soi = value;
            }
        }

        public string own_village
        {
            get
            {
                return _own_village;
            }
            set
            {
                _own_village = value;
            }
        }

        public string own_road
        {
            get
            {
                return _own_road;
            }
            set
            {
                _own_road = value;
            }
        }

        /// <summary>
        /// own_tambol, own_amphur and own_province are names that ownerUpdateOrCreate turns into
        /// codes through the districts table.
        /// </summary>
        public string own_tambol
        {
            get
            {
                return _own_tambol;
            }
            set
            {
                _own_tambol = value;
            }
        }
        public string own_amphur
        {
            get
            {
                return _own_amphur;
            }
            set
            {
                _own_amphur = value;
            }
        }
        public string own_province
        {
            get
            {
                return _own_province;
            }
            set
            {
                _own_province = value;
            }
        }

        public string own_tel
        {
            get
            {
                return _own_tel;
            }
            set
            {
                _own_tel = value;
            }
        }

        /// <summary>
        /// Returns the cdid of the first condo whose reg_no and bld_name both equal the staged
        /// row's, or adds a new condo and returns its freshly saved key.
        /// </summary>
        private int condoUpdateOrCreate(DolCondo item) 

        {

            General gen = new General();
            // The new condo gets the annual and tambon_id from General, not from the staged row.
            int annual = gen.getCurrentYear();
            string current_tambon = gen.getCurrentTambon();

            

            // The query is deferred: Count runs it once and the foreach runs it again.
            var matchingCondos = _context.Condo
                .Where(c => c.reg_no.Equals(item.reg_no))
                .Where(c => c.bld_name.Equals(item.bld_name))
                .Select(c => c);

            // With several matches the first one the query yields wins, and no order is given.
            if (matchingCondos.Count() > 0)
            {
                foreach (var x in matchingCondos)
                {
                    return x.cdid;
                }
            }
            else
            {
                //create condo;
                Condo condo = new Models.Condo();
                condo.annual = annual;
                condo.bld_name = item.bld_name;
                condo.reg_no = item.reg_no; 
                condo.tambon_id = current_tambon;
                condo.cd_name = item.condo_name;
                condo.create_at = DateTime.Now;

                _context.Condo.Add(condo);
                // The save has to come before reading cdid, because a store-generated key is only
                // set on the object after the save.
                _context.BulkSaveChanges();
                return condo.cdid;
            }

            // Reached only when Count found rows but the second run of the query yields none.
            return 0;
        }

        /// <summary>
        /// Import loop; each staged row adds one room, at most one new owner and one ownership
        /// link, and each save is committed on its own, so a failure part-way leaves earlier rows
        /// saved.
        /// </summary>
        public void condoImport()
        {
            // AsNoTracking keeps the staged rows out of the tracker that the saves below flush.
            // ToList reads them all before the loop starts adding rows.
            var stagedRows = _context.DolCondo
                .AsNoTracking()
                .Where(f => f.line_no.Equals("51"))
                .ToList();

            General gen = new General();
            // Read once and used for every room made in this run.
            int annual = gen.getCurrentYear();

            foreach (var row in stagedRows)
            {
                //update or create condo;
                int _cdid = condoUpdateOrCreate(row);

                //create condo room;
                Cd_room cd_room = new Cd_room();
                cd_room.annual = annual;
                cd_room.cdid = _cdid;
                // double.TryParse uses the current culture and leaves 0 on failure; "35.5" gives
                // 35.5 where the culture's decimal separator is a dot, and "abc" gives 0.
                double area = 0.00;
                double.TryParse(row.area, out area);

                cd_room.area = area;
                // The room's area and total_area both get the same parsed value.
                cd_room.total_area = area;
                cd_room.floor = row.floor_no;
                cd_room.address = row.room_no;
                cd_room.use_type = 2; //พักอาศัย
                cd_room.main_building = 3; //อาคารชุด
                cd_room.create_at = DateTime.Now;
                _context.CondoRoom.Add(cd_room);
                // Saved here so cd_room.cdrid holds its key before the Condo_owner below uses it.
                _context.SaveChanges();

                //create owner
                int owner_id = ownerUpdateOrCreate(row.title, row.fname, row.lname
                    , row.person_id, row.own_no, row.own_moo, row.own_soi, row.own_road, row.own_tambol, row.own_amphur, row.own_province
                    , row.own_tel);

                //create condo owner;
                Condo_owner cd_owner = new Condo_owner();
                // Always 1, whatever line_no the staged row carries.
                cd_owner.line_no = 1;
                cd_owner.owner_id = owner_id;
                cd_owner.cdr_id = cd_room.cdrid;
                _context.CondoOwner.Add(cd_owner);
                _context.BulkSaveChanges();

            }
        }

        /// <summary>
        /// Returns the owner_id of an existing owner found by pop_id, or by title and names when
        /// pop_id is empty. Otherwise it resolves the address names to codes and creates a new
        /// owner, returning 0 only if none is found or made.
        /// </summary>
        private int ownerUpdateOrCreate(string title, string fname, string lname, string pop_id, string address_no, string moo
            , string soi, string road, string tambon, string amphoe, string province, string tel)
        {
            // The whole districts table is read on every call, so the lookups below run in memory
            // with ordinal, case-sensitive string Equals.
            var _allDistrict = _context.Districts.AsNoTracking()
                .ToList();
            int _owner_id = 0;
            General gen = new General();

            if (!string.IsNullOrEmpty(pop_id))
            {
                var owner = gen.getOwnerByPersonID(pop_id);

                if (owner != null)
                {
                    _owner_id = owner.owner_id;
                }
            }
            else
            {
                var owner = gen.getOwnerByName(title, fname, lname);
                if (owner != null)
                {
                    _owner_id = owner.owner_id;
                }
            }

            // A zero id means the lookup found nobody, so a new owner is built.
            if (_owner_id == 0)
            {
                // Each code stays empty when its name is missing or unmatched, and later lookups
                // then compare against that empty code.
                string province_code = string.Empty;
                string amphoe_code = string.Empty;
                string tambon_code = string.Empty;

                if (!string.IsNullOrEmpty(province))
                {
                    try
                    {
                        // The first row whose province name matches supplies province_code.
                        var get = _allDistrict.Where(p => p.province.Equals(province)).FirstOrDefault();

                        if (get != null)
                            province_code = get.province_code;
                    }
                    catch (NullReferenceException)
                    { }
                }

                if (!string.IsNullOrEmpty(amphoe))
                {
                    try
                    {
                        // Scoped by province_code, so the same amphoe name under two provinces
                        // resolves to the right code.
                        var get = _allDistrict.Where(x => x.province_code.Equals(province_code) && x.amphoe.Equals(amphoe)).FirstOrDefault();

                        if (get != null)
                            amphoe_code = get.amphoe_code;
                    }
                    catch (NullReferenceException)
                    { }
                }

                if (!string.IsNullOrEmpty(tambon))
                {
                    try
                    {
                        // Needs all three of province_code, amphoe_code and the district name to
                        // match; get is null when none does.
                        var get = _allDistrict.Where(x => x.province_code.Equals(province_code) && x.amphoe_code.Equals(amphoe_code) && x.district.Equals(tambon))
                            .Select(d => d.district_code)
                            .FirstOrDefault();

                        if (get != null)
                            tambon_code = get;
                    }
                    catch (NullReferenceException)
                    { }
                }

                // The village argument is always string.Empty here.
                var newOwner = createOwner(title, fname, lname, pop_id,
                    province_code, amphoe_code, tambon_code,
                    address_no, road, moo, string.Empty, soi, tel);

                if (newOwner != null)
                {
                    _owner_id = newOwner.owner_id;
                }
            }

            return _owner_id;
        }

        /// <summary>
        /// Builds a person owner (o_type 1) with a code from General.genCodePt4 and saves it, so
        /// the returned object carries its key.
        /// </summary>
        private Models.Owner createOwner(string title, string fname, string lname, string pop_id,
            string province, string amphoe, string tambon,
            string address_no, string road, string moo, string village, string soi, string tel)

        {
            Owner owner = new Owner();

            string codept4 = General.genCodePt4(1, fname, lname);
            owner.o_type = 1;
            owner.prefix = title;
            owner.fname = fname;
            owner.lname = lname;
            owner.pop_id = pop_id;
            owner.codept4 = codept4;
            owner.address = address_no;
            owner.moo = moo;
            owner.soi = soi;
            owner.road = road;
            owner.province_id = province;
            owner.amphoe_id = amphoe;
            owner.tambon_id = tambon;
            owner.telephone = tel;

            _context.Owner.Add(owner);
            // Saved at once so the caller can read owner.owner_id from the returned object.
            _context.BulkSaveChanges();

            return owner;
        }
    }
}
