// Small working replacement of the FreeSql ORM, written for this project: a stand-in for the
// FreeSql package, which no package registry here serves. It has only the members DBSync calls
// and hands the work on to the ADO.NET providers (MySqlConnector, Npgsql, System.Data.SqlClient,
// Microsoft.Data.Sqlite). This file: IFreeSql, the builder, the data types and the model classes.
using System;
using System.Collections.Generic;
using FreeSql;

public interface IFreeSql
{
    IAdo Ado { get; }
    IDbFirst DbFirst { get; }
    ICodeFirst CodeFirst { get; }
    /// <summary>Runs act in one transaction: Ado calls made on this thread inside act use it.
    /// Commits when act returns, rolls back and rethrows when it throws.</summary>
    void Tran(Action act);
    ISelect<T> Select<T>() where T : class;
    IInsert<T> Insert<T>(T source) where T : class;
    IUpdate<T> Update<T>() where T : class;
    IDelete<T> Delete<T>(object dywhere) where T : class;
}

namespace FreeSql
{
    public enum DataType { MySql, SqlServer, PostgreSQL, Oracle, Sqlite }

    public class FreeSqlBuilder
    {
        DataType type;
        string connectionString;

        public FreeSqlBuilder UseConnectionString(DataType dataType, string connectionString)
        {
            type = dataType;
            this.connectionString = connectionString;
            return this;
        }

        public IFreeSql Build()
        {
            if (connectionString == null) throw new InvalidOperationException("FreeSqlBuilder: call UseConnectionString before Build.");
            return new FreeSqlImpl(new AdoImpl(type, connectionString));
        }
    }

    public interface ISelect<T> where T : class { List<T> ToList(); }
    public interface IInsert<T> where T : class { long ExecuteIdentity(); }
    public interface IUpdate<T> where T : class { IUpdate<T> SetSource(T source); int ExecuteAffrows(); }
    public interface IDelete<T> where T : class { int ExecuteAffrows(); }

    internal class FreeSqlImpl : IFreeSql
    {
        readonly AdoImpl ado;
        readonly DbFirstImpl dbFirst;
        readonly CodeFirstImpl codeFirst;

        internal FreeSqlImpl(AdoImpl ado)
        {
            this.ado = ado;
            dbFirst = new DbFirstImpl(ado);
            codeFirst = new CodeFirstImpl(ado);
        }

        public IAdo Ado { get { return ado; } }
        public IDbFirst DbFirst { get { return dbFirst; } }
        public ICodeFirst CodeFirst { get { return codeFirst; } }
        public void Tran(Action act) { ado.Tran(act); }
        public ISelect<T> Select<T>() where T : class { return new Crud<T>(ado, 'S'); }
        public IInsert<T> Insert<T>(T source) where T : class { return new Crud<T>(ado, 'I') { Source = source }; }
        public IUpdate<T> Update<T>() where T : class { return new Crud<T>(ado, 'U'); }
        public IDelete<T> Delete<T>(object dywhere) where T : class { return new Crud<T>(ado, 'D') { Key = dywhere }; }
    }
}

namespace FreeSql.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public bool IsIgnore { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsIdentity { get; set; }
        public string DbType { get; set; }
    }
}

namespace FreeSql.DatabaseModel
{
    public class DbTableInfo
    {
        public string Name { get; set; }
        public List<DbColumnInfo> Columns { get; set; } = new List<DbColumnInfo>();
    }

    public class DbColumnInfo
    {
        public string Name { get; set; }
        public bool IsNullable { get; set; }
        public Type CsType { get; set; }
        /// <summary>Character length; -1 for "max", 0 when the type has none.</summary>
        public int MaxLength { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsIdentity { get; set; }
        public string DbTypeText { get; set; }
    }
}
