/*
 * Backs the dialog that adds or edits a sync job. The view binds to Model and to the source and
 * target lists, and the commands fill those lists in stages. Connecting opens a DBPool connection
 * and lists its databases, choosing a database loads its tables, and choosing a table loads its
 * columns. Source columns become FieldMap rows, each matched by name, ignoring case, to a target
 * column in TargetFieldList, so the mapping can be built whichever table is loaded first. Save
 * runs Check, stores the mapped rows as JSON in FieldMapConfig, saves the job and closes the
 * window.
 */
using DBSync.Common;
using DBSync.DBOper;
using DBSync.Entitys;
using DBSync.Language;
using DBSync.Licensing;
using DBSync.Models;
using FreeSql;
using FreeSql.DatabaseModel;
using HandyControl.Controls;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace DBSync.ViewModels
{
    /// <summary>
    /// 数据项添加、编辑
    /// </summary>
    public class SyncJobFormViewModel : Prism.Mvvm.BindableBase, IDialogAware

    {
        /// <summary>
        /// Read through the service on each access, so the messages follow whatever language is
        /// currently set.
        /// </summary>
        ILanguage lang { get { return LanguageService.Instance.lang; } }

        /// <summary>
        /// Set only while its side is connected: a failed connect, a disconnect or a type change
        /// clears it, and the database and table commands do nothing while it is null.
        /// </summary>
        public IFreeSql SourceDB;
        public IFreeSql TargetDB;

        public SyncJobFormViewModel()
        {
            // GetDatabases compares the type string with "MySql" exactly, so that entry must keep
            // this spelling for the version check to run.
            mDbTypeList = new List<string> { "MySql", "SqlServer", "PostgreSQL", "Oracle" };
            // One delegate serves both disconnect and type change, because a new type makes the
            // connection and its database and table lists stale; the field mappings are kept.
            mSourceDBTypeChangeCommmand = mSourceDisConnectCommand = new DelegateCommand(() =>
            {
                SourceDB = null;
                SourceIsConnected = false;
                SourceDBList = null;
                SourceTableList = null;
            });
            mTargetDBTypeChangeCommmand = mTargetDisConnectCommand = new DelegateCommand(() =>
            {
                TargetDB = null;
                TargetIsConnected = false;
                TargetDBList = null;
                TargetTableList = null;
            });
            // DBPool.GetDB builds the connection from the form, and GetDatabases tests it by
            // listing databases. A null list means the connection failed or the MySQL server is
            // too old, so SourceDB is cleared to keep the later commands inactive.
            mSourceConnectCommand = new DelegateCommand(() =>
            {
                if (IsEmpty(Model.SourceDBType, Model.SourceIP, Model.SourceUserName) || Model.SourcePort == 0)
                {
                    Growl.Error(lang.Please_fill_in_the_connection_information);
                    return;
                }
                SourceDB = DBPool.GetDB(Model.SourceDBType, Model.SourceIP, Model.SourcePort, Model.SourceDB, Model.SourceUserName, Model.SourcePassword);
                SourceDBList = GetDatabases(SourceDB, Model.SourceDBType, lang.Source_connect_failed, lang.The_source_does_not_support_MySQL_below_5_6_4);
                SourceIsConnected = SourceDBList != null;
                if (!SourceIsConnected) SourceDB = null;
            });
            // Same steps as the source connect, applied to the target side.
            mTargetConnectCommand = new DelegateCommand(() =>
            {
                if (IsEmpty(Model.TargetDBType, Model.TargetIP, Model.TargetUserName) || Model.TargetPort == 0)
                {
                    Growl.Error(lang.Please_fill_in_the_connection_information);
                    return;
                }
                TargetDB = DBPool.GetDB(Model.TargetDBType, Model.TargetIP, Model.TargetPort, Model.TargetDB, Model.TargetUserName, Model.TargetPassword);
                TargetDBList = GetDatabases(TargetDB, Model.TargetDBType, lang.Target_connect_failed, lang.The_target_does_not_support_MySQL_below_5_6_4);
                TargetIsConnected = TargetDBList != null;
                if (!TargetIsConnected) TargetDB = null;
            });
            // The connection is fetched again with the newly chosen Model.SourceDB so the table
            // list comes from that database. If the query fails, the table list becomes null and
            // the source error is shown.
            mSourceDBChangeCommmand = new DelegateCommand(() =>
            {
                if (SourceDB == null) return;
                SourceDB = DBPool.GetDB(Model.SourceDBType, Model.SourceIP, Model.SourcePort, Model.SourceDB, Model.SourceUserName, Model.SourcePassword);
                SourceTableList = Query(() => new ObservableCollection<string>(SourceDB.DbFirst.GetTablesByDatabase().Select(t => t.Name)), lang.Source_connect_failed);
            });
            mTargetDBChangeCommmand = new DelegateCommand(() =>
            {
                if (TargetDB == null) return;
                TargetDB = DBPool.GetDB(Model.TargetDBType, Model.TargetIP, Model.TargetPort, Model.TargetDB, Model.TargetUserName, Model.TargetPassword);
                TargetTableList = Query(() => new ObservableCollection<string>(TargetDB.DbFirst.GetTablesByDatabase().Select(t => t.Name)), lang.Target_connect_failed);
            });
            mSourceTableChangeCommmand = new DelegateCommand(() =>
            {
                if (SourceDB == null) return;
                // A failed lookup or a table with no columns gives an empty column list, which
                // empties the mapping grid.
                var columns = Query(() => SourceDB.DbFirst.GetTableByName(Model.SourceTable), lang.Source_connect_failed)?.Columns ?? new List<DbColumnInfo>();
                // Rebuilds the rows from the new table's columns. A column whose name matches an
                // existing row keeps that row's target; any other column is matched by name to the
                // target columns, or gets null when no target table is loaded. For example, rows
                // Id→ID and Name, followed by a switch to a table with Id and Code, leave Id→ID,
                // map Code by name and drop Name.
                FieldMapList = new ObservableCollection<FieldMap>(columns.Select(c => new FieldMap
                {
                    SourceColumn = c.Name,
                    SourceIsPrimary = c.IsPrimary,
                    SourceIsAutoIncrement = c.IsIdentity,
                    SourceDataType = c.DbTypeText,
                    TargetField = FieldMapList.FirstOrDefault(m => m.SourceColumn == c.Name)?.TargetField ?? FindField(c.Name)
                }).ToList());
            });
            // Also reached when the target table is loaded before the source one; FindField then
            // already has columns to match against.
            mTargetTableChangeCommmand = new DelegateCommand(() =>
            {
                if (TargetDB == null) return;
                var columns = Query(() => TargetDB.DbFirst.GetTableByName(Model.TargetTable), lang.Target_connect_failed)?.Columns ?? new List<DbColumnInfo>();
                // TargetFieldList is replaced before the remapping below, because FindField reads
                // it.
                TargetFieldList = new ObservableCollection<Field>(columns.Select(c => new Field { Name = c.Name, IsPrimary = c.IsPrimary, IsAutoIncrement = c.IsIdentity, DataType = c.DbTypeText }));
                // Each row keeps its previous target if the new table has a column with that name;
                // otherwise it takes the column named like its source column. With neither it
                // becomes null, and Save leaves it out.
                foreach (var item in FieldMapList)
                    item.TargetField = FindField(item.TargetField?.Name) ?? FindField(item.SourceColumn);
            });
            mSaveCommand = new DelegateCommand<object>(Save);
            // Cancel only raises RequestClose, while Save closes the window by setting its
            // DialogResult.
            mCloseCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        /// <summary>
        /// 关闭对话框（取消）
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 打开时：编辑则载入所选任务及其字段映射，新增则为空表单
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // When adding, Model stays the blank SyncJob from its field initializer and
            // FieldMapList stays empty.
            if (parameters.GetValue<OperTypeEnum>("OperType") != OperTypeEnum.Edit) return;
            Model = parameters.GetValue<SyncJob>("CurrentSyncJob");
            // A null config becomes an empty string, for which Json.NET returns null, so the ??
            // gives an empty list. The connection flags stay false even when editing, so tables
            // and columns reload only after the user connects again.
            FieldMapList = new ObservableCollection<FieldMap>(JsonConvert.DeserializeObject<List<FieldMap>>(Model.FieldMapConfig ?? "") ?? new List<FieldMap>());
        }

        /// <summary>
        /// Set by the connect commands from whether a database list came back, and cleared by
        /// disconnect or a type change.
        /// </summary>
        bool mSourceIsConnected;

        public bool SourceIsConnected
        {
            get
            {
                return mSourceIsConnected;
            }
            set
            {
                SetProperty(ref mSourceIsConnected, value);
            }
        }

        bool mTargetIsConnected;

        public bool TargetIsConnected
        {
            get
            {
                return mTargetIsConnected;
            }
            set
            {
                SetProperty(ref mTargetIsConnected, value);
            }
        }
        DelegateCommand mSourceDisConnectCommand;

        public DelegateCommand SourceDisConnectCommand
        {
            get
            {
                return mSourceDisConnectCommand;
            }
        }

        DelegateCommand mTargetDisConnectCommand;

        public DelegateCommand TargetDisConnectCommand
        {
            get
            {
                return mTargetDisConnectCommand;
            }
        }

        DelegateCommand mCloseCommand;

        public DelegateCommand CloseCommand
        {
            get
            {
                return mCloseCommand;
            }
        }

        /// <summary>
        /// Starts as a blank job so the bindings have an object when adding; OnDialogOpened
        /// replaces it when editing.
        /// </summary>
        SyncJob mModel = new SyncJob();

        public SyncJob Model
        {
            get
            {
                return mModel;
            }
            set
            {
                SetProperty(ref mModel, value);
            }
        }

        List<string> mDbTypeList;
        public List<string> DbTypeList
        {
            get
            {
                return mDbTypeList;
            }
            set
            {
                SetProperty(ref mDbTypeList, value);
            }
        }

        /// <summary>
        /// Null while disconnected or after a failed listing.
        /// </summary>
        ObservableCollection<string> mSourceDBList;
        public ObservableCollection<string> SourceDBList
        {
            get
            {
                return mSourceDBList;
            }
            set
            {
                SetProperty(ref mSourceDBList, value);
            }
        }

        ObservableCollection<string> mSourceTableList;
        public ObservableCollection<string> SourceTableList
        {
            get
            {
                return mSourceTableList;
            }
            set
            {
                SetProperty(ref mSourceTableList, value);
            }
        }

        ObservableCollection<string> mTargetDBList;
        public ObservableCollection<string> TargetDBList
        {
            get
            {
                return mTargetDBList;
            }
            set
            {
                SetProperty(ref mTargetDBList, value);
            }
        }

        ObservableCollection<string> mTargetTableList;
        public ObservableCollection<string> TargetTableList
        {
            get
            {
                return mTargetTableList;
            }
            set
            {
                SetProperty(ref mTargetTableList, value);
            }
        }

        /// <summary>
        /// Null until a target table is loaded, and while it is null FindField returns null for
        /// every name.
        /// </summary>
        ObservableCollection<Field> mTargetFieldList;

        /// <summary>
        /// 目标表字段列表，用于导入重置原有字段,package目前仅用于，存储目标表字段。
        /// </summary>
        public ObservableCollection<Field> TargetFieldList
        {
            get
            {
                return mTargetFieldList;
            }
            set
            {
                SetProperty(ref mTargetFieldList, value);
            }
        }

        /// <summary>
        /// Starts empty rather than null because the source table command and Check enumerate it.
        /// </summary>
        ObservableCollection<FieldMap> mFieldMapList = new ObservableCollection<FieldMap>();

        public ObservableCollection<FieldMap> FieldMapList
        {
            get
            {
                return mFieldMapList;
            }
            set
            {
                SetProperty(ref mFieldMapList, value);
            }
        }



        DelegateCommand mSourceDBTypeChangeCommmand;
        /// <summary>
        /// 源数据库类型变化后，更新连接字符串并初始化DB
        /// </summary>
        public DelegateCommand SourceDBTypeChangeCommmand
        {
            get
            {
                return mSourceDBTypeChangeCommmand;
            }
        }

        DelegateCommand mTargetDBTypeChangeCommmand;
        /// <summary>
        /// 目标数据库类型变化后，更新连接字符串并初始化DB
        /// </summary>
        public DelegateCommand TargetDBTypeChangeCommmand
        {
            get
            {
                return mTargetDBTypeChangeCommmand;
            }
        }


        DelegateCommand mSourceConnectCommand;
        /// <summary>
        /// 源数据库连接
        /// </summary>
        public DelegateCommand SourceConnectCommand
        {
            get
            {
                return mSourceConnectCommand;
            }
        }

        DelegateCommand mTargetConnectCommand;
        /// <summary>
        /// 目标数据库连接
        /// </summary>
        public DelegateCommand TargetConnectCommand
        {
            get
            {
                return mTargetConnectCommand;
            }
        }

        DelegateCommand mSourceDBChangeCommmand;
        /// <summary>
        /// 源数据库变化
        /// </summary>
        public DelegateCommand SourceDBChangeCommmand
        {
            get
            {
                return mSourceDBChangeCommmand;
            }
        }
        DelegateCommand mTargetDBChangeCommmand;
        /// <summary>
        /// 目标数据库变化
        /// </summary>
        public DelegateCommand TargetDBChangeCommmand
        {
            get
            {
                return mTargetDBChangeCommmand;
            }
        }

        DelegateCommand mSourceTableChangeCommmand;

        /// <summary>
        /// 源数据表变化
        /// </summary>
        public DelegateCommand SourceTableChangeCommmand
        {
            get
            {
                return mSourceTableChangeCommmand;
            }
        }
        DelegateCommand mTargetTableChangeCommmand;
        /// <summary>
        /// 目标数据表变化
        /// </summary>
        public DelegateCommand TargetTableChangeCommmand
        {
            get
            {
                return mTargetTableChangeCommmand;
            }
        }

        /// <summary>
        /// True when any argument is null or empty. Whitespace still counts as filled, unlike the
        /// task-name test in Check.
        /// </summary>
        static bool IsEmpty(params string[] values) => values.Any(string.IsNullOrEmpty);

        /// <summary>
        /// 按名称（不区分大小写）取目标表字段
        /// </summary>
        Field FindField(string name) => TargetFieldList?.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// 执行数据库查询，失败时提示 failed 并返回 null
        /// </summary>
        T Query<T>(Func<T> query, string failed) where T : class
        {
            // Any exception thrown inside the lambda, including a connection error, is shown as
            // the given message and then swallowed. Callers treat null as failure, which is why T
            // must be a reference type.
            try
            {
                return query();
            }
            catch (Exception)
            {
                Growl.Error(failed);
                return null;
            }
        }

        /// <summary>
        /// 连接并列出数据库；连接失败或 MySQL 低于 5.6.4 时提示并返回 null
        /// </summary>
        ObservableCollection<string> GetDatabases(IFreeSql db, string dbType, string failed, string tooOld)
        {
            // Only MySQL servers are asked for their version. Other types get an empty string,
            // which skips the check, while null means the version query itself failed.
            var version = dbType == "MySql" ? Query(() => db.Ado.QuerySingle<string>("select version()"), failed) : "";
            if (version == null) return null;
            // The regex keeps the leading numeric part, so "5.7.30-log" becomes "5.7.30" and
            // passes against 5.6.4, while "5.6.3" compares lower and is rejected.
            if (version != "" && CompareVersion(Regex.Match(version, @"^\d+(\.\d+)*").Value, "5.6.4") < 0)
            {
                Growl.Error(tooOld);
                return null;
            }
            // For types other than MySQL, this listing is the first query that actually uses the
            // connection.
            return Query(() => new ObservableCollection<string>(db.DbFirst.GetDatabases()), failed);
        }

        /// <summary>
        /// 保存前的检查，不通过时返回提示
        /// </summary>
        string Check()
        {
            // The checks run in this order and return the first failure's message; null means the
            // job may be saved.
            if (string.IsNullOrWhiteSpace(Model.TaskName)) return lang.Please_enter_the_task_name;
            if (IsEmpty(Model.SourceDB, Model.TargetDB)) return lang.Please_select_a_database;
            // Both jobs count as the same database only when type, host, port and database name
            // are all equal strings.
            bool sameDB = Model.SourceDBType == Model.TargetDBType && Model.SourceIP == Model.TargetIP && Model.SourcePort == Model.TargetPort && Model.SourceDB == Model.TargetDB;
            if (IsEmpty(Model.SourceTable, Model.TargetTable)) return lang.Please_select_a_table;
            // A table cannot sync onto itself, so the job is refused when the databases match and
            // the table names are equal.
            if (sameDB && Model.SourceTable == Model.TargetTable) return lang.The_same_table_can_not_sync;
            // Every source primary key must have a target. Other columns may stay unmapped, and
            // Save leaves them out.
            if (FieldMapList.Any(m => m.SourceIsPrimary && m.TargetField == null)) return lang.The_source_primary_key_field_must_specify_the_target_field;
            var jobs = DatabaseHelper.GetSyncJobList();
            // A job with another Id but the same type, host, port, database and table on both
            // sides is a duplicate. Comparing Id lets an edited job match its own saved record.
            if (jobs.Any(j => j.Id != Model.Id
                && j.SourceDBType == Model.SourceDBType && j.SourceIP == Model.SourceIP && j.SourcePort == Model.SourcePort && j.SourceDB == Model.SourceDB && j.SourceTable == Model.SourceTable
                && j.TargetDBType == Model.TargetDBType && j.TargetIP == Model.TargetIP && j.TargetPort == Model.TargetPort && j.TargetDB == Model.TargetDB && j.TargetTable == Model.TargetTable))
                return lang.There_is_already_a_task_with_the_same_source_to_target;
            int taskNum = LicenseValidator.GetTaskNum();
            // Id 0 marks a new job, so the licensed limit only blocks adding. With a limit of 3
            // and 3 saved jobs, a new job is refused, but editing one of them still saves.
            if (Model.Id == 0 && jobs.Count >= taskNum) return lang.Limit_Task_Num(taskNum);
            return null;
        }

        /// <summary>
        /// 检查通过后写入字段映射（仅已指定目标字段的行）并保存任务，关闭窗口
        /// </summary>
        void Save(object window)
        {
            var message = Check();
            if (message != null)
            {
                Growl.Error(message);
                return;
            }
            // Only rows with a target field go into the JSON, so reopening the job lists only the
            // mapped columns until the source table is loaded again.
            Model.FieldMapConfig = JsonConvert.SerializeObject(FieldMapList.Where(m => m.TargetField != null).ToList());
            DatabaseHelper.SaveSyncJob(Model);
            // A null parameter saves without closing the window.
            if (window != null) CloseWindow(window);
        }

        /// <summary>
        /// 以确定关闭模态窗口（单独成方法：Mono 下无窗口时不编译）
        /// </summary>
        static void CloseWindow(object window) => ((System.Windows.Window)window).DialogResult = true;

        /// <summary>
        /// Returns a negative, zero or positive result like CompareTo, comparing the parts as
        /// numbers, so "5.10" ranks above "5.9". When one version is a prefix of the other, the
        /// longer one ranks higher, so "5.6" is below "5.6.0".
        /// </summary>
        int CompareVersion(string version1, string version2)
        {
            // 将两个版本号转换为数字数组
            int[] v1 = version1.Split('.').Select(int.Parse).ToArray();
            int[] v2 = version2.Split('.').Select(int.Parse).ToArray();

            // 比较数字数组的每一位
            for (int i = 0; i < Math.Min(v1.Length, v2.Length); i++)
            {
                if (v1[i] != v2[i])
                {
                    return v1[i].CompareTo(v2[i]);
                }
            }

            // 比较版本号长度
            return v1.Length.CompareTo(v2.Length);
        }

        /// <summary>
        /// Created in the constructor and bound to Save, which receives the window as an object.
        /// </summary>
        DelegateCommand<object> mSaveCommand;

        /// <summary>
        /// 保存，参数为窗口（类型为 object：字段类型中的 WPF 窗口会使 Mono 无法加载本类）
        /// </summary>
        public DelegateCommand<object> SaveCommand
        {
            get
            {
                return mSaveCommand;
            }
        }
    }
}
