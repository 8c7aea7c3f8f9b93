/*
 * Implements IDao for SQL Server by building T-SQL text and running it through the injected
 * IFreeSql's Ado and Tran. Sync tables are tracked with triggers whose names come from a fixed
 * prefix plus a cleaned, truncated table name. A delete trigger and a key-change trigger copy old
 * key values into a delete-record table, and an update trigger stamps the
 * SystemVariable.sourceTime column. GetNeedInsertOrUpdate and the count methods then compare or
 * filter on the time columns, and the batch time updates run inside a transaction. Database, table
 * and where text are spliced into the SQL directly; only IsExistTable passes a parameter.
 */
using DBSync.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace DBSync.Services
{
    public class SqlserverDao : IDao
    {
        /// <summary>
        /// Shared connection object; every query in this class goes through it, so SQL that does
        /// not qualify names with dbname runs against whatever database it is connected to.
        /// </summary>
        IFreeSql fs;
        public SqlserverDao(IFreeSql _fs)
        {
            fs = _fs;
        }

        /// <summary>
        /// 处理列名
        /// </summary>
        public string GetColumnName(string name)
        {
            return name;
        }

        /// <summary>
        /// 处理表名
        /// </summary>
        public string GetTableName(string name)
        {
            return name;
        }

        /// <summary>
        /// 目标数据库
        /// </summary>
        public string GetTargetWhereSql(List<FieldMap> FieldMapList,DataRow dr)
        {
            // Key maps for the match are the source primary key, a source unique column flagged
            // with Key 1, or a source auto-increment column.
            var targetsqlList = FieldMapList.Where(x => x.SourceIsPrimary || (x.SourceIsUnique && x.Key == 1) || x.SourceIsAutoIncrement).ToList();
            
            // Each key becomes "[TargetName]= literal", using the map's target column name and the
            // row value read by source column name, joined with " and ". For Id 5 and Code "A"
            // this gives "[Id]= 5 and [Code]= N'A'". With no key maps the result is an empty
            // string.
            return String.Join(" and ", targetsqlList.Select(p => $"{this.lq(p)}= {this.GetParam(dr[p.SourceColumn], p.SourceDataType)}"));
        }
        /// <summary>
        /// 目标数据库
        /// </summary>
        public string GetSourceWhereSql(List<FieldMap> FieldMapList, DataRow dr)
        {
            // Only target-unique maps flagged with Key 2 take part, the reverse of the selection
            // in GetTargetWhereSql.
            var targetsqlList = FieldMapList.Where(x => (x.TargetIsUnique && x.Key == 2 )).ToList();

            // The column side is the source column, while the value is read from dr by the target
            // field name, so dr must carry target-table column names.
            return String.Join(" and ", targetsqlList.Select(p => $"{this.lq(p.SourceColumn)}= {this.GetParam(dr[p.TargetField.Name], p.TargetField.DataType)}"));
        }

        /// <summary>
        /// 获取更新时间触发器名
        /// </summary>
        public string Get_UpdateTimeTriggerName(string SourceTable)
        {
            // Trigger names keep 25 cleaned characters of the table name after the prefix; tables
            // whose cleaned names share their first 25 characters get the same trigger name.
            return "dbsy_u_" + this.SubString(SourceTable, 25);
        }

        public List<string> GetDbList()
        {
            return fs.Ado.Query<string>("select name from master..sysdatabases");
        }

        /// <summary>
        /// 获取删除触发器名
        /// </summary>
        public string Get_DeleteTriggerName(SyncJob model)
        {
            return "dbsy_d_" + this.SubString(model.SourceTable, 25);

        }

        /// <summary>
        /// 获取更新触发器名
        /// </summary>
        public string Get_UpdateIdTriggerName(SyncJob model)
        {
            return "dbsy_i_" + this.SubString(model.SourceTable, 25);
        }

        /// <summary>
        /// 获取源表删除记录表名
        /// </summary>
        public string Get_SourceDeleteRecordTableName(SyncJob model)
        {
            // Delete-record table names keep up to 60 cleaned characters, unlike the 25 used for
            // trigger names.
            return "delrecord_" + this.SubString(model.SourceTable, 60);


        }
        /// <summary>
        /// 获取目标表删除记录表名
        /// </summary>
        public string Get_TargetDeleteRecordTableName(SyncJob model)
        {
            // A null or empty TargetTable falls back to the source table name, so the source and
            // target record names then coincide.
            if (!string.IsNullOrEmpty(model.TargetTable))
                return "delrecord_" + this.SubString(model.TargetTable, 60); ;
            return "delrecord_" + this.SubString(model.SourceTable, 60);


        }

        /// <summary>
        /// 检查删除记录表
        /// </summary>
        public void CheckDeleteRecord(string dbname, string tablename, List<ColumnInfo> primKeys)
        {
            // Creates the record table only when object_id finds nothing. Each key column keeps
            // its name and gets GetDataType's type with NOT NULL and a trailing comma, e.g. "[Id]
            // int NOT NULL," and "[Code] varchar(200) NOT NULL,". These are followed by
            // dbsync_oldprimary and by dbsync_time, which defaults to getdate(). With no keys,
            // only those two columns are created.
            fs.Ado.ExecuteNonQuery($"if object_id('{dbname}..{tablename}') is null begin CREATE TABLE dbo.{this.lq(tablename)}(\r\n" +
                $"{String.Join("", primKeys.Select(x => this.lq(x) + " " + this.GetDataType(x) + " NOT NULL,"))}\r\n" +
                  "dbsync_oldprimary  nvarchar(200) NULL,\r\ndbsync_time datetime default getdate()) end");
        }

        /// <summary>
        /// 创建删除记录表
        /// </summary>
        public void CreateDeleteRecordTable(string dbname, string tablename, List<ColumnInfo> primKeys)
        {
            // Same table definition as CheckDeleteRecord, but without the begin...end wrapper
            // around the CREATE.
            fs.Ado.ExecuteNonQuery($"if object_id('{dbname}..{tablename}') is null CREATE TABLE dbo.{this.lq(tablename)}(\r\n" +
                $"{String.Join("", primKeys.Select(x => this.lq(x) + " " + this.GetDataType(x) + " NOT NULL,"))}\r\n" +
                  "dbsync_oldprimary  nvarchar(200) NULL,\r\ndbsync_time datetime default getdate())");
        }

        /// <summary>
        /// 创建索引
        /// </summary>
        public void CreateIndex(string dbname, string tablename, string indexname, string columnname)
        {
            // columnname is inserted without brackets, so the caller supplies the column list
            // exactly as it should appear, including any quoting or commas.
            fs.Ado.ExecuteNonQuery($"CREATE INDEX {this.lq(indexname)} ON {dbname}.dbo.{this.lq(tablename)}({columnname})");
        }

        /// <summary>
        /// 批量更新源数据记录时间
        /// </summary>
        public void BatchUpdateSourceTime(string dbname,string tablename, List<string> keys)
        {
            // An empty key list returns before any SQL is built or a transaction is opened.
            if (keys == null || keys.Count == 0)
                return;
            Action act = () =>
            {
                // Keys are compared as quoted string literals with single quotes doubled, so
                // ["a","b'c"] becomes in('a','b''c'); a null key becomes ''.
                fs.Ado.ExecuteNonQuery($"update {dbname}.dbo.{this.lq(tablename)} set {this.lq(SystemVariable.sourceTime)}=getdate() where {this.lq(SystemVariable.sourcepri)} in('{String.Join("','", keys.Select(k => k?.Replace("'", "''")))}')");
            };
            fs.Tran(act);
        }

        /// <summary>
        /// 创建原表时间列
        /// </summary>
        public void CreateSourceTimeColumn(string dbname, string tablename)
        {
            // The existence check reads information_schema of the connection's current database
            // and matches on table and column name, then adds the column as a nullable datetime.
            fs.Ado.ExecuteNonQuery($"if(not exists(select top 1 column_name from information_schema.columns where table_name = '{tablename}' and column_name ='{SystemVariable.sourceTime}')) ALTER TABLE dbo.{this.lq(tablename)} ADD " + SystemVariable.sourceTime + " datetime");
        }

        /// <summary>
        /// 删除索引
        /// </summary>
        public void DropIndex(string dbname, string tablename, string indexname)
        {
            fs.Ado.ExecuteNonQuery($"if exists(select 1 from sysindexes where name='{indexname}') DROP INDEX {this.lq(indexname)} ON {dbname}.dbo.{this.lq(tablename)}");

        }

        /// <summary>
        /// 删除触发器
        /// </summary>
        public void DropTrigger(string dbname, string triggername)
        {

            fs.Ado.ExecuteNonQuery($"if(object_id('{dbname}.dbo.{triggername}') is not null) DROP trigger {this.lq(triggername)}");

        }

        /// <summary>
        /// 获取表的字段信息
        /// </summary>
        public List<ColumnInfo> GetColumns(string dbname, string tablename)
        {
            // Result columns name, IsIdentity, IsPrimary and DataType map onto ColumnInfo.
            // IsPrimary is 1 only for columns in the table's primary-key index, and isnull turns
            // every other column into 0. IsIdentity comes from columnproperty as 1 or 0. The
            // extended-property join keeps rows that have MS_Description or no property, and
            // system-shipped objects are excluded.
            return fs.Ado.Query<ColumnInfo>($"select a.name,columnproperty(a.id,a.name,'IsIdentity') as IsIdentity,isnull(i.primary,0) as IsPrimary  ,c.name as DataType,isnull(p.value,'') as description  from {dbname}..syscolumns a left join {dbname}..systypes c on a.xtype=c.xtype left join {dbname}.dbo.sysobjects e on a.id=e.id left join {dbname}.sys.extended_properties p on a.id=p.major_id and a.colid=p.minor_id left join(select name,c.id,c.colid, indexproperty(object_id('{dbname}.dbo.{tablename}'), name, 'IsPrimaryKey') as [primary] from {dbname}..sysindexes inner join {dbname}..sysindexkeys c on sysindexes.id = c.id and sysindexes.indid = c.indid where indexproperty(object_id('{dbname}.dbo.{tablename}'), name, 'IsPrimaryKey') = 1) i on i.id = a.id and i.colid = a.colid where (a.id in (select id from {dbname}.dbo.sysobjects where objectproperty(id, 'tableisfake') = 0 and objectproperty(id, 'isMSShipped') <> 1)) and (p.name='MS_Description' or p.name is null) and e.name='{tablename}' ");

        }

        /// <summary>
        /// 获取表索引和包含信息
        /// </summary>
        public List<IndexWithColumn> GetIndexsWithColumn(string dbname, string tablename)
        {
            // Returns one row per index column, so an index over three columns yields three rows
            // sharing the same IndexName, TypeDesc, IsUnique and IsPrimary.
            return fs.Ado.Query<IndexWithColumn>($"select i.name IndexName,col_name(t.object_id,c.column_id) IncludeColumn,ds.dsname,ds.IsIdentity,i.type_desc TypeDesc,is_unique IsUnique,is_primary_key IsPrimary from {dbname}.sys.indexes i join {dbname}.sys.tables t on i.object_id=t.object_id left join {dbname}.sys.index_columns c on i.object_id=c.object_id and i.index_id=c.index_id left join (select d.name+'..'+c.name dsname,c.object_id,c.IsIdentity  from {dbname}.sys.tables c left join dbo.sysdatabases d on d.dbid=db_id()) ds on i.object_id=ds.object_id where i.object_id=object_id('{tablename}')");
        }

        /// <summary>
        /// 获取所有触发器名称
        /// </summary>
        public List<string> GetTriggers(string dbname, string tablename)
        {
            return fs.Ado.Query<string>($"select name from {dbname}.sys.all_objects where type = 'TR' and parent_object_id=object_id('{tablename}');");
        }

        /// <summary>
        /// 判断是否存在表
        /// </summary>
        public bool IsExistTable(string dbname, string tablename)
        {
            // The table name is passed as a parameter; only a returned 1 counts as existing.
            return fs.Ado.QuerySingle<int>($"select 1 from {dbname}.sys.tables where name=@tablename", new { tablename = tablename }) == 1;
        }

        /// <summary>
        /// 创建删除触发器
        /// </summary>
        public void CreateDeleteTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys)
        {
            // The trigger fires once per DELETE statement and copies every deleted row's key
            // columns plus a marker into totablename. The marker is SystemVariable.Key, a slash,
            // then the keys as text joined by commas, so keys Id 5 and Code 'A' give Key + "/5,A".
            // ConvertPrimaryToString turns each key into text, and the whole marker is cast to
            // varchar(500).
            fs.Ado.ExecuteNonQuery($"CREATE TRIGGER {dbname}.dbo.{this.lq(triggername)} ON {dbname}.dbo.{this.lq(tablename)} FOR DELETE AS  insert into {dbname}.dbo.{this.lq(totablename)}(" + String.Join(",", primKeys.Select(x => this.lq(x))) +
                $",dbsync_oldprimary) select DELETED.{String.Join(",DELETED.", primKeys.Select(x => this.lq(x)))},'{SystemVariable.Key}'+'/'+cast({String.Join("+','+", primKeys.Select(x => this.ConvertPrimaryToString("DELETED." + this.lq(x.Name), this.GetDataTypeString(x))))} as varchar(500))  from deleted");

        }

        /// <summary>
        /// Builds the same text that CreateDeleteTrigger executes, returning it instead of running
        /// it.
        /// </summary>
        public string Get_CreateDeleteTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys)
        {
            return $"CREATE TRIGGER {dbname}.dbo.{this.lq(triggername)} ON {dbname}.dbo.{this.lq(tablename)} FOR DELETE AS  insert into {dbname}.dbo.{this.lq(totablename)}(" + String.Join(",", primKeys.Select(x => this.lq(x))) +
                $",dbsync_oldprimary) select DELETED.{String.Join(",DELETED.", primKeys.Select(x => this.lq(x)))},'{SystemVariable.Key}'+'/'+cast({String.Join("+','+", primKeys.Select(x => this.ConvertPrimaryToString("DELETED." + this.lq(x.Name), this.GetDataTypeString(x))))} as varchar(500))  from deleted";

        }

        /// <summary>
        /// Adds an UPDATE trigger that sets SystemVariable.sourceTime to getdate() on rows joined
        /// to inserted by key, unless every key column was in the SET list. For keys Id and Code
        /// the guard is "not ( update([Id]) and update([Code]))", so changing only Id still stamps
        /// the time. The trigger name is not bracketed here, and primKeys must be non-empty or the
        /// where clause is left empty.
        /// </summary>
        public void CreateUpdateTimeTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys)
        {
            fs.Ado.ExecuteNonQuery($"CREATE TRIGGER {dbname}.dbo.{triggername}" +
                      $" ON {dbname}.dbo.{this.lq(tablename)} FOR UPDATE AS  update {dbname}.dbo.{this.lq(tablename)}" +
                        $" set {SystemVariable.sourceTime}= getdate()from inserted a where {String.Join(" and ", primKeys.Select(x => this.lq(tablename) + "." + this.lq(x.Name) + "= a." + this.lq(x.Name)))} and not ( " +
                        $"{String.Join(" and ", primKeys.Select(x => "update(" + this.lq(x.Name) + ")"))})");
        }

        /// <summary>
        /// Returns the text that CreateUpdateTimeTrigger executes, without running it.
        /// </summary>
        public string Get_CreateUpdateTimeTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys)
        {
            return $"CREATE TRIGGER {dbname}.dbo.{triggername}" +
                      $" ON {dbname}.dbo.{this.lq(tablename)} FOR UPDATE AS  update {dbname}.dbo.{this.lq(tablename)}" +
                        $" set {SystemVariable.sourceTime}= getdate()from inserted a where {String.Join(" and ", primKeys.Select(x => this.lq(tablename) + "." + this.lq(x.Name) + "= a." + this.lq(x.Name)))} and not ( " +
                        $"{String.Join(" and ", primKeys.Select(x => "update(" + this.lq(x.Name) + ")"))})";
        }

        /// <summary>
        /// Adds an UPDATE trigger that logs a deleted row's old keys into totablename only when no
        /// inserted row carries the same key values, that is, when the key itself changed. Updating
        /// Id 5 to 6 logs 5 with marker Key + "/5", while changing only a non-key column logs
        /// nothing. The marker is built the same way as in the delete trigger.
        /// </summary>
        public void CreateUpdateIdTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys)
        {
            fs.Ado.ExecuteNonQuery($"CREATE TRIGGER {dbname}.dbo.{this.lq(triggername)} ON {dbname}.dbo.{this.lq(tablename)} FOR UPDATE AS  insert into {dbname}.dbo.{this.lq(totablename)}(" + String.Join(",", primKeys.Select(x => this.lq(x))) + $",dbsync_oldprimary) select DELETED.{String.Join(",DELETED.", primKeys.Select(x => this.lq(x)))},'{SystemVariable.Key}'+'/'+cast({String.Join("+','+", primKeys.Select(x => this.ConvertPrimaryToString("DELETED." + this.lq(x.Name), this.GetDataTypeString(x))))} as varchar(500))   from deleted  where not exists(select 1 from inserted where " + String.Join(" and ", primKeys.Select(x => "DELETED." + this.lq(x.Name) + "=inserted." + this.lq(x.Name))) + ")");
        }

        /// <summary>
        /// Returns the text that CreateUpdateIdTrigger executes, without running it.
        /// </summary>
        public string Get_CreateUpdateIdTrigger(string dbname, string tablename, string triggername, string totablename, List<ColumnInfo> primKeys)
        {
            return $"CREATE TRIGGER {dbname}.dbo.{this.lq(triggername)} ON {dbname}.dbo.{this.lq(tablename)} FOR UPDATE AS  insert into {dbname}.dbo.{this.lq(totablename)}(" + String.Join(",", primKeys.Select(x => this.lq(x))) + $",dbsync_oldprimary) select DELETED.{String.Join(",DELETED.", primKeys.Select(x => this.lq(x)))},'{SystemVariable.Key}'+'/'+cast({String.Join("+','+", primKeys.Select(x => this.ConvertPrimaryToString("DELETED." + this.lq(x.Name), this.GetDataTypeString(x))))} as varchar(500))   from deleted  where not exists(select 1 from inserted where " + String.Join(" and ", primKeys.Select(x => "DELETED." + this.lq(x.Name) + "=inserted." + this.lq(x.Name))) + ")";
        }

        /// <summary>
        /// 通过触发器名称获取内容
        /// </summary>
        public string GetTriggerContentByName(string dbname, string tablename, string triggername)
        {
            // Reads the trigger body from syscomments, and requires the trigger to belong to the
            // given table through parent_obj.
            return fs.Ado.QuerySingle<string>($"select c.text from {dbname}.dbo.sysobjects o left join {dbname}.dbo.syscomments c on o.id=c.id where o.id=object_id('{dbname}.dbo.{triggername}') and o.parent_obj=object_id('{dbname}.dbo.{tablename}')");
        }

        /// <summary>
        /// 批量更新目标数据记录时间
        /// </summary>
        public void BatchUpdateTargetTime(string dbname, string tablename, List<string> keys)
        {
            if (keys == null || keys.Count == 0)
                return;
            Action act = () =>
            {
                // Same as BatchUpdateSourceTime, but it stamps SystemVariable.targetTime and
                // matches on SystemVariable.targetpri.
                fs.Ado.ExecuteNonQuery($"update {dbname}.dbo.{this.lq(tablename)} set {this.lq(SystemVariable.targetTime)}=getdate() where {this.lq(SystemVariable.targetpri)} in('{String.Join("','", keys.Select(k => k?.Replace("'", "''")))}')");
            };
            fs.Tran(act);
        }

        /// <summary>
        /// 创建目标表时间列
        /// </summary>
        public void CreateTargetTimeColumn(string dbname, string tablename)
        {
            // Unlike CreateSourceTimeColumn, both the check and the ALTER are qualified with
            // dbname, and the table name is inserted without brackets.
            fs.Ado.ExecuteNonQuery($"if(not exists(select top 1 column_name from {dbname}.information_schema.columns where table_name = '{tablename}' and column_name ='{SystemVariable.targetTime}')) ALTER TABLE {(dbname + ".dbo.")}{tablename} ADD " + SystemVariable.targetTime + " datetime");
        }

        /// <summary>
        /// 获取带schema名的表名
        /// </summary>
        public List<string> GetTablesBySchema(string dbname)
        {
            // Finds every schema in dbname that holds a table named SystemVariable.ToDeleteTable
            // and returns "schema.name" for each one.
            return fs.Ado.Query<string>($"select schema_name(schema_id)+'.'+name table_schema from {dbname}.sys.tables where name='{SystemVariable.ToDeleteTable}'");
        }

        /// <summary>
        /// 目标表是否有某字段
        /// </summary>
        public bool IsExistColumn(string dbname, string tablename, string column)
        {
            // ExecuteScalar yields null when no row matches, and the null-conditional turns that
            // into false.
            return fs.Ado.ExecuteScalar($"select top 1 1 from {dbname}.information_schema.columns where table_name = '{tablename}' and column_name ='{column}'")?.ToString() == "1";

        }

        /// <summary>
        /// 目标表记录的源数据最大时间
        /// </summary>

        public DateTime GetMaxTargetTime(string dbname, string tablename)
        {
            // max() over an empty table or an all-null column gives DBNull, which is mapped to
            // DateTime.MinValue. Otherwise the same query runs a second time and its text is
            // parsed. Despite the method name, it reads the SystemVariable.sourceTime column.
            return fs.Ado.ExecuteScalar($"select max({this.lq(SystemVariable.sourceTime)}) from {dbname}..{tablename}") == DBNull.Value ? DateTime.MinValue : DateTime.Parse(fs.Ado.ExecuteScalar($"select max({this.lq(SystemVariable.sourceTime)}) from {dbname}..{tablename}").ToString());

        }

        /// <summary>
        /// 源表数据最大时间
        /// </summary>
        public DateTime GetMaxSourceTime(string dbname, string tablename)
        {
            var maxTime = fs.Ado.ExecuteScalar($"select max({this.lq(SystemVariable.sourceTime)}) from {dbname}..{tablename}");
            // Both null and DBNull become DateTime.MinValue, so an empty table returns MinValue
            // instead of throwing.
            return maxTime == null || maxTime == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(maxTime);
        }

        /// <summary>
        /// 两表比对：源数据表和目标数据表
        /// </summary>
        public DataTable GetNeedInsertOrUpdate(string dbname, List<FieldMap> FieldMapList, string tableName, DateTime start, DateTime end, bool IsEqualStart, bool IsExistTargetTime, long PageSize, string condition = "")
        {
            
            string sql;
            // Join keys are the target primary key, a target unique column flagged with Key 1, or
            // a target auto-increment column, always excluding the SystemVariable.targetpri
            // column.
            var targetsqlList = FieldMapList.Where(x => (x.TargetField.IsPrimary == true || (x.TargetIsUnique && x.Key == 1) || x.TargetField.IsAutoIncrement == true) && x.TargetField.Name != SystemVariable.targetpri).ToList();

            // Every mapped column except targetpri is read from alias t and aliased to its target
            // name, e.g. "t.[Name] [Name]".
            List<string> selectColumns = FieldMapList.Where(x => x.TargetField.Name != SystemVariable.targetpri).Select(p => $"t.{this.lq(p)} {this.lq(p.TargetField.Name)}").ToList();

            // Aliases t and s both name dbname.dbo.tableName; the right join keeps every s row and
            // leaves t columns null where no t row matches the keys. With IsExistTargetTime, s
            // rows are limited to sourceTime after start and up to end, both cut to whole seconds.
            // For example, start 08:00:00 and end 08:05:00 take 08:00:00.5 through 08:05:00.
            // Otherwise the clause is "where (1=1)", so later text can always begin with " and ".
            string fromSql = IsExistTargetTime ? $"{dbname}.dbo.{tableName} t with (nolock) right join {dbname}.dbo.{tableName} s on {String.Join(" and ", targetsqlList.Select(x => "s." + this.lq(x.SourceColumn) + "=t." + this.lq(x.TargetField.Name)))} where (s.{this.lq(SystemVariable.sourceTime)}>'{start.ToString("yyyy-MM-dd HH:mm:ss")}' and s.{this.lq(SystemVariable.sourceTime)}<='{end.ToString("yyyy-MM-dd HH:mm:ss")}')" : $"{dbname}.dbo.{tableName} t with (nolock) right join {dbname}.dbo.{tableName} s on {String.Join(" and ", targetsqlList.Select(x => "s." + this.lq(x.SourceColumn) + "=t." + this.lq(x.TargetField.Name)))} where (1=1)";

            // A missing t row leaves targetpri null, which includes the s row as new.
            var newRowCondition = $" or t.[{SystemVariable.targetpri}] is null";
            //数据块优化查询
            if (!string.IsNullOrEmpty(condition))
                fromSql = fromSql + " and " + condition;
            //表缺少对比字段
            if (FieldMapList.Find(x => x.SourceColumn == SystemVariable.sourceTime) == null || FieldMapList.Find(x => x.TargetField.Name == SystemVariable.targetTime) == null)
            {
                // This branch runs when the source-time or target-time map is missing. It has no
                // top limit and selects rows whose two times differ in either direction or that
                // have no t row. A missing map makes GetDataTypeString fall back to datetime for
                // its cast.
                sql = $@"select {String.Join(",", selectColumns)}  from {fromSql} and (cast(s.{this.lq(SystemVariable.sourceTime)} as {this.GetDataTypeString(FieldMapList.Find(x=>x.SourceColumn== SystemVariable.sourceTime))})<>cast(t.{this.lq(SystemVariable.targetTime)} as {this.GetDataTypeString(FieldMapList.Find(x => x.TargetField.Name == SystemVariable.targetTime))}) or (t.[{SystemVariable.targetpri}] is null) )";
            }
            else
            {
                // With both maps present, at most PageSize rows are returned. These are rows whose
                // source time is earlier than the target time, after each is cast to its map's
                // SourceDataType, plus rows with no t row.
                sql = $"select top {PageSize} {String.Join(",", selectColumns)}  from {fromSql} and (cast(s.{this.lq(SystemVariable.sourceTime)} as {this.GetDataTypeString(FieldMapList.Find(x => x.SourceColumn == SystemVariable.sourceTime))})<cast(t.{this.lq(SystemVariable.targetTime)} as {this.GetDataTypeString(FieldMapList.Find(x => x.TargetField.Name == SystemVariable.targetTime))}){newRowCondition})";

            }

            return fs.Ado.ExecuteDataTable(sql);
        }

        /// <summary>
        /// 检测是否已存在记录
        /// </summary>
        public int IsExistRecord(string dbname, string tablename, string wheresql)
        {
            // wheresql must be non-empty, because "where" is always written; the result is the
            // number of matching rows.
            return fs.Ado.QuerySingle<int>($"select count(1) from {dbname}..{tablename} where {wheresql}");

        }

        /// <summary>
        /// 数据库记录总数
        /// </summary>
        public long GetRecordCount(string dbname, string tablename, string wheresql)
        {
            // An empty wheresql drops the where clause and counts every row. with(nolock) reads
            // without waiting for locks, so the count can include uncommitted rows.
            return fs.Ado.QuerySingle<long>($"select count(1) from {dbname}..{tablename} with(nolock) {(!string.IsNullOrEmpty(wheresql) ? "where " + wheresql : "")}");

        }

        /// <summary>
        /// 获取当前自增ID值
        /// </summary>
        public long GetCurrentIdentity(string dbname, string tablename)
        {
            return fs.Ado.QuerySingle<long>($"select ident_current('{dbname}..{tablename}')");
        }

        /// <summary>
        /// 调整当前标识值（自增计算）
        /// </summary>
        public void ModifyCurrentIdentity(string dbname, string tablename, long value, long basevalue)
        {
            // The reseed value is seed + (value - basevalue) * increment. With seed 1, increment
            // 2, value 10 and basevalue 1, it is 1 + 9 * 2 = 19, which dbcc checkident then sets
            // as the current identity.
            fs.Ado.ExecuteNonQuery($"declare @reseed bigint=ident_seed('{dbname}..{tablename}')+({value}-{basevalue})*ident_incr('{dbname}..{tablename}');dbcc checkident('{dbname}..{tablename}',reseed,@reseed)");
        }

        /// <summary>
        /// 指定开始时间的源表数据总数
        /// </summary>
        public long GetRecordCountBySourceTime(string dbname, string tablename, DateTime start, string condition)
        {

            // Unlike GetNeedInsertOrUpdate, start is inclusive here (>=) and is formatted to whole
            // seconds; a non-empty condition is appended with "and".
            string sql = $"select count(1) from {dbname}..{tablename} with(nolock) where {this.lq(SystemVariable.sourceTime)}>=cast('{start.ToString("yyyy-MM-dd HH:mm:ss")}' as datetime) {(!string.IsNullOrEmpty(condition) ? "and " + condition : "")}";

            return fs.Ado.QuerySingle<long>(sql);
        }

        /// <summary>
        /// 指定开始时间的目标数据总数
        /// </summary>
        public long GetRecordCountByTargetTime(string dbname, string tablename, DateTime start)
        {
            // Same count on SystemVariable.targetTime, with no extra condition.
            string sql = $"select count(1) from {dbname}..{tablename} with(nolock) where {this.lq(SystemVariable.targetTime)}>=cast('{start.ToString("yyyy-MM-dd HH:mm:ss")}' as datetime) ";

            return fs.Ado.QuerySingle<long>(sql);

        }

        /// <summary>
        /// 执行查询
        /// </summary>
        public DataTable ExecuteDataTable(string dbname, string sql)
        {
            
            // sql runs as given on the fs connection, so names in it must carry their own database
            // qualifier.
            return this.fs.Ado.ExecuteDataTable(sql);
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        public DataTable ExecuteDataTable(string sql)
        {
            return this.fs.Ado.ExecuteDataTable(sql);
        }

        /// <summary>
        /// 异步执行查询
        /// </summary>
        public System.Threading.Tasks.Task<DataTable> ExecuteDataTableAsync(string sql)
        {
            return this.fs.Ado.ExecuteDataTableAsync(sql);
        }

        /// <summary>
        /// 执行非查询
        /// </summary>
        public int ExecuteNonQuery(string dbname, string sql)
        {
            
            return this.fs.Ado.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 创建数据库
        /// </summary>
        public void CreateDB(string dbname)
        {

            fs.Ado.ExecuteNonQuery($"CREATE DATABASE {dbname}");
        }

        /// <summary>
        /// 删除表
        /// </summary>
        public void DropTable(string dbname, string tablename)
        {
            // The drop happens only when object_id finds the table, so a missing table is not an
            // error.
            fs.Ado.ExecuteNonQuery($"if object_id('{dbname}..{tablename}') is not null drop table {dbname}..{tablename}");
        }

        /// <summary>
        /// 更新源表时间记录
        /// </summary>
        public void UpdateSourceTimeColumn(string dbname, string tablename)
        {
            // There is no where clause, so every row in the table gets the current time.
            fs.Ado.ExecuteNonQuery($"update {dbname + ".." + tablename} set {SystemVariable.sourceTime}=getdate()");
        }

        /// <summary>
        /// 更新目标表时间记录
        /// </summary>
        public void UpdateTargetTimeColumn(string dbname, string tablename)
        {
            fs.Ado.ExecuteNonQuery($"update {dbname + ".." + tablename} set {SystemVariable.targetTime}=getdate()");
        }

        /// <summary>
        /// 外键
        /// </summary>
        public List<FKModel> GetFKs(string dbname, string tablename)
        {
            // Pairs referencing and referenced columns by constraint name and ordinal_position, so
            // a two-column foreign key gives two rows. Filtering on kcu1 keeps only constraints
            // declared on tablename.
            return fs.Ado.Query<FKModel>($"select kcu1.column_name fk_column_name,kcu2.table_name ref_table_name from {dbname}.information_schema.referential_constraints rc inner join {dbname}.information_schema.key_column_usage kcu1 on rc.constraint_name=kcu1.constraint_name inner join {dbname}.information_schema.key_column_usage kcu2 on rc.unique_constraint_name=kcu2.constraint_name and kcu1.ordinal_position=kcu2.ordinal_position where kcu1.table_name='{tablename}'");
        }

        /// <summary>
        /// 外键
        /// </summary>
        public List<FKModel> GetFKsByParent(string dbname, string tablename)
        {
            // Uses the same join as GetFKs but filters on the referenced side, so rows describe
            // foreign keys that point at tablename, with fk_column_name as the referencing column.
            return fs.Ado.Query<FKModel>($"select kcu1.column_name fk_column_name,kcu2.table_name ref_table_name from {dbname}.information_schema.referential_constraints rc inner join {dbname}.information_schema.key_column_usage kcu1 on rc.constraint_name=kcu1.constraint_name inner join {dbname}.information_schema.key_column_usage kcu2 on rc.unique_constraint_name=kcu2.constraint_name and kcu1.ordinal_position=kcu2.ordinal_position where kcu2.table_name='{tablename}'");
        }

        /// <summary>
        /// Stamps SystemVariable.sourceTime with getdate() on rows matching wheresql and returns
        /// the number of rows changed.
        /// </summary>
        public int UpdateSourceTimeValue(string dbname, string tablename, string wheresql)
        {
            return fs.Ado.ExecuteNonQuery($" update {dbname + ".." + tablename} set {SystemVariable.sourceTime}=getdate() where {wheresql}");
        }
        public int UpdateSourceTimeValue(string dbname, string tablename, string wheresql, long num, DateTime timevalue)
        {
            // Sets at most num matching rows to timevalue cut to whole seconds; update top without
            // an order by affects no defined set of rows.
            return fs.Ado.ExecuteNonQuery($" update top({num}) {dbname + ".." + tablename} set {SystemVariable.sourceTime}='{timevalue.ToString("yyyy-MM-dd HH:mm:ss")}' where {wheresql}");

        }

        /// <summary>
        /// 同步目标表唯一字段
        /// </summary>
        public List<string> GetUniqueIndexColumns(string dbname, string tablename, string key)
        {
            // Each returned value is a column name despite the IndexName alias. A column in
            // several unique indexes, including the primary key's, appears once per index.
            return fs.Ado.Query<string>($"select col_name(t.object_id,c.column_id) IndexName from {dbname}.sys.indexes i join {dbname}.sys.tables t on i.object_id=t.object_id left join {dbname}.sys.index_columns c on i.object_id=c.object_id and i.index_id=c.index_id  where i.object_id=object_id('{tablename}') and is_unique=1");
        }

        /// <summary>
        /// 使用事务
        /// </summary>
        public void Tran(Action action)
        {
            this.fs.Tran(action);
        }

        /// <summary>
        /// 添加左右双引号，避免字段名冲域保留字
        /// </summary>
        private string lq(ColumnInfo p)
        {
            return $"[{p.Name}]";
        }

        /// <summary>
        /// 添加左右括号（名称）
        /// </summary>
        private string lq(string name)
        {
            return $"[{name}]";
        }

        /// <summary>
        /// 添加左右括号（映射的目标字段）
        /// </summary>
        private string lq(FieldMap p)
        {
            // Brackets the target column name, so every lq call on a FieldMap in this class names
            // the target side.
            return $"[{p.TargetField.Name}]";
        }

        /// <summary>
        /// 截取名称到最大长度，用于触发器名和表名
        /// </summary>
        private string SubString(string s, int maxLength)
        {
            // Null becomes "", brackets are removed and dots become underscores before truncation,
            // so "[dbo].[Orders]" becomes "dbo_Orders".
            s = (s ?? "").Replace("[", "").Replace("]", "").Replace(".", "_");
            return s.Length > maxLength ? s.Substring(0, maxLength) : s;
        }

        /// <summary>
        /// 行值转为SQL字面量
        /// </summary>
        private string GetParam(object value, string dataType)
        {
            // The literal follows the value's runtime type: null or DBNull gives null, DateTime
            // gives a quoted value to milliseconds, and bool gives 1 or 0.
            if (value == null || value == DBNull.Value)
                return "null";
            if (value is DateTime time)
                return $"'{time:yyyy-MM-dd HH:mm:ss.fff}'";
            if (value is bool b)
                return b ? "1" : "0";
            // Text-like values become N'...' with quotes doubled, so O'Brien becomes N'O''Brien'.
            if (value is string || value is Guid || value is char)
                return $"N'{value.ToString().Replace("'", "''")}'";
            // Other values use the invariant culture, so 3.5m is written as 3.5 whatever the local
            // decimal separator.
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 列的数据类型（建表用，字符类型带长度）
        /// </summary>
        private string GetDataType(ColumnInfo p)
        {
            var type = GetDataTypeString(p);
            // Types ending in char or binary get a length of 200: nvarchar becomes nvarchar(200)
            // and varbinary becomes varbinary(200), while int stays int.
            return type.EndsWith("char") || type.EndsWith("binary") ? $"{type}(200)" : type;
        }

        /// <summary>
        /// 列的数据类型名称
        /// </summary>
        private string GetDataTypeString(ColumnInfo p)
        {
            // A missing type name defaults to nvarchar; otherwise it is lower-cased so the suffix
            // checks in GetDataType and the substring checks in ConvertPrimaryToString match.
            return string.IsNullOrEmpty(p?.DataType) ? "nvarchar" : p.DataType.ToLower();
        }

        /// <summary>
        /// 映射字段的数据类型名称（找不到映射时按datetime比较）
        /// </summary>
        private string GetDataTypeString(FieldMap p)
        {
            // A null map or an empty SourceDataType gives datetime, which lets
            // GetNeedInsertOrUpdate still cast when a time map is absent.
            return string.IsNullOrEmpty(p?.SourceDataType) ? "datetime" : p.SourceDataType.ToLower();
        }

        /// <summary>
        /// 主键表达式转为字符串表达式
        /// </summary>
        private string ConvertPrimaryToString(string expr, string dataType)
        {
            // Matching is by substring, so datetime, smalldatetime, date and time all use style
            // 121, which gives yyyy-mm-dd hh:mi:ss.mmm text.
            if (dataType.Contains("date") || dataType.Contains("time"))
                return $"convert(varchar(50),{expr},121)";
            // Any type containing char, such as varchar or nchar, is used as is; any other type,
            // e.g. int, becomes cast(DELETED.[Id] as varchar(100)).
            return dataType.Contains("char") ? expr : $"cast({expr} as varchar(100))";
        }
    }
}
