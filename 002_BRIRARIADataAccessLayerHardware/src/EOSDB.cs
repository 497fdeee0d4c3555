/*
 * Maps the service database onto LINQ to SQL tables, upgrades an older schema to the shape the
 * entity classes expect, and supplies lookups and cascading deletes over those tables. The first
 * EOSDB built in a process calls CheckDatabaseStructure from its constructor. That method sends an
 * ordered chain of guarded T-SQL batches that add columns, tables, indexes, views and seed rows,
 * discards every error, and then sets a static flag so later instances skip the work. The query
 * methods read the Table<T> fields, and many of them catch their own errors and return a fallback
 * value. The delete methods queue child rows before their parent and submit in two steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using LogHistory = BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.LogHistory;

namespace BRIRARIA.DataAccessLayer.Hardware
{

    /// <summary>
    /// LINQ to SQL context whose Database attribute names EOSDB for the mapping; the same name is
    /// kept in _databaseName for the USE statements in CheckDatabaseStructure. All instances share
    /// the one-time schema check through the static _databaseStructureChecked, so only the first
    /// construction in a process pays for it.
    /// </summary>
    [Database(Name = "EOSDB")]
    public class EOSDB : DataContext
    {
        /// <summary>
        /// Used only to build "USE &lt;name&gt;;" after work in BRIRARIAPics. Those batches
        /// therefore return to this literal name, not to whatever database the connection string
        /// opened. The two need to agree, or the statements after the USE run in a different
        /// database from the rest of the context.
        /// </summary>
        private string _databaseName = "EOSDB";

        /// <summary>
        /// Saved by both constructors after the schema check has run. DeleteHardwareGroup and
        /// GetHardwareUpdateTypes read it later to build a second context through
        /// EntityContextModel.CreateBrirariaServiceModel.
        /// </summary>
        private string _ConnectionString;
        /// <summary>
        /// Static, so one flag covers every EOSDB in the process. The first constructor to see it
        /// false runs the whole migration, and the flag only becomes true on the last statement of
        /// CheckDatabaseStructure, after every batch has been attempted.
        /// </summary>
        private static bool _databaseStructureChecked;

        /// <summary>
        /// Gets the settings of main service.
        /// </summary>
        public Table<Settings> ApplicationSettings;

        /// <summary>
        /// Gets the HardwareGroup of main service.
        /// </summary>
        public Table<HardwareGroup> HardwareGroups;

        /// <summary>
        /// Gets the Hardwares of main service.
        /// </summary>
        public Table<Hardware> Hardwares;

        /// <summary>
        /// Gets the connections of main service.
        /// </summary>
        public Table<Connection> Connections;

        /// <summary>
        /// Gets the clock records of main service.
        /// </summary>
        public Table<ClockRecord> ClockRecords;

        /// <summary>
        /// Gets the users of main service.
        /// </summary>
        public Table<User> Users;

        /// <summary>
        /// Gets the user hardwares of main service.
        /// </summary>
        public Table<UserHardware> UserHardwares;

        /// <summary>
        /// Gets the application of main service.
        /// </summary>
        public Table<ServiceExportApplication> ServiceExportApplications;

        /// <summary>
        /// Gets the application hardware of main service.
        /// </summary>
        public Table<ServiceExportApplicationHardware>
            ServiceExportApplicationHardwares;

        /// <summary>
        /// Gets the settings of application.
        /// </summary>
        public Table<Settings> DBSettings;

        /// <summary>
        /// Gets the db exports of application.
        /// </summary>
        public Table<DBExport> DBExports;

        /// <summary>
        /// Gets the db export fields of application.
        /// </summary>
        public Table<DBExportField> DBExportFields;

        /// <summary>
        /// The DataContext base fills each public Table&lt;T&gt; field from the mapping when the
        /// context is built, so every field here needs a mapped entity type. HardwareReadSchedules
        /// and HardwareParkingSettings receive the child deletes that DeleteHardware and
        /// DeleteHardwareGroup queue before they remove a Hardware row.
        /// </summary>
        public Table<HardwareReadSchedule> HardwareReadSchedules;

        public Table<HardwareParkingSetting> HardwareParkingSettings;

        /// <summary>
        /// Gets the winKarts of main service.
        /// </summary>
        public Table<WinKart> WinKarts;

        /// <summary>
        /// Gets the tibboAddressBook of main service.
        /// </summary>
        public Table<TibboAddressBook> TibboAddressBooks;

        /// <summary>
        /// Gets the logHistory of main service.
        /// </summary>
        public Table<LogHistory> LogHistorys;

        public Table<FirmwareUpdateHistory> FirmwareUpdateHistories;

        /// <summary>
        /// HardwareUpdateTypes and the update-setting tables map onto tables that
        /// CheckDatabaseStructure creates and seeds in its firmware-update blocks.
        /// GetHardwareUpdateTypes and the HardwareUpdateSetting lookups further down read them.
        /// </summary>
        public Table<HardwareUpdateType> HardwareUpdateTypes;
        public Table<HardwareUpdateSetting> HardwareUpdateSettings;
        public Table<HardwareUpdateSetting_Detail> HardwareUpdateSetting_Details;

        /// <summary>
        /// Maps HardwareUpdateSetting_Detail_History, whose link columns are rebuilt by
        /// CheckDatabaseStructure. The detail-id column it is first created with is dropped, and
        /// HardwareUpdateSetting_Id and HardwareId are added in its place.
        /// </summary>
        public Table<HardwareUpdateSetting_Detail_History> HardwareUpdateSetting_Detail_Histories;
        /// <summary>
        /// Maps VirtualHardwareMap, created in CheckDatabaseStructure with PrivalinDeviceId and
        /// WinServiceDeviceId columns that both default to 0.
        /// </summary>
        public Table<VirtualHardwareMap> VirtualHardwareMaps;

        /// <summary>
        /// Maps PersonItems, which CheckDatabaseStructure creates with a person code, first and
        /// last name, and an optional varbinary(max) PersonImage.
        /// </summary>
        public Table<PersonItems> PersonItems;

        /// <summary>
        /// Maps OfficialHoliday. The AddedManual flag decides which rows
        /// DeleteOfficalHolidaysAutoAddedRecord removes (false) and which ones GetOfficialHolidays
        /// returns when asked for manual rows only (true).
        /// </summary>
        public Table<OfficialHoliday> OfficialHolidays;

        /// <summary>
        /// Maps MultiServiceSetting. CheckDatabaseStructure seeds the row with Id 1 that the
        /// MultiServiceSettingId fill-ins on Hardware and User point to, and GetMultiServiceSetting
        /// looks rows up by trimmed ServiceName.
        /// </summary>
        public Table<MultiServiceSetting> MultiServiceSettings;




        #region EOSDB

        /// <summary>
        /// Wraps a caller-supplied connection. The schema check runs inside the constructor, so the
        /// first instance in a process is not ready until every migration batch has been sent to
        /// the server and has either finished or failed.
        /// </summary>
        public EOSDB(IDbConnection connection)
            : base(connection)
        {
            if (!_databaseStructureChecked)
                CheckDatabaseStructure();

            // Stored only after the migration, which never reads it. The value is later passed to
            // EntityContextModel by the helpers that need a second context.
            _ConnectionString = connection.ConnectionString;
        }

        /// <summary>
        /// Builds its own SqlConnection from the string, and the base DataContext works through
        /// that connection. The schema check then runs exactly as in the other constructor.
        /// </summary>
        public EOSDB(string connectionString)
            : base(new SqlConnection(connectionString))
        {
            if (!_databaseStructureChecked)
                CheckDatabaseStructure();

            _ConnectionString = connectionString;
        }

        #endregion

        #region CheckDatabaseStructure

        /// <summary>
        /// Upgrades the database in place with a long, ordered list of T-SQL batches sent through
        /// ExecuteCommand. Nearly every batch is guarded by an INFORMATION_SCHEMA, sys.views,
        /// sys.indexes or row-existence test, so a rerun leaves finished steps alone. Every call
        /// sits in a try whose catch drops the error, so one failed step never stops the steps
        /// after it. Later blocks depend on earlier ones: columns feed views, tables receive
        /// columns, and seeded identity ids are referred to by number further down.
        /// </summary>
        private void CheckDatabaseStructure()
        {
            // Repeats the constructor's test, so a direct call after the migration has completed
            // returns at once.
            if (_databaseStructureChecked)
                return;

            // One builder is reused for every batch. Each block ends with sb.Length = 0; skipping
            // that reset would send the previous batch's text again in front of the next one.
            var sb = new StringBuilder();

            #region در جدول داب اکسپورت فیلد گروه سخت افزاری کم بود  آمد

            // SQL Server needs a default to add a NOT NULL column to a table that already holds
            // rows, so Default 1 fills every existing DBExport row. This text and every block up
            // to the BRIRARIAPics creation are sent as one batch by the first ExecuteCommand.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExport' And Column_Name = 'HardwareGroupId') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [DBExport] Add [HardwareGroupId] [int] NOT NULL Default 1" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion در جدول داب اکسپورت فیلد گروه سخت افزاری کم بود  آمد

            #region Add [ConnectionType] [int] field to DBExport table

            // ConnectionType is filled with 1 on existing export rows. Like the other adds in this
            // batch, it runs only when INFORMATION_SCHEMA shows the column absent.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExport' And Column_Name = 'ConnectionType') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [DBExport] Add [ConnectionType] [int] NOT NULL Default 1" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Add [ConnectionType] [int] field to DBExport table

            #region Add [ConnectionTimeout] [int] field to DBExport table

            // Existing exports get a ConnectionTimeout of 30. The later timeout-floor update only
            // raises values below 10, so this default is left alone.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExport' And Column_Name = 'ConnectionTimeout') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [DBExport] Add [ConnectionTimeout] [int] NOT NULL Default 30" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Add [ConnectionTimeout] [int] field to DBExport table

            #region Add [getIoImagesState] [int] field to Hardware table

            // GetIoImagesState and GetIoImagesInIdle are guarded separately, so either can be
            // added without the other, and both start at 0. vwHardware, built further down,
            // selects both columns, so they have to exist before that view is created.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'GetIoImagesState') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Hardware] Add [GetIoImagesState] [int] NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'GetIoImagesInIdle') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Hardware] Add [GetIoImagesInIdle] [int] NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Add [getIoImagesState] [int] field to Hardware table

            #region Add [readPointer] [int] field to ClockRecord

            // Existing clock records get a ReadPointer of -1. ClockRecord4Monitoring and
            // ClockRecordForUnsuccessful, created later, declare the same column as NOT NULL
            // without a default.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'ReadPointer') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [ClockRecord] Add [ReadPointer] [int] NOT NULL Default -1" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Add [readPointer] [int] field to ClockRecord

            #region Add [userInfoInIoPicWin] [int] and [ioPicWinDelay] [int] fields to Settings

            // Only UserInfoInIoPicWin is tested. IoPicWinDelay is added inside the same Begin
            // block, so the pair goes in together or not at all; the semicolons end each ALTER
            // inside the block.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UserInfoInIoPicWin') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Settings] Add [UserInfoInIoPicWin] [int] NOT NULL Default 1;" + Environment.NewLine);
            sb.Append("Alter Table [Settings] Add [IoPicWinDelay] [int] NOT NULL Default 0;" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Add [userInfoInIoPicWin] [int] and [ioPicWinDelay] [int] fields to Settings


            // DB_ID returns NULL when no database of that name exists, so the separate pictures
            // database is created only once, with the ARABIC_CI_AS collation, at the end of the
            // first batch.
            sb.Append("IF DB_ID('BRIRARIAPics') IS NULL " + Environment.NewLine);
            sb.Append(" CREATE DATABASE BRIRARIAPics Collate ARABIC_CI_AS;" + Environment.NewLine);

            // Runs the first batch. Any error is discarded and nothing records that it happened;
            // the static flag is still set at the end of the method.
            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            // The second batch switches to BRIRARIAPics, creates the picture table there, and
            // switches back. A USE inside a batch changes the current database for the statements
            // that follow it, so the return USE is what makes the four table creations below run
            // in the main database.
            sb.Length = 0;
            sb.Append("USE BRIRARIAPics;" + Environment.NewLine);
            // OBJECT_ID with type 'U' looks only for a user table. An IF without Begin/End guards
            // just the single CREATE TABLE statement that follows it.
            sb.Append("IF OBJECT_ID ( '[dbo].[SrvIOPics]', 'U' ) IS NULL " + Environment.NewLine);
            sb.Append("CREATE TABLE SrvIOPics(" + Environment.NewLine);
            sb.Append("Id int NOT NULL," + Environment.NewLine);
            sb.Append("Pic varbinary(MAX)," + Environment.NewLine);
            sb.Append("Primary Key(Id));" + Environment.NewLine);
            // Returns to the main database by the name kept in _databaseName; every statement
            // after this in the batch runs there.
            sb.Append("USE " + _databaseName + ";" + Environment.NewLine);

            #region create table clock records for monitoring

            // Creates ClockRecord4Monitoring with an identity key. RecordSource, IoType,
            // IsMission, IsVacation, AbsenceType, Source and Limited are added to it by later
            // blocks, so the table only reaches its full column set after those blocks have run.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'ClockRecord4Monitoring')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[ClockRecord4Monitoring](" + Environment.NewLine);
            sb.Append("[ClockRecordId] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
            sb.Append("[HardwareGroupId] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[HardwareId] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[HardwareAddress] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[HardwareCode] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[RecordId] [bigint] NOT NULL," + Environment.NewLine);
            sb.Append("[RecordDateTime] [datetime] NOT NULL," + Environment.NewLine);
            sb.Append("[RecordRawData] [nvarchar](100) NOT NULL," + Environment.NewLine);
            sb.Append("[WinKartIISP1] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[WinKartIISP2] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[ReadPointer] [int] NOT NULL," + Environment.NewLine);
            sb.Append("PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append("([ClockRecordId] ASC)" + Environment.NewLine);
            sb.Append("ON [PRIMARY]" + Environment.NewLine);
            sb.Append(") ON [PRIMARY]" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion

            #region create table for send vlaid cards jobs
            // SendValidCardsJobs is created before the two list tables in this same batch, because
            // both of them declare a foreign key to its SendJobId.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'SendValidCardsJobs')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[SendValidCardsJobs](" + Environment.NewLine);
            sb.Append("[SendJobId] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
            sb.Append("[Name] [nvarchar](50) NULL," + Environment.NewLine);
            sb.Append("[CreateOn] [datetime] NULL," + Environment.NewLine);
            sb.Append("[ExecuteOn] [datetime] NULL," + Environment.NewLine);
            sb.Append("CONSTRAINT [PK_SendValidCardsJobs] PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append("( [SendJobId] ASC )" + Environment.NewLine);
            sb.Append(" ON [PRIMARY]" + Environment.NewLine);
            sb.Append(") ON [PRIMARY]" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion

            #region create table for save send valid cards list
            // The foreign-key column of SendJobsCardsList is named SendValidCardsListId, but it
            // points at SendValidCardsJobs.SendJobId. CardNumber is nchar(10), so a shorter card
            // number is stored padded with trailing spaces to ten characters.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'SendJobsCardsList')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[SendJobsCardsList](" + Environment.NewLine);
            sb.Append("[id] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
            sb.Append("[SendValidCardsListId] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[CardNumber] [nchar](10) NOT NULL," + Environment.NewLine);
            sb.Append("CONSTRAINT [PK_SendJobsCardsList] PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append("([id] ASC)" + Environment.NewLine);
            sb.Append(" ON [PRIMARY]" + Environment.NewLine);
            sb.Append(") ON [PRIMARY]" + Environment.NewLine);
            // WITH CHECK validates existing rows when the constraint is added, and the CHECK
            // CONSTRAINT line keeps it enabled. On the freshly created, empty table both
            // statements have nothing to reject.
            sb.Append("ALTER TABLE [dbo].[SendJobsCardsList]  WITH CHECK ADD  CONSTRAINT [FK_SendJobsCardsList_SendValidCardsJobs] FOREIGN KEY([SendValidCardsListId])" + Environment.NewLine);
            sb.Append("REFERENCES [dbo].[SendValidCardsJobs] ([SendJobId])" + Environment.NewLine);
            sb.Append("ALTER TABLE [dbo].[SendJobsCardsList] CHECK CONSTRAINT [FK_SendJobsCardsList_SendValidCardsJobs]" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion

            #region create table for save send valid cards clock list
            // SendJobsCLocksList pairs a job id with a HardwareId. Only the job link has a foreign
            // key; HardwareId is a plain int with no constraint.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'SendJobsCLocksList')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[SendJobsCLocksList](" + Environment.NewLine);
            sb.Append("[id] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
            sb.Append("[SendJobId] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[HardwareId] [int] NOT NULL," + Environment.NewLine);             
            sb.Append("CONSTRAINT [PK_SendJobsCLocksList] PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append("([id] ASC)" + Environment.NewLine);
            sb.Append(" ON [PRIMARY]" + Environment.NewLine);
            sb.Append(") ON [PRIMARY]" + Environment.NewLine);
            sb.Append("ALTER TABLE [dbo].[SendJobsCLocksList]  WITH CHECK ADD  CONSTRAINT [FK_SendJobsCLocksList_SendJobsCLocksList] FOREIGN KEY([SendJobId])" + Environment.NewLine);
            sb.Append("REFERENCES [dbo].[SendValidCardsJobs] ([SendJobId])" + Environment.NewLine);
            sb.Append("ALTER TABLE [dbo].[SendJobsCLocksList] CHECK CONSTRAINT [FK_SendJobsCLocksList_SendJobsCLocksList]" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion
            // Runs the second batch. The picture table and the four main-database tables travel
            // together, so an error that ends this batch part way leaves the statements after it
            // unrun on this start. On a later start the guards let the finished ones pass.
            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch { }


            #region درمسیر118-2 [Hardware] اضافه کردن فیلد

            // The third batch holds three guarded column adds. InOutState starts at 3 for existing
            // hardware, and vwHardware later selects it.
            sb.Length = 0;
            sb.Append(
           @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'InOutState') " +
           Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Hardware] Add [InOutState] [int] NOT NULL Default 3" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
                #endregion درمسیر118-2 [Hardware] اضافه کردن فیلد

            #region [DBExport] به چدول  [delimited] اضافه کردن فیلد

            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExport' And Column_Name = 'Delimited') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            // Delimited is nullable and has no default, so existing DBExport rows get NULL rather
            // than a value.
            sb.Append("Alter Table [DBExport] Add [Delimited] [nvarchar] (1) " + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion [DBExport] به چدول  [delimited] اضافه کردن فیلد

            #region [WinKart] به چدول  [IsActiveFiltering] اضافه کردن فیلد

            // IsActiveFiltering is NOT NULL, so its default of 0 is written into every existing
            // WinKart row.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'WinKart' And Column_Name = 'IsActiveFiltering') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [WinKart] Add [IsActiveFiltering] [bit] NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);            
            #endregion [WinKart] به چدول  [IsActiveFiltering] اضافه کردن فیلد

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }

            sb.Length = 0;

            #region [WinKart] به چدول  [IsActiveIOApproved] اضافه کردن فیلد

            // The fourth batch is the IsActiveIOApproved bit on WinKart, defaulting to 0, followed
            // by the IOApprovedlist table.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'WinKart' And Column_Name = 'IsActiveIOApproved') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [WinKart] Add [IsActiveIOApproved] [bit] NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion [WinKart] به چدول  [IsActiveIOApproved] اضافه کردن فیلد

            #region IOApprovedlist table

            // IOApprovedlist stores card numbers as char(10), padded with spaces to ten
            // characters, and PerNo may be NULL. The bigint identity key is its only constraint.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'IOApprovedlist')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[IOApprovedlist](" + Environment.NewLine);
            sb.Append("[Id] [bigint] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
            sb.Append("[CardNumber] [char](10) NOT NULL," + Environment.NewLine);
            sb.Append("[PerNo] [char](10) NULL," + Environment.NewLine);
            sb.Append("CONSTRAINT [PK_IOApprovedlist] PRIMARY KEY CLUSTERED (" + Environment.NewLine);
            sb.Append("[Id] ASC ) ON [PRIMARY]) ON [PRIMARY]" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;



            #region [PrivalinTimeAttendance] درست کردن جدول کاربران نرم افزارهای خارجی

            // PrivalinTimeAttendance holds one endpoint (EndPointIP, Port and an int IsActive) per
            // row, tied to a hardware group. Its foreign key to HardwareGroup is the reason
            // DeleteHardwareGroup removes the matching row before it deletes the group.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'PrivalinTimeAttendance')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[PrivalinTimeAttendance](" + Environment.NewLine);
            sb.Append("[id] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
            sb.Append("[HardwareGroupId] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[IsActive] [int] NOT NULL," + Environment.NewLine);
            sb.Append("[EndPointIP] [nvarchar](100) NOT NULL," + Environment.NewLine);
            sb.Append("[Port] [int] NOT NULL," + Environment.NewLine);
            sb.Append("CONSTRAINT [PK_PrivalinTimeAttendance] PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append("([id] ASC)" + Environment.NewLine);
            sb.Append(" ON [PRIMARY]" + Environment.NewLine);
            sb.Append(") ON [PRIMARY]" + Environment.NewLine);
            // The constraint is named FK_PrivalinTimeAttendance_PrivalinTimeAttendance, but it
            // references HardwareGroup.HardwareGroupId, the column that links each row to a group.
            sb.Append("ALTER TABLE [dbo].[PrivalinTimeAttendance]  WITH CHECK ADD  CONSTRAINT [FK_PrivalinTimeAttendance_PrivalinTimeAttendance] FOREIGN KEY([HardwareGroupId])" + Environment.NewLine);
            sb.Append("REFERENCES [dbo].[HardwareGroup] ([HardwareGroupId])" + Environment.NewLine);
            sb.Append("ALTER TABLE [dbo].[PrivalinTimeAttendance] CHECK CONSTRAINT [FK_PrivalinTimeAttendance_PrivalinTimeAttendance]" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion [PrivalinTimeAttendance] درست کردن جدول کاربران نرم افزارهای خارجی

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region [Settings] اضافه کردن فیلد آدرس سرور ذخیره سازی کاربران

            // From here on, most single changes get their own batch and try block, so a failure
            // affects only that change. UserDataServiceEndPointIp defaults to an empty string,
            // which fills existing settings rows.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UserDataServiceEndPointIp') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Settings] Add [UserDataServiceEndPointIp] [nvarchar] (100) NOT NULL Default ''" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion [Settings] اضافه کردن فیلد آدرس سرور ذخیره سازی کاربران

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;


            #region [Settings] اضافه کردن پورت سرور ذخیره سازی کاربران

            // UserDataServicePort starts at 0 on existing settings. UserDataConnectionType, in the
            // next batch, follows the same pattern.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UserDataServicePort') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Settings] Add [UserDataServicePort] [Int]  NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion [Settings] اضافه کردن پورت سرور ذخیره سازی کاربران

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;
            #region اضافه کردن فیلد نوع نشست سرور ذخیره سازی کاربران

            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UserDataConnectionType') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Settings] Add [UserDataConnectionType] [Int]  NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion اضافه کردن فیلد نوع نشست سرور ذخیره سازی کاربران

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;





            #region در جدول سخت افزاخ [IsCheckRepeatCount] اضافه کردن فیلد

            // IsCheckRepeatCount is an int defaulting to 0. A later block sets it to 1 for
            // HardwareType 3 rows, but only on the run where Face120_160DeleteRecTime is still
            // absent.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'IsCheckRepeatCount') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Hardware] Add [IsCheckRepeatCount] [Int]  NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion در جدول سخت افزاخ [IsCheckRepeatCount] اضافه کردن فیلد

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region در جدول سخت افزاخ [CheckRepeatCountValue] اضافه کردن فیلد

            // CheckRepeatCountValue is an int defaulting to 0. vwHardware selects it next to
            // IsCheckRepeatCount, so both must exist before the view is built.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'CheckRepeatCountValue') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Hardware] Add [CheckRepeatCountValue] [Int]  NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion در جدول سخت افزاخ [CheckRepeatCountValue] اضافه کردن فیلد

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region Create table for قطعی کاربران ویژه به درگاه

            // SpecialCard pairs a ten-character card number with a CardType and a KeyNumber. The
            // bigint identity key is its only constraint.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'SpecialCard')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[SpecialCard](" + Environment.NewLine);
            sb.Append("[Id] [bigint] IDENTITY(1,1) NOT NULL, " + Environment.NewLine);
            sb.Append("[CardNumber] [nchar](10) NOT NULL, " + Environment.NewLine);
            sb.Append("[CardType] [int] NOT NULL, " + Environment.NewLine);
            sb.Append("[KeyNumber] [int] NOT NULL, " + Environment.NewLine);
            sb.Append("CONSTRAINT [PK_SpecialCard] PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append("(" + Environment.NewLine);
            sb.Append("[Id] ASC" + Environment.NewLine);
            sb.Append(")) ON [PRIMARY]" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Create table for قطعی کاربران ویژه به درگاه

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region Add new table for Log History

            // LogHistory is created with no defaults in its column list. The three ALTERs inside
            // the same Begin block then add named defaults, so they run only on the start that
            // creates the table.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'LogHistory')" + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[LogHistory](" + Environment.NewLine);
            sb.Append("[LogId] [bigint] IDENTITY(1,1) NOT NULL, " + Environment.NewLine);
            sb.Append("[LogDateTime] [datetime] NOT NULL, " + Environment.NewLine);
            sb.Append("[UserId] [int] NOT NULL, " + Environment.NewLine);
            sb.Append("[LogDescription] [nvarchar](max) NOT NULL, " + Environment.NewLine);
            sb.Append("CONSTRAINT [PK_LogHistory] PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append("(" + Environment.NewLine);
            sb.Append("[LogId] ASC " + Environment.NewLine);
            sb.Append(")) ON [PRIMARY]" + Environment.NewLine);
            // getdate() fills LogDateTime when an insert leaves it out. UserId falls back to 0 and
            // LogDescription to an empty string.
            sb.Append(" ALTER TABLE [dbo].[LogHistory] ADD  CONSTRAINT [DF_LogHistory_LogDateTime]  DEFAULT (getdate()) FOR [LogDateTime] " + Environment.NewLine);
            sb.Append(" ALTER TABLE [dbo].[LogHistory] ADD  CONSTRAINT [DF_LogHistory_UserId]  DEFAULT ((0)) FOR [UserId] " + Environment.NewLine);
            sb.Append(" ALTER TABLE [dbo].[LogHistory] ADD  CONSTRAINT [DF_LogHistory_LogDescription]  DEFAULT ('') FOR [LogDescription] " + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion Add new table for Log History
            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region [Settings] اضافه کردن فیلد ذخیره سازی تراکنش ها

            // LoggingEvents and HasPingControl, in the next batch, are NOT NULL bits, so their
            // default of 0 is written into existing settings rows.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'LoggingEvents') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Settings] Add [LoggingEvents] [Bit]  NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion [Settings] اضافه کردن فیلد ذخیره سازی تراکنش ها

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;
            #region [Settings] اضافه کردن فیلد استفاده از پینگ

            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'HasPingControl') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Settings] Add [HasPingControl] [Bit]  NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion [Settings] اضافه کردن فیلد استفاده از پینگ

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;



            #region Firmware Update setting

            // Creates the firmware-update header table. UpdateStartTime and UpdateEndTime are
            // varchar(5), which is enough for a value such as '23:00'. The file itself is kept in
            // UpdateFileBytes as varbinary(max), and TEXTIMAGE_ON names the filegroup for that
            // large data.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'HardwareUpdateSetting')" +
                      Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("CREATE TABLE [dbo].[HardwareUpdateSetting]( " + Environment.NewLine);
            sb.Append(" [Id] [int] IDENTITY(1,1) NOT NULL, " + Environment.NewLine);
            sb.Append(" [HardwareTypesName] [varchar](50) NULL CONSTRAINT [DF_HardwareUpdateSetting_HardwareTypesName]  DEFAULT (''), " + Environment.NewLine);
            sb.Append(" [UpdateStartTime] [varchar](5) NULL, " + Environment.NewLine);
            sb.Append(" [UpdateEndTime] [varchar](5) NULL, " + Environment.NewLine);
            sb.Append(" [HardwareSelectedCount] [int] NOT NULL CONSTRAINT [DF_HardwareUpdateSetting_HardwareSelectedCount]  DEFAULT ((0)), " + Environment.NewLine);
            sb.Append(" [UpdateFileName] [nvarchar](100) NULL CONSTRAINT [DF_HardwareUpdateSetting_UpdateFullPath]  DEFAULT (''), " + Environment.NewLine);
            sb.Append(" [UpdateFileBytes] [varbinary](max) NULL, " + Environment.NewLine);
            sb.Append(" [LastFirmwareVersion] [int] NULL CONSTRAINT [DF_HardwareUpdateSetting_UsedFirmwareVersion]  DEFAULT ((0)), " + Environment.NewLine);
            sb.Append(" [Status] [bit] NOT NULL CONSTRAINT [DF_HardwareUpdateSetting_Status]  DEFAULT ((0)), " + Environment.NewLine);
            
            sb.Append(" CONSTRAINT [PK_HardwareUpdateSetting] PRIMARY KEY CLUSTERED " + Environment.NewLine);
            sb.Append(" ( " + Environment.NewLine);
            sb.Append(" [Id] ASC " + Environment.NewLine);
            sb.Append(" )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] " + Environment.NewLine);
            sb.Append(" ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY] " + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Firmware Update setting

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region Firmware Update setting Details

            // HardwareUpdateSetting_Detail lists which hardware belongs to which update setting.
            // Both link columns are nullable ints defaulting to 0 with no foreign keys, so nothing
            // cascades into this table from deletes elsewhere.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'HardwareUpdateSetting_Detail')" +
                      Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append(" CREATE TABLE [dbo].[HardwareUpdateSetting_Detail]( " + Environment.NewLine);
            sb.Append(" [Id] [int] IDENTITY(1,1) NOT NULL, " + Environment.NewLine);
            sb.Append(" [HardwareUpdateSetting_Id] [int] NULL CONSTRAINT [DF_HardwareUpdateSetting_Detail_HardwareUpdateSettingId]  DEFAULT ((0)), " + Environment.NewLine);
            sb.Append(" [HardwareId] [int] NULL CONSTRAINT [DF_HardwareUpdateSetting_Detail_HardwareId]  DEFAULT ((0)), " + Environment.NewLine);
            sb.Append(" CONSTRAINT [PK_HardwareUpdateSetting_Detail] PRIMARY KEY CLUSTERED  " + Environment.NewLine);
            sb.Append(" ( " + Environment.NewLine);
            sb.Append(" [Id] ASC " + Environment.NewLine);
            sb.Append(" )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] " + Environment.NewLine);
            sb.Append(" ) ON [PRIMARY] " + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Firmware Update setting Details

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region Firmware Update setting Detail History Table

            // The history table is first created with a HardwareUpdateSettingDetail_Id link.
            // Blocks further down drop that column and add HardwareUpdateSetting_Id and
            // HardwareId, so even a new database passes through this older shape before it reaches
            // the current one.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'HardwareUpdateSetting_Detail_History')" +
                      Environment.NewLine);
            sb.Append(" Begin " + Environment.NewLine);
            sb.Append(" CREATE TABLE [dbo].[HardwareUpdateSetting_Detail_History]( " + Environment.NewLine);
            sb.Append(" [Id] [int] IDENTITY(1,1) NOT NULL, " + Environment.NewLine);
            sb.Append(" [HardwareUpdateSettingDetail_Id] [int] NULL CONSTRAINT [DF_Table_1_HardwareUpdateSettingId]  DEFAULT ((0)), " + Environment.NewLine);
            sb.Append(" [UsedFirmwareVersion] [int] NULL CONSTRAINT [DF_HardwareUpdateSetting_Detail_History_FirmwareVersion]  DEFAULT ((0)), " + Environment.NewLine);
            sb.Append(" [LastUpdateDateTime] [datetime] NULL, " + Environment.NewLine);
            sb.Append(" [Status] [bit] NULL CONSTRAINT [DF_HardwareUpdateSetting_Detail_History_Status]  DEFAULT ((0)), " + Environment.NewLine);
            sb.Append(" CONSTRAINT [PK_HardwareUpdateSetting_Detail_History] PRIMARY KEY CLUSTERED  " + Environment.NewLine);
            sb.Append(" ( " + Environment.NewLine);
            sb.Append(" [Id] ASC " + Environment.NewLine);
            sb.Append(" )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] " + Environment.NewLine);
            sb.Append(" ) ON [PRIMARY] " + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Firmware Update setting Detail History Table

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region Firmware Update setting Hardware types


            // HardwareUpdateTypes lists the device kinds that can receive firmware. IsActive,
            // HasMultipleFiles, SerialStartWith and FolderName are added by later blocks, and the
            // ten named rows inserted near the end need all four of them.
            sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'HardwareUpdateTypes')" +
                      Environment.NewLine);
            sb.Append(" Begin " + Environment.NewLine);
            sb.Append(" CREATE TABLE [dbo].[HardwareUpdateTypes]( " + Environment.NewLine);
            sb.Append(" [HardwareTypeId] [int] IDENTITY(1,1) NOT NULL, " + Environment.NewLine);
            sb.Append(" [HardwareTypesName] [varchar](50) NOT NULL CONSTRAINT [DF_HardwareTypes_HardwareTypesName]  DEFAULT (''), " + Environment.NewLine);
            sb.Append(" CONSTRAINT [PK_HardwareTypes] PRIMARY KEY CLUSTERED  " + Environment.NewLine);
            sb.Append(" ( " + Environment.NewLine);
            sb.Append(" [HardwareTypeId] ASC  " + Environment.NewLine);
            sb.Append(" )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] " + Environment.NewLine);
            sb.Append(" ) ON [PRIMARY] " + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            #endregion Firmware Update setting Hardware types

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region Insert in HardwareUpdateTypes if Is Empty

            // Seeds the type table only when it has no rows at all. TRUNCATE resets the identity
            // seed, so the eight inserts receive HardwareTypeId 1 to 8 in the order written. Later
            // blocks refer to ids 1, 2, 6 and 7, so reordering these inserts changes which types
            // those blocks touch.
            sb.Append("if Not exists(select HardwareTypeId from HardwareUpdateTypes) " + Environment.NewLine);
            sb.Append(" Begin" + Environment.NewLine);
            sb.Append(" Truncate table  HardwareUpdateTypes " + Environment.NewLine);
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('STShine') " + Environment.NewLine);
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('STVision') " + Environment.NewLine);
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('Parking')  " + Environment.NewLine);            
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('STFace710') " + Environment.NewLine);
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('STFace110') " + Environment.NewLine);
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('STFace120') " + Environment.NewLine);
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('STFace160') " + Environment.NewLine);
            sb.Append(" Insert INTO HardwareUpdateTypes(HardwareTypesName) Values('Hysoon') " + Environment.NewLine);

            sb.Append("End" + Environment.NewLine);

            #endregion Insert in HardwareUpdateTypes if Is Empty

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;


            #region View for Firmware Update setting

            // The view is dropped and created in two ExecuteCommand calls because SQL Server
            // requires CREATE VIEW to be the first statement of its batch. One try covers both
            // calls, so if the drop fails the create is skipped as well.
            try
            {
                sb.Append(
                    " IF EXISTS (SELECT * FROM sys.views WHERE name = 'vwFirmwareUpdateHistories' AND type = 'V') DROP VIEW dbo.vwFirmwareUpdateHistories " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;

                // This first definition reaches the history rows through
                // HardwareUpdateSettingDetail_Id. Once a later block has dropped that column, this
                // CREATE errors on every run and is caught, and the view is built again further
                // down from the newer columns.
                sb.Append(" CREATE VIEW [dbo].[vwFirmwareUpdateHistories] AS " + Environment.NewLine);
                sb.Append(
                    " SELECT        TOP (100) PERCENT dbo.HardwareUpdateSetting.HardwareTypesName, dbo.Hardware.HardwareName, dbo.HardwareGroup.HardwareGroupName,  " +
                    Environment.NewLine);
                sb.Append(
                    " dbo.HardwareUpdateSetting.UpdateStartTime, dbo.HardwareUpdateSetting.UpdateEndTime, dbo.HardwareUpdateSetting_Detail_History.UsedFirmwareVersion,  " +
                    Environment.NewLine);
                sb.Append(
                    " dbo.HardwareUpdateSetting_Detail_History.LastUpdateDateTime,  " +
                    Environment.NewLine);
                sb.Append(
                    " CASE WHEN dbo.HardwareUpdateSetting_Detail_History.Status = 1 THEN 'OK' ELSE 'FAILED' END AS Status " + Environment.NewLine);
                sb.Append(" FROM            dbo.HardwareUpdateSetting INNER JOIN " + Environment.NewLine);
                sb.Append(" dbo.HardwareUpdateSetting_Detail ON dbo.HardwareUpdateSetting.Id = dbo.HardwareUpdateSetting_Detail.HardwareUpdateSetting_Id INNER JOIN  " + Environment.NewLine);
                sb.Append(" dbo.HardwareUpdateSetting_Detail_History ON  " + Environment.NewLine);
                sb.Append(" dbo.HardwareUpdateSetting_Detail.Id = dbo.HardwareUpdateSetting_Detail_History.HardwareUpdateSettingDetail_Id INNER JOIN " + Environment.NewLine);
                sb.Append(" dbo.Hardware ON dbo.HardwareUpdateSetting_Detail.HardwareId = dbo.Hardware.HardwareId INNER JOIN " + Environment.NewLine);
                sb.Append(" dbo.HardwareGroup ON dbo.Hardware.HardwareGroupId = dbo.HardwareGroup.HardwareGroupId " + Environment.NewLine);
                // TOP (100) PERCENT is what lets the view text carry an ORDER BY, which here names
                // the history Id in descending order.
                sb.Append(" ORDER BY dbo.HardwareUpdateSetting_Detail_History.Id DESC " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }

            #endregion View for Firmware Update setting

            sb.Length = 0;

            #region Hardware View

            try
            {
                // vwHardware is dropped and rebuilt on every run from the Hardware columns added
                // above, and joined to HardwareGroup for the group name. The ALTER VIEW near the
                // end of the method redefines it again to add LoginPassword, so both steps happen
                // each time the schema check runs.
                sb.Append(
                    " IF EXISTS (SELECT * FROM sys.views WHERE name = 'vwHardware' AND type = 'V') DROP VIEW dbo.vwHardware " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;

                sb.Append(" CREATE VIEW [dbo].[vwHardware] AS " + Environment.NewLine);
                sb.Append(
                    " SELECT        dbo.Hardware.HardwareId, dbo.Hardware.HardwareGroupId, dbo.Hardware.HardwareName, dbo.Hardware.HardwareSerialNumber, dbo.Hardware.HardwareType, " +
                    Environment.NewLine);
                sb.Append(
                    " dbo.Hardware.ProtocolType, dbo.Hardware.Address, dbo.Hardware.HardwareCode, dbo.Hardware.IsActive, dbo.Hardware.IsScheduled, " +
                    Environment.NewLine);
                sb.Append(
                   " dbo.Hardware.GetIoImagesState, dbo.Hardware.GetIoImagesInIdle, dbo.Hardware.InOutState, dbo.Hardware.IsCheckRepeatCount,  " +
                    Environment.NewLine);
                sb.Append
                    (" dbo.Hardware.CheckRepeatCountValue, dbo.HardwareGroup.HardwareGroupName  " +
                     Environment.NewLine);
                sb.Append(" FROM            dbo.Hardware INNER JOIN  " + Environment.NewLine);
                sb.Append
                    (" dbo.HardwareGroup ON dbo.Hardware.HardwareGroupId = dbo.HardwareGroup.HardwareGroupId  " +
                     Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }

            #endregion Hardware View

            sb.Length = 0;

            #region drop ''vwFirmwareUpdateHistories'' View

            try
            {
                // INFORMATION_SCHEMA.TABLES also lists views, so this test finds the view from the
                // previous step and drops it before the history table's columns change. The view
                // is created again once the change is done.
                sb.Append("If Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'vwFirmwareUpdateHistories')" + Environment.NewLine);
                sb.Append(" DROP VIEW [dbo].[vwFirmwareUpdateHistories] " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }

            #endregion drop ''vwFirmwareUpdateHistories'' View

            sb.Length = 0;




            #region drop [DF_HardwareUpdateSetting_Detail_History_HardwareUpdateSettingDetail_Id] constraint

            // SQL Server refuses to drop a column that still has a default constraint attached, so
            // the constraint drop comes first. On later runs the constraint no longer exists and
            // the error is caught.
            try
            {
                sb.Append("ALTER TABLE [dbo].[HardwareUpdateSetting_Detail_History] DROP CONSTRAINT [DF_HardwareUpdateSetting_Detail_History_HardwareUpdateSettingDetail_Id] " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }
            sb.Length = 0;

            #endregion

            #region drop [HardwareUpdateSettingDetail_Id] Field

            // Drops the old detail link. After the first successful run the column no longer
            // exists, so the ALTER errors and the catch ignores it.
            try
            {
                sb.Append("ALTER TABLE [dbo].[HardwareUpdateSetting_Detail_History] DROP COLUMN [HardwareUpdateSettingDetail_Id] " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }
            sb.Length = 0;

            #endregion

            #region add fileds [HardwareUpdateSetting_Id],[HardwareId]

            // needTruncate records whether the two columns below were just added. On the run that
            // adds them it stays true, and the history table is emptied once. On any later run the
            // ADD fails because the columns exist, the catch sets the flag to false, and the
            // existing history is kept.
            bool needTruncate = true;
            try
            {
                // WITH VALUES writes the default 0 into existing rows instead of leaving them
                // NULL, even though the columns are nullable. Both ADDs go in one batch, so they
                // succeed or fail together on the first pass.
                sb.Append("ALTER TABLE [dbo].[HardwareUpdateSetting_Detail_History]  ADD [HardwareUpdateSetting_Id] [int] NULL CONSTRAINT [DF_HardwareUpdateSetting_Detail_History_HardwareUpdateSetting_Id] DEFAULT ((0)) WITH VALUES " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[HardwareUpdateSetting_Detail_History]  ADD [HardwareId] [int] NULL CONSTRAINT [DF_HardwareUpdateSetting_Detail_History_HardwareId] DEFAULT ((0)) WITH VALUES " + Environment.NewLine);

                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch
            {
               needTruncate = false;
            }
            sb.Length = 0;

            try
            {
                // The table is emptied right after the new link columns appear, which discards
                // rows that carried only the old link. Because of WITH VALUES, those rows would
                // otherwise show 0 in both HardwareUpdateSetting_Id and HardwareId.
                if (needTruncate)
                {
                sb.Append("TRUNCATE TABLE [dbo].[HardwareUpdateSetting_Detail_History] ");
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
                }
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }

            #endregion

            sb.Length = 0;

            #region drop ''vwFirmwareUpdateHistories'' View

            try
            {
                sb.Append(" IF EXISTS (SELECT * FROM sys.views WHERE name = 'vwFirmwareUpdateHistories' AND type = 'V') DROP VIEW dbo.vwFirmwareUpdateHistories " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
                // Recreates the view from HardwareUpdateSetting_Id and HardwareId now that the
                // history columns have changed. It is again sent separately from the DROP, because
                // CREATE VIEW must start its batch.
                sb.Append("CREATE VIEW dbo.vwFirmwareUpdateHistories " + Environment.NewLine);
                sb.Append("AS " + Environment.NewLine);
                sb.Append("SELECT TOP (100) PERCENT dbo.HardwareUpdateSetting.HardwareTypesName, dbo.Hardware.HardwareName, dbo.HardwareGroup.HardwareGroupName, " + Environment.NewLine);
                sb.Append(" dbo.HardwareUpdateSetting.UpdateStartTime, dbo.HardwareUpdateSetting.UpdateEndTime, dbo.HardwareUpdateSetting_Detail_History.UsedFirmwareVersion, " + Environment.NewLine);
                sb.Append(" dbo.HardwareUpdateSetting_Detail_History.LastUpdateDateTime, " + Environment.NewLine);
                sb.Append(" CASE WHEN dbo.HardwareUpdateSetting_Detail_History.Status = 1 THEN 'OK' ELSE 'FAILED' END AS Status " + Environment.NewLine);
                // The nested join reads as follows: HardwareUpdateSetting is joined to the history
                // on the setting id, and that pair is joined to Hardware on HardwareId, with
                // Hardware already joined to HardwareGroup. A history row therefore appears only
                // when its setting, its hardware and that hardware's group all exist.
                sb.Append(" FROM            dbo.HardwareGroup INNER JOIN " + Environment.NewLine);
                sb.Append(" dbo.Hardware ON dbo.HardwareGroup.HardwareGroupId = dbo.Hardware.HardwareGroupId INNER JOIN " + Environment.NewLine);
                sb.Append(" dbo.HardwareUpdateSetting INNER JOIN " + Environment.NewLine);
                sb.Append(" dbo.HardwareUpdateSetting_Detail_History ON dbo.HardwareUpdateSetting.Id = dbo.HardwareUpdateSetting_Detail_History.HardwareUpdateSetting_Id ON " + Environment.NewLine);
                sb.Append(" dbo.Hardware.HardwareId = dbo.HardwareUpdateSetting_Detail_History.HardwareId " + Environment.NewLine);
                sb.Append(" ORDER BY dbo.HardwareUpdateSetting_Detail_History.Id DESC " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }

            #endregion View for Firmware Update setting

            sb.Length = 0;
            #region [Hardware] اضافه کردن فیلد دستگاه کلاینت درخواست دهنده

            // IsClientRequester is an int defaulting to 0. IsClientRequesterAndActive reads it
            // through the Hardware entity to decide whether a connecting device is accepted.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'IsClientRequester') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Hardware] Add [IsClientRequester] [Int]  NOT NULL Default 0" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region [Connection] اضافه کردن فیلد توجه به دستگاه

            // WaitForReadHardware is NOT NULL, so 10000 is written into every existing connection
            // row when the column is added.
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Connection' And Column_Name = 'WaitForReadHardware') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter Table [Connection] Add [WaitForReadHardware] [Int]  NOT NULL Default 10000" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion [Connection] اضافه کردن فیلد توجه به دستگاه

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;



            #region [SendValidCardsJobs] اضافه کردن وضعیت کار
            // SendValidCardsJobs.Status gets a named default of 1, which fills existing job rows.
            sb.Append(
              @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'SendValidCardsJobs' And Column_Name = 'Status') " +
              Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("ALTER TABLE [dbo].[SendValidCardsJobs] ADD [Status] [int] NOT NULL CONSTRAINT [DF_SendValidCardsJobs_Status] DEFAULT ((1))" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion [SendValidCardsJobs] اضافه کردن وضعیت کار
            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;
            
            #region [Hardware] اضافه کردن فیلد حذف خودکار رکوردها بصورت روزانه
            // This block runs only while Face120_160DeleteRecTime is still absent and
            // IsCheckRepeatCount exists. The next block adds Face120_160DeleteRecTime, so this
            // UPDATE happens on a single run. Moving it after that block would stop it from ever
            // running.
            sb.Append(
          @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'Face120_160DeleteRecTime') And " +
          Environment.NewLine);
            sb.Append(" Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'IsCheckRepeatCount') " +
          Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            // Turns the repeat-count check on for every Hardware row whose HardwareType is 3,
            // overwriting the 0 the column received when it was added.
            sb.Append("UPDATE  Hardware SET IsCheckRepeatCount = 1 WHERE (HardwareType = 3)" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;
            #endregion

            #region [Hardware] اضافه کردن فیلد حذف خودکار رکوردها بصورت روزانه
            sb.Append(
                @"If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'Face120_160DeleteRecTime') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            // A char(5) column with a named default of '23:00', which is written into every
            // existing Hardware row.
            sb.Append("ALTER TABLE [dbo].[Hardware] ADD [Face120_160DeleteRecTime] [char](5) NOT NULL CONSTRAINT [DF_Face120_160DeleteRecTime] DEFAULT (('23:00'))" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            #endregion

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #region Change IOPictures to varbinary

            // Back in BRIRARIAPics, this converts SrvIOPics.Pic only when its type is image. A
            // table made by the earlier CREATE already uses varbinary(MAX) and is left alone. The
            // closing USE returns to _databaseName.
            sb.Append("USE BRIRARIAPics;" + Environment.NewLine);
            // INFORMATION_SCHEMA.COLUMNS is read after USE BRIRARIAPics, so it reports the
            // pictures database's columns, not the main database's.
            sb.Append("if exists (SELECT DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'SrvIOPics' and COLUMN_NAME = 'Pic' AND DATA_TYPE = 'image') " + Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("Alter table SrvIOPics Alter column Pic varbinary(MAX)" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            sb.Append("USE " + _databaseName + ";" + Environment.NewLine);

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception ex)
            {
                string tmp = ex.Message;
            }

            #endregion Change IOPictures to varbinary

            sb.Length = 0;

            #region Change < 1 default values for 3 default fields of Connections to their desired values

            // The three updates below raise low timeouts to a floor and leave higher values alone,
            // each only when its column exists. For WriteTimeout, a value of 500 becomes 3000,
            // while 5000 stays 5000. Each update runs on every start.
            sb.Append(
                @"If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Connection' And Column_Name = 'WriteTimeout') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            sb.Append("UPDATE Connection SET   WriteTimeout = 3000 WHERE (WriteTimeout < 3000)" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;
            sb.Append(
                @"If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Connection' And Column_Name = 'ReadTimeout') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            // The ReadTimeout floor is 10000: a value of 2000 becomes 10000, and 15000 is
            // unchanged.
            sb.Append("UPDATE  Connection SET ReadTimeout = 10000 WHERE (ReadTimeout < 10000)" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);
            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            sb.Append(
                @"If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExport' And Column_Name = 'ConnectionTimeout') " +
                Environment.NewLine);
            sb.Append("Begin " + Environment.NewLine);
            // The ConnectionTimeout floor is 10: a stored 0 or 5 becomes 10, and the default of 30
            // from the column add is untouched.
            sb.Append("UPDATE DBExport SET ConnectionTimeout = 10 WHERE (ConnectionTimeout < 10)" + Environment.NewLine);
            sb.Append("End" + Environment.NewLine);

            try
            {
                ExecuteCommand(sb.ToString());
                
            }
            catch
            {
            }
            sb.Length = 0;

            #endregion Change < 1 default values for 3 default fields of Connections to their desired values


            #region BRIRARIAPics db create
            try
            {
                // Creates the unsuccessful-picture table in BRIRARIAPics with the same Id and Pic
                // shape as SrvIOPics, then returns to _databaseName with the same USE pattern as
                // before.
                sb.Append("USE BRIRARIAPics;" + Environment.NewLine);
                sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'SrvIOPicsForUnsuccessful') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE TABLE [dbo].[SrvIOPicsForUnsuccessful]([Id] [int] NOT NULL,[Pic] [varbinary](max) NULL,CONSTRAINT [PK__SrvIOPic__3214EC0746BBA2B523] " + Environment.NewLine);
                // This Append adds no line break. The next fragment begins with ON right after the
                // ") " here, and that trailing space keeps the two tokens apart.
                sb.Append("PRIMARY KEY CLUSTERED ( [Id] ASC )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) ");
                sb.Append("ON [PRIMARY] TEXTIMAGE_ON [PRIMARY] " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                sb.Append("USE " + _databaseName + ";" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region ClockRecordForUnsuccessful table
            try
            {
                // ClockRecordForUnsuccessful repeats the ClockRecord4Monitoring columns, with
                // ReadPointer placed before the two WinKartIISP columns. The extra record columns
                // are added by the blocks that follow.
                sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'ClockRecordForUnsuccessful') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE TABLE [dbo].[ClockRecordForUnsuccessful]([ClockRecordId] [int] IDENTITY(1,1) NOT NULL,[HardwareGroupId] [int] NOT NULL," + Environment.NewLine);
                sb.Append("[HardwareId] [int] NOT NULL,[HardwareAddress] [int] NOT NULL,[HardwareCode] [int] NOT NULL,[RecordId] [bigint] NOT NULL,[RecordDateTime] [datetime] NOT NULL," + Environment.NewLine);
                sb.Append("[RecordRawData] [nvarchar](100) NOT NULL,[ReadPointer] [int] NOT NULL,[WinKartIISP1] [int] NOT NULL,[WinKartIISP2] [int] NOT NULL,PRIMARY KEY CLUSTERED  " + Environment.NewLine);
                sb.Append("([ClockRecordId] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] " + Environment.NewLine);
                sb.Append(") ON [PRIMARY]" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region RecordSource to [ClockRecord] table
            try
            {
                // Each of the five record columns below is added first to ClockRecord, then to
                // ClockRecord4Monitoring, then to ClockRecordForUnsuccessful. Their default
                // constraints are named, and constraint names must be unique within the schema, so
                // the copies for the second and third tables end in 1 and 2.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'RecordSource') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord] ADD [RecordSource] tinyint NOT NULL CONSTRAINT [DF_Face120_160RecordSource] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            // Attaches an MS_Description extended property to the column. sp_addextendedproperty
            // raises an error when the property already exists, so on every run after the first
            // this call fails inside AddColumnDescription and the error is swallowed there.
            AddColumnDescription(sb, "ClockRecord", "RecordSource", "1-FingerPrint,2=Card,3=FacePrint");
            // AddColumnDescription clears the builder only when its command succeeds. This reset
            // keeps the failed text out of the next batch.
            sb.Length = 0;
            #endregion

            #region IoType to [ClockRecord] table
            try
            {
                // IoType is a tinyint defaulting to 0, and its description lists the values 0, 1
                // and 2.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'IoType') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord] ADD [IoType] tinyint NOT NULL CONSTRAINT [DF_Face120_160IoType] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            AddColumnDescription(sb, "ClockRecord", "IoType", "0=Ordinary,1=Enter,2=Exit");
            sb.Length = 0;
            #endregion

            #region IsMission to [ClockRecord] table
            try
            {
                // IsMission and IsVacation are bits defaulting to 0, and they receive no
                // extended-property description.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'IsMission') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord] ADD [IsMission] bit NOT NULL CONSTRAINT [DF_Face120_160IsMission] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region IsVacation to [ClockRecord] table
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'IsVacation') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord] ADD [IsVacation] bit NOT NULL CONSTRAINT [DF_Face120_160IsVacation] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region AbsenceType to [ClockRecord] table
            //No add description because PRIVALIN Web view not support JASON
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'AbsenceType') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord] ADD [AbsenceType] tinyint NOT NULL CONSTRAINT [DF_Face120_160AbsenceType] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region RecordSource to [ClockRecord4Monitoring] table
            // The same five columns for ClockRecord4Monitoring, with constraint names ending in 1.
            // RecordSource and IoType again get descriptions through AddColumnDescription.
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'RecordSource') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [RecordSource] tinyint NOT NULL CONSTRAINT [DF_Face120_160RecordSource1] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            AddColumnDescription(sb, "ClockRecord4Monitoring", "RecordSource", "1-FingerPrint,2=Card,3=FacePrint");
            sb.Length = 0;
            #endregion

            #region IoType to [ClockRecord4Monitoring] table
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'IoType') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [IoType] tinyint NOT NULL CONSTRAINT [DF_Face120_160IoType1] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            AddColumnDescription(sb, "ClockRecord4Monitoring", "IoType", "0=Ordinary,1=Enter,2=Exit");
            sb.Length = 0;
            #endregion

            #region IsMission to [ClockRecord4Monitoring] table
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'IsMission') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [IsMission] bit NOT NULL CONSTRAINT [DF_Face120_160IsMission1] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region IsVacation to [ClockRecord4Monitoring] table
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'IsVacation') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [IsVacation] bit NOT NULL CONSTRAINT [DF_Face120_160IsVacation1] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region AbsenceType to [ClockRecord4Monitoring] table
            //No add description because PRIVALIN Web view not support JASON
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'AbsenceType') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [AbsenceType] tinyint NOT NULL CONSTRAINT [DF_Face120_160AbsenceType1] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region RecordSource to [ClockRecordForUnsuccessful] table
            // The same five columns for ClockRecordForUnsuccessful, with constraint names ending
            // in 2.
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecordForUnsuccessful' And Column_Name = 'RecordSource') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecordForUnsuccessful] ADD [RecordSource] tinyint NOT NULL CONSTRAINT [DF_Face120_160RecordSource2] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            AddColumnDescription(sb, "ClockRecordForUnsuccessful", "RecordSource", "1-FingerPrint,2=Card,3=FacePrint");
            sb.Length = 0;
            #endregion

            #region IoType to [ClockRecordForUnsuccessful] table
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecordForUnsuccessful' And Column_Name = 'IoType') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecordForUnsuccessful] ADD [IoType] tinyint NOT NULL CONSTRAINT [DF_Face120_160IoType2] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            AddColumnDescription(sb, "ClockRecordForUnsuccessful", "IoType", "0=Ordinary,1=Enter,2=Exit");
            sb.Length = 0;
            #endregion

            #region IsMission to [ClockRecordForUnsuccessful] table
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecordForUnsuccessful' And Column_Name = 'IsMission') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecordForUnsuccessful] ADD [IsMission] bit NOT NULL CONSTRAINT [DF_Face120_160IsMission2] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region IsVacation to [ClockRecordForUnsuccessful] table
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecordForUnsuccessful' And Column_Name = 'IsVacation') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecordForUnsuccessful] ADD [IsVacation] bit NOT NULL CONSTRAINT [DF_Face120_160IsVacation2] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region AbsenceType to [ClockRecordForUnsuccessful] table
            //No add description because PRIVALIN Web view not support JASON
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecordForUnsuccessful' And Column_Name = 'AbsenceType') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecordForUnsuccessful] ADD [AbsenceType] tinyint NOT NULL CONSTRAINT [DF_Face120_160AbsenceType2] DEFAULT ((0))" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add IsActive field to HardwareUpdateTypes
            // IsActive defaults to 1, so every existing update type starts enabled until the next
            // block narrows the set.
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'HardwareUpdateTypes' And Column_Name = 'IsActive') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [HardwareUpdateTypes] Add [IsActive] [bit]  NOT NULL Default 1 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
               
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add HasMultipleFiles field to HardwareUpdateTypes and Update InActive other Updatable Device Except 3 Device STShine , STVision, HysoonDevice

            // HasMultipleFiles is added, and in the same guarded block every type except ids 1, 2,
            // 6 and 7 is switched off. Both statements sit inside If Not Exists, so the switch-off
            // happens once. With the seeded ids, types 3, 4, 5 and 8 end up inactive, and types
            // inserted later keep whatever IsActive they are given.
            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'HardwareUpdateTypes' And Column_Name = 'HasMultipleFiles') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [HardwareUpdateTypes] Add [HasMultipleFiles] [bit]  NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("Update [HardwareUpdateTypes] Set [IsActive] = 0 Where HardwareTypeId <> 1 AND HardwareTypeId <> 2 AND HardwareTypeId <> 6 AND HardwareTypeId <> 7  " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
              
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

          
            #endregion


            #region Update HasMultipleFiles field for Hysoon Device

            try
            {
                // This update has no guard. It runs on every start and marks HardwareTypeId 6, the
                // sixth seeded type, as having multiple files.
                sb.Append("Update [HardwareUpdateTypes] Set [HasMultipleFiles] = 1 Where HardwareTypeId = 6  " + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;


            #endregion



            #region Add SupportDumpingWithRange field to Hardware

            try
            {
                // SupportDumpingWithRange defaults to 1, so existing hardware starts with it set.
                // NotUseRangeDumping, added later, is a separate column that defaults to 0.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'SupportDumpingWithRange') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Hardware] Add [SupportDumpingWithRange] [bit]  NOT NULL Default 1 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion




            #region Add UserName and Password Field to PrivalinTimeAttendance

            try
            {
                // UserName and Password are added together under the UserName test. Both are
                // nullable, so existing rows hold NULL.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'PrivalinTimeAttendance' And Column_Name = 'UserName') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [PrivalinTimeAttendance] Add [UserName] [nvarchar](50) NULL  " + Environment.NewLine);
                sb.Append("Alter Table [PrivalinTimeAttendance] Add [Password] [nvarchar](250) NULL  " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add UserName and Password Field to [Settings] For Connect to  User Data Service 

            try
            {
                // The user-data service credentials on Settings follow the same pattern: two
                // nullable columns added under one test.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UserDataServiceUserName') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Settings] Add [UserDataServiceUserName] [nvarchar](50) NULL  " + Environment.NewLine);
                sb.Append("Alter Table [Settings] Add [UserDataServicePassword] [nvarchar](250) NULL  " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region HardwareSerialNumber Field Chage From int to varchar(20)  in Hardware Table

            try
            {
                // The only guard is that the column exists, so this ALTER runs on every start.
                // When the column is already varchar(20) its type does not change; when it held
                // ints, SQL Server converts them to their text form.
                sb.Append("If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'HardwareSerialNumber') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Hardware] Alter Column [HardwareSerialNumber] [varchar](20) " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add Index to ClockRecord Table

            try
            {
                // Adds three nonclustered indexes on ClockRecord: RecordDateTime descending,
                // RecordId, and HardwareId. Each is guarded by name and object_id in sys.indexes,
                // so a rerun skips an index that is already present.
                sb.Append("if NOT Exists(SELECT * FROM sys.indexes WHERE name = 'IX_ClockRecord' AND object_id = OBJECT_ID('[dbo].[ClockRecord]')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE NONCLUSTERED INDEX[IX_ClockRecord] ON[dbo].[ClockRecord]([RecordDateTime] DESC) " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            try
            {
                sb.Append("if NOT Exists(SELECT * FROM sys.indexes WHERE name = 'IX_ClockRecord_1' AND object_id = OBJECT_ID('[dbo].[ClockRecord]')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE NONCLUSTERED INDEX[IX_ClockRecord_1] ON[dbo].[ClockRecord]([RecordId] ASC) " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            try
            {
                sb.Append("if NOT Exists(SELECT * FROM sys.indexes WHERE name = 'IX_ClockRecord_2' AND object_id = OBJECT_ID('[dbo].[ClockRecord]')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE NONCLUSTERED INDEX[IX_ClockRecord_2] ON[dbo].[ClockRecord]([HardwareId] ASC) " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add Index to ClockRecord4Monitoring Table

            try
            {
                // The same three indexes on ClockRecord4Monitoring. SQL Server only requires index
                // names to be unique per table, but these carry their own names anyway.
                sb.Append("if NOT Exists(SELECT * FROM sys.indexes WHERE name = 'IX_ClockRecord4Monitoring' AND object_id = OBJECT_ID('[dbo].[ClockRecord4Monitoring]')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE NONCLUSTERED INDEX[IX_ClockRecord4Monitoring] ON[dbo].[ClockRecord4Monitoring]([RecordDateTime] DESC) " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            try
            {
                sb.Append("if NOT Exists(SELECT * FROM sys.indexes WHERE name = 'IX_ClockRecord4Monitoring_1' AND object_id = OBJECT_ID('[dbo].[ClockRecord4Monitoring]')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE NONCLUSTERED INDEX[IX_ClockRecord4Monitoring_1] ON[dbo].[ClockRecord4Monitoring]([RecordId] ASC) " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            try
            {
                sb.Append("if NOT Exists(SELECT * FROM sys.indexes WHERE name = 'IX_ClockRecord4Monitoring_2' AND object_id = OBJECT_ID('[dbo].[ClockRecord4Monitoring]')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE NONCLUSTERED INDEX[IX_ClockRecord4Monitoring_2] ON[dbo].[ClockRecord4Monitoring]([HardwareId] ASC) " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [LastDeleteRecordDateTime] Field to Hardware Table

            try
            {
                // LastDeleteRecordDateTime is nullable with no default, so existing hardware rows
                // hold NULL until something writes a value.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'LastDeleteRecordDateTime') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Hardware] ADD [LastDeleteRecordDateTime] DateTime NULL " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [LoginPassword] Field to Hardware Table

            try
            {
                // LoginPassword has to exist before the final ALTER VIEW on vwHardware, which
                // selects it; the order of the blocks provides that.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'LoginPassword') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Hardware] ADD [LoginPassword] [nvarchar](50) NULL " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [DnsAddress] Field to Connection Table

            try
            {
                // DnsAddress is NOT NULL varchar(255), so its empty-string default fills existing
                // connection rows.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Connection' And Column_Name = 'DnsAddress') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Connection] ADD [DnsAddress] [varchar](255) NOT NULL Default '' " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Hardware_Add delete Day value field for hardware 

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'Face120_160DeleteRecDayOfMonth') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Hardware] ADD [Face120_160DeleteRecDayOfMonth] int NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [Soruce] Field to ClockRecord Table

            try
            {
                // Source and Limited use unnamed defaults, so SQL Server generates a unique
                // constraint name each time. The same statement shape can therefore be repeated
                // for all three record tables without clashes.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'Source') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord] ADD [Source] bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [Soruce] Field to ClockRecord4Monitoring Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'Source') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [Source] bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion
          
            #region Add [Soruce] Field to ClockRecordForUnsuccessful Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecordForUnsuccessful' And Column_Name = 'Source') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecordForUnsuccessful] ADD [Source] bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion
 
            #region Add [Limited] Field to ClockRecord Table

            try
            {
                // Limited on ClockRecord has to exist before the ALTER of
                // vw_ClockRecordNonRepeated below, whose WHERE clause filters on it.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord' And Column_Name = 'Limited') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord] ADD [Limited] bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [Limited] Field to ClockRecordForUnsuccessful Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecordForUnsuccessful' And Column_Name = 'Limited') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecordForUnsuccessful] ADD [Limited] bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [Limited] Field to ClockRecord4Monitoring Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'Limited') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [Limited] bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [Soruce] Field to ClockRecord4Monitoring Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'ClockRecord4Monitoring' And Column_Name = 'Source') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD [Source] bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion


            #region Add [vw_ClockRecordNonRepeated]

            try
            {

                // Creates a view holding the smallest ClockRecordId for each pair of RecordId and
                // RecordDateTime. For two rows with ids 5 and 9, both with RecordId 100 and the
                // same time, the view holds 5. Once the view exists, this CREATE errors on every
                // run and the catch ignores it.
                sb.Append("CREATE VIEW [dbo].[vw_ClockRecordNonRepeated] AS SELECT MIN(ClockRecordId) AS ClockRecordId FROM dbo.ClockRecord GROUP BY RecordId, RecordDateTime " + Environment.NewLine);
                ExecuteCommand(sb.ToString());
              
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion


            #region Update [vw_ClockRecordNonRepeated]
            try
            {

                // Redefines the view on every run so that rows with Limited = 1 are skipped before
                // grouping. In the example above, if row 5 is limited and row 9 is not, the view
                // now holds 9; if both are limited, the pair does not appear at all.
                sb.Append("ALTER VIEW [dbo].[vw_ClockRecordNonRepeated] AS SELECT MIN(ClockRecordId) AS ClockRecordId FROM dbo.ClockRecord WHERE (Limited = 0) GROUP BY RecordId, RecordDateTime " + Environment.NewLine);
               ExecuteCommand(sb.ToString());
                
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion


            #region Add [PcCheckActivationDays] Field to [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'PcCheckActivationDays') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Settings] ADD [PcCheckActivationDays] int NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion


            #region Add [SoftwareIOControl] Field to [Hardware] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'SoftwareIOControl') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Hardware] ADD [SoftwareIOControl] Bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion


            #region Add  OfficialHoliday table

            try
            {
                // OfficialHoliday gets a nullable Date, a required Description and the AddedManual
                // flag. The '' and 0 defaults are added inside the same Begin block, so they are
                // applied only when the table is created. Rows inserted without AddedManual count
                // as auto-added, and DeleteOfficalHolidaysAutoAddedRecord deletes those rows.
                sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'OfficialHoliday')" + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE TABLE [dbo].[OfficialHoliday](" + Environment.NewLine);
                sb.Append("[Id] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
                sb.Append("[Date] [datetime] NULL," + Environment.NewLine);
                sb.Append("[Description] [nvarchar](255) NOT NULL," + Environment.NewLine);
                sb.Append("[AddedManual] [bit] NOT NULL," + Environment.NewLine);
                sb.Append("CONSTRAINT [PK_OfficialHoliday] PRIMARY KEY CLUSTERED ( [Id] ASC )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] ) ON [PRIMARY] " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[OfficialHoliday] ADD  CONSTRAINT [DF_OfficialHoliday_Description]  DEFAULT ('') FOR [Description] " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[OfficialHoliday] ADD  CONSTRAINT [DF_OfficialHoliday_IsManul]  DEFAULT ((0)) FOR [AddedManual] " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion


            sb.Length = 0;

            #region Add [DeviceRepeatCheck] Field to [Settings] Table

            try
            {
                // DeviceRepeatCheck defaults to 1, so existing settings start with the check on.
                // DeviceRepeatCheckDuration, in the next block, starts at 0.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'DeviceRepeatCheck') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Settings] ADD [DeviceRepeatCheck] bit NOT NULL Default 1 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [DeviceRepeatCheckDuration] Field to [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'DeviceRepeatCheckDuration') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Settings] ADD [DeviceRepeatCheckDuration] int NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [IsCompound] Field to [DBExportField] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExportField' And Column_Name = 'IsCompound') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[DBExportField] ADD [IsCompound] Int NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [Delimited] Field to [DBExportField] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExportField' And Column_Name = 'Delimited') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // The field-level Delimited is a NOT NULL single character defaulting to a comma,
                // unlike the nullable DBExport.Delimited added earlier. IsCompound, just above,
                // and IsUniqueId, below, are ints defaulting to 0.
                sb.Append("ALTER TABLE [dbo].[DBExportField] ADD [Delimited] NVarchar(1) NOT NULL Default ',' " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [IsInPcCheckMode] Field to [Hardware] Table

            try
            {
                // IsInPcCheckMode defaults to 0, and PcCheckFailMessage, in the next block,
                // defaults to an empty string. Both are NOT NULL, so existing hardware rows
                // receive those values.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'IsInPcCheckMode') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Hardware] ADD [IsInPcCheckMode] Bit NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [PcCheckFailMessage] Field to [Hardware] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'PcCheckFailMessage') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Hardware] ADD [PcCheckFailMessage] NVarchar(50) NOT NULL Default '' " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion


            #region Add [IsVirtual] Field to [Hardware] Table

            try
            {
                // IsVirtual is added to Hardware, HardwareGroup and DBExport by three separately
                // guarded blocks, and each defaults to 0.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'IsVirtual') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Hardware] Add [IsVirtual] [bit] NOT NULL Default 0" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [NotUseRangeDumping] Field to [Hardware] Table

            try
            {
                // NotUseRangeDumping defaults to 0 and is independent of the
                // SupportDumpingWithRange column added earlier.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'NotUseRangeDumping') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Hardware] Add [NotUseRangeDumping] [bit] NOT NULL Default 0" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [IsVirtual] Field to [HardwareGroup] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'HardwareGroup' And Column_Name = 'IsVirtual') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [HardwareGroup] Add [IsVirtual] [bit] NOT NULL Default 0" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [IsVirtual] Field to [DBExport] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExport' And Column_Name = 'IsVirtual') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [DBExport] Add [IsVirtual] [bit] NOT NULL Default 0" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [IsUniqueId] Field to [DBExportField] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExportField' And Column_Name = 'IsUniqueId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[DBExportField] ADD [IsUniqueId] Int NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [VirtualHardwareMap] table

            try
            {
                // VirtualHardwareMap pairs a PrivalinDeviceId with a WinServiceDeviceId under the
                // identity key MtID. Both ids default to 0 through named constraints added in the
                // same Begin block.
                sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'VirtualHardwareMap')" + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE TABLE [dbo].[VirtualHardwareMap](" + Environment.NewLine);
                sb.Append(" [MtID] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine);
                sb.Append(" [PrivalinDeviceId] [int] NOT NULL," + Environment.NewLine);
                sb.Append(" [WinServiceDeviceId] [int] NOT NULL," + Environment.NewLine);
                sb.Append(" CONSTRAINT [PK_VirtualHardwareMap] PRIMARY KEY CLUSTERED  " + Environment.NewLine);
                sb.Append(" ( [MtID] ASC )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) ON [PRIMARY] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[VirtualHardwareMap] ADD  CONSTRAINT [DF_VirtualHardwareMap_PrivalinDeviceId]  DEFAULT ((0)) FOR [PrivalinDeviceId] " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[VirtualHardwareMap] ADD  CONSTRAINT [DF_VirtualHardwareMap_WinServiceDeviceId]  DEFAULT ((0)) FOR [WinServiceDeviceId]" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add [LastDumpedVirtualId] Field to [Settings] Table

            try
            {
                // LastDumpedVirtualId is a bigint defaulting to 0 on the existing settings rows.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'LastDumpedVirtualId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [dbo].[Settings] ADD [LastDumpedVirtualId] Bigint NOT NULL Default 0 " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region [DBExport] theChange [ConnectionString] nvarchar(500)

            try
            {
                // Widens DBExport.ConnectionString to nvarchar(500). Because the guard only checks
                // that the column exists, the ALTER COLUMN is repeated on every start.
                sb.Append("If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExport' And Column_Name = 'ConnectionString') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [DBExport] ALTER COLUMN [ConnectionString] nvarchar(500)" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region [DBExportField] theChange [Data] nvarchar(2000)

            try
            {
                // Widens DBExportField.Data to nvarchar(2000), which is repeated on every start in
                // the same way.
                sb.Append("If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'DBExportField' And Column_Name = 'Data') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("ALTER TABLE [DBExportField] ALTER COLUMN [Data] nvarchar(2000)" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region PersonItems Table for addining  user images
            try
            {
                // PersonItems keeps a person code, names and an optional image. The PersonCode
                // default is written as the number 0, which the varchar(10) column stores as the
                // text '0'.
                sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'PersonItems')" + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("CREATE TABLE [dbo].[PersonItems]( [Id] [int] IDENTITY(1,1) NOT NULL,[PersonCode] [varchar](10) NOT NULL,[FirstName] [nvarchar](50) NOT NULL,[LastName] [nvarchar](100) NOT NULL,[PersonImage] [varbinary](max) NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[PersonItems] ADD  CONSTRAINT [DF_PersonItems_PersonCode]  DEFAULT ((0)) FOR [PersonCode] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[PersonItems] ADD  CONSTRAINT [DF_PersonItems_FirstName]  DEFAULT ('') FOR [FirstName] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[PersonItems] ADD  CONSTRAINT [DF_Table_1_FirstName1]  DEFAULT ('') FOR [LastName] " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion
            #region Add [ReadfromExcelFile_ImagePath] [ReadfromExcelFile_ExcelFullName] [ReadfromExcelFile_ExcelSheetName] [ReadfromExcelFile_ContinueAutomatically] Field to [Settings] Table
            try
            {
                sb.Append("If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UserInfoInIoPicWin') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // Adds four Settings columns in one block. Each is NOT NULL with a default ('' for
                // the three text columns, 0 for the bit), so existing rows are filled.
                sb.Append("Alter Table [Settings] Add [ReadfromExcelFile_ImagePath] varchar(1000) NOT NULL Default ''" + Environment.NewLine);
                sb.Append("Alter Table [Settings] Add [ReadfromExcelFile_ExcelFullName] varchar(1000) NOT NULL Default ''" + Environment.NewLine);
                sb.Append("Alter Table [Settings] Add [ReadfromExcelFile_ExcelSheetName] varchar(100) NOT NULL Default ''" + Environment.NewLine);
                sb.Append("Alter Table [Settings] Add [ReadfromExcelFile_ContinueAutomatically] bit NOT NULL Default 0" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion


            #region Add [LastWinkartDatabaseSyncYear] Field to [WinKart] Table
            try
            {
                // LastWinkartDatabaseSyncYear is an int defaulting to 0 on existing WinKart rows.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'WinKart' And Column_Name = 'LastWinkartDatabaseSyncYear') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [WinKart] Add [LastWinkartDatabaseSyncYear] int NOT NULL Default 0" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region [MultiServiceSetting] table

            try
            {
                sb.Append("If Not Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'MultiServiceSetting') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append(
                    "CREATE TABLE [dbo].[MultiServiceSetting]([Id][int] NOT NULL,[ServiceName] [varchar] (15) NOT NULL,[AliasName] [nvarchar] (15) NOT NULL,[Port] [int] NOT NULL,[IpAddress] [varchar] (15) NOT NULL,[IsActive] [bit] NOT NULL," +
                    Environment.NewLine);
                sb.Append(
                    " CONSTRAINT [PK_MultiServiceSetting] PRIMARY KEY CLUSTERED ([Id] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) ON [PRIMARY]  " +
                    Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[MultiServiceSetting] ADD  CONSTRAINT [DF_MultiServiceSetting_ServiceName]  DEFAULT ('') FOR [ServiceName] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[MultiServiceSetting] ADD  CONSTRAINT [DF_MultiServiceSetting_AliasName]  DEFAULT ('') FOR [AliasName] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[MultiServiceSetting] ADD  CONSTRAINT [DF_MultiServiceSetting_Port]  DEFAULT ((0)) FOR [Port] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[MultiServiceSetting] ADD  CONSTRAINT [DF_MultiServiceSetting_IpAddress]  DEFAULT ('') FOR [IpAddress] " + Environment.NewLine);
                sb.Append(" ALTER TABLE [dbo].[MultiServiceSetting] ADD  CONSTRAINT [DF_MultiServiceSetting_IsActive]  DEFAULT ((0)) FOR [IsActive] " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
               
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region [MultiServiceSetting] add winService value

            try
            {
                sb.Append("If Exists (Select * From INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'MultiServiceSetting') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
       
                // Seeds Id 1, the row that the MultiServiceSettingId fill-ins on Hardware and User
                // point to. It is inserted only when no row has ServiceName 'WinService'. If
                // another row already uses Id 1, the primary key rejects the insert and the catch
                // ignores the error.
                sb.Append(
                    " if not exists(select top 1 ServiceName from MultiServiceSetting where ServiceName = 'WinService') INSERT INTO MultiServiceSetting  (Id, ServiceName, Port, IpAddress, IsActive, AliasName) VALUES (1, 'WinService', 15960, '127.0.0.1', 1, 'سرویس اصلی') " + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [MultiServiceSettingId] Field to [Hardware] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'MultiServiceSettingId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // Added as nullable with no default, so existing hardware gets NULL. The next
                // block replaces every NULL with 1.
                sb.Append("Alter Table [Hardware] Add [MultiServiceSettingId] [int] NULL;" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Set defaul value for [Hardware] ::[MultiServiceSettingId] Field

            try
            {
                sb.Append("If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'MultiServiceSettingId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // Runs on every start, so Hardware rows inserted later with a NULL
                // MultiServiceSettingId are also moved to 1.
                sb.Append("UPDATE  Hardware SET MultiServiceSettingId = 1 WHERE (MultiServiceSettingId IS NULL);" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [MultiServiceSettingId] Field to [User] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'User' And Column_Name = 'MultiServiceSettingId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // On User the column is NOT NULL with a default of 1, so existing users are
                // attached to the seeded service row as soon as it is added.
                sb.Append("Alter Table [User] Add [MultiServiceSettingId] [int] Not NULL DEFAULT ((1));" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [DBConnectionString] Field to [MultiServiceSetting] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'MultiServiceSetting' And Column_Name = 'DBConnectionString') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // DBConnectionString is varchar(max) defaulting to an empty string.
                sb.Append("Alter Table [MultiServiceSetting] Add [DBConnectionString] [varchar](max) Not NULL DEFAULT ((''));" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [DeviceId] Field to [Hardware] Table

            try
            {
                // DeviceId starts at 0, and the two updates below then derive it from
                // HardwareCode.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'DeviceId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Hardware] Add [DeviceId] int Not NULL DEFAULT ((0));" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Set defaul value for [Hardware] ::[DeviceId] Field when HardwareCode > 0 

            try
            {
                sb.Append("If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'DeviceId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // Copies HardwareCode into DeviceId where the code is positive and DeviceId is
                // still 0. A row with HardwareCode 5 and DeviceId 0 gets 5, and a row with
                // DeviceId 3 keeps 3. Running it again changes nothing, because the copied rows no
                // longer have DeviceId 0.
                sb.Append("UPDATE Hardware SET  DeviceId = HardwareCode WHERE (HardwareCode > 0 And DeviceId = 0)" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Set defaul value for [Hardware] ::[DeviceId] Field when HardwareCode Is NULL 

            try
            {
                sb.Append("If Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Hardware' And Column_Name = 'DeviceId') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // Runs after the copy above. When HardwareCode is an int, as the > 0 test treats
                // it, SQL Server converts '' to 0 for the comparison. A row with HardwareCode 0
                // and DeviceId 0 therefore gets DeviceId 1.
                sb.Append("UPDATE Hardware SET  DeviceId = 1 WHERE (HardwareCode = '' And DeviceId = 0)" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [ClockPushDatas] Field To [MultiServiceSetting] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'MultiServiceSetting' And Column_Name = 'ClockPushDatas') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [MultiServiceSetting] Add [ClockPushDatas] [varchar] (255) Not NULL DEFAULT ((''));" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [UpdateVersion] Field To [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UpdateVersion') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // UpdateVersion is varchar(15) defaulting to an empty string. ClockPushDatas, just
                // above, follows the same pattern with varchar(255).
                sb.Append("Alter Table [Settings] Add [UpdateVersion] [varchar] (15) Not NULL DEFAULT ((''));" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [UpdateManagerData] Field To [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UpdateManagerData') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // UpdateManagerData and UpdateServiceData are nullable varbinary(max) columns
                // added without defaults, so existing settings hold NULL.
                sb.Append("Alter Table [Settings] Add [UpdateManagerData] [varbinary] (MAX) NULL;" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [UpdateServiceData] Field To [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UpdateServiceData') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Settings] Add [UpdateServiceData] [varbinary] (MAX) NULL;" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [UpdateServiceDone] Field To [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UpdateServiceDone') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // UpdateServiceDone and UpdateHasPermission are NOT NULL bits, so 0 is written
                // into existing settings rows.
                sb.Append("Alter Table [Settings] Add [UpdateServiceDone] [Bit] NOT NULL default 0;" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [UpdateHasPermission] Field To [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'UpdateHasPermission') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [Settings] Add [UpdateHasPermission] [Bit] NOT NULL default 0;" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion


            #region Rename [UserPass] Field To [UserPassword] in [User] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'User' And Column_Name = 'UserPassword') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // Renames UserPass to UserPassword once, because the guard fails as soon as
                // UserPassword exists. GetServiceUser compares against UserPassword, so the User
                // mapping expects the new name.
                sb.Append("exec sp_rename 'User.UserPass', 'UserPassword', 'COLUMN';" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [ServiceVersion] Field To [Settings] Table

            try
            {
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'Settings' And Column_Name = 'ServiceVersion') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);

                sb.Append("Alter Table [Settings] Add [ServiceVersion] [varchar](10) NOT NULL default '';" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [SerialStartWith] Field To [HardwareUpdateTypes] Table

            try
            {
                // SerialStartWith and FolderName have to exist before the row inserts below, which
                // name both columns; without them each INSERT errors and the catch hides the
                // error.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'HardwareUpdateTypes' And Column_Name = 'SerialStartWith') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [HardwareUpdateTypes] Add [SerialStartWith] [varchar](10) NOT NULL default '';" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion

            #region Add [FolderName] Field To [HardwareUpdateTypes] Table

            try
            {
                // FolderName is varchar(20) defaulting to ''. The rows inserted below store values
                // of up to five characters in it.
                sb.Append("If Not Exists (Select Column_Name From INFORMATION_SCHEMA.columns Where Table_Name = 'HardwareUpdateTypes' And Column_Name = 'FolderName') " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("Alter Table [HardwareUpdateTypes] Add [FolderName] [varchar](20) NOT NULL default '';" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;

            #endregion


            #region Add S1 Rows In [HardwareUpdateTypes] Table
            try
            {
                // Ten update types are inserted, one per guarded block. Each is inserted only when
                // no row already has that HardwareTypesName, with IsActive 1, HasMultipleFiles 0,
                // and its own folder and serial prefix. On a table holding just the eight seeded
                // rows, they take the next identity values in the order written.
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_S1')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_S1', 1, 0,'S1','1251');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
               
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add S2 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_S2')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                // The guard keys on the name alone. Editing another value in one of these inserts
                // does not reach a database where that name is already present, because the whole
                // block is skipped there.
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_S2', 1, 0, 'S2','1261');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add F1 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_F1')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_F1', 1, 0,'F1000','1271');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add F2 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_F2')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_F2', 1, 0,'F2000','1281');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add LS1 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_LS1')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_LS1', 1, 0, 'LS1','1311');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add LS2 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_LS2')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_LS2', 1, 0, 'LS2','1321');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add LF1 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_LF1')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_LF1', 1, 0, 'LF1','1331');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add LF2 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_LF2')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_LF2', 1, 0, 'LF2','1341');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());
            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add H1 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_H1')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_H1', 1, 0, 'H1','1351');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            #region Add H2 Rows In [HardwareUpdateTypes] Table
            try
            {
                sb.Append("If Not Exists (SELECT HardwareTypesName FROM HardwareUpdateTypes WHERE (HardwareTypesName = 'StElite_H2')) " + Environment.NewLine);
                sb.Append("Begin " + Environment.NewLine);
                sb.Append("INSERT  INTO   HardwareUpdateTypes(HardwareTypesName, IsActive, HasMultipleFiles, FolderName, SerialStartWith) VALUES ('StElite_H2', 1, 0, 'H2','1361');" + Environment.NewLine);
                sb.Append("End" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion


            #region [vwHardware] updates for الیت device

            try
            {
                // ALTER VIEW redefines the vwHardware built earlier in this run, with the same
                // columns plus Hardware.LoginPassword. It relies on both the view and the
                // LoginPassword column already existing, which the earlier blocks provide.
                sb.Append("ALTER VIEW [dbo].[vwHardware] AS SELECT dbo.Hardware.HardwareId, dbo.Hardware.HardwareGroupId, dbo.Hardware.HardwareName, dbo.Hardware.HardwareSerialNumber, dbo.Hardware.HardwareType, dbo.Hardware.ProtocolType, dbo.Hardware.Address,dbo.Hardware.HardwareCode, dbo.Hardware.IsActive, dbo.Hardware.IsScheduled, dbo.Hardware.GetIoImagesState, dbo.Hardware.GetIoImagesInIdle, dbo.Hardware.InOutState, dbo.Hardware.IsCheckRepeatCount,dbo.Hardware.CheckRepeatCountValue, dbo.HardwareGroup.HardwareGroupName, dbo.Hardware.LoginPassword FROM dbo.Hardware INNER JOIN dbo.HardwareGroup ON dbo.Hardware.HardwareGroupId = dbo.HardwareGroup.HardwareGroupId;" + Environment.NewLine);
                ExecuteCommand(sb.ToString());

            }
            catch (Exception e)
            {
                string tmp = e.Message;
            }
            sb.Length = 0;
            #endregion

            // Set even when batches above failed, since every error was swallowed. No later EOSDB
            // in the same process retries the migration, because the flag is static.
            _databaseStructureChecked = true;
        }

        #endregion

        #region GetDeviceIdByIp

        /// <summary>
        /// Finds the DeviceId of the hardware whose connection IP matches ip, after trimming both
        /// sides. With no matching row, FirstOrDefault yields 0 for the int.
        /// </summary>
        public int GetDeviceIdByIp(string ip)
        {
            try
            {
                 // When several connections match, the first row the server returns decides,
                 // because the query has no ordering.
                 return (from hd in Hardwares
                        join cnn in Connections on hd.HardwareId equals cnn.Hardware.HardwareId
                        where cnn.IPAddress.Trim().Equals(ip.Trim())
                        select hd.DeviceId).FirstOrDefault();
            }
            catch
            {
                // 1 is the fallback when the lookup itself throws, which differs from the 0
                // returned for an IP that matches nothing.
                return 1;
            }
        }

        #endregion


        #region IsClientRequesterAndActive

        /// <summary>
        /// Returns IsClientRequester &amp;&amp; IsActive for the first hardware whose trimmed
        /// connection IP matches. For example, a matching row with IsClientRequester set but
        /// IsActive false yields false.
        /// </summary>
        public bool IsClientRequesterAndActive(string ip)
        {
            try
            {
                 var result = (from hd in Hardwares
                         join cnn in Connections on hd.HardwareId equals cnn.Hardware.HardwareId
                         where cnn.IPAddress.Trim().Equals(ip.Trim()) 
                         select hd.IsClientRequester && hd.IsActive);

                // Count() and FirstOrDefault() each send their own query to the server.
                if (result != null && result.Count() > 0)
                    return result.FirstOrDefault();

                // No hardware is registered for this IP, and the method answers true in that case.
                return true;

            }
            catch
            {
                // Errors give false, the opposite of the answer for no match.
                return false;
            }
        }

        /// <returns>The IsClientRequesterAndActive.</returns>
        public bool IsClientRequesterAndActive(string hardwareSerial, int hardwareCode)
        {
            try
            {
                // Keeps only client-requester hardware whose trimmed serial matches and whose
                // HardwareCode equals hardwareCode, then returns IsActive of the first such row.
                var result = Hardwares.Where(n => n.IsClientRequester && n.HardwareSerialNumber.Trim().Equals(hardwareSerial.Trim()) && n.HardwareCode == hardwareCode);

                if (result != null && result.Count() > 0)
                    return result.FirstOrDefault().IsActive;

                // Unlike the IP overload, no matching requester gives false here.
                return false;

            }
            catch
            {
                return false;
            }
        }


        #endregion
        
             
        #region GetTerminalPort

        /// <summary>
        /// Returns the PortNumber of the first connection belonging to hardware that matches both
        /// the trimmed serial and the DeviceId. The result is 0 when nothing matches or the query
        /// throws.
        /// </summary>
        public int GetTerminalPort(string serialNumber, int deviceId)
        {
            try
            {
                var result = (from hd in Hardwares
                              join cnn in Connections on hd.HardwareId equals cnn.Hardware.HardwareId
                         where hd.HardwareSerialNumber.Trim().Equals(serialNumber.Trim()) && hd.DeviceId == deviceId
                              select cnn.PortNumber);

                // This FirstOrDefault runs only after Count has found at least one row, so it
                // returns that row's port.
                if (result != null && result.Count() > 0)
                    return result.FirstOrDefault();

                return 0;

            }
            catch
            {
                return 0;
            }
        }

        #endregion

        #region T_SQL

        #region AddColumnDescription

        /// <summary>
        /// Appends an sp_addextendedproperty call to the given builder that stores description as
        /// the MS_Description of dbo.tableName.column. The three values are placed inside single
        /// quotes in the SQL text exactly as passed, so none of them may contain a quote of its
        /// own. Errors, such as the property already existing, are swallowed, and the builder is
        /// cleared only on success.
        /// </summary>
        void AddColumnDescription(StringBuilder sb, string tableName, string column, string description)
        {
            try
            {
                 sb.Append("EXEC sp_addextendedproperty " + Environment.NewLine);
                sb.Append(@"@name = N'MS_Description', @value = '" + description + "'," + Environment.NewLine);
                sb.Append("@level0type = N'Schema',   @level0name = 'dbo'," + Environment.NewLine);
                sb.Append("@level1type = N'Table',    @level1name = '" + tableName + "'," + Environment.NewLine);
                sb.Append("@level2type = N'Column',   @level2name = '" + column + "'");

                ExecuteCommand(sb.ToString());
                sb.Length = 0;
            }
            catch
            {
            }
        }

        #endregion

        #endregion

        #region HardwareGroup

        /// <param name="hardwareGroupId">The id of hardware group.</param>
        /// <returns>The specified hardware group.</returns>
        public HardwareGroup GetHardwareGroup(int hardwareGroupId)
        {
            try
            {
                var ug = from hg in HardwareGroups
                         where hg.HardwareGroupId == hardwareGroupId
                         select hg;

                // First throws when no group has this id, and the catch turns that into the null
                // that DeleteHardwareGroup tests for.
                return ug.First();
            }
            catch
            {
                return null;
            }
        }

        /// <returns>Is delete.</returns>
        public bool DeleteHardwareGroup(int hardwareGroupId)
        {
            // Queues deletes for every row that refers to the group or its hardware before the
            // group itself, so foreign keys are satisfied when the changes are submitted. Nothing
            // here catches errors, so a failing SubmitChanges or SaveChanges reaches the caller.
            HardwareGroup hg = GetHardwareGroup(hardwareGroupId);

            if (hg != null)
            {
                // For each hardware, its connections, read schedules and parking settings are
                // queued before the hardware row that owns them.
                foreach (Hardware h in hg.Hardwares)
                {
                    foreach (Connection h_cnn in h.Connections)
                        Connections.DeleteOnSubmit(h_cnn);

                    foreach (
                        HardwareReadSchedule h_rs in h.ReadSchedules)
                        HardwareReadSchedules.DeleteOnSubmit(h_rs);

                    foreach (
                        HardwareParkingSetting h_ps in
                            h.ParkingSetting)
                        HardwareParkingSettings.DeleteOnSubmit(
                            h_ps);

                    Hardwares.DeleteOnSubmit(h);
                }

                // The group's WinKart rows are queued directly.
                foreach (WinKart w in hg.WinKarts)
                    WinKarts.DeleteOnSubmit(w);

                // Export fields are queued before their DBExport for the same foreign-key reason.
                foreach (DBExport d in hg.DBExport)
                {
                    foreach (DBExportField dbf in d.Fields)
                        DBExportFields.DeleteOnSubmit(dbf);

                    DBExports.DeleteOnSubmit(d);
                }

                // The PrivalinTimeAttendance row is removed through a separate context built from
                // _ConnectionString. FirstOrDefault removes at most one matching row per call.
                using (var exportContext = EntityContextModel.CreateBrirariaServiceModel(_ConnectionString))
                {
                    var em = new PrivalinTimeAttendance();
                    em = exportContext.PrivalinTimeAttendances.FirstOrDefault(privalinTimeAttendance => privalinTimeAttendance.HardwareGroupId == hardwareGroupId);
                    if (em != null)
                    {
                        exportContext.PrivalinTimeAttendances.DeleteObject(em);
                        // SaveChanges commits this delete through the other context before any of
                        // the queued LINQ to SQL deletes are sent, so the two do not share a
                        // transaction.
                        exportContext.SaveChanges();
                    }
                    em = null;
                }
                // The first submit sends all the queued child deletes. The group is queued and
                // submitted only afterwards, so its children are already gone when the group row
                // is deleted.
                SubmitChanges();

                HardwareGroups.DeleteOnSubmit(hg);
                SubmitChanges();

                // True means both submits completed; on failure they throw rather than return
                // false.
                return true;
            }

            // Reached only when GetHardwareGroup returned null, either for an unknown id or for a
            // failed query.
            return false;
        }

        #endregion HardwareGroup

        #region Hardware

        /// <returns>The specified hardware.</returns>
        public Hardware GetHardware(int hardwareId)
        {
            try
            {
                var ug = from d in Hardwares where d.HardwareId == hardwareId select d;
                // Null when no hardware has the id, because First throws and the catch returns
                // null.
                return ug.First();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <returns>Trancate table.</returns>
        public bool TrancateTable(string tableName)
        {
            try
            {
                // Wraps the table name in brackets and doubles any ']' inside it, so 'a]b' becomes
                // [a]]b] and is read as one identifier. Any error, such as a table that does not
                // exist or is referenced by a foreign key, returns false.
                ExecuteCommand("TRUNCATE TABLE [" + tableName.Replace("]", "]]") + "]");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <returns>Delete Offical Holidays Auto Added Row.</returns>
        public bool DeleteOfficalHolidaysAutoAddedRecord()
        {
            try
            {
                // ExecuteCommand returns the number of affected rows, so the result is true only
                // when at least one auto-added holiday was deleted. A table with none gives false
                // even though the command succeeded. Rows with AddedManual set are kept.
                return ExecuteCommand("Delete From OfficialHoliday Where AddedManual = 0") > 0;
            }
            catch
            {
                return false;
            }
        }
        #endregion Hardware

        #region HardwareGroup

        /// <returns>The User HardwareGroup Updates Types .</returns>
        public List<HardwareUpdateType> GetHardwareUpdateTypes(string type, bool hasSpecificType)
        {
            try
            {
                using (var exportContext = EntityContextModel.CreateBrirariaServiceModel(_ConnectionString))
                {

                    // Excludes types whose upper-cased name contains the upper-cased type, then
                    // orders by HardwareTypeId. With hasSpecificType true the filter text becomes
                    // a single space instead, so only names containing a space are excluded. For
                    // example, type 'ab' with hasSpecificType false drops a name like 'XAbY' and
                    // keeps 'Parking'. Any error gives null.
                    return
               (from item in HardwareUpdateTypes
                where !item.HardwareTypesName.ToUpper().Contains(hasSpecificType ? " " : type.ToUpper()) select item).OrderBy(item=>item.HardwareTypeId).ToList();
                }
            }
            catch(Exception) { return null; }
        }

        /// <returns>The Hardware By HardwareGroupId .</returns>
        public List<Hardware> GetHardwareByHardwareGroupId(int hardwareGroupId)
        {
            try
            {
                 // Returns an empty list rather than null when the query throws, so callers can
                 // enumerate the result directly.
                 return (from c in Hardwares
                        where c.HardwareGroupId == hardwareGroupId
                        select c).ToList();
            }
            catch { return new List<Hardware>(); }
        }

        /// <returns>The Hardware Serial Port .</returns>
        public int GetHardwarePortBySerial(string deviceSerial)
        {
            try
            {
                // Matches the serial exactly, without the trimming the other serial lookups use.
                // No match gives 0 from FirstOrDefault, and an exception gives 4370.
                return (from hd in Hardwares
                        join cnn in Connections on hd.HardwareId equals cnn.Hardware.HardwareId
                        where hd.HardwareSerialNumber.Equals(deviceSerial)
                        select cnn.PortNumber).FirstOrDefault();
            }
            catch { return 4370; }
        }
        
        #endregion HardwareGroup
        
        #region LogHistory

        /// <returns>The Log History .</returns>
        public List<object> GetLogHistory()
        {
            try
            {
                // An inner join with Users, so a log entry whose UserId matches no user is left
                // out; that includes the default UserId 0 unless a user with id 0 exists. Each
                // result is an anonymous object with the description, id, time, the user's last
                // login and the user name. Errors give null.
                return (from logHistory in LogHistorys
                        join user in Users on logHistory.UserId equals user.UserId
                        select
                            new
                            {
                                logHistory.LogDescription,
                                logHistory.LogId,
                                logHistory.LogDateTime,
                                user.LastLoginDateTime,
                                user.UserName
                            }).ToList<object>();
            }
            catch { return null; }
        }

        #endregion LogHistory

        #region HardwareUpdateSetting

        /// <returns>The HardwareUpdateSetting .</returns>
        public HardwareUpdateSetting GetHardwareUpdateSettingForFirmwareUpdate(int hardwareId)
        {
            try
            {
                // Joins each update setting to its detail rows and keeps the rows for this
                // hardware. The projection then feeds a HardwareUpdateSetting built by hand.
                var result = from hardwareUpdateSetting in HardwareUpdateSettings
                             join hardwareUpdateSetting_Detail in HardwareUpdateSetting_Details on
                             hardwareUpdateSetting.Id equals hardwareUpdateSetting_Detail.HardwareUpdateSetting_Id
                             where hardwareUpdateSetting_Detail.HardwareId == hardwareId
                             select new
                             {
                                 hardwareUpdateSetting.Id,
                                 hardwareUpdateSetting.HardwareTypesName,
                                 hardwareUpdateSetting.UpdateStartTime,
                                 hardwareUpdateSetting.UpdateEndTime,
                                 hardwareUpdateSetting.HardwareSelectedCount,
                                 hardwareUpdateSetting.UpdateFileName,
                                 hardwareUpdateSetting.UpdateFileBytes,
                                 hardwareUpdateSetting.Status,
                                 hardwareUpdateSetting_Detail.HardwareId,
                                 hardwareUpdateSetting.LastFirmwareVersion
                             };


                // Returns on the first row, so when the hardware appears under several settings,
                // only the first row the server returns is used. The object is created with new
                // rather than loaded by the context, so this context does not track changes made
                // to it.
                foreach (var hardwareUpdateSetting in result)
                {
                    return new HardwareUpdateSetting()
                    {
                        Id = hardwareUpdateSetting.Id,
                        HardwareTypesName = hardwareUpdateSetting.HardwareTypesName,
                        UpdateStartTime = hardwareUpdateSetting.UpdateStartTime,
                        UpdateEndTime = hardwareUpdateSetting.UpdateEndTime,
                        HardwareSelectedCount = hardwareUpdateSetting.HardwareSelectedCount,
                        UpdateFileName = hardwareUpdateSetting.UpdateFileName,
                        UpdateFileBytes = hardwareUpdateSetting.UpdateFileBytes,
                        Status = hardwareUpdateSetting.Status,
                        HardwareId = hardwareUpdateSetting.HardwareId,
                        LastFirmwareVersion = hardwareUpdateSetting.LastFirmwareVersion
                    };
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <returns>The HardwareUpdateSetting_Detail .</returns>
        public HardwareUpdateSetting_Detail GetHardwareUpdateSetting_Detail(int hardwareId)
        {
            try
            {
                // Same pattern as above: only the first detail row for the hardware is read.
                var result = from hardwareUpdateSetting_Detail in HardwareUpdateSetting_Details
                             where hardwareUpdateSetting_Detail.HardwareId == hardwareId
                             select new
                             {
                                 hardwareUpdateSetting_Detail.Id,
                                 HardwareUpdateSettingId = hardwareUpdateSetting_Detail.HardwareUpdateSetting_Id,
                                 hardwareUpdateSetting_Detail.HardwareId,
                             };

                // The first row becomes a new, untracked HardwareUpdateSetting_Detail. The method
                // returns null when there is no row or on error.
                foreach (var hardwareUpdateSetting_Detail in result)
                {
                    return new HardwareUpdateSetting_Detail()
                    {
                        Id = hardwareUpdateSetting_Detail.Id,
                        HardwareId = hardwareUpdateSetting_Detail.HardwareId,
                        HardwareUpdateSetting_Id = hardwareUpdateSetting_Detail.HardwareUpdateSettingId,
                    };
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Get HardwareUpdateSetting List
        /// </summary>
        /// <returns>List of HardwareUpdateSetting.</returns>
        public List<object> GetHardwareUpdateSettingList()
        {
            try
            {
                // Projects only the schedule columns, the count, the status and the type name.
                // UpdateFileName and UpdateFileBytes are left out, so the varbinary(max) file
                // content is not read for the list.
                var result = from HardwareUpdateSetting in HardwareUpdateSettings
                             select new
                             {
                                 HardwareUpdateSetting.Id,
                                 HardwareUpdateSetting.UpdateStartTime,
                                 HardwareUpdateSetting.UpdateEndTime,
                                 HardwareUpdateSetting.HardwareSelectedCount,
                                 HardwareUpdateSetting.Status,
                                 HardwareUpdateSetting.HardwareTypesName,                              
                             };

                return result.ToList<object>();
            }
            catch
            {
                return null;
            }
        }

        #endregion HardwareUpdateSetting

        #region Hardware

        /// <returns>Is delete.</returns>
        public bool DeleteHardware(int hardwareId)
        {
            // Uses the same two-step order as DeleteHardwareGroup: children are deleted and
            // submitted first, then the hardware row. Errors from SubmitChanges are not caught
            // here.
            Hardware h = GetHardware(hardwareId);

            if (h != null)
            {
                foreach (Connection h_cnn in h.Connections)
                    Connections.DeleteOnSubmit(h_cnn);

                foreach (HardwareReadSchedule h_rs in h.ReadSchedules)
                    HardwareReadSchedules.DeleteOnSubmit(h_rs);

                foreach (HardwareParkingSetting h_ps in h.ParkingSetting)
                    HardwareParkingSettings.DeleteOnSubmit(h_ps);

                // Sends the child deletes before the hardware row is queued, so no connection,
                // schedule or parking row still refers to it when it is deleted.
                SubmitChanges();
                Hardwares.DeleteOnSubmit(h);
                SubmitChanges();
                return true;
            }

            return false;
        }

        #endregion Hardware


        #region ServiceExportApplication

        /// <param name="exportApplicationId">The id of export application.</param>
        /// <returns>The specified export application.</returns>
        public ServiceExportApplication GetServiceExportApplication(int exportApplicationId)
        {
            try
            {
                var ug = from d in ServiceExportApplications where d.ApplicationId == exportApplicationId select d;
                return ug.First();
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <returns>Is delete.</returns>
        public bool DeleteServiceExportApplication(int exportApplicationId)
        {
            // Application-hardware links are submitted first, then the application. An unknown id
            // returns false.
            ServiceExportApplication ea = GetServiceExportApplication(exportApplicationId);

            if (ea != null)
            {
                foreach (ServiceExportApplicationHardware eah in ea.ApplicationHardwares)
                    ServiceExportApplicationHardwares.DeleteOnSubmit(eah);

                SubmitChanges();
                ServiceExportApplications.DeleteOnSubmit(ea);
                SubmitChanges();
                return true;
            }

            return false;
        }

        #endregion ServiceExportApplication


        #region User

        /// <param name="active">The user is active.</param>
        /// <returns>The specified users.</returns>
        public IQueryable<User> GetServiceUsers(bool active)
        {
            // Users with the given IsActive state whose UserType is ServiceMonitor or lower in the
            // enum order. The query is deferred, so nothing runs until the caller enumerates it,
            // and any error appears then.
            var r = from usr in Users
                    where
                        usr.IsActive == active && usr.UserType <= UserType.ServiceMonitor
                    select usr;

            return r;
        }

        /// <param name="active">The hardware is active.</param>
        /// <returns>The specified hardwares.</returns>
        public IQueryable<Hardware> GetHardwares(bool active, int serviceId)
        {
            // A positive serviceId restricts the result to hardware on that MultiServiceSetting. A
            // serviceId of 0 or below returns all hardware with the given IsActive state. Both
            // branches return deferred queries.
            if (serviceId > 0)
            {
                var hd = from hdw in Hardwares
                         where hdw.IsActive == active && hdw.MultiServiceSettingId == serviceId
                         select hdw;

                return hd;
            }
            else
            {
                var hd = from hdw in Hardwares
                         where hdw.IsActive == active
                         select hdw;

                return hd;
            }
        }

        /// <returns>The specified hardware groups.</returns>
        public IQueryable<HardwareGroup> GetHardwareGroups(int hardwareGroupId)
        {
            // A positive id selects that one group. Otherwise the condition becomes "id not equal
            // to the argument", so 0 returns every group except one with id 0, and -1 returns
            // every group except one with id -1.
            var hd = from hg in HardwareGroups where hardwareGroupId > 0 ? hg.HardwareGroupId == hardwareGroupId : hg.HardwareGroupId != hardwareGroupId select hg;
            return hd;
        }

        /// <param name="userName">The user name.</param>
        /// <param name="userPass">The user pass.</param>
        /// <param name="active">The user is active.</param>
        /// <returns>The specified service user.</returns>
        public User GetServiceUser(string userName, string userPass, bool active)
        {
            try
            {
                // Builds on GetServiceUsers and adds an exact match on name and password. No match
                // makes First throw, and the method returns null.
                return (from usr in GetServiceUsers(active) where usr.UserName == userName && usr.UserPassword == userPass select usr).First();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <returns>The specified service user.</returns>
        public User GetServiceUser(int userId)
        {
            try
            {
                // Looks up by id regardless of IsActive or UserType, unlike the overload that
                // takes a name and password.
                var eo = from ueo in Users where ueo.UserId == userId select ueo;

                return eo.First();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <returns>The UserMultiService SettingIds.</returns>
        public List<int> GetUserMultiServiceSettingIds(int userId)
        {
            try
            {
                // Returns one entry per UserHardware row, so a service id repeats once for each of
                // the user's hardware on that service. Errors give an empty list.
                return
                    (from u in UserHardwares
                     join h in Hardwares on u.HardwareId equals h.HardwareId
                     where u.UserId == userId
                     select h.MultiServiceSettingId).ToList() ?? new List<int>();
            }
            catch { return new List<int>(); }
        }

        /// <returns>Delete Service User.</returns>
        public bool DeleteServiceUser(int serviceUserId)
        {
            // Deletes and submits the user's hardware links, then deletes and submits the user. An
            // unknown id returns false.
            User eo = GetServiceUser(serviceUserId);

            if (eo != null)
            {
                foreach (UserHardware uh in eo.UserHardwares)
                    UserHardwares.DeleteOnSubmit(uh);

                SubmitChanges();
                Users.DeleteOnSubmit(eo);
                SubmitChanges();
                return true;
            }

            return false;
        }

        #endregion User



        #region ServiceExportApplication

        /// <param name="login">The service login.</param>
        /// <param name="password">The service password.</param>
        /// <param name="active">The service is active.</param>
        /// <returns>The specified export application.</returns>
        public ServiceExportApplication GetServiceExportApplication(string login, string password, bool active)
        {
            try
            {
                // Requires an exact match on login, password and IsActive. The first match wins,
                // and the result is null when none matches.
                return
                    (from sea in ServiceExportApplications
                     where sea.IsActive == active && sea.Login == login && sea.Password == password
                     select sea).First();
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion ServiceExportApplication


        #region Settings

        /// <returns>The specified settings.</returns>
        public Settings GetApplicationSettings()
        {
            try
            {
                // Returns the first row of the Settings table. ApplicationSettings and DBSettings
                // are both Table<Settings>, so they read the same mapped table. An empty table
                // gives null.
                return ApplicationSettings.First();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public MultiServiceSetting GetMultiServiceSetting(string serviceName)
        {
            try
            {
                // Both ServiceName and the argument are trimmed before comparing, so
                // GetMultiServiceSetting(" WinService ") finds the row seeded by the schema check.
                // The result is null when nothing matches.
                return (from n in MultiServiceSettings where n.ServiceName.Trim().Equals(serviceName.Trim()) select n).First();
            }
            catch
            {
                return null;
            }
        }
        #endregion Settings


        #region OfficialHoliday

        /// <returns>The official holidays.</returns>
        public IQueryable<OfficialHoliday> GetOfficialHolidays(bool OnlyManualAddedRows = false)
        {
            try
            {
                // With OnlyManualAddedRows set, the query keeps only AddedManual rows; otherwise
                // the whole table is returned as an unfiltered query. Either way nothing runs
                // until the caller enumerates, so database errors surface there, outside this
                // catch.
                if (OnlyManualAddedRows)
                    return from e in OfficialHolidays where e.AddedManual == true select e;
                return OfficialHolidays;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion OfficialHoliday



        #region WinKart

        /// <returns>The WinKart for Use In Cards Reading.</returns>
        public WinKart GetWinKart(int hardwareGroupId)
        {
            try
            {
                // Returns the first WinKart of the group, or null when the group has none.
                return (from wk in WinKarts where wk.HardwareGroupId == hardwareGroupId select wk).First();
            }
            catch
            {
                return null;
            }
        }

        #endregion WinKart


        #region TibboDataSetAddressBook

        /// <returns>The Device TibboDS Address .</returns>
        public TibboAddressBook GetTibboAddressBook(string ip)
        {
            try
            {
                // Trims both the stored TibboDSAddress and ip before comparing. The result is null
                // when no row matches.
                return (from tab in TibboAddressBooks where tab.TibboDSAddress.Trim() == ip.Trim() select tab).First();
            }
            catch
            {
                return null;
            }
        }

        #endregion TibboDataSetAddressBook

        #region UserHardware

        /// <returns>Whether the user is assigned to the hardware.</returns>
        public bool IsExitUserHardwares(int userId, int hardwareId)
        {
            // True when at least one link row joins this user to this hardware. Any is translated
            // into an existence query, so no rows are loaded.
            return UserHardwares.Any(item => item.UserId == userId && item.HardwareId == hardwareId);
        }

        #endregion UserHardware


        #region LogHistory

        /// <summary>
        /// Create / Update a LogHistory to database.
        /// </summary>
        /// <param name="logHistory">The instance of LogHistory entity.</param>
        /// <returns>Is operation succeedded.</returns>
        public bool LogHistory(LogHistory logHistory)
        {
            // Inserts and submits at once, so each call is its own round trip. A null entry
            // returns false without touching the database. SubmitChanges errors are not caught,
            // and any other changes pending on this context are submitted along with the entry.
            if (logHistory != null)
            {
                LogHistorys.InsertOnSubmit(logHistory);
                SubmitChanges();
                return true;
            }
            return false;
        }

        #endregion LogHistory
    }
}
