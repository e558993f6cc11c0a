-- LTax4 database: every table of the EF model (DatabaseContext), the tables that only raw SQL
-- uses, and the views. Loaded by db/start.sh into the database `assesment`.

CREATE TABLE `annual` (
    `id` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `current` int NOT NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `assessment` (
    `as_id` int NOT NULL AUTO_INCREMENT,
    `owner_id` int NOT NULL,
    `annual` int NOT NULL,
    `refNo` longtext NULL,
    `as_date` datetime(6) NULL,
    `uid` int NOT NULL,
    `as_status` int NOT NULL,
    `totalPrice` double NULL,
    `totalTax` double NULL,
    `reduceTax` double NULL,
    `netTax` double NULL,
    `remark` longtext NULL,
    PRIMARY KEY (`as_id`)
);

CREATE TABLE `b_config` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `bt_code` longtext NULL,
    `bt_desc` longtext NULL,
    `bt_price` int NULL,
    `from_year` int NULL,
    `ref_aid` int NULL,
    `bt_g` longtext NULL,
    `bt_m` longtext NULL,
    `bt_old_code` int NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `bu` (
    `buid` int NOT NULL AUTO_INCREMENT,
    `bid` int NOT NULL,
    `who_used` int NOT NULL,
    `used_type` int NULL,
    `full_area_check` bit NOT NULL,
    `floor_no` longtext NULL,
    `width` longtext NULL,
    `length` longtext NULL,
    `area` double NULL,
    `used_ratio` double NULL,
    `notes` longtext NULL,
    `uid` int NOT NULL,
    `annual` int NOT NULL,
    `create_at` datetime(6) NULL,
    `modify_at` datetime(6) NULL,
    `old_bid` int NOT NULL,
    `bt_code` longtext NULL,
    `bt_g` longtext NULL,
    `bt_m` longtext NULL,
    `tax_d` double NULL,
    `useful` longtext NULL,
    PRIMARY KEY (`buid`)
);

CREATE TABLE `building` (
    `bid` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `ref_lid` int NOT NULL,
    `ref_luid` int NOT NULL,
    `oid` int NOT NULL,
    `b_type` int NULL,
    `b_material` int NOT NULL,
    `build_year` int NOT NULL,
    `b_code` longtext NULL,
    `parcel_code` longtext NULL,
    `address` longtext NULL,
    `moo` longtext NULL,
    `village` longtext NULL,
    `no_room` longtext NULL,
    `no_floor` longtext NULL,
    `width` longtext NULL,
    `length` longtext NULL,
    `all_area` double NULL,
    `build_area` double NULL,
    `main_home` int NOT NULL,
    `price_per_meter` double NULL,
    `net_b_price` double NULL,
    `depreciation` int NULL,
    `depreciation_price` double NULL,
    `soi` longtext NULL,
    `road` longtext NULL,
    `bname` longtext NULL,
    `notes` longtext NULL,
    `uid` int NOT NULL,
    `same_used` int NOT NULL,
    `assesment_status` int NOT NULL,
    `create_at` datetime(6) NULL,
    `modify_at` datetime(6) NULL,
    `old_bid` int NOT NULL,
    `bt_g` longtext NULL,
    `bt_m` longtext NULL,
    PRIMARY KEY (`bid`)
);

CREATE TABLE `cd_room` (
    `cdrid` int NOT NULL AUTO_INCREMENT,
    `cdid` int NOT NULL,
    `old_cdrid` int NOT NULL,
    `annual` int NOT NULL,
    `floor` longtext NULL,
    `address` longtext NULL,
    `area` double NULL,
    `use_type` int NULL,
    `main_building` int NULL,
    `price_per_meter` double NULL,
    `total_price` double NULL,
    `total_area` double NULL,
    `notes` longtext NULL,
    `create_at` datetime(6) NULL,
    `modify_at` datetime(6) NULL,
    `uid` int NOT NULL,
    `assesment_status` int NOT NULL,
    `room_no` longtext NULL,
    `old_owner` longtext NULL,
    PRIMARY KEY (`cdrid`)
);

CREATE TABLE `condo` (
    `cdid` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `reg_no` longtext NULL,
    `cd_name` longtext NULL,
    `bld_name` longtext NULL,
    `no_floor` longtext NULL,
    `no_room` longtext NULL,
    `create_at` datetime(6) NULL,
    `modify_at` datetime(6) NULL,
    `uid` int NOT NULL,
    `notes` longtext NULL,
    `price_per_meter` int NULL,
    `tambon_id` longtext NULL,
    `condo_code` longtext NULL,
    `soi` longtext NULL,
    `road` longtext NULL,
    `old_cid` int NOT NULL,
    PRIMARY KEY (`cdid`)
);

CREATE TABLE `condo_land` (
    `id` int NOT NULL AUTO_INCREMENT,
    `cdid` int NOT NULL,
    `lid` int NULL,
    `parcel_code` longtext NULL,
    `dn` longtext NULL,
    `sn` longtext NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `condo_owner` (
    `cdroid` int NOT NULL AUTO_INCREMENT,
    `cdr_id` int NOT NULL,
    `owner_id` int NOT NULL,
    `line_no` int NULL,
    PRIMARY KEY (`cdroid`)
);

CREATE TABLE `dissent` (
    `ds_id` int NOT NULL AUTO_INCREMENT,
    `ds_annual` int NOT NULL,
    `ds_name` longtext NULL,
    `ds_pop_id` longtext NULL,
    `ds_pa_id` longtext NULL,
    `ds_date` datetime(6) NULL,
    `ds_notes` longtext NULL,
    `ds_status` int NOT NULL,
    `ds_staff` longtext NULL,
    `ds_staff_comment` longtext NULL,
    PRIMARY KEY (`ds_id`)
);

CREATE TABLE `districts` (
    `id` int NOT NULL AUTO_INCREMENT,
    `district` longtext NULL,
    `amphoe` longtext NULL,
    `province` longtext NULL,
    `zipcode` longtext NULL,
    `district_code` longtext NULL,
    `amphoe_code` longtext NULL,
    `province_code` longtext NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `imgs` (
    `id` int NOT NULL AUTO_INCREMENT,
    `ref_id` int NOT NULL,
    `img_type` int NOT NULL,
    `img_name` longtext NULL,
    `create_at` datetime(6) NOT NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `jobs` (
    `id` int NOT NULL AUTO_INCREMENT,
    `job_type` int NOT NULL,
    `param` longtext NULL,
    `flag` int NOT NULL,
    `modify_at` datetime(6) NOT NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `land` (
    `lid` int NOT NULL AUTO_INCREMENT,
    `annual` int NULL,
    `parcel_code` longtext NULL,
    `l_type` longtext NULL,
    `dn` longtext NULL,
    `ln` longtext NULL,
    `sn` longtext NULL,
    `rw` longtext NULL,
    `lb` longtext NULL,
    `sc` longtext NULL,
    `lp` longtext NULL,
    `moo` longtext NULL,
    `community` longtext NULL,
    `soi` longtext NULL,
    `road` longtext NULL,
    `tambon_id` longtext NULL,
    `r` longtext NULL,
    `y` longtext NULL,
    `w` longtext NULL,
    `total_wa` double NULL,
    `price` longtext NULL,
    `total_price` double NULL,
    `used_type` int NULL,
    `notes` longtext NULL,
    `uid` int NULL,
    `flag` int NULL,
    `assesment_status` int NOT NULL,
    `create_at` datetime(6) NULL,
    `modify_at` datetime(6) NULL,
    `old_lid` int NOT NULL,
    -- Only the land migration's SQL reads these: its year, and its id as that SQL names it.
    `c_yr` int NULL,
    `id` int AS (`lid`) VIRTUAL,
    PRIMARY KEY (`lid`)
);

CREATE TABLE `land_owner` (
    `id` int NOT NULL AUTO_INCREMENT,
    `owner_id` int NOT NULL,
    `lid` int NOT NULL,
    `line_no` int NOT NULL,
    `guild_owner_id` int NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `landused` (
    `luid` int NOT NULL AUTO_INCREMENT,
    `lid` int NOT NULL,
    `lu_type` int NULL,
    `u_r` longtext NULL,
    `u_y` longtext NULL,
    `u_w` longtext NULL,
    `owner_used` int NULL,
    `used_by` longtext NULL,
    `agri_type` longtext NULL,
    `agri_other` longtext NULL,
    `lu_notes` longtext NULL,
    `sub_lu_type` int NULL,
    `total_wa` double NULL,
    `price_per_wa` double NULL,
    `total_price` double NULL,
    `annual` int NULL,
    `old_luid` int NULL,
    `special_type` int NOT NULL,
    PRIMARY KEY (`luid`)
);

CREATE TABLE `lt_config` (
    `lt_id` int NOT NULL AUTO_INCREMENT,
    `lt_desc` longtext NULL,
    `lt_val` longtext NULL,
    `annual` longtext NULL,
    PRIMARY KEY (`lt_id`)
);

CREATE TABLE `municipal` (
    `mid` int NOT NULL AUTO_INCREMENT,
    `m_name` longtext NULL,
    `m_code` longtext NULL,
    `m_address` longtext NULL,
    `m_moo` longtext NULL,
    `m_road` longtext NULL,
    `m_soi` longtext NULL,
    `province_id` longtext NULL,
    `amphoe_id` longtext NULL,
    `tambon_id` longtext NULL,
    `m_zipcode` longtext NULL,
    `m_fax` longtext NULL,
    `m_phone` longtext NULL,
    PRIMARY KEY (`mid`)
);

CREATE TABLE `owner` (
    `owner_id` int NOT NULL AUTO_INCREMENT,
    `pop_id` longtext NULL,
    `o_type` int NOT NULL,
    `prefix` longtext NULL,
    `fname` longtext NULL,
    `lname` longtext NULL,
    `codept4` longtext NULL,
    `address` longtext NULL,
    `moo` longtext NULL,
    `soi` longtext NULL,
    `road` longtext NULL,
    `tambon_id` longtext NULL,
    `amphoe_id` longtext NULL,
    `province_id` longtext NULL,
    `zip_code` longtext NULL,
    `telephone` longtext NULL,
    `fax` longtext NULL,
    `mobile` longtext NULL,
    `email` longtext NULL,
    `create_at` datetime(6) NULL,
    `modify_at` datetime(6) NULL,
    `uid` int NOT NULL,
    `guild_owner_id` int NULL,
    -- Read by the owner_details view only.
    `notification_type` int NOT NULL DEFAULT 0,
    PRIMARY KEY (`owner_id`)
);

CREATE TABLE `owner_assets` (
    `id` varchar(255) NOT NULL,
    `owner_id` int NOT NULL,
    `annual` int NOT NULL,
    `pid` int NOT NULL,
    `asset_type` int NOT NULL,
    `assesment_status` int NOT NULL,
    `parcel_code` longtext NULL,
    `dn` longtext NULL,
    `moo` longtext NULL,
    `b_address` longtext NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `pa` (
    `pa_id` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `owner_id` int NOT NULL,
    `pa_no` longtext NULL,
    `pa_date` datetime(6) NULL,
    `pa_tax` double NOT NULL,
    `reduce_tax_law` double NULL,
    `reduce_tax` double NULL,
    `net_tax` double NOT NULL,
    `remark` longtext NULL,
    `old_tax` longtext NULL,
    `reduce_tax_law_percent` longtext NULL,
    `create_at` datetime(6) NULL,
    `modify_at` datetime(6) NULL,
    `create_by` int NOT NULL,
    PRIMARY KEY (`pa_id`)
);

CREATE TABLE `pa_pds_list` (
    `id` int NOT NULL AUTO_INCREMENT,
    `paid` int NOT NULL,
    `pds_id` int NOT NULL,
    `asset_type` int NOT NULL,
    `netTax` double NOT NULL,
    `reduceTax` double NOT NULL,
    `reduceTaxCode` int NOT NULL,
    `reduce_text` longtext NULL,
    `tax_rate` double NOT NULL,
    `tax_rate_text` longtext NULL,
    `reduceTaxPercent` longtext NULL,
    `totalTax` double NOT NULL,
    `usageReduce` double NOT NULL,
    `asset_group` int NOT NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `payment_pds` (
    `pay_id` int NOT NULL AUTO_INCREMENT,
    `tax_year` int NOT NULL,
    `owner_id` int NOT NULL,
    `flname` longtext NULL,
    `address` longtext NULL,
    `moo` longtext NULL,
    `road` longtext NULL,
    `tambon` longtext NULL,
    `amphoe` longtext NULL,
    `province` longtext NULL,
    `ref_notice_no` longtext NULL,
    `ref_notice_date` datetime(6) NOT NULL,
    `tax` double NOT NULL,
    `fine_rate` double NULL,
    `fine` double NULL,
    `fine_late_month` int NULL,
    `fine_late` double NULL,
    `total_pay` double NOT NULL,
    `remark` longtext NULL,
    `uid` int NOT NULL,
    `create_at` datetime(6) NOT NULL,
    `staff_name` longtext NULL,
    `rec_no` longtext NULL,
    `rec_date` datetime(6) NOT NULL,
    `ref_pa_id` int NOT NULL,
    `flag` int NOT NULL,
    `cancel_date` datetime(6) NULL,
    PRIMARY KEY (`pay_id`)
);

CREATE TABLE `pds_m` (
    `id` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `owner_id` int NOT NULL,
    `create_by` int NOT NULL,
    `sent_status` int NOT NULL,
    `sent_way` int NOT NULL,
    `sent_no` int NOT NULL,
    `create_at` datetime(6) NOT NULL,
    `modify_at` datetime(6) NULL,
    -- The sent notices list (given SQL) reads the send number as `no`.
    `no` int AS (`sent_no`) VIRTUAL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `pds_management` (
    `pds_no` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `create_no` int NOT NULL,
    `create_at` datetime(6) NOT NULL,
    PRIMARY KEY (`pds_no`)
);

CREATE TABLE `pds3` (
    `id` int NOT NULL AUTO_INCREMENT,
    `lid` int NOT NULL,
    `luid` int NOT NULL,
    `bid` int NOT NULL,
    `buid` int NOT NULL,
    `l_owner_id` int NOT NULL,
    `b_owner_id` int NOT NULL,
    `no` int NOT NULL,
    `no_tmp` int NOT NULL,
    `org_name` longtext NULL,
    `land_type` longtext NULL,
    `l_type_id` int NOT NULL,
    `dn` longtext NULL,
    `ln` longtext NULL,
    `sn` longtext NULL,
    `location` longtext NULL,
    `rai` longtext NULL,
    `yawn` longtext NULL,
    `wa` longtext NULL,
    `agri` double NULL,
    `living` double NULL,
    `other` double NULL,
    `wasteland` double NULL,
    `mixused` double NULL,
    `b_order` int NULL,
    `address` longtext NULL,
    `b_type` longtext NULL,
    `b_mat` longtext NULL,
    `b_area` double NULL,
    `b_agri` double NULL,
    `b_living` double NULL,
    `b_other` double NULL,
    `b_waste` double NULL,
    `b_age` int NULL,
    `remark` longtext NULL,
    `l_first` int NOT NULL,
    `b_first` int NOT NULL,
    `pds_no` int NOT NULL,
    `flag` int NOT NULL,
    `mix_ratio` double NULL,
    `lu_type` int NULL,
    `bu_type` int NULL,
    `flag_pds7` int NULL,
    `price_per_wa` double NULL,
    `total_price` double NULL,
    `price_per_meter` double NULL,
    `b_price` double NULL,
    `depreciation_rate` int NULL,
    `depreciation_price` double NULL,
    `b_net_price` double NULL,
    `asset_price` double NULL,
    `reduce` double NULL,
    `net_asset_price` double NULL,
    `tax_rate` double NULL,
    `tax_rate_text` longtext NULL,
    `total_tax` double NULL,
    `l_type` int NULL,
    `lu_area` double NULL,
    `net_price_by_ratio` double NULL,
    `same_used` int NOT NULL,
    `annual` int NOT NULL,
    `report_annual_pda` int NULL,
    `report_annual_pds` int NULL,
    `notification_type` int NOT NULL,
    `guild_owner_id` int NULL,
    `reduce_tax_code` int NULL,
    `reduce_tax_percent` double NULL,
    `reduce_tax` double NULL,
    `parcel_code` longtext NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `pds4` (
    `id` int NOT NULL AUTO_INCREMENT,
    `no` int NOT NULL,
    `pds_no` int NOT NULL,
    `annual` int NOT NULL,
    `condo_name` longtext NULL,
    `reg_no` longtext NULL,
    `location` longtext NULL,
    `condo_no` longtext NULL,
    `ref_cdr_id` int NOT NULL,
    `total_area` double NULL,
    `price_per_meter` double NULL,
    `total_price` double NULL,
    `reduce` double NULL,
    `net_price` double NULL,
    `tax_rate` longtext NULL,
    `reduce_tax` double NULL,
    `total_tax` double NULL,
    `owner_id` int NOT NULL,
    `flag_pds4` int NOT NULL,
    `flag_pds2` int NOT NULL,
    `dn` longtext NULL,
    `sn` longtext NULL,
    `tambon` longtext NULL,
    `amphoe` longtext NULL,
    `used_type` int NULL,
    `living` double NULL,
    `other` double NULL,
    `empty` double NULL,
    `remark` longtext NULL,
    `real_used_type` int NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `pds4_management` (
    `pds_no` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `create_no` int NOT NULL,
    `create_at` datetime(6) NOT NULL,
    PRIMARY KEY (`pds_no`)
);

CREATE TABLE `properties_assessment` (
    `pa_id` int NOT NULL AUTO_INCREMENT,
    `as_id` int NOT NULL,
    `lid` int NOT NULL,
    `bid` int NOT NULL,
    `cdrid` int NOT NULL,
    `luid` int NOT NULL,
    `totalPrice` double NULL,
    `totalTax` double NULL,
    `reduceTax` double NULL,
    `netTax` double NULL,
    `remark` longtext NULL,
    `as_flag` longtext NULL,
    `agriUsagePrice` double NULL,
    `agriUsageReduce` double NULL,
    `agriUsageBalance` double NULL,
    `agriTax` double NULL,
    `agri_L1_Forward` double NULL,
    `agri_L1_Value` double NULL,
    `agri_L1_TaxRate` double NULL,
    `agri_L1_Tax` double NULL,
    `agri_L2_Forward` double NULL,
    `agri_L2_Value` double NULL,
    `agri_L2_TaxRate` double NULL,
    `agri_L2_Tax` double NULL,
    `agri_L3_Forward` double NULL,
    `agri_L3_Value` double NULL,
    `agri_L3_TaxRate` double NULL,
    `agri_L3_Tax` double NULL,
    `agri_L4_Forward` double NULL,
    `agri_L4_Value` double NULL,
    `agri_L4_TaxRate` double NULL,
    `agri_L4_Tax` double NULL,
    `agri_L5_Forward` double NULL,
    `agri_L5_Value` double NULL,
    `agri_L5_Tax` double NULL,
    `agri_L5_TaxRate` double NULL,
    `homeP1UsagePrice` double NULL,
    `homeP1UsageReduce` double NULL,
    `homeP1UsageBalance` double NULL,
    `homeP1Tax` double NULL,
    `homeP1_L1_Forward` double NULL,
    `homeP1_L1_Value` double NULL,
    `homeP1_L1_TaxRate` double NULL,
    `homeP1_L1_Tax` double NULL,
    `homeP1_L2_Forward` double NULL,
    `homeP1_L2_Value` double NULL,
    `homeP1_L2_TaxRate` double NULL,
    `homeP1_L2_Tax` double NULL,
    `homeP1_L3_Forward` double NULL,
    `homeP1_L3_Value` double NULL,
    `homeP1_L3_TaxRate` double NULL,
    `homeP1_L3_Tax` double NULL,
    `homeP1_L4_Forward` double NULL,
    `homeP1_L4_Value` double NULL,
    `homeP1_L4_TaxRate` double NULL,
    `homeP1_L4_Tax` double NULL,
    `homeP1_L5_Forward` double NULL,
    `homeP1_L5_Value` double NULL,
    `homeP1_L5_TaxRate` double NULL,
    `homeP1_L5_Tax` double NULL,
    `homeP2UsagePrice` double NULL,
    `homeP2UsageReduce` double NULL,
    `homeP2UsageBalance` double NULL,
    `homeP2Tax` double NULL,
    `homeP2_L1_Forward` double NULL,
    `homeP2_L1_Value` double NULL,
    `homeP2_L1_TaxRate` double NULL,
    `homeP2_L1_Tax` double NULL,
    `homeP2_L2_Forward` double NULL,
    `homeP2_L2_Value` double NULL,
    `homeP2_L2_TaxRate` double NULL,
    `homeP2_L2_Tax` double NULL,
    `homeP2_L3_Forward` double NULL,
    `homeP2_L3_Value` double NULL,
    `homeP2_L3_TaxRate` double NULL,
    `homeP2_L3_Tax` double NULL,
    `homeP2_L4_Forward` double NULL,
    `homeP2_L4_Value` double NULL,
    `homeP2_L4_TaxRate` double NULL,
    `homeP2_L4_Tax` double NULL,
    `homeP2_L5_Forward` double NULL,
    `homeP2_L5_Value` double NULL,
    `homeP2_L5_TaxRate` double NULL,
    `homeP2_L5_Tax` double NULL,
    `homeO_UsagePrice` double NULL,
    `homeO_UsageReduce` double NULL,
    `homeO_UsageBalance` double NULL,
    `homeO_UsageTaxRate` double NULL,
    `homeO_Tax` double NULL,
    `homeO__L1_Forward` double NULL,
    `homeO__L1_Value` double NULL,
    `homeO__L1_TaxRate` double NULL,
    `homeO__L1_Tax` double NULL,
    `homeO__L2_Forward` double NULL,
    `homeO__L2_Value` double NULL,
    `homeO__L2_TaxRate` double NULL,
    `homeO__L2_Tax` double NULL,
    `homeO__L3_Forward` double NULL,
    `homeO__L3_Value` double NULL,
    `homeO__L3_TaxRate` double NULL,
    `homeO__L3_Tax` double NULL,
    `homeO__L4_Forward` double NULL,
    `homeO__L4_Value` double NULL,
    `homeO__L4_TaxRate` double NULL,
    `homeO__L4_Tax` double NULL,
    `homeO__L5_Forward` double NULL,
    `homeO__L5_Value` double NULL,
    `homeO__L5_TaxRate` double NULL,
    `homeO__L5_Tax` double NULL,
    `otherUsagePrice` double NULL,
    `otherUsageReduce` double NULL,
    `otherUsageBalance` double NULL,
    `otherUsageTaxRate` double NULL,
    `otherTax` double NULL,
    `other_L1_Forward` double NULL,
    `other_L1_Value` double NULL,
    `other_L1_TaxRate` double NULL,
    `other_L1_Tax` double NULL,
    `other_L2_Forward` double NULL,
    `other_L2_Value` double NULL,
    `other_L2_TaxRate` double NULL,
    `other_L2_Tax` double NULL,
    `other_L3_Forward` double NULL,
    `other_L3_Value` double NULL,
    `other_L3_TaxRate` double NULL,
    `other_L3_Tax` double NULL,
    `other_L4_Forward` double NULL,
    `other_L4_Value` double NULL,
    `other_L4_TaxRate` double NULL,
    `other_L4_Tax` double NULL,
    `other_L5_Forward` double NULL,
    `other_L5_Value` double NOT NULL,
    `other_L5_TaxRate` double NULL,
    `other_L5_Tax` double NULL,
    `emptyUsagePrice` double NULL,
    `emptyUsageReduce` double NULL,
    `emptyUsageBalance` double NULL,
    `emptyTax` double NULL,
    `empty_L1_Forward` double NULL,
    `empty_L1_Value` double NULL,
    `empty_L1_TaxRate` double NULL,
    `empty_L1_Tax` double NULL,
    `empty_L2_Forward` double NULL,
    `empty_L2_Value` double NULL,
    `empty_L2_TaxRate` double NULL,
    `empty_L2_Tax` double NULL,
    `empty_L3_Forward` double NULL,
    `empty_L3_Value` double NULL,
    `empty_L3_TaxRate` double NULL,
    `empty_L3_Tax` double NULL,
    `empty_L4_Forward` double NULL,
    `empty_L4_Value` double NULL,
    `empty_L4_TaxRate` double NULL,
    `empty_L4_Tax` double NULL,
    `empty_L5_Forward` double NULL,
    `empty_L5_Value` double NULL,
    `empty_L5_TaxRate` double NULL,
    `empty_L5_Tax` double NULL,
    `mixUsagePrice` double NULL,
    `mixUsageReduce` double NULL,
    `mixUsageBalance` double NULL,
    `mixTax` double NULL,
    `mix_L1_Forward` double NULL,
    `mix_L1_Value` double NULL,
    `mix_L1_TaxRate` double NULL,
    `mix_L1_Tax` double NULL,
    `mix_L2_Forward` double NULL,
    `mix_L2_Value` double NULL,
    `mix_L2_TaxRate` double NULL,
    `mix_L2_Tax` double NULL,
    `mix_L3_Forward` double NULL,
    `mix_L3_Value` double NULL,
    `mix_L3_TaxRate` double NULL,
    `mix_L3_Tax` double NULL,
    `mix_L4_Forward` double NULL,
    `mix_L4_Value` double NULL,
    `mix_L4_TaxRate` double NULL,
    `mix_L4_Tax` double NULL,
    `mix_L5_Forward` double NULL,
    `mix_L5_Value` double NULL,
    `mix_L5_TaxRate` double NULL,
    `mix_L5_Tax` double NULL,
    `uid` int NOT NULL,
    PRIMARY KEY (`pa_id`)
);

CREATE TABLE `que` (
    `qid` int NOT NULL AUTO_INCREMENT,
    `owner_id` int NOT NULL,
    `flname` longtext NULL,
    `annual` int NOT NULL,
    `status` int NOT NULL,
    `create_by` int NOT NULL,
    `create_by_name` longtext NULL,
    `create_at` datetime(6) NOT NULL,
    `modify_at` datetime(6) NOT NULL,
    PRIMARY KEY (`qid`)
);

CREATE TABLE `recp` (
    `recp_id` int NOT NULL AUTO_INCREMENT,
    `year` int NOT NULL,
    `run` int NOT NULL,
    `current` int NOT NULL,
    PRIMARY KEY (`recp_id`)
);

CREATE TABLE `signboard` (
    `id` int NOT NULL AUTO_INCREMENT,
    `owner_id` int NULL,
    `annual` int NULL,
    `s_location` int NULL,
    `s_option` int NULL,
    `s_character` int NULL,
    `sign_type_id` int NULL,
    `sw` double NULL,
    `sl` double NULL,
    `sa` double NULL,
    `no_side` int NULL,
    `stu` int NULL,
    `sm` int NULL,
    `srate` int NULL,
    `uid` int NULL,
    `tax_status` int NULL,
    `tax` double NULL,
    `s_code` longtext NULL,
    `s_name` longtext NULL,
    `setup_date` longtext NULL,
    `parcel_code` longtext NULL,
    `b_code` longtext NULL,
    `address` longtext NULL,
    `moo` longtext NULL,
    `soi` longtext NULL,
    `road` longtext NULL,
    `tambon_id` longtext NULL,
    `community` longtext NULL,
    `nearby` longtext NULL,
    `bkm` longtext NULL,
    `s_other` longtext NULL,
    `s_desc` longtext NULL,
    `note` longtext NULL,
    `create_at` datetime(6) NOT NULL,
    `modify_at` datetime(6) NOT NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `signboard_config` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `sign_desc` longtext NULL,
    `fee` longtext NULL,
    `sign_type` int NOT NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `survey_photo` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `lat` longtext NULL,
    `lng` longtext NULL,
    `filename` longtext NULL,
    `parcel_code` longtext NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `sys_amphoe` (
    `amphoe_id` varchar(255) NOT NULL,
    `amphoe_name` longtext NULL,
    `province_id` longtext NULL,
    PRIMARY KEY (`amphoe_id`)
);

CREATE TABLE `sys_province` (
    `province_id` varchar(255) NOT NULL,
    `province_name` longtext NULL,
    PRIMARY KEY (`province_id`)
);

CREATE TABLE `sys_tambon` (
    `tambon_id` varchar(255) NOT NULL,
    `tambon_name` longtext NULL,
    `amphoe_id` longtext NULL,
    `zipcode` longtext NULL,
    `create_at` datetime(6) NULL,
    PRIMARY KEY (`tambon_id`)
);

CREATE TABLE `tax_setting` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `annual` int NOT NULL,
    `used_type` int NOT NULL,
    `rate` longtext NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `title_code` (
    `ot_id` int NOT NULL AUTO_INCREMENT,
    `type_cat` int NOT NULL,
    `title_name` longtext NULL,
    `t_index` int NOT NULL,
    PRIMARY KEY (`ot_id`)
);

CREATE TABLE `tmp_condo` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `province` longtext NULL,
    `reg_no` longtext NULL,
    `condo_name` longtext NULL,
    `bld_name` longtext NULL,
    `floor_no` longtext NULL,
    `room_no` longtext NULL,
    `area` longtext NULL,
    `person_id` longtext NULL,
    `title` longtext NULL,
    `fname` longtext NULL,
    `lname` longtext NULL,
    `line_no` longtext NULL,
    `own_no` longtext NULL,
    `own_moo` longtext NULL,
    `own_soi` longtext NULL,
    `own_village` longtext NULL,
    `own_road` longtext NULL,
    `own_tambol` longtext NULL,
    `own_amphur` longtext NULL,
    `own_province` longtext NULL,
    `own_tel` longtext NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `tmp_ns3` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `province` longtext NULL,
    `amphur` longtext NULL,
    `tambol` longtext NULL,
    `moo` longtext NULL,
    `ns3_no` longtext NULL,
    `book` longtext NULL,
    `page` longtext NULL,
    `rai` longtext NULL,
    `ngan` longtext NULL,
    `wa` longtext NULL,
    `subwa` longtext NULL,
    `line_no` longtext NULL,
    `pers_id` longtext NULL,
    `title` longtext NULL,
    `fname` longtext NULL,
    `lname` longtext NULL,
    `own_no` longtext NULL,
    `own_moo` longtext NULL,
    `own_soi` longtext NULL,
    `own_road` longtext NULL,
    `own_village` longtext NULL,
    `own_tambol` longtext NULL,
    `own_amphur` longtext NULL,
    `own_province` longtext NULL,
    `own_tel` longtext NULL,
    `check_dup` longtext NULL,
    `check_area` longtext NULL,
    `check_owner` longtext NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `tmp_ns3a` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `province` longtext NULL,
    `amphur` longtext NULL,
    `tambol` longtext NULL,
    `airmapname` longtext NULL,
    `ns3a_no` longtext NULL,
    `utm_airmap1` longtext NULL,
    `utm_airmap2` longtext NULL,
    `land_no` longtext NULL,
    `utm_scale` longtext NULL,
    `rai` longtext NULL,
    `ngan` longtext NULL,
    `wa` longtext NULL,
    `subwa` longtext NULL,
    `line_no` longtext NULL,
    `pers_id` longtext NULL,
    `title` longtext NULL,
    `fname` longtext NULL,
    `lname` longtext NULL,
    `own_no` longtext NULL,
    `own_moo` longtext NULL,
    `own_soi` longtext NULL,
    `own_road` longtext NULL,
    `own_village` longtext NULL,
    `own_tambol` longtext NULL,
    `own_amphur` longtext NULL,
    `own_province` longtext NULL,
    `own_tel` longtext NULL,
    `check_dup` longtext NULL,
    `check_area` longtext NULL,
    `check_owner` longtext NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `tmp_parcel` (
    `aid` int NOT NULL AUTO_INCREMENT,
    `province` longtext NULL,
    `amphur` longtext NULL,
    `parcel_no` longtext NULL,
    `utm_map1` longtext NULL,
    `utm_map2` longtext NULL,
    `utm_map3` longtext NULL,
    `utm_map4` longtext NULL,
    `rawang` longtext NULL,
    `utm_scale` longtext NULL,
    `land_no` longtext NULL,
    `tambol` longtext NULL,
    `survey_no` longtext NULL,
    `rai` longtext NULL,
    `ngan` longtext NULL,
    `wa` longtext NULL,
    `subwa` longtext NULL,
    `line_no` longtext NULL,
    `pers_id` longtext NULL,
    `title` longtext NULL,
    `fname` longtext NULL,
    `lname` longtext NULL,
    `check_dup` longtext NULL,
    `check_area` longtext NULL,
    `check_owner` longtext NULL,
    `own_no` longtext NULL,
    `own_moo` longtext NULL,
    `own_soi` longtext NULL,
    `own_road` longtext NULL,
    `own_village` longtext NULL,
    `own_tambol` longtext NULL,
    `own_amphur` longtext NULL,
    `own_province` longtext NULL,
    `own_tel` longtext NULL,
    PRIMARY KEY (`aid`)
);

CREATE TABLE `user_table` (
    `uid` int NOT NULL AUTO_INCREMENT,
    `username` longtext NULL,
    `pass_word` longtext NULL,
    `first_name` longtext NULL,
    `last_name` longtext NULL,
    `role` int NOT NULL,
    `u_status` int NOT NULL,
    `token` longtext NULL,
    PRIMARY KEY (`uid`)
);

-- Tables that only raw SQL uses.

-- The installation check of POST api/auth/login counts its rows.
CREATE TABLE `system_hide_tmp` (
    `id` int NOT NULL AUTO_INCREMENT,
    PRIMARY KEY (`id`)
);

-- Views.

-- One row an owner.
CREATE VIEW `owner_details` AS
SELECT o.owner_id, o.o_type, o.prefix, o.fname, o.lname, o.codept4, o.address, o.moo, o.soi, o.road,
       t.tambon_name, a.amphoe_name, p.province_name, o.zip_code, o.pop_id,
       CONCAT(IFNULL(o.prefix, ''), IFNULL(o.fname, ''), ' ', IFNULL(o.lname, '')) AS name,
       o.notification_type, o.guild_owner_id
FROM `owner` o
LEFT JOIN `sys_tambon` t ON t.tambon_id = o.tambon_id
LEFT JOIN `sys_amphoe` a ON a.amphoe_id = o.amphoe_id
LEFT JOIN `sys_province` p ON p.province_id = o.province_id;

CREATE VIEW `condo_owner_detail` AS
SELECT co.line_no, co.cdr_id, o.prefix, o.fname, o.lname, o.pop_id
FROM `condo_owner` co
JOIN `owner` o ON o.owner_id = co.owner_id;

-- One row a land use, with the first owner of its parcel and a building on that use.
CREATE VIEW `land_view` AS
SELECT l.lid, lu.luid, IFNULL(b.bid, 0) AS bid, IFNULL(u.buid, 0) AS buid,
       IFNULL(lo.owner_id, 0) AS l_owner_id, IFNULL(b.oid, 0) AS b_owner_id, lu.luid AS `no`,
       m.m_name AS org_name, l.l_type AS land_type, l.dn, l.ln, l.sn,
       CONCAT_WS(' ', l.moo, l.soi, l.road) AS location, l.r AS rai, l.y AS yawn, l.w AS wa,
       IF(lu.lu_type = 1, lu.total_wa, NULL) AS agri, IF(lu.lu_type = 2, lu.total_wa, NULL) AS living,
       IF(lu.lu_type = 3, lu.total_wa, NULL) AS other, IF(lu.lu_type = 4, lu.total_wa, NULL) AS wasteland,
       IF(lu.lu_type = 5, lu.total_wa, NULL) AS mixused,
       b.b_code AS b_order, b.address, b.b_type, b.b_material AS b_mat, b.all_area AS b_area,
       IF(u.used_type = 1, u.area, NULL) AS b_agri, IF(u.used_type = 2, u.area, NULL) AS b_living,
       IF(u.used_type = 3, u.area, NULL) AS b_other, IF(u.used_type = 4, u.area, NULL) AS b_waste,
       b.build_year AS b_age, l.notes AS remark
FROM `land` l
JOIN `landused` lu ON lu.lid = l.lid
LEFT JOIN `land_owner` lo ON lo.lid = l.lid AND lo.line_no = 1
LEFT JOIN `building` b ON b.ref_luid = lu.luid
LEFT JOIN `bu` u ON u.bid = b.bid
LEFT JOIN `municipal` m ON m.mid = 1;

-- The land migration copies each land id and its year here.
CREATE TABLE `land_tax_land` (
    `id` int NOT NULL AUTO_INCREMENT,
    `land_id` int NULL,
    `c_yr` int NULL,
    PRIMARY KEY (`id`)
);

-- The signboard migration's images.
CREATE TABLE `signboard_image` (
    `id` int NOT NULL AUTO_INCREMENT,
    `signboard_id` int NULL,
    `image_type_id` int NULL,
    `path` longtext NULL,
    PRIMARY KEY (`id`)
);

-- What the condos-in-tax check (LandReportController, raw SQL) reads: the roll rows
-- with the location of their parcel and their land owner, the parcel's owners with its code
-- (both as the land table stores it), and the rate items.
CREATE VIEW `pds3_new` AS
SELECT p.id, p.annual, l.parcel_code, p.tax_rate, p.lu_type AS use_type, p.asset_price AS price,
       p.total_tax AS tax_price, p.lu_area AS l_enty, NULL AS Al_enty, NULL AS Ai_enty, NULL AS As_enty,
       NULL AS Aw_enty, NULL AS Awa_enty, d.province_code AS l_prov_code, d.amphoe_code AS l_amp_code,
       d.district_code AS l_tam_code, d.province AS l_prov_name, d.amphoe AS l_amp_name,
       d.district AS l_tam_name, p.l_owner_id AS l_owneraffair_id, o.prefix AS l_tiename,
       o.fname AS l_fname, o.lname AS l_lname, o.address AS l_add_on, o.moo AS l_moo2, o.soi AS l_side,
       o.road AS l_road, NULL AS l_russ_code, NULL AS assessment_form, NULL AS campaign_appraisal
FROM `pds3` p
JOIN `land` l ON l.lid = p.lid
LEFT JOIN `districts` d ON d.district_code = l.tambon_id
LEFT JOIN `owner` o ON o.owner_id = p.l_owner_id;

CREATE VIEW `landowner` AS
SELECT lo.id, lo.owner_id, lo.lid, lo.line_no, l.parcel_code
FROM `land_owner` lo
JOIN `land` l ON l.lid = lo.lid;

CREATE TABLE `item_configs` (
    `id` int NOT NULL AUTO_INCREMENT,
    `cme_no` varchar(255) NULL,
    `item0` double NULL,
    `item1` double NULL,
    PRIMARY KEY (`id`)
);

-- The GIS client's land information (LTaxGISController).

-- One row a land and one of its owners.
CREATE VIEW `owner_property` AS
SELECT l.annual, l.flag, l.dn, CONCAT(IFNULL(o.prefix, ''), IFNULL(o.fname, ''), ' ', IFNULL(o.lname, '')) AS oname,
       l.price, lo.line_no AS nm_in_land
FROM `land` l
JOIN `land_owner` lo ON lo.lid = l.lid
JOIN `owner` o ON o.owner_id = lo.owner_id;

CREATE TABLE `guild_view` (
    `id` int NOT NULL AUTO_INCREMENT,
    `annual` int NULL,
    `flag` int NULL,
    `dn` longtext NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `well_view` (
    `id` int NOT NULL AUTO_INCREMENT,
    `annual` int NULL,
    `flag` int NULL,
    `dn` longtext NULL,
    PRIMARY KEY (`id`)
);

CREATE TABLE `water_supply` (
    `id` int NOT NULL AUTO_INCREMENT,
    `dn` longtext NULL,
    `power` longtext NULL,
    PRIMARY KEY (`id`)
);
