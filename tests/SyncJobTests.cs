/*
 * Runs sync jobs from a PostgreSQL source to a MariaDB target on the test servers. NewJob builds a
 * job from TestDb's connection details and a two-pair field map, serialized to JSON as
 * FieldMapConfig. The tests drive each job through its own commands and poll with Until, because
 * the jobs' effects appear after the commands return. Tests that touch data create their own
 * source table and a fresh target database. The last test only checks SQL text built by
 * SqlserverDao, with no server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using DBSync.Models;
using DBSync.ViewModels;
using Newtonsoft.Json;
using Xunit;

namespace DBSync.Tests
{
    /// <summary>
    /// A job from a PostgreSQL table to a MariaDB table, run through SyncJob's own commands.
    /// </summary>
    public class SyncJobTests
    {
        /// <summary>
        /// The map pairs lowercase PostgreSQL columns with the differently cased MariaDB columns ID
        /// and Name; period defaults to 1, so later runs come soon enough for the first test to see
        /// them within Until's wait.
        /// </summary>
        static SyncJob NewJob(string source, string target, string targetDb, int period = 1) => new SyncJob
        {
            TaskName = "job_" + source,
            SourceDBType = "PostgreSQL", SourceIP = TestDb.PgHost, SourcePort = TestDb.PgPort, SourceDB = TestDb.PgDatabase,
            SourceUserName = TestDb.PgUser, SourcePassword = TestDb.PgPassword, SourceTable = source,
            TargetDBType = "MySql", TargetIP = TestDb.MySqlHost, TargetPort = TestDb.MySqlPort, TargetDB = targetDb,
            TargetUserName = TestDb.MySqlUser, TargetPassword = TestDb.MySqlPassword, TargetTable = target,
            Period = period,
            FieldMapConfig = JsonConvert.SerializeObject(new List<FieldMap>
            {
                new FieldMap { SourceColumn = "id", TargetField = new Field { Name = "ID" } },
                new FieldMap { SourceColumn = "name", TargetField = new Field { Name = "Name" } },
            }),
        };

        /// <summary>
        /// Polls every 200 ms until done holds or the time runs out, then asserts done once more,
        /// so a condition met at the last moment still passes and a timeout fails the test.
        /// </summary>
        static void Until(Func<bool> done, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end) Thread.Sleep(200);
            Assert.True(done());
        }

        [Fact]
        public void StartCopiesEveryRowAndNextPeriodBringsChanges_StopEndsTheLoop()
        {
            // The source rows are 1, 2 and 3, while the target already holds ID 3 as 'old'. After
            // the first run the target must have exactly three rows and ID 3 must read 'c', so the
            // existing row is overwritten, not duplicated.
            var pg = TestDb.Pg();
            pg.Ado.ExecuteNonQuery("DROP TABLE IF EXISTS sync_src; CREATE TABLE sync_src(id int primary key, name varchar(50))");
            pg.Ado.ExecuteNonQuery("INSERT INTO sync_src VALUES (1,'a'),(2,'b'),(3,'c')");
            TestDb.CreateMySqlDatabase("dbsync_sync");
            var my = TestDb.MySql("dbsync_sync");
            my.Ado.ExecuteNonQuery("CREATE TABLE sync_dst(ID int primary key, Name varchar(50))");
            my.Ado.ExecuteNonQuery("INSERT INTO sync_dst VALUES (3,'old')");

            var job = NewJob("sync_src", "sync_dst", "dbsync_sync");
            // A leftover message is set so that Start raising PropertyChanged for Message can be
            // observed in the list.
            job.Message = "an earlier run's error";
            var changed = new List<string>();
            job.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            job.StartCommand.Execute();
            Assert.Contains("Message", changed);
            Until(() => my.Ado.QuerySingle<int>("SELECT count(*) FROM sync_dst") == 3 && my.Ado.QuerySingle<string>("SELECT Name FROM sync_dst WHERE ID=3") == "c");
            Assert.True(job.IsRun);

            // A change made to the source after the first run must reach the target in a later
            // period.
            pg.Ado.ExecuteNonQuery("UPDATE sync_src SET name='changed' WHERE id=2");
            Until(() => my.Ado.QuerySingle<string>("SELECT Name FROM sync_dst WHERE ID=2") == "changed");

            // IsRun turns false as soon as Stop returns; after the pauses, a source change made
            // after stopping must not have arrived, so row 1 still reads 'a'.
            job.StopCommand.Execute();
            Assert.False(job.IsRun);
            Thread.Sleep(500);
            pg.Ado.ExecuteNonQuery("UPDATE sync_src SET name='after stop' WHERE id=1");
            Thread.Sleep(2500);
            Assert.Equal("a", my.Ado.QuerySingle<string>("SELECT Name FROM sync_dst WHERE ID=1"));
            Assert.False(job.IsError);

            // its log (OpenLogCommand's view model) holds today's lines of this job only
            Assert.Contains("sync_dst", new LogViewModel(job.TaskName).Content);
            // A task name that has no log yields the localized text for no logs today.
            Assert.Equal(Language.LanguageService.Instance.lang.The_task_has_not_generated_any_logs_today, new LogViewModel("job_never_run").Content);
        }

        [Fact]
        public void AFieldMapThatCannotBeReadKeepsTheJobFromStartingAndSaysWhy()
        {
            var job = NewJob("sync_src", "sync_dst", "dbsync_sync");
            // Truncated JSON: the field map cannot be parsed, so the job stays stopped and Message
            // holds the parse error, which the assert expects to mention SourceColumn.
            job.FieldMapConfig = "[{\"SourceColumn\":]";
            job.StartCommand.Execute();
            Assert.False(job.IsRun);
            Assert.Contains("SourceColumn", job.Message);
        }

        [Fact]
        public void CheckColumnNamesTheMissingTargetColumn_AutoMapMapsSameNamesWhateverTheCase()
        {
            var pg = TestDb.Pg();
            pg.Ado.ExecuteNonQuery("DROP TABLE IF EXISTS map_src; CREATE TABLE map_src(id int primary key, name varchar(50), only_source int)");
            TestDb.CreateMySqlDatabase("dbsync_map");
            var my = TestDb.MySql("dbsync_map");
            // The target differs in case (ID, NAME), has a column with no source (only_target) and
            // a NOT NULL column; only_source in the source is nullable.
            my.Ado.ExecuteNonQuery("CREATE TABLE map_dst(ID int primary key, NAME varchar(50), only_target int, NOT_NULL int not null)");

            // a job that was never started: its field map comes from FieldMapConfig
            var job = NewJob("map_src", "map_dst", "dbsync_map");
            // Four pairs: a valid one, one naming a target column that does not exist, an int key
            // into a nullable int column, and a nullable source into the NOT NULL column.
            job.FieldMapConfig = JsonConvert.SerializeObject(new List<FieldMap>
            {
                new FieldMap { SourceColumn = "id", TargetField = new Field { Name = "ID" } },
                new FieldMap { SourceColumn = "name", TargetField = new Field { Name = "Missing" } },
                new FieldMap { SourceColumn = "id", TargetField = new Field { Name = "only_target" } },
                new FieldMap { SourceColumn = "only_source", TargetField = new Field { Name = "NOT_NULL" } },
            });
            // CheckColumn is set before the command runs, and the test later waits for it to turn
            // false again, which marks the end of the check.
            job.CheckColumn = true;
            job.CheckColumnCommand.Execute();
            // Message is set during the check and must name the missing target column.
            Until(() => job.Message != null);
            Assert.Contains("Missing", job.Message);
            Until(() => !job.CheckColumn);
            // a NOT NULL source may fill a nullable target, not the other way round
            var checkedMap = JsonConvert.DeserializeObject<List<FieldMap>>(job.FieldMapConfig);
            // The check writes a result string into each pair of FieldMapConfig: the valid pairs
            // get "启用" and the nullable-into-NOT NULL pair gets "禁用".
            Assert.Equal(new[] { "启用", "启用" }, new[] { checkedMap[0].IsColumnCorrect, checkedMap[2].IsColumnCorrect });
            Assert.Equal("禁用", checkedMap[3].IsColumnCorrect);

            // AutoMap replaces the map with pairs of same-named columns regardless of case, here
            // id to ID and name to NAME; only_source and only_target have no partner and are left
            // out.
            job.AutoMapCommand.Execute();
            Until(() => job.FieldMapConfig.Contains("NAME"));
            var map = JsonConvert.DeserializeObject<List<FieldMap>>(job.FieldMapConfig);
            Assert.Equal(new[] { "id->ID", "name->NAME" }, map.ConvertAll(m => m.SourceColumn + "->" + m.TargetField.Name));
        }
    
        [Fact]
        public void WithTheTransactionSwitchOnAFailingBatchLeavesTheTargetAsItWas()
        {
            var pg = TestDb.Pg();
            pg.Ado.ExecuteNonQuery("DROP TABLE IF EXISTS tran_src; CREATE TABLE tran_src(id int primary key, name varchar(50))");
            // Row 2 has a null name while the target's Name is NOT NULL, so inserting it fails;
            // row 1 would turn 'old' into 'new' if the batch's earlier work were kept.
            pg.Ado.ExecuteNonQuery("INSERT INTO tran_src VALUES (1,'new'),(2,null)");
            TestDb.CreateMySqlDatabase("dbsync_tran");
            var my = TestDb.MySql("dbsync_tran");
            my.Ado.ExecuteNonQuery("CREATE TABLE tran_dst(ID int primary key, Name varchar(50) not null)");
            my.Ado.ExecuteNonQuery("INSERT INTO tran_dst VALUES (1,'old')");

            // EnableTran is a global Config switch; the finally block turns it off again so later
            // tests run without it even if this one fails.
            Common.Config.EnableTran = true;
            // Period 60 instead of 1, so the job does not repeat while the test waits for the
            // error.
            var job = NewJob("tran_src", "tran_dst", "dbsync_tran", 60);
            try
            {
                job.StartCommand.Execute();
                Until(() => job.IsError);
            }
            finally
            {
                job.StopCommand.Execute();
                Common.Config.EnableTran = false;
            }
            // The error names the Name column, no period message was set, and row 1 still reads
            // 'old', so the batch left the target unchanged.
            Assert.Contains("Name", job.Message);
            Assert.Null(job.PeriodMsg);
            Assert.Equal("old", my.Ado.QuerySingle<string>("SELECT Name FROM tran_dst WHERE ID=1"));
        }

        [Fact]
        public void ADuplicateRuleRaisedByTheTargetRemovesTheConflictingRowThenTheBatchIsInserted()
        {
            var pg = TestDb.Pg();
            pg.Ado.ExecuteNonQuery("DROP TABLE IF EXISTS dup_src; CREATE TABLE dup_src(id int primary key, name varchar(50), code varchar(10))");
            pg.Ado.ExecuteNonQuery("INSERT INTO dup_src VALUES (1,'a','X'),(2,'b','Y')");
            TestDb.CreateMySqlDatabase("dbsync_dup");
            var my = TestDb.MySql("dbsync_dup");
            my.Ado.ExecuteNonQuery("CREATE TABLE dup_dst(ID int primary key, Name varchar(50), Code varchar(10))");
            // Row 9 already holds Code 'X', so source row 1 ('X') collides with it under the
            // trigger's rule.
            my.Ado.ExecuteNonQuery("INSERT INTO dup_dst VALUES (9,'other','X')");
            // the message format that DealUnique reads, raised as the target's own duplicate rule
            my.Ado.ExecuteNonQuery("CREATE TRIGGER dup_rule BEFORE INSERT ON dup_dst FOR EACH ROW BEGIN IF EXISTS(SELECT 1 FROM dup_dst WHERE Code=NEW.Code) THEN " +
                "SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT='DEF_TABLE -> xy3kt_ship_TABLE ->Code'; END IF; END");

            // The map copies only id and code, so Name stays empty in the inserted rows.
            var job = NewJob("dup_src", "dup_dst", "dbsync_dup", 60);
            job.FieldMapConfig = JsonConvert.SerializeObject(new List<FieldMap>
            {
                new FieldMap { SourceColumn = "id", TargetField = new Field { Name = "ID" } },
                new FieldMap { SourceColumn = "code", TargetField = new Field { Name = "Code" } },
            });
            try
            {
                job.StartCommand.Execute();
                // Waits until a period has finished (PeriodMsg set) or the job has failed,
                // whichever comes first.
                Until(() => job.PeriodMsg != null || job.IsError);
            }
            finally
            {
                job.StopCommand.Execute();
            }
            // The job must not end in error: the conflicting row 9 is gone and both source rows
            // are present, giving "1:X,2:Y".
            Assert.False(job.IsError, job.Message);
            Assert.Equal("1:X,2:Y", my.Ado.QuerySingle<string>("SELECT group_concat(concat(ID,':',Code) ORDER BY ID) FROM dup_dst"));
        }

        [Fact]
        public void SqlserverDaoStatementsNameTheSideAndTableTheyAreFor()
        {
            // The DAO is built with null; both calls below only produce SQL text.
            var dao = new Services.SqlserverDao(null);
            var target = new DataTable();
            target.Columns.Add("code_t");
            target.Rows.Add("x");
            // One entry, flagged unique with Key 2, pairs code_s with code_t; the where clause
            // uses the source column name with the target row's value as an N-prefixed Unicode
            // literal.
            var map = new List<FieldMap> { new FieldMap { SourceColumn = "code_s", TargetField = new Field { Name = "code_t" }, TargetIsUnique = true, Key = 2 } };
            Assert.Equal("[code_s]= N'x'", dao.GetSourceWhereSql(map, target.Rows[0]));

            // The trigger text for table orders in database db must contain no '~' and must
            // address the table as db.dbo.[orders].
            var trigger = dao.Get_CreateUpdateTimeTrigger("db", "orders", "trg", "delrecord_orders", new List<ColumnInfo> { new ColumnInfo { Name = "id" } });
            Assert.DoesNotContain("~", trigger);
            Assert.Contains("update db.dbo.[orders] set", trigger);
        }
    }
}
