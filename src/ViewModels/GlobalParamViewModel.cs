/*
 * Edits the program's global sync parameters as a Prism dialog. Values are copied from Config into
 * bindable properties when the dialog opens. Save validates them, writes them back to Config,
 * persists them through ConfigHelper and closes the dialog with an OK result. Until Save succeeds,
 * edits live only in this model and Config keeps its old values.
 */
using DBSync.Common;
using DBSync.Helper;
using HandyControl.Controls;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Runtime.CompilerServices;
using DBSync.Language;

namespace DBSync.ViewModels
{
    /// <summary>
    /// 全局参数视图模型
    /// </summary>
    public class GlobalParamViewModel : BindableBase, IDialogAware
    {
        private int mIncrement;
        /// <summary>
        /// Shown to the user as the increment but stored in Config.PageSize.
        /// </summary>
        public int Increment
        {
            get { return mIncrement; }
            set { SetProperty(ref mIncrement, value); }
        }

        private int mSleepTime;
        public int SleepTime
        {
            get { return mSleepTime; }
            set { SetProperty(ref mSleepTime, value); }
        }

        private int mColumnCheckSteps;
        public int ColumnCheckSteps
        {
            get { return mColumnCheckSteps; }
            set { SetProperty(ref mColumnCheckSteps, value); }
        }

        private int mInitTimeout;
        public int InitTimeout
        {
            get { return mInitTimeout; }
            set { SetProperty(ref mInitTimeout, value); }
        }

        private int mQueryTimeout;
        public int QueryTimeout
        {
            get { return mQueryTimeout; }
            set { SetProperty(ref mQueryTimeout, value); }
        }

        private int mTimeOptimizationCount;
        public int TimeOptimizationCount
        {
            get { return mTimeOptimizationCount; }
            set { SetProperty(ref mTimeOptimizationCount, value); }
        }

        private DelegateCommand mSaveCommand;
        public DelegateCommand SaveCommand
        {
            get { return mSaveCommand; }
        }

        private ILanguage lang { get; } = LanguageService.Instance.lang;
        public GlobalParamViewModel()
        {
            mSaveCommand = new DelegateCommand(Save);
        }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 打开时显示 Config 的当前值
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The dialog parameters are not read; every field starts from the current Config
            // value.
            Increment = Config.PageSize;
            SleepTime = Config.SleepTime;
            ColumnCheckSteps = Config.ColumnCheckSteps;
            InitTimeout = Config.InitTimeout;
            QueryTimeout = Config.QueryTimeout;
            TimeOptimizationCount = Config.TimeOptimizationCount;
        }

        /// <summary>
        /// 校验各参数，写入 Config 和 Config/GlobalParameters.txt，并向主窗口报告结果（status = OK）
        /// </summary>
        private void Save()
        {
            // Checks run in order and the first failure picks the message. SleepTime may be 0,
            // every other value must be at least 1, and Increment must be strictly below
            // TimeOptimizationCount. Example: Increment 500 with TimeOptimizationCount 500 passes
            // all the positive checks but fails the last one.
            string error = Increment <= 0 ? lang.Incremental_Get_Config_Exception
                : SleepTime < 0 ? lang.Sleep_Time_Config_Exception
                : ColumnCheckSteps <= 0 ? lang.Field_Detection_Config_Exception
                : InitTimeout <= 0 ? lang.Init_Timeout_Config_Exception
                : QueryTimeout <= 0 ? lang.Query_Timeout_Config_Exception
                : TimeOptimizationCount <= 0 ? lang.Time_Optimize_Config_Exception
                : Increment >= TimeOptimizationCount ? lang.Increment_must_less_than_TimeOptimizationCount
                : null;
            if (error != null)
            {
                // The token routes the toast to the Growl panel registered under that name;
                // returning here leaves Config untouched.
                Growl.Error(error, "globalSettingParentHandle");
                return;
            }
            // Config is written only after all checks pass, so it never holds a partly validated
            // set.
            Config.PageSize = Increment;
            Config.SleepTime = SleepTime;
            Config.ColumnCheckSteps = ColumnCheckSteps;
            Config.InitTimeout = InitTimeout;
            Config.QueryTimeout = QueryTimeout;
            Config.TimeOptimizationCount = TimeOptimizationCount;
            ConfigHelper.WriteGlobalSetting();
            Growl.Info(lang.Saved_successfully, "globalSettingParentHandle");
            // Closing with ButtonResult.OK and status OK lets the caller's dialog callback tell a
            // saved close from other closes.
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { "status", "OK" } }));
        }

    }
}
