using DBSync.Models;
using HandyControl.Controls;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using System.Runtime.CompilerServices;
using DBSync.Language;

namespace DBSync.ViewModels
{
    /// <summary>
    /// 全局参数视图模型
    /// </summary>
    public class GlobalParamViewModel : BindableBase
    {
        private int mIncrement;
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

        private DelegateCommand<SyncJob> mSaveCommand;
        public DelegateCommand<SyncJob> SaveCommand
        {
            get { return mSaveCommand; }
        }

        private ILanguage lang { get; } = LanguageService.Instance.lang;
        public GlobalParamViewModel()
        {
            mSaveCommand = new DelegateCommand<SyncJob>(Save);
        }

        private void Save(SyncJob obj)
        {
        }

    }
}
