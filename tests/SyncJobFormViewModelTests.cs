using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DBSync.DBOper;
using DBSync.Entitys;
using DBSync.Models;
using DBSync.ViewModels;
using Newtonsoft.Json;
using Prism.Services.Dialogs;
using Xunit;

namespace DBSync.Tests
{
    /// <summary>
    /// The sync job form, used as its window uses it: PostgreSQL source, MariaDB target. Save is given no window (WPF can't make one under Mono).
    /// </summary>
    public class SyncJobFormViewModelTests
    {
        /// <summary>
        /// Read on each use, so it follows whatever language is current.
        /// </summary>
        static Language.ILanguage lang => Language.LanguageService.Instance.lang;

        /// <summary>A form whose source (form_src) and target (form_dst in dbsync_form) connection fields are filled in.</summary>
        static SyncJobFormViewModel Form()
        {
            var pg = TestDb.Pg();
            // The table is dropped and rebuilt, so every run starts with the same two rows.
            // only_source has no counterpart in the target.
            pg.Ado.ExecuteNonQuery("DROP TABLE IF EXISTS form_src; CREATE TABLE form_src(id int primary key, name varchar(50), only_source int)");
            pg.Ado.ExecuteNonQuery("INSERT INTO form_src VALUES (1,'a',0),(2,'b',0)");
            TestDb.CreateMySqlDatabase("dbsync_form");
            // The target names differ from the source names only in case, which tests the
            // case-insensitive matching.
            TestDb.MySql("dbsync_form").Ado.ExecuteNonQuery("CREATE TABLE form_dst(ID int primary key, NAME varchar(50))");
            var vm = new SyncJobFormViewModel();
            var m = vm.Model;
            (m.SourceDBType, m.SourceIP, m.SourcePort, m.SourceUserName, m.SourcePassword) = ("PostgreSQL", TestDb.PgHost, TestDb.PgPort, TestDb.PgUser, TestDb.PgPassword);
            (m.TargetDBType, m.TargetIP, m.TargetPort, m.TargetUserName, m.TargetPassword) = ("MySql", TestDb.MySqlHost, TestDb.MySqlPort, TestDb.MySqlUser, TestDb.MySqlPassword);
            // Run after the Model fields are set, in the same order the combo boxes use.
            vm.SourceDBTypeChangeCommmand.Execute();
            vm.TargetDBTypeChangeCommmand.Execute();
            return vm;
        }

        /// <summary>Connects both sides, chooses the test databases and the tables (the combo boxes run the change commands after setting Model).</summary>
        static SyncJobFormViewModel Chosen()
        {
            var vm = Form();
            vm.SourceConnectCommand.Execute();
            vm.TargetConnectCommand.Execute();
            (vm.Model.SourceDB, vm.Model.TargetDB) = (TestDb.PgDatabase, "dbsync_form");
            // The order matters: connecting fills the database lists, choosing a database fills
            // its table list, and choosing tables builds the field map.
            vm.SourceDBChangeCommmand.Execute();
            vm.TargetDBChangeCommmand.Execute();
            (vm.Model.SourceTable, vm.Model.TargetTable) = ("form_src", "form_dst");
            vm.SourceTableChangeCommmand.Execute();
            vm.TargetTableChangeCommmand.Execute();
            return vm;
        }

        /// <summary>What the form shows through Growl while act runs.</summary>
        static string Shown(Action act)
        {
            var text = new StringWriter();
            var listener = new TextWriterTraceListener(text);
            Trace.Listeners.Add(listener);
            // The listener is removed even if act throws, so later tests don't write into this
            // writer.
            try { act(); } finally { Trace.Listeners.Remove(listener); }
            return text.ToString();
        }

        [Fact]
        public void ConnectingListsDatabases_ChoosingOneListsItsTables_ChoosingTablesMapsFieldsByNameWhateverTheCase()
        {
            var vm = Chosen();
            Assert.True(vm.SourceIsConnected && vm.TargetIsConnected);
            Assert.Contains(TestDb.PgDatabase, vm.SourceDBList);
            Assert.Contains("dbsync_form", vm.TargetDBList);
            Assert.Contains("form_src", vm.SourceTableList);
            Assert.Equal(new[] { "form_dst" }, vm.TargetTableList);
            // A source column with no matching target keeps a null TargetField, which gives
            // "only_source->".
            Assert.Equal(new[] { "id->ID", "name->NAME", "only_source->" }, vm.FieldMapList.Select(m => m.SourceColumn + "->" + m.TargetField?.Name));
            Assert.Equal(new[] { true, false, false }, vm.FieldMapList.Select(m => m.SourceIsPrimary));
            // The map holds the same Field instance as TargetFieldList, so a selector bound to
            // that list can find it by reference.
            Assert.Same(vm.TargetFieldList[0], vm.FieldMapList[0].TargetField);
        }

