/*
 * Declares the database operations the sync code works through, with database and table names
 * passed as arguments on each call. It covers reading schema (columns, indexes, foreign keys and
 * unique index columns), adding time columns, indexes, delete-record tables and triggers, and
 * reading rows within a time window. It also covers building per-row where text, counting records
 * and running raw SQL. Many methods return void, so connection handling and error reporting are
 * left to each implementation.
 */
using System;
using System.Data;
using System.Collections.Generic;

using DBSync.Models;

namespace DBSync.Services
{
    /// <summary>
    /// 数据访问接口
    /// </summary>
    public interface IDao
    {
        #region 接口结构
        List<ColumnInfo> GetColumns(string dbname, string tablename);

        /// <summary>
        /// Returns bool, as IsExistTable does; IsExistRecord below returns int instead.
        /// </summary>
        bool IsExistColumn(string dbname, string tablename, string column);

        List<IndexWithColumn> GetIndexsWithColumn(string dbname, string tablename);

        /// <summary>
        /// 批量更新源端时间
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="tablename"></param>
        /// <param name="keys"></param>
        void BatchUpdateSourceTime(string dbname, string tablename, List<string> keys);

        /// <summary>
        /// Target-side counterpart of BatchUpdateSourceTime, taking the same list of keys.
        /// </summary>
        void BatchUpdateTargetTime(string dbname, string tablename, List<string> keys);

        /// <summary>
        /// 创建源端Time字段
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="tablename"></param>
        void CreateSourceTimeColumn(string dbname, string tablename);
        /// <summary>
        /// Takes only the database and table, like CreateSourceTimeColumn, so any column name and
        /// type are fixed by the implementation.
        /// </summary>
        void UpdateSourceTimeColumn(string dbname, string tablename);
        /// <summary>
        /// 创建目标端Time字段
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="tablename"></param>
        void CreateTargetTimeColumn(string dbname, string tablename);
        void UpdateTargetTimeColumn(string dbname, string tablename);
        /// <summary>
        /// The caller supplies both the index name and the column name; DropIndex needs only the
        /// index name.
        /// </summary>
        void CreateIndex(string dbname, string tablename, string indexname, string columnname);
        void DropIndex(string dbname, string tablename, string indexname);
        bool IsExistTable(string dbname, string tablename);
        /// <summary>
        /// Both take the primary-key columns, so the record table's layout can follow the key of
        /// the given table.
        /// </summary>
        void CreateDeleteRecordTable(string dbname, string tablename, List<ColumnInfo> primKeys);
        void CheckDeleteRecord(string dbname, string tablename, List<ColumnInfo> primKeys);

        /// <summary>
        /// Lists the trigger names for one table; DropTrigger takes only the database and the
        /// trigger name, not the table.
        /// </summary>
        List<string> GetTriggers(string dbname, string tablename);
        void DropTrigger(string dbname, string triggername);
        #region 源 删除和更新触发器

