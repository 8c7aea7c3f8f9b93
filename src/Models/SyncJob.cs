/*
 * Runs one saved sync plan that copies rows from a source table into a target table on a timer and
 * shows its state to a WPF view. StartCommand calls InitDB, which fills FieldMapList from
 * FieldMapConfig and opens the source and target connections. It then loops Work every Period
 * seconds until cancelled. Work loads the source rows matching WhereSql and either re-inserts them
 * by invoice keys or passes them to DealInsertUpdate. DealInsertUpdate deletes and re-inserts by
 * ID in batches of 500; when a batch fails, DealUnique or DealUniqueTran remove the conflicting
 * target rows and the batch is retried. CheckColumnCommand and AutoMapCommand also call InitDB
 * first, then compare or rebuild the map and store it back as JSON.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DBSync.Common;
using DBSync.Language;
using DBSync.Services;
using DBSync.ViewModels;
using DBSync.ViewModels.Components;
using DBSync.Views;
using FreeSql;
using FreeSql.DataAnnotations;
using FreeSql.DatabaseModel;
using Newtonsoft.Json;
using NLog;
using Prism.Commands;
using Prism.Mvvm;

namespace DBSync.Models
{
    /// <summary>
    /// 方案参数
    /// </summary>
    public class SyncJob : BindableBase
    {
        /// <summary>
        /// Pairs of source column and target field. InitDB fills it from FieldMapConfig and
        /// AutoMapCommand replaces it. Every INSERT writes one parameter per entry. The ID key is
        /// the entry whose target name, upper-cased, equals "ID".
        /// </summary>
        List<FieldMap> FieldMapList;
        /// <summary>
        /// 方案1(复杂方案)的表
        /// </summary>
        private List<string> ComplexPlanTables;
        /// <summary>
        /// 方案2(高性能)：快速删除重新插入的源表
        /// </summary>
        private List<string> QuickDeleteThenInsertTables;
        /// <summary>
        /// Polling loop started by StartCommand; cancelling cts ends the wait between runs.
        /// </summary>
        Task task;
        CancellationTokenSource cts;//关闭task
        IFreeSql SourceFS;//原数据访问
        IFreeSql TargetFS;//目标数据访问
        /// <summary>
        /// Both DAOs wrap the IFreeSql instances created in InitDB, so InitDB must succeed before
        /// Work or the duplicate handlers run.
        /// </summary>
        IDao sourceDao;//原数据访问
        IDao targetDao;//目标数据访问
        private bool mIsRun;
        private bool mIsError;
        private string mMessage;
        private string mProgressInfo;
        private double mProgress;
        private string mPeriodMsg;
        private SignalViewModel mSignalVM;
        /// <summary>
        /// 执行sql 语句批量次数
        /// </summary>
        List<BatchExcuteModel> BatchExcuteList;//批量执行
        /// <summary>
        /// 目标表存在删除过
        /// </summary>
        bool IsTargetExistDeleteTo = false;
        /// <summary>
        /// 试一次源数据
        /// </summary>
        int TryCount = 0;

        /// <summary>
        /// Static, so one PathLock is shared by every SyncJob. DeleteBatch runs its DELETE through
        /// it, keyed by the target table name.
        /// </summary>
        private static PathLock TableLock = new PathLock();//锁
        /// <summary>
        /// Static semaphore with a count of 1, so InitDB calls from all jobs run one at a time; the
        /// semaphore is released in InitDB's finally block.
        /// </summary>
        private static readonly System.Threading.SemaphoreSlim InitLock = new System.Threading.SemaphoreSlim(1, 1);
        private Prism.Commands.DelegateCommand mCheckColumnCommand;
        private Prism.Commands.DelegateCommand mAutoMapCommand;
        ILanguage lang => LanguageService.Instance.lang;

        /// <summary>
        /// Runtime-only state is ignored by FreeSql mapping; each setter raises change notification
        /// for the bound view.
        /// </summary>
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public bool IsRun
        {
            get { return mIsRun; }
            set { mIsRun = value; RaisePropertyChanged(); }
        }
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; RaisePropertyChanged(); }
        }
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public string ProgressInfo
        {
            get { return mProgressInfo; }
            set { mProgressInfo = value; RaisePropertyChanged(); }
        }
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public double Progress
        {
            get { return mProgress; }
            set { mProgress = value; RaisePropertyChanged(); }
        }
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public string PeriodMsg
        {
            get { return mPeriodMsg; }
            set { mPeriodMsg = value; RaisePropertyChanged(); }
        }
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public bool IsError
        {
            get { return mIsError; }
            set { mIsError = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// 任务状态：success 运行中，offline 未运行，error 运行出错
        /// </summary>
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public string StatusColor => !IsRun ? "offline" : IsError ? "error" : "success";
        /// <summary>
        /// 任务是否启用（"true"/"false"）
        /// </summary>
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public string Enabled { get; set; } = "true";
        /// <summary>
        /// 任务操作记录
        /// </summary>
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public System.Collections.ObjectModel.ObservableCollection<Entitys.SyncJobFactoryLogEntity> SyncJobFactoryLogs { get; } = new System.Collections.ObjectModel.ObservableCollection<Entitys.SyncJobFactoryLogEntity>();
        [FreeSql.DataAnnotations.Column(IsIgnore = true)]
        public SignalViewModel SignalVM
        {
            get { return mSignalVM; }
            set { mSignalVM = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Fetched on each access, named after TaskName, or "*" when TaskName is null, so every job
        /// logs under its own name.
        /// </summary>
        NLog.Logger log => NLog.LogManager.GetLogger(TaskName ?? "*");

        public SyncJob()
        {

        }


        /// <summary>
        /// 处理外键约束：删除引用了目标表记录的从表记录
        /// </summary>
        void DealFK(DataRow dr, string targetWheresql, string ErrorMessage)
        {
            // Acts only when the error text contains both fragments; any other message does
            // nothing. The regex takes the word after "belongs to table ", skipping the words
            // "table" and "one", as the referencing table.
            if (!string.IsNullOrEmpty(ErrorMessage) && ErrorMessage.Contains("违反了 DELETE 语句中的 REFERENCE 约束")
                && ErrorMessage.Contains("belongs to table")
                )
            {
                string regEx = @"(?<=(belongs to table ))\b(?!(table|one)\b)\w+\b";
                // The join column is the mapped target field named ID in any case; without one,
                // nothing is deleted.
                var col = FieldMapList?.FirstOrDefault(x => x.TargetField.Name.ToUpper() == "ID")?.TargetField.Name;
                if (string.IsNullOrEmpty(col)) return;
                var m = Regex.Match(ErrorMessage, regEx);
                if (!m.Success) return;

                string tbl = m.ToString();
                var sql = new StringBuilder();
                // With message "... belongs to table Child ..." and map field "Id", this builds
                // "DELETE FROM Child WHERE Child.Id = ( Select T.Id FROM T WHERE ... )". The "="
                // requires targetWheresql to select at most one target row.
                sql.AppendLine($"DELETE FROM {tbl} WHERE {tbl}.{col} ");
                sql.Append("=");
                sql.AppendLine($" ( Select {TargetTable}.{col} FROM {TargetTable} WHERE {targetWheresql} ) ");
                log.Info($"执行方案中的自定义更新键：{sql.ToString()}");
                TargetFS.Ado.ExecuteNonQuery(CommandType.Text, sql.ToString());
            }
        }

        /// <summary>
        /// 处理唯一键重复：删除目标表中与源数据冲突的记录
        /// </summary>
        async Task<bool> DealUnique(string message, string sourceWheresql)
        {
            //"DEF_TABLE -> xy3kt_ship_TABLE ->target_item_no"
            var regEx = @"(?<=(DEF_TABLE[ ]*->[ ]*xy3kt_ship_TABLE)[ ]*->\S+)";
            // Returns true when the message carries this rule marker, including the case where no
            // mapped column is named in it. Returns false otherwise, so the caller can try
            // DealUniqueTran.
            if (!string.IsNullOrEmpty(message) && Regex.IsMatch(message, regEx))
            {
                // Re-reads the source rows for the condition the caller built, normally
                // "IdColumn=value", to get the values of the conflicting columns.
                DataTable sourceQuery = await sourceDao.ExecuteDataTableAsync($"SELECT * FROM {SourceTable} where {sourceWheresql}");
                // Conflict columns are map entries whose target name appears anywhere in the
                // message. This is a plain substring test, so a short name contained in a longer
                // one also counts.
                var errCols = FieldMapList?.Where(p => message.Contains(p.TargetField.Name))
                                    .ToList();
                if (errCols is null || errCols.Count <= 0)
                    return true;
                // Holds value tuples already deleted, joined with "|", so two source rows with the
                // same conflict values issue only one DELETE.
                var deleted = new HashSet<string>();
                foreach (DataRow dr in sourceQuery.Rows)
                {
                    var parms = new Dictionary<string, object>();
                    var conditions = new List<string>();
                    foreach (var col in errCols)
                    {
                        // parms.Count is read before the Add below, so condition and parameter
                        // share an index. Columns A and B give "A=@u0 and B=@u1" with parameters
                        // u0 and u1.
                        conditions.Add($"{col.TargetField.Name}=@u{parms.Count}");
                        parms.Add($"u{parms.Count}", dr[col.SourceColumn]);
                    }
                    if (!deleted.Add(string.Join("|", parms.Values))) continue;
                    string targetWheresql = string.Join(" and ", conditions);
                    var deleteSql = "";
                    // When set, rows flagged IsDelete=1 are left in place. IsNull treats a NULL
                    // flag as 0, so such rows are deleted.
                    if (IsTargetExistDeleteTo)
                    {
                        log.Debug($"目标表::存在删除记录::{targetWheresql}");
                        deleteSql = $"DELETE FROM {TargetTable} WHERE IsNull(IsDelete,0)<>1 and ";
                    }
                    else
                    {
                        log.Debug($"目标表不存在删除::{targetWheresql}");
                        deleteSql = $"DELETE FROM {TargetTable} WHERE ";
                    }
                    string sql = $"{deleteSql} ({targetWheresql})";
                    log.Info($"执行删除方案中的自定义更新键：{sql}");
                    TargetFS.Ado.ExecuteNonQuery(sql, parms);
                }

                return true;
            }


            return false;
        }
        /// <summary>
        /// Same steps as DealUnique for a second rule marker, run synchronously. The caller only
        /// reaches it when DealUnique returned false for that row.
        /// </summary>
        private bool DealUniqueTran(string message, string sourceWheresql)
        {
            var regEx = @"(?<=(Tran_DuplicateRule[ ]*->[ ]*Unique_Source2TargetTable[ ]*->))\S+";
            if (!string.IsNullOrEmpty(message) && Regex.IsMatch(message, regEx))
            {
                DataTable sourceQuery = sourceDao.ExecuteDataTable($"SELECT * FROM {SourceTable} where {sourceWheresql}");
                var errCols = FieldMapList?.Where(p => message.Contains(p.TargetField.Name))
                                    .ToList();
                if (errCols is null || errCols.Count <= 0)
                    return true;
                var deleted = new HashSet<string>();
                foreach (DataRow dr in sourceQuery.Rows)
                {
                    var parms = new Dictionary<string, object>();
                    var conditions = new List<string>();
                    foreach (var col in errCols)
                    {
                        conditions.Add($"{col.TargetField.Name}=@u{parms.Count}");
                        parms.Add($"u{parms.Count}", dr[col.SourceColumn]);
                    }
                    if (!deleted.Add(string.Join("|", parms.Values))) continue;
                    string targetWheresql = string.Join(" and ", conditions);
                    var deleteSql = "";
                    if (IsTargetExistDeleteTo)
                    {
                        log.Debug($"目标表::存在删除记录::{targetWheresql}");
                        deleteSql = $"DELETE FROM {TargetTable} WHERE IsNull(IsDelete,0)<>1 and ";
                    }
                    else
                    {
                        log.Debug($"目标表不存在删除::{targetWheresql}");
                        deleteSql = $"DELETE FROM {TargetTable} WHERE ";
                    }
                    string sql = $"{deleteSql} ({targetWheresql})";
                    log.Info($"执行方案中的自定义更新键：{sql}");
                    TargetFS.Ado.ExecuteNonQuery(sql, parms);
                }

                return true;
            }


            return false;
        }
        /// <summary>
        /// 快速删除重新插入
        /// </summary>
        void CheckQuickDeleteThenInsert(string sourceWheresql)
        {
            // For each source row matching the condition, removes target rows with the same
            // invtime, invoicenumber and billnumber, then inserts the row through the field map.
            // The source rows must have these three columns plus the Id column named below.
            if (QuickDeleteThenInsertTables.Contains(SourceTable))
            {
                var sourceQuery = sourceDao.ExecuteDataTable($"SELECT * FROM {SourceTable} Where {sourceWheresql} ");
                foreach (DataRow dr in sourceQuery.Rows)
                {
                    // Column name is the source table without brackets plus "Id", so "[Orders]"
                    // reads "OrdersId". The value is only logged.
                    var oldId = dr[SourceTable.TrimStart('[').TrimEnd(']') + "Id"];
                    var keyParms = new Dictionary<string, object>
                    {
                        { "invtime", dr["invtime"] },
                        { "invoicenumber", dr["invoicenumber"] },
                        { "billnumber", dr["billnumber"] }
                    };
                    var deleteSql = $"DELETE FROM {TargetTable} Where invtime=@invtime and invoicenumber=@invoicenumber and billnumber=@billnumber ";
                    log.Info(deleteSql);
                    TargetFS.Ado.ExecuteNonQuery(deleteSql, keyParms);
                    var columnParams = new Dictionary<string, object>();
                    var parms = new Dictionary<string, object>();
                    foreach (var item in FieldMapList)
                    {
                        // The parameter is added before the column entry, so both use the same
                        // count. The first mapped column pairs "[Col]" with "@v0" and parameter
                        // v0.
                        parms.Add($"v{columnParams.Count}", dr[item.SourceColumn]);
                        columnParams.Add($"[{item.TargetField.Name}]", $"@v{columnParams.Count}");
                    }
                    var insertSql = $"INSERT INTO {TargetTable} ( {string.Join(",", columnParams.Keys)} ) VALUES ( {string.Join(",", columnParams.Values)} ) ";
                    log.Info($"正在执行:{insertSql}");
                    TargetFS.Ado.ExecuteNonQuery(insertSql, parms);
                    log.Info($"快速删除重新插入源数据:{SourceTable}.Id:{oldId}");
                }
            }
        }


        /// <summary>
        /// 处理删除不能更新问题
        /// 1、默认先删除再插入，失败时处理唯一键重复
        /// </summary>
        async Task DealInsertUpdate(DataTable NeedInsertOrUpdate)
        {
            // Without a mapped ID field there is no delete key, so the whole table is skipped with
            // a warning.
            List<string> IdColumns = new List<string>() { "ID" };
            List<FieldMap> TargetPrimaryKey = FieldMapList.Where(x => IdColumns.Contains(x.TargetField.Name.ToUpper())).ToList();
            if (TargetPrimaryKey.Count < 1)
            {
                log.Warn($"{TargetTable}没有ID字段映射");
                return;
            }
            var rows = NeedInsertOrUpdate.AsEnumerable().ToList();
            // 1234 rows run as 500, 500 and 234. Progress goes 40.5, 81.0 and then 100. Each
            // DELETE binds at most 500 ID parameters, which stays within SQL Server's
            // 2100-parameter limit.
            const int batchSize = 500;
            for (int start = 0; start < rows.Count; start += batchSize)
            {
                var batch = rows.Skip(start).Take(batchSize).ToList();
                try
                {
                    // With Config.EnableTran, the batch's delete and inserts are passed to
                    // targetDao.Tran as one call. Otherwise they run directly.
                    if (Config.EnableTran)
                        targetDao.Tran(() => DeleteThenInsertBatch(batch, IsTargetExistDeleteTo));
                    else
                        DeleteThenInsertBatch(batch, IsTargetExistDeleteTo);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "DealInsertUpdate");
                    var ErrorMessage = ex.Message + ex.InnerException?.Message;
                    var handled = false;
                    foreach (var dr in batch)
                    {
                        // Rows whose ID is not a long are skipped. Others give a condition such as
                        // "SourceId=42", used to re-read that row from the source.
                        if (!long.TryParse(Convert.ToString(dr[TargetPrimaryKey.FirstOrDefault().SourceColumn]), out long id)) continue;
                        string sourceWheresql = $"{TargetPrimaryKey.FirstOrDefault().SourceColumn}={id}";
                        // DealUnique is tried first; when it claims the error, DealUniqueTran is
                        // not called for that row.
                        if (await DealUnique(ErrorMessage, sourceWheresql)) { handled = true; continue; }
                        handled |= DealUniqueTran(ErrorMessage, sourceWheresql);
                    }
                    // If neither handler recognised the error for any row, "throw;" rethrows the
                    // original exception with its stack, and Work's catch marks the run as failed.
                    // The retry below has no catch, so a second failure also reaches Work.
                    if (!handled) throw;
                    //冲突记录已删除，重新插入这一批
                    if (Config.EnableTran)
                        targetDao.Tran(() => DeleteThenInsertBatch(batch, IsTargetExistDeleteTo));
                    else
                        DeleteThenInsertBatch(batch, IsTargetExistDeleteTo);
                }
                // Progress counts rows through the end of this batch, capped at the row count.
                var done = Math.Min(start + batchSize, rows.Count);
                Progress = done * 100.0 / rows.Count;
                ProgressInfo = $"{done}/{rows.Count}";
            }
        }
        /// <summary>
        /// 按一批数据的ID从目标表删除
        /// </summary>
        void DeleteBatch(IEnumerable<DataRow> DataRowList, bool IsTargetExistAssistTable)
        {
            // Collects the source value of the ID mapping from each row as @id0, @id1, and so on.
            // Three rows give "Id in (@id0,@id1,@id2)". An empty batch or missing mapping issues
            // no DELETE.
            List<string> IdColumns = new List<string>() { "ID" };
            List<FieldMap> TargetPrimaryKey = FieldMapList.Where(x => IdColumns.Contains(x.TargetField.Name.ToUpper())).ToList();
            if (TargetPrimaryKey.Count < 1)
            {
                return;
            }
            var parms = new Dictionary<string, object>();
            foreach (var row in DataRowList)
            {
                parms.Add($"id{parms.Count}", row[TargetPrimaryKey.FirstOrDefault().SourceColumn]);
            }
            if (parms.Count < 1)
            {
                return;
            }
            var sql = $"DELETE FROM {TargetTable} WHERE {TargetPrimaryKey.FirstOrDefault().TargetField.Name} in ({string.Join(",", parms.Keys.Select(k => "@" + k))})";
            // The extra condition keeps target rows marked IsDelete=1; a NULL flag counts as 0.
            if (IsTargetExistAssistTable)
            {
                sql += " and IsNull(IsDelete,0)<>1";
            }
            // Only the DELETE itself runs under the shared lock; the inserts in
            // DeleteThenInsertBatch run outside it.
            TableLock.Lock(TargetTable, new TimeSpan(1, 0, 0), () =>
            {
                int returnVal = TargetFS.Ado.ExecuteNonQuery(sql, parms);
                log.Info($"{TargetTable}方案::DELETE FROM 目标表删除条数：{returnVal},当前线程{Thread.CurrentThread.ManagedThreadId}");
            });
        }


        /// <summary>
        /// 先删除再插入一批数据
        /// </summary>
        void DeleteThenInsertBatch(IEnumerable<DataRow> DataRowList, bool IsTargetExistAssistTable)
        {
            // Deletes the batch by ID first, so re-inserting the same IDs does not collide with
            // the old rows. Then issues one parameterised INSERT per row, with bracketed target
            // column names.
            DeleteBatch(DataRowList, IsTargetExistAssistTable);
            log.Info($"当前线程{Thread.CurrentThread.ManagedThreadId}，{TargetTable}全部删除，随后重新进行插入");
            foreach (var dr in DataRowList)
            {
                var columnParams = new Dictionary<string, object>();
                var parms = new Dictionary<string, object>();
                foreach (var item in FieldMapList)
                {
                    parms.Add($"v{columnParams.Count}", dr[item.SourceColumn]);
                    columnParams.Add($"[{item.TargetField.Name}]", $"@v{columnParams.Count}");
                }
                var sql = $"INSERT INTO {TargetTable} ( {string.Join(",", columnParams.Keys)} ) VALUES ( {string.Join(",", columnParams.Values)} ) ";
                TargetFS.Ado.ExecuteNonQuery(sql, parms);
            }
        }


        /// <summary>
        /// 检查数据库字段
        /// </summary>
        async Task<bool> CheckColumns()
        {
            // A table that cannot be found yields an empty column list, so every mapped column is
            // reported missing and the result is false.
            var sourceColumnList = SourceFS.DbFirst.GetTableByName(SourceTable)?.Columns ?? new List<DbColumnInfo>();
            var targetColumnList = TargetFS.DbFirst.GetTableByName(TargetTable)?.Columns ?? new List<DbColumnInfo>();
            var sourceColumns = (from a in sourceColumnList
                                 select a.Name).ToList();
            var targetColumns = (from a in targetColumnList
                                 select a.Name).ToList();
            // Default texts are kept when nothing is missing; Message always joins both parts with
            // "；".
            var sourceNotExist = $"没有源数据";
            var targetNotExist = $"没有目标数据";
            // Deferred queries, evaluated by both Any and string.Join. Names are compared with
            // case-sensitive ==.
            var sourceNotExistColumns = from a in FieldMapList
                                        where !sourceColumns.Any(Item => Item == a.SourceColumn)
                                        select a.SourceColumn;
            var targetNotExistColumns = from a in FieldMapList
                                        where !targetColumns.Any(Item => Item == a.TargetField.Name)
                                        select a.TargetField.Name;

            var IsSame = true;
            //目标缺少字段  
            if (targetNotExistColumns.Any())
            {
                targetNotExist = $"源数据{sourceColumns.Count}列，目标表 {TargetTable} 缺少 {string.Join(",", targetNotExistColumns)} 字段";
                IsSame = false;
                log.Warn(targetNotExist);
            }
            //源缺少字段
            if (sourceNotExistColumns.Any())
            {
                sourceNotExist = $"目标表{targetColumns.Count}列，源数据 {SourceTable} 缺少 {string.Join(",", sourceNotExistColumns)} 字段";
                IsSame = false;
                log.Warn(sourceNotExist);
            }
            Message = string.Concat(targetNotExist, "；", sourceNotExist);


            foreach (var item in FieldMapList)
            {
                //缺少该字段的不再比较
                if (!sourceColumnList.Any(m => m.Name == item.SourceColumn) || !targetColumnList.Any(m => m.Name == item.TargetField.Name))
                    continue;
                var sourceDbcol = sourceColumnList.FirstOrDefault(m => m.Name == item.SourceColumn);
                var targetDbcol = targetColumnList.FirstOrDefault(m => m.Name == item.TargetField.Name);
                if ((sourceDbcol.IsNullable && !targetDbcol.IsNullable) || sourceDbcol.CsType != targetDbcol.CsType || sourceDbcol.MaxLength != targetDbcol.MaxLength)
                {
                    item.IsColumnCorrect = "禁用";
                    IsSame = false;
                }
                else
                {
                    item.IsColumnCorrect = "启用";
                }
            }
            // Stores the map back with the new IsColumnCorrect flags. The result is true only when
            // no column is missing and every pair matches.
            FieldMapConfig = Newtonsoft.Json.JsonConvert.SerializeObject(FieldMapList, Newtonsoft.Json.Formatting.None);
            return IsSame;

        }
        /// <summary>
        /// 根据当列的集合进行拼接条件
        /// </summary>
        /// <param name="sourceWheresqls"></param>
        /// <returns></returns>
        string IgnoreNull(string sourceWheresqls)
        {
            // Null or empty input is returned unchanged. Otherwise each case-insensitive match of
            // an identifier, optionally dotted, followed by a comparison operator and an operand
            // is replaced with " and ".
            if (string.IsNullOrEmpty(sourceWheresqls)) return sourceWheresqls;
            var rx = @"((?:(?!\d)[\w\u4e00-\u9fff_]+)\.*?(?:(?!\d)[\w\u4e00-\u9fff_]+)+\s*(=|\>\=|\<\=|\>|\<>|\<)\s*\S+[.*(''|null|NULL)])";
            var regexp = new Regex(rx, RegexOptions.IgnoreCase);
            return regexp.Replace(sourceWheresqls, " and ");
        }

        /// <summary>
        /// 执行方案的核心编码
        /// </summary>
        /// <returns></returns>
        async Task Work()
        {
            string jobname = $"方案、{TaskName}数据";
            // A job stopped between loop iterations does no work here; the check repeats each
            // period.
            if (!IsRun) return;
            var sw = new Stopwatch();
            sw.Start();
            try
            {
                // Loads every matching source row into memory at once; a blank WhereSql selects
                // the whole table.
                string sql = $"SELECT * FROM {SourceTable}{(string.IsNullOrWhiteSpace(WhereSql) ? "" : $" WHERE {WhereSql}")}";
                DataTable sourceQuery = await sourceDao.ExecuteDataTableAsync(sql);
                int alltotalcount = sourceQuery?.Rows.Count ?? 0;
                log.Info($"【总记录数】 共需要执行[{SourceTable}] {alltotalcount} 行数据,{jobname}");
                if (alltotalcount > 0)
                {
                    if (QuickDeleteThenInsertTables.Contains(SourceTable))
                    {
                        // The quick path re-queries the source itself, so "1=1" stands in for an
                        // empty filter to select every row.
                        CheckQuickDeleteThenInsert(string.IsNullOrWhiteSpace(WhereSql) ? "1=1" : WhereSql);
                    }
                    else
                    {
                        await DealInsertUpdate(sourceQuery);
                    }
                }
                // Reached also when there are zero rows, so an empty run still shows 100% and
                // clears the error flag.
                Progress = 100;
                PeriodMsg = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}:{alltotalcount}行数据";
                IsError = false;
            }
            catch (Exception ex)
            {
                // Any failure from reading, writing or a rethrown batch error ends only this run.
                // The error is shown in Message and IsError, and the loop tries again next period.
                log.Error(ex, jobname);
                Message = ex.Message;
                IsError = true;
            }
            finally
            {
                sw.Stop();
                log.Info($"执行时间{sw.ElapsedMilliseconds}ms");
            }
        }

        void DeleteAndCreateTrigger(List<ColumnInfo> primKeys, StringBuilder sb)
        {
        }


        public Response ClearTriggerAndDelRecord()
        {
            var r = Response.SuccessResult();
            return r;
        }

        /// <summary>
        /// 初始化必须元素，失败时显示异常并返回false
        /// </summary>
        bool InitDB()
        {
            // Rebuilds the field map, plan lists and connections on every call; StartCommand,
            // CheckColumnCommand and AutoMapCommand all rely on it.
            log.Trace("初始化必须元素");
            InitLock.Wait();//防止重复初始化
            try
            {
                //填充表映射
                if (string.IsNullOrEmpty(FieldMapConfig))
                {
                    FieldMapList = new List<FieldMap>();
                }
                else if (FieldMapConfig.StartsWith("[") && FieldMapConfig.EndsWith("]"))
                {
                    // Only text that starts with "[" and ends with "]" is parsed as JSON. Anything
                    // else gives an empty map, so DealInsertUpdate later finds no ID mapping and
                    // only warns.
                    FieldMapList = JsonConvert.DeserializeObject<List<FieldMap>>(FieldMapConfig);
                }
                else
                {
                    FieldMapList = new List<FieldMap>();
                }
                ComplexPlanTables = new List<string>();
                QuickDeleteThenInsertTables = new List<string>();
                // Connections come from the job's stored settings. Both DAOs are SqlserverDao
                // whatever the DB type strings say.
                SourceFS = DBPool.GetDB(SourceDBType, SourceIP, SourcePort, SourceDB, SourceUserName, SourcePassword);
                TargetFS = DBPool.GetDB(TargetDBType, TargetIP, TargetPort, TargetDB, TargetUserName, TargetPassword);
                sourceDao = new SqlserverDao(SourceFS);
                targetDao = new SqlserverDao(TargetFS);
                return true;
            }
            catch (Exception e)
            {
                // On failure the message is shown and false is returned, so callers stop before
                // touching the database.
                log.Error(e, $"异常信息{e.Message}");
                Message = e.Message;
                return false;
            }
            finally
            {
                InitLock.Release();
            }
        }

        #region Method
        /// <summary>
        /// 开始Command
        /// </summary>
        public DelegateCommand StartCommand
        {
            get
            {
                // A new command is built on each get. Its action toggles between stopping the
                // running loop and starting a new one.
                return new DelegateCommand(() =>
                {
                    if (this.IsRun)
                    {
                        IsRun = false;
                        if (cts != null) cts.Cancel();
                    }
                    else
                    {
                        Message = "";
                        Progress = 0;
                        // InitDB must succeed before IsRun is set, because Work does nothing while
                        // IsRun is false.
                        if (!InitDB()) return;
                        IsRun = true;
                        cts = new CancellationTokenSource();
                        var token = cts.Token;
                        // Work runs immediately, then the loop waits Period seconds, at least 1,
                        // so a Period of 0 or less means 1 s. Only the wait sees the token, so a
                        // run in progress finishes before the loop exits through the
                        // TaskCanceledException.
                        task = Task.Run(async () =>
                        {
                            while (!token.IsCancellationRequested)
                            {
                                await Work();
                                try
                                {
                                    await Task.Delay(TimeSpan.FromSeconds(Math.Max(Period, 1)), token);
                                }
                                catch (TaskCanceledException)
                                {
                                    break;
                                }
                            }
                        });
                    }
                });

            }
        }
        /// <summary>
        /// 打开Log的Command
        /// </summary>
        public DelegateCommand OpenLogCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Opens a non-modal log window for this job's TaskName.
                    LogViewModel mView = new LogViewModel(TaskName);
                    LogView w = new LogView();
                    w.DataContext = mView;
                    w.Show();
                });

            }
        }
        /// <summary>
        /// 停止方案的Command
        /// </summary>
        public DelegateCommand StopCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Clearing IsRun first makes a Work call that starts before cancellation
                    // return at once.
                    IsRun = false;
                    if (cts != null) cts.Cancel();
                });

            }
        }
        /// <summary>
        /// Cached command; stores the CheckColumns result in CheckColumn only when InitDB succeeds.
        /// </summary>
        public DelegateCommand CheckColumnCommand { get => mCheckColumnCommand = mCheckColumnCommand ?? new DelegateCommand(async () => { if (InitDB()) CheckColumn = await CheckColumns(); }); }
        public DelegateCommand AutoMapCommand
        {
            // Pairs columns whose names are equal ignoring case and keeps the target's spelling.
            // Source "UserName" and target "username" give SourceColumn "UserName" and TargetField
            // "username". Columns without a partner are dropped, and the old map is replaced
            // entirely.
            get => mAutoMapCommand = mAutoMapCommand ?? new DelegateCommand(async () =>
            {
                try
                {
                    if (!InitDB()) return;
                    await Task.Run(() =>
                    {
                        var sourceColumnList = SourceFS.DbFirst.GetTableByName(SourceTable)?.Columns ?? new List<DbColumnInfo>();
                        var targetColumnList = TargetFS.DbFirst.GetTableByName(TargetTable)?.Columns ?? new List<DbColumnInfo>();
                        FieldMapList = (from s in sourceColumnList
                                        let t = targetColumnList.FirstOrDefault(c => string.Equals(c.Name, s.Name, StringComparison.OrdinalIgnoreCase))
                                        where t != null
                                        select new FieldMap { SourceColumn = s.Name, TargetField = new Field { Name = t.Name } }).ToList();
                    });
                    // Persists the new map as JSON so the next InitDB reloads it rather than the
                    // old configuration.
                    FieldMapConfig = Newtonsoft.Json.JsonConvert.SerializeObject(FieldMapList, Newtonsoft.Json.Formatting.None);
                    log.Info($"{TaskName}自动映射{FieldMapList.Count}个字段");
                }
                catch (Exception ex)
                {
                    log.Error(ex, "AutoMap");
                    Message = ex.Message;
                }
            });
        }
        #endregion

        #region Property
        /// <summary>
        /// Identity primary key. The properties below are stored as columns of the job record; bool
        /// values use the "integer" type.
        /// </summary>
        [ColumnAttribute(IsPrimary = true, IsIdentity = true)]
        public long Id
        {
            get => mId;
            set => mId = value;
        }

        private long mId;
        [ColumnAttribute(DbType = "text")]
        public string TaskName
        {
            get => mTaskName;
            set => mTaskName = value;
        }

        private string mTaskName;
        [ColumnAttribute(DbType = "text")]
        public string SourceDBType
        {
            get => mSourceDBType;
            set => mSourceDBType = value;
        }

        private string mSourceDBType;
        [ColumnAttribute(DbType = "text")]
        public string SourceIP
        {
            get => mSourceIP;
            set => mSourceIP = value;
        }

        private string mSourceIP;
        [ColumnAttribute(DbType = "integer")]
        public int SourcePort
        {
            get => mSourcePort;
            set => mSourcePort = value;
        }

        private int mSourcePort;
        [ColumnAttribute(DbType = "text")]
        public string SourceUserName
        {
            get => mSourceUserName;
            set => mSourceUserName = value;
        }

        private string mSourceUserName;
        [ColumnAttribute(DbType = "text")]
        public string SourcePassword
        {
            get => mSourcePassword;
            set => mSourcePassword = value;
        }

        private string mSourcePassword;
        [ColumnAttribute(DbType = "text")]
        public string SourceDB
        {
            get => mSourceDB;
            set => mSourceDB = value;
        }

        private string mSourceDB;
        [ColumnAttribute(DbType = "text")]
        public string SourceTable
        {
            get => mSourceTable;
            set => mSourceTable = value;
        }

        private string mSourceTable;
        [ColumnAttribute(DbType = "text")]
        public string TargetDBType
        {
            get => mTargetDBType;
            set => mTargetDBType = value;
        }

        private string mTargetDBType;
        [ColumnAttribute(DbType = "text")]
        public string TargetIP
        {
            get => mTargetIP;
            set => mTargetIP = value;
        }

        private string mTargetIP;
        [ColumnAttribute(DbType = "integer")]
        public int TargetPort
        {
            get => mTargetPort;
            set => mTargetPort = value;
        }

        private int mTargetPort;
        [ColumnAttribute(DbType = "text")]
        public string TargetUserName
        {
            get => mTargetUserName;
            set => mTargetUserName = value;
        }

        private string mTargetUserName;
        [ColumnAttribute(DbType = "text")]
        public string TargetPassword
        {
            get => mTargetPassword;
            set => mTargetPassword = value;
        }

        private string mTargetPassword;
        [ColumnAttribute(DbType = "text")]
        public string TargetDB
        {
            get => mTargetDB;
            set => mTargetDB = value;
        }

        private string mTargetDB;
        [ColumnAttribute(DbType = "text")]
        public string TargetTable
        {
            get => mTargetTable;
            set => mTargetTable = value;
        }

        private string mTargetTable;
        /// <summary>
        /// JSON array of FieldMap entries read by InitDB; CheckColumns and AutoMapCommand rewrite
        /// it.
        /// </summary>
        [ColumnAttribute(DbType = "text")]
        public string FieldMapConfig
        {
            get => mFieldMapConfig;
            set => mFieldMapConfig = value;
        }

        private string mFieldMapConfig;
        /// <summary>
        /// Seconds between runs; the polling loop treats values below 1 as 1.
        /// </summary>
        [ColumnAttribute(DbType = "integer")]
        public int Period
        {
            get => mPeriod;
            set => mPeriod = value;
        }

        private int mPeriod;
        /// <summary>
        /// Raw SQL condition placed after WHERE in Work; blank or whitespace selects all rows.
        /// </summary>
        [ColumnAttribute(DbType = "text")]
        public string WhereSql
        {
            get => mWhereSql;
            set => mWhereSql = value;
        }

        private string mWhereSql;
        [ColumnAttribute(DbType = "integer")]
        public bool SpecialMode
        {
            get => mSpecialMode;
            set => mSpecialMode = value;
        }

        private bool mSpecialMode;
        [ColumnAttribute(DbType = "integer")]
        public bool AutoMap
        {
            get => mAutoMap;
            set { mAutoMap = value; RaisePropertyChanged(); }
        }

        private bool mAutoMap;
        /// <summary>
        /// Holds the last CheckColumns result: true only when every mapped column exists on both
        /// sides and matches.
        /// </summary>
        [ColumnAttribute(DbType = "integer")]
        public bool CheckColumn { get => mCheckColumn; set { mCheckColumn = value; RaisePropertyChanged(); } }
        private bool mCheckColumn;
        #endregion
    }
}
