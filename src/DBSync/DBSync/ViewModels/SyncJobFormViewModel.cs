using DBSync.Language;
using DBSync.Models;
using FreeSql;
using FreeSql.DatabaseModel;
using HandyControl.Controls;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace DBSync.ViewModels
{
    /// <summary>
    /// 数据项添加、编辑
    /// </summary>
    public class SyncJobFormViewModel : Prism.Mvvm.BindableBase

    {
        ILanguage lang { get { return LanguageService.Instance.lang; } }

        public IFreeSql SourceDB;
        public IFreeSql TargetDB;

        public SyncJobFormViewModel()
        {
        }

        bool mSourceIsConnected = true;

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

        bool mTargetIsConnected = true;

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

        DelegateCommand<HandyControl.Controls.Window> mSaveCommand;

        public DelegateCommand<HandyControl.Controls.Window> SaveCommand
        {
            get
            {
                return mSaveCommand;
            }
        }
    }
}
