/*
 * Builds the rows of a yearly land and building tax report from PDS3_NEW records, and registers an
 * AutoMapper map from PDS3_NEW to PropertyTaxLine. BuildLandReport reads the year's rows without
 * change tracking and copies each one into a PropertyDeclaration. Land and building sequence
 * numbers are only given on rows flagged as the first of their group. Land-use and building-use
 * types 2, 6 and 7 are merged. Building or land columns are blanked according to the mix ratio and
 * the land price.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.report;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        /// <summary>
        /// AutoMapper profile that maps PDS3_NEW members onto PropertyTaxLine members with matching
        /// names.
        /// </summary>
        public class MappingEntity : AutoMapper.Profile
        {
            public MappingEntity()
            {
                CreateMap<PDS3_NEW, PropertyTaxLine>();
            }

        }
        /// <summary>
        /// Returns one row per matching record for the given annual, in query order. Returns an empty
        /// list when nothing matches.
        /// </summary>
        private List<PropertyDeclaration> BuildLandReport(int annual)
        {
            // The query is deferred and runs when the foreach enumerates it. AsNoTracking means
            // the lu_type and bu_type rewrites below are never saved back.
            var datas = dbContext.PDS3_NEW.Where(w => w.flag == 0)
                .Where(w => w.flag_pds7 == 0)
                .Where(w => w.annual == annual)
                .Select(s => s)
                .AsNoTracking();


            var data_list = new List<PropertyDeclaration>();
            PropertyDeclaration entity;
            // Separate counters advance only on first rows. For example, l_first values 1, 0, 1
            // give no values "1", null, "2", so follow-on rows of the same land leave their land
            // columns empty.
            int land_no = 1;
            int building_no = 1;
            
            foreach (var data in datas)
            {
                entity = new PropertyDeclaration();


                if (data.l_first == 1)
                {
                    entity.no = land_no.ToString();
                    land_no += 1;
                    entity.doc_type = data.land_type;
                    entity.dn = data.dn;
                    entity.sn = data.sn;
                    entity.location = data.location;
                }
                

                entity.org_name = data.org_name;
                // Codes 6 and 7 are reported as 2, so the report only ever shows 2 for any of the
                // three.
                if  (data.lu_type == 2 || data.lu_type == 6 || data.lu_type == 7){
                    data.lu_type = 2;
                }

                entity.land_used_type = data.lu_type.ToString();
                if (data.b_first == 1)
                {
                    entity.b_no = building_no.ToString();
                    building_no += 1;
                }


                entity.b_type = data.b_type;
                entity.address = data.address;
                entity.b_material = data.b_mat;
                if ( data.bu_type == 2 || data.bu_type == 6 || data.bu_type == 7){
                    data.bu_type = 2;
                }

                entity.b_used_type = data.bu_type.ToString();
                entity.b_area  = data.b_area.ToString();
                entity.b_area_ratio  = data.mix_ratio.ToString();  
                entity.b_price_per_meter = data.price_per_meter;
                entity.b_total_price = data.b_price;
                entity.b_area = data.b_area.ToString();
                entity.b_age  = data.b_age.ToString();
                entity.b_dilute = data.depreciation_price;
                entity.b_diff_dilute = data.b_net_price;
                entity.total_asset_price = data.asset_price;
                entity.total_asset_price_ratio = data.net_price_by_ratio;
                entity.reduce_law_price = data.reduce;
                entity.net_asset_price = data.net_asset_price;
                entity.tax_rate = data.tax_rate; 
                // A ratio other than null or 100 means a mixed-use row. Its building area, price
                // per meter and depreciation are cleared, and its land columns are never filled.
                if  (data.mix_ratio != null && data.mix_ratio != 100){
                    entity.b_dilute = null;
                    entity.b_area = null;
                    entity.b_price_per_meter = null;
                }else{   
                    entity.total_wa = data.lu_area;
                    entity.price_per_wa = data.price_per_wa;
                    entity.total_land_price = data.total_price;
                    if (data.lu_area > 0)
                    {
                        // The area times four goes to convertArea, and elements 0, 1 and 2 of its
                        // result fill rai, yawn and wa.
                        var wa = landHelper.convertArea((double)data.lu_area*4);
                        entity.rai = wa[0].ToString();
                        entity.yawn  = wa[1].ToString();
                        entity.wa = wa[2].ToString();
                    }          

                    // A zero land price clears the land area and use columns, but total_land_price
                    // stays at 0.
                    if (data.total_price == 0){
                        entity.land_used_type = null;
                        entity.rai = null;
                        entity.yawn = null;
                        entity.wa = null;
                        entity.total_wa = null;
                        entity.price_per_wa = null;
                    }
                }

                // Rows are added in query order, so the numbering follows the database's
                // enumeration order.
                data_list.Add(entity);
               
            }

            return data_list;
        }
    }

}