        /// <summary>
        /// Each Create trigger method has a Get_ counterpart with identical parameters that returns
        /// a string instead of void.
        /// </summary>
        void CreateDeleteTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys);
        string Get_CreateDeleteTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys);
        void CreateUpdateTimeTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys);
        string Get_CreateUpdateTimeTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys);
        void CreateUpdateIdTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys);
        string Get_CreateUpdateIdTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys);
        #endregion

        string GetTriggerContentByName(string dbname, string tablename, string triggername);

        #region 取库与表
        List<string> GetDbList();
        List<string> GetTablesBySchema(string dbname);
        #endregion

        #region 源目标处理

        /// <summary>
        /// Only the update-time name getter takes a table name; the other name getters take the
        /// whole SyncJob.
        /// </summary>
        string Get_UpdateTimeTriggerName(string SourceTable);        
        string Get_DeleteTriggerName(SyncJob model);
        
        string Get_UpdateIdTriggerName(SyncJob model);
        
        string Get_SourceDeleteRecordTableName(SyncJob model);
        
        string Get_TargetDeleteRecordTableName(SyncJob model);
        #endregion


        /// <summary>
        /// Both return a non-nullable DateTime, so an implementation must choose some value even
        /// when the table has no rows.
        /// </summary>
        DateTime GetMaxTargetTime(string dbname, string tablename);
        DateTime GetMaxSourceTime(string dbname, string tablename);
        #region 源读 和 目标写
        /// <summary>
        /// Takes a time window from start to end, IsEqualStart and IsExistTargetTime as flags, and
        /// PageSize as a long. The condition parameter is optional, so callers may omit it.
        /// </summary>
        DataTable GetNeedInsertOrUpdate(string dbname, List<FieldMap> FieldMapList, string tableName, DateTime start, DateTime end, bool IsEqualStart, bool IsExistTargetTime, long PageSize, string condition = "");

        /// <summary>
        /// 当前传入Row取得对应主键的target sql参数
        /// </summary>
        /// <param name="FieldMapList"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        string GetTargetWhereSql(List<FieldMap> FieldMapList, DataRow dr);

        /// <summary>
        /// Source-side counterpart of GetTargetWhereSql, with the same parameters.
        /// </summary>
        string GetSourceWhereSql(List<FieldMap> FieldMapList, DataRow dr);
        #endregion

        /// <summary>
        /// Returns int rather than bool, unlike IsExistTable, so callers rely on the
        /// implementation's meaning for the number.
        /// </summary>
        int IsExistRecord(string dbname, string tablename, string wheresql);
        /// <summary>
        /// Takes the same kind of wheresql string as IsExistRecord but returns the count as a long.
        /// </summary>
        long GetRecordCount(string dbname, string tablename, string wheresql);

        /// <summary>
        /// 取得程序转换后的列名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string GetColumnName(string name);

        /// <summary>
        /// 取得程序转换后的表名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string GetTableName(string name);

        /// <summary>
        /// Reads the table's current identity as a long; ModifyCurrentIdentity takes both a value
        /// and a basevalue.
        /// </summary>
        long GetCurrentIdentity(string dbname, string tablename);
        void ModifyCurrentIdentity(string dbname, string tablename, long value, long basevalue);

        //根据表名获取数量
        long GetRecordCountBySourceTime(string dbname, string tablename, DateTime start, string condition);
        //根据表名获取数量
        long GetRecordCountByTargetTime(string dbname, string tablename, DateTime start);

        /// <summary>
        /// 返回一个表格
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        DataTable ExecuteDataTable(string dbname, string sql);

        /// <summary>
        /// This overload takes no dbname, and only this form has an async variant, which returns
        /// Task&lt;DataTable&gt;.
        /// </summary>
        DataTable ExecuteDataTable(string sql);

        System.Threading.Tasks.Task<DataTable> ExecuteDataTableAsync(string sql);

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        int ExecuteNonQuery(string dbname, string sql);

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="dbname"></param>
        void CreateDB(string dbname);
        void DropTable(string dbname, string tablename);

        #endregion

        #region 关系

        /// <summary>
        /// 取得外键
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="tablename"></param>
        /// <returns></returns>
        List<FKModel> GetFKs(string dbname, string tablename);

        /// <summary>
        /// 取得依赖当前表的外键
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="tablename"></param>
        /// <returns></returns>
        List<FKModel> GetFKsByParent(string dbname, string tablename);

        #endregion

        #region 时间更替
        /// <summary>
        /// The second overload adds num and timevalue; this one takes only the where text.
        /// </summary>
        int UpdateSourceTimeValue(string dbname, string tablename, string where);

        int UpdateSourceTimeValue(string dbname, string tablename, string where, long num, DateTime timevalue);

        #endregion

        #region 获取唯一索引列

        /// <summary>
        /// Takes a key string in addition to the database and table, and returns the column names
        /// as strings.
        /// </summary>
        List<string> GetUniqueIndexColumns(string dbname, string tablename, string key);
        #endregion

        /// <summary>
        /// Takes a parameterless Action and returns nothing, so the callback's outcome reaches the
        /// caller only through side effects or exceptions.
        /// </summary>
        void Tran(Action action);
    }
}