        [Fact]
        public void SaveWithoutTaskNameOrTablesIsRefusedAndStoresNothing()
        {
            DatabaseHelper.InitDB();
            int before = DatabaseHelper.GetSyncJobList().Count;
            var vm = Chosen();
            // An Id still at 0 means the refused job was never stored.
            Assert.Contains(lang.Please_enter_the_task_name, Shown(() => vm.SaveCommand.Execute(null)));
            Assert.Equal(before, DatabaseHelper.GetSyncJobList().Count);
            Assert.Equal(0, vm.Model.Id);

            // the same database on both sides asks for the tables first
            var same = new SyncJobFormViewModel();
            (same.Model.TaskName, same.Model.SourceDBType, same.Model.TargetDBType, same.Model.SourceDB, same.Model.TargetDB) = ("same_db", "MySql", "MySql", "db", "db");
            Assert.Contains(lang.Please_select_a_table, Shown(() => same.SaveCommand.Execute(null)));
        }

        [Fact]
        public void SaveStoresAJobThatRuns()
        {
            DatabaseHelper.InitDB();
            var vm = Chosen();
            vm.Model.TaskName = "form_job";
            vm.SaveCommand.Execute(null);
            // The finally block deletes the stored job, so reruns don't pile up jobs.
            try
            {
                var stored = DatabaseHelper.GetSyncJobList().Single(j => j.Id == vm.Model.Id);
                var my = TestDb.MySql("dbsync_form");
                // The job is started from the stored copy, which shows that the saved settings
                // alone are enough to run it.
                stored.StartCommand.Execute();
                var end = DateTime.Now.AddSeconds(30);
                while (my.Ado.QuerySingle<int>("SELECT count(*) FROM form_dst") < 2 && DateTime.Now < end) Thread.Sleep(200);
                stored.StopCommand.Execute();
                Assert.Equal("b", my.Ado.QuerySingle<string>("SELECT NAME FROM form_dst WHERE ID=2"));
            }
            finally
            {
                DatabaseHelper.DeleteSyncJob(vm.Model.Id);
            }
        }

        [Fact]
        public void EditLoadsTheJobAndItsMap_SaveUpdatesIt()
        {
            DatabaseHelper.InitDB();
            var job = new SyncJob
            {
                TaskName = "form_edit", SourceDBType = "PostgreSQL", SourceDB = "a", SourceTable = "t", TargetDBType = "MySql", TargetDB = "b", TargetTable = "t",
                FieldMapConfig = JsonConvert.SerializeObject(new List<FieldMap> { new FieldMap { SourceColumn = "id", SourceIsPrimary = true, TargetField = new Field { Name = "ID" } } }),
            };
            DatabaseHelper.SaveSyncJob(job);
            try
            {
                int before = DatabaseHelper.GetSyncJobList().Count;
                var vm = new SyncJobFormViewModel();
                vm.OnDialogOpened(new DialogParameters { { "OperType", OperTypeEnum.Edit }, { "CurrentSyncJob", job } });
                // Edit works on the passed object itself, not on a copy.
                Assert.Same(job, vm.Model);
                Assert.Equal("id->ID", vm.FieldMapList.Single().SourceColumn + "->" + vm.FieldMapList.Single().TargetField.Name);

                vm.Model.Period = 9;
                vm.SaveCommand.Execute(null);
                // An unchanged count shows that saving an edited job updates it rather than adding
                // a new one.
                Assert.Equal(before, DatabaseHelper.GetSyncJobList().Count);
                Assert.Equal(9, DatabaseHelper.GetSyncJobList().Single(j => j.Id == job.Id).Period);
            }
            finally
            {
                DatabaseHelper.DeleteSyncJob(job.Id);
            }
        }
    }
}
