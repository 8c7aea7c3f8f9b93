/*
 * Main-window view model for a list of database sync jobs. Init loads metadata, the database, the
 * language settings, the licence trial state and the stored jobs into SyncJobList. FilterData is
 * the default collection view over that list and filters it by status label and search text; the
 * three counters are recounted from each job's StatusColor. Commands add, edit and delete jobs,
 * start and stop jobs in bulk through the SyncJobManager registry keyed by job Id, and open global
 * settings. Several of them first pass CheckEnterpriseLicense. The static helpers read hardware
 * serials through WMI and build MD5 machine codes, and also check RSA signatures, AES-decode
 * strings and compute a digit score.
 */
using DBSync.DBOper;
using DBSync.Entitys;
using DBSync.Helper;
using DBSync.Language;
using DBSync.Language.Lp;
using DBSync.Models;
using DBSync.ViewModels.Components;
using DBSync.Views;
using FreeSql.DataAnnotations;
using HandyControl.Controls;
using Newtonsoft.Json;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Keyboard = System.Windows.Input.Keyboard;

namespace DBSync.ViewModels
{
    public class MainWindowViewModel : BindableBase
    {
        /// <summary>
        /// Resolved again on every access, so once SetLanguageService swaps the service, any text
        /// built afterwards comes from the new language.
        /// </summary>
        private ILanguage lang => UnityHelper.GetLang();

        public MainWindowViewModel()
        {
            Init();
        }

        #region 成员/属性
        #region 定义成员
        /// <summary>
        /// Stays empty unless the trial check in Init fails, in which case it holds the expiry
        /// message.
        /// </summary>
        private string mTrialTime;
        public string TrialTime
        {
            get => mTrialTime;
            set => SetProperty(ref mTrialTime, value);
        }
        #region 任务状态数量

        /// <summary>
        /// The three signal view models are created once in Init with fixed states; the matching
        /// counts live in the separate integer properties below.
        /// </summary>
        private SignalViewModel mSuccessSignalVM;
        public SignalViewModel SuccessSignalVM
        {
            get => mSuccessSignalVM;
            set => SetProperty(ref mSuccessSignalVM, value);
        }

        private SignalViewModel mOfflineSignalVM;
        public SignalViewModel OfflineSignalVM
        {
            get => mOfflineSignalVM;
            set => SetProperty(ref mOfflineSignalVM, value);
        }

        private SignalViewModel mErrorSignalVM;
        public SignalViewModel ErrorSignalVM
        {
            get => mErrorSignalVM;
            set => SetProperty(ref mErrorSignalVM, value);
        }

        /// <summary>
        /// The three counts are written only by SetTaskStatusCount, which recounts them from
        /// StatusColor over the whole list, ignoring the current filter.
        /// </summary>
        private int mSuccessCount;
        public int SuccessCount
        {
            get => mSuccessCount;
            set => SetProperty(ref mSuccessCount, value);
        }

        private int mOfflineCount;
        public int OfflineCount
        {
            get => mOfflineCount;
            set => SetProperty(ref mOfflineCount, value);
        }

        private int mErrorCount;
        public int ErrorCount
        {
            get => mErrorCount;
            set => SetProperty(ref mErrorCount, value);
        }
        #endregion
        private string mTitle;
        public string Title
        {
            get => mTitle;
            set => SetProperty(ref mTitle, value);
        }

        /// <summary>
        /// Backing store for FilterData. Removing or adding jobs here updates the bound view
        /// through CollectionChanged, with no manual refresh needed.
        /// </summary>
        private ObservableCollection<SyncJob> mSyncJobList;
        public ObservableCollection<SyncJob> SyncJobList
        {
            get => mSyncJobList;
            set => SetProperty(ref mSyncJobList, value);
        }

        /// <summary>
        /// Default collection view of SyncJobList. Assigning its Filter again, even with the same
        /// predicate, makes the view re-run the filter; the setters and Search rely on this.
        /// </summary>
        private ICollectionView mFilterData;
        public ICollectionView FilterData
        {
            get => mFilterData;
            set => SetProperty(ref mFilterData, value);
        }

        /// <summary>
        /// The order matters: the database must be initialised before jobs are read, and the
        /// language service must be set before lang is used for the title and the placeholder name.
        /// </summary>
        private void Init()
        {
            MetaHelper.ReadMetaData();
            DatabaseHelper.InitDB();
            // The configured language is the name of one of the two language classes, so the same
            // string drives the status labels, the resource dictionary and the language service.
            SetTaskStatusListByLanguage(ConfigHelper.GetLanguageFromConfig());
            SetLanguageUri(ConfigHelper.GetLanguageFromConfig());
            SetLanguageService(ConfigHelper.GetLanguageFromConfig());
            // 检测产品授权
            TrialTime = "";
            string outmess;
            // The licence must be loaded before CheckTrial runs. The out message is shown as an
            // error popup when the check fails, and is otherwise appended to the window title.
            Licensing.LicenseValidator.LoadLicense();
            var valid= Licensing.LicenseValidator.CheckTrial(out outmess);
            if (!valid)
            {
                // The second argument is the Growl token; the message appears in the panel
                // registered under "mainParentHandle".
                Growl.Error(outmess,"mainParentHandle");
                TrialTime = "试用期已过!";
            }
            else
            {
                // Title is set only on a valid trial; on failure it keeps whatever value it
                // already had.
                Title = CommonHelper.GetProductVersionName();
                Title += valid ? $"（{lang.CurrentTrialText}：" + outmess + "）" : " （" + outmess + "）";
            }
            LanguageList = new ObservableCollection<string> { nameof(Chinese), nameof(English) };
            // The backing field is written directly so the SelLanguage setter does not reload
            // resources that were just loaded above.
            mSelLanguage = Common.Config.Language.ToString();
            SuccessSignalVM = new SignalViewModel { State = SignalStateEnum.Success };
            OfflineSignalVM = new SignalViewModel { State = SignalStateEnum.Offline };
            ErrorSignalVM = new SignalViewModel { State = SignalStateEnum.Error };
            SyncJobList = new ObservableCollection<SyncJob>();
            // 查询数据
            var jobs = DatabaseHelper.GetSyncJobList();
            // Stored jobs are copied into the observable collection one by one so the UI sees the
            // same instances the database helper returned.
            foreach (var job in jobs)
            {
                SyncJobList.Add(job);
            }
            // An empty store still gets one row, whose only set field is the translated "empty"
            // task name, so the grid shows a placeholder line.
            if (jobs.Count == 0)
            {
                SyncJobList.Add(new SyncJob()
                {
                    TaskName = TranslationHelper.GetTranslation("empty", lang)
                });
            }
            // 设置数据过滤引擎
            FilterData = CollectionViewSource.GetDefaultView(SyncJobList);
            // The filter is set before the counts and the change handler so the first display
            // already respects the status and search state.
            FilterData.Filter = FilterDataPredicate;
            SetTaskStatusCount();
            // 监听数据集合变化
            SyncJobList.CollectionChanged += CollectionChanged;
        }

        /// <summary>
        /// The labels are built in a fixed order: all, success, offline, error. Whichever
        /// translated label the user picks becomes SelTaskStatus, and FilterDataPredicate maps it
        /// back through LpCulture.GetKey.
        /// </summary>
        private void SetTaskStatusListByLanguage(string language)
        {
            TaskStatusList = new ObservableCollection<string>
                {
                    LpCulture.Translate(language, "all"),
                    LpCulture.Translate(language, "success"),
                    LpCulture.Translate(language, "offline"),
                    LpCulture.Translate(language, "error")
                };
        }

        private void SetLanguageUri(string language)
        {
            // For example, language "English" yields the relative pack URI
            // DBSync;Component/Language/lang.English.xaml.
            string resourceLanguage = $"DBSync;Component/Language/lang.{language}.xaml";

            ResourceDictionary languageRD = Application.LoadComponent(new Uri(resourceLanguage, UriKind.Relative)) as ResourceDictionary;
            // The dictionary is appended each time. WPF searches merged dictionaries from the last
            // one added, so the newest language's keys win over earlier ones.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(languageRD);
        }

        private void SetLanguageService(string language)
        {
            // Any value other than "English", including an unknown name, falls back to the Chinese
            // service.
            ILanguage languageService = language == nameof(English) ? (ILanguage)English.Instance : Chinese.Instance;

            UnityHelper.ChangeLanguage(languageService);

            // LpCulture.Language is set too, so later calls that depend on LpCulture follow the
            // same language as the injected service.
            LpCulture.Language = language;
        }

        private void SetTaskStatusCount()
        {
            // Jobs whose StatusColor is none of the three strings are counted in no bucket. For
            // example, with one success, two error and one other job the counts are 1, 0 and 2.
            SuccessCount = SyncJobList.Count(p => p.StatusColor == "success");
            OfflineCount = SyncJobList.Count(p => p.StatusColor == "offline");
            ErrorCount = SyncJobList.Count(p => p.StatusColor == "error");
        }

        private Prism.Commands.DelegateCommand mOpenSyncJobFormCommand;
        /// <summary>
        /// Created on first use and cached. The three commands below instead build a new
        /// DelegateCommand on every property read.
        /// </summary>
        public Prism.Commands.DelegateCommand OpenSyncJobFormCommand => mOpenSyncJobFormCommand ?? (mOpenSyncJobFormCommand = new Prism.Commands.DelegateCommand(OpenSyncJobForm));
        public Prism.Commands.DelegateCommand<SyncJob> DeleteMirrorCommand => new Prism.Commands.DelegateCommand<SyncJob>(DeleteSyncJob);
        public Prism.Commands.DelegateCommand<SyncJob> EditSyncJobCommand => new Prism.Commands.DelegateCommand<SyncJob>(EditSyncJob);
        public Prism.Commands.DelegateCommand<SyncJob> ToggleSyncJobCommand => new Prism.Commands.DelegateCommand<SyncJob>(ToggleSyncJob);
        #endregion

        #region 任务状态过滤
        private ObservableCollection<string> mTaskStatusList;
        public ObservableCollection<string> TaskStatusList
        {
            get => mTaskStatusList;
            set
            {
                SetProperty(ref mTaskStatusList, value);
            }
        }

        /// <summary>
        /// Unlike most properties here, this setter raises no PropertyChanged. It only re-applies
        /// the filter, and does so just when the value actually changes.
        /// </summary>
        private string mSelTaskStatus;
        public string SelTaskStatus
        {
            get => mSelTaskStatus;
            set
            {
                if (mSelTaskStatus != value)
                {
                    mSelTaskStatus = value;
                    if (FilterData != null)
                    {
                        FilterData.Filter = FilterDataPredicate;
                    }
                }
            }
        }
        private Prism.Commands.DelegateCommand mTaskStatusChangedCommand;
        /// <summary>
        /// Runs Search, which recounts statuses and also re-filters, so the counters stay current
        /// when the status choice changes.
        /// </summary>
        public Prism.Commands.DelegateCommand TaskStatusChangedCommand => mTaskStatusChangedCommand ?? (mTaskStatusChangedCommand = new Prism.Commands.DelegateCommand(() =>
        {
            Search();
        }));
        #endregion

        #region 语言切换

        /// <summary>
        /// Holds the class names "Chinese" and "English", which match the strings stored in config
        /// and expected by SetLanguageService.
        /// </summary>
        private ObservableCollection<string> mLanguageList;
        public ObservableCollection<string> LanguageList
        {
            get => mLanguageList;
            set
            {
                SetProperty(ref mLanguageList, value);
            }
        }

        private string mSelLanguage;
        public string SelLanguage
        {
            get => mSelLanguage;
            set
            {
                // Choosing a language swaps the resource dictionary, the language service and the
                // status labels, in that order, and then rereads metadata under the new language.
                // No PropertyChanged is raised for SelLanguage itself.
                if (mSelLanguage != value)
                {
                    mSelLanguage = value;
                    SetLanguageUri(value);
                    SetLanguageService(value);
                    SetTaskStatusListByLanguage(value);
                    MetaHelper.ReadMetaData();
                }
            }
        }

        private Prism.Commands.DelegateCommand mLanguageChangedCommand;
        public Prism.Commands.DelegateCommand LanguageChangedCommand => mLanguageChangedCommand ?? (mLanguageChangedCommand = new Prism.Commands.DelegateCommand(() =>
        {
            // Nothing is written when the selection equals the language already saved in config.
            if (SelLanguage == Common.Config.Language.ToString())
                return;
            // A worker thread waits 500 ms and then hands the save back to the UI thread at Send
            // priority, because writing config and opening the popup touch UI objects.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(500);
                App.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    // WriteSpecialSetting takes the new language plus a continuation; the restart
                    // hint popup is shown from that continuation.
                    ConfigHelper.WriteSpecialSetting(new SpecialItem()
                    {
                        Language = SelLanguage
                    },
                    () =>
                    {
                        UIElement parent = System.Windows.Application.Current?.MainWindow?.Content as UIElement;

                        // The popup masks the main window content. Its Callback re-runs Search
                        // after the user confirms.
                        PopWindowHelper.OpenNotifyPopWindow(
                            new PopWindowEntity()
                            {
                                PopTitle = TranslationHelper.GetTranslation("hint", UnityHelper.GetLang()),
                                PopContent = TranslationHelper.GetTranslation("languageRestartHint", UnityHelper.GetLang()),
                                MainContent = parent,
                                Callback = () =>
                                {
                                    Search();
                                }
                            });
                    });
                }));
            });
        }));

        /// <summary>
        /// Recounts first and then re-filters, so both the counters and the visible rows reflect
        /// the current SyncJobList.
        /// </summary>
        private void Search()
        {
            SetTaskStatusCount();
            if (FilterData != null)
                FilterData.Filter = FilterDataPredicate;
        }
        #endregion

        #region 顶部查询功能
        private Prism.Commands.DelegateCommand mSearchCommand;
        public Prism.Commands.DelegateCommand SearchCommand => mSearchCommand ?? (mSearchCommand = new Prism.Commands.DelegateCommand(Search));

        private string mSearchText;
        public string SearchText
        {
            get => mSearchText;
            set
            {
                // Like SelTaskStatus, this setter re-filters only on a real change and raises no
                // PropertyChanged.
                if (mSearchText != value)
                {
                    mSearchText = value;
                    if (FilterData != null)
                    {
                        FilterData.Filter = FilterDataPredicate;
                    }
                }
            }
        }
        #endregion
        #region 其他
        private Prism.Commands.DelegateCommand mLookEntitlementCommand;
        public Prism.Commands.DelegateCommand LookEntitlementCommand => mLookEntitlementCommand ?? (mLookEntitlementCommand = new Prism.Commands.DelegateCommand(LookEntitlement));
        private Prism.Commands.DelegateCommand mBatchRunCommand;
        public Prism.Commands.DelegateCommand BatchRunCommand => mBatchRunCommand ?? (mBatchRunCommand = new Prism.Commands.DelegateCommand(BatchRunJob));
        private Prism.Commands.DelegateCommand mBatchStopCommand;
        public Prism.Commands.DelegateCommand BatchStopCommand => mBatchStopCommand ?? (mBatchStopCommand = new Prism.Commands.DelegateCommand(BatchStopJob));
        private Prism.Commands.DelegateCommand mOpenGlobalParamWinCommand;
        public Prism.Commands.DelegateCommand OpenGlobalParamWinCommand => mOpenGlobalParamWinCommand ?? (mOpenGlobalParamWinCommand = new Prism.Commands.DelegateCommand(OpenGlobalParamWin));
        /// <summary>
        /// Reads and writes Common.Config directly and has no backing field, so the UI learns of
        /// changes only when EnableTran_Check raises PropertyChanged.
        /// </summary>
        public bool EnableTran
        {
            get { return Common.Config.EnableTran; }
            set { Common.Config.EnableTran = value; }
        }
        private Prism.Commands.DelegateCommand mEnableTranCommand;
        public Prism.Commands.DelegateCommand EnableTranCommand => mEnableTranCommand ?? (mEnableTranCommand = new Prism.Commands.DelegateCommand(EnableTran_Check));

        private int mBatchPeriod;
        /// <summary>
        /// Plain setter with no notification; SetBatchPeriod reads whatever value the binding last
        /// pushed.
        /// </summary>
        public int BatchPeriod
        {
            get { return mBatchPeriod; }
            set { mBatchPeriod = value; }
        }
        private Prism.Commands.DelegateCommand mBatchPeriodCommand;
        public Prism.Commands.DelegateCommand BatchPeriodCommand => mBatchPeriodCommand ?? (mBatchPeriodCommand = new Prism.Commands.DelegateCommand(SetBatchPeriod));
        #endregion
        #endregion
        #region Action
        /// <summary>
        /// Opens the job form in Add mode. ShowView returns a nullable bool, and null is treated as
        /// not saved.
        /// </summary>
        private void OpenSyncJobForm()
        {
            IDictionary dictionary = new Hashtable
            {
                { "OperType", OperTypeEnum.Add },
            };
            var result = CommonHelper.ShowView("SyncJobFormView", dictionary) ?? false;
            if (result)
            {
                // Only a saved form reloads the list from storage; cancelling leaves the
                // collection as it is.
                ReloadSyncJobList();
            }
            // Whatever the result, counts and filter are refreshed on the UI thread through the
            // Main view model from the application's "Locator" resource.
            App.Current.Dispatcher.Invoke(() =>
            {
                var mainViewModel = ((ViewModelLocator)System.Windows.Application.Current.FindResource("Locator"))?.Main;
                mainViewModel.RefreshTaskStatusCount();
                mainViewModel.RefreshSyncJobList();
            });
        }

        /// <summary>
        /// Private wrappers that Locator-based callers use to recount statuses and re-apply the
        /// filter on the Main instance.
        /// </summary>
        private void RefreshTaskStatusCount()
        {
            SetTaskStatusCount();
        }
        private void RefreshSyncJobList()
        {
            if (FilterData != null)
            {
                FilterData.Filter = FilterDataPredicate;
            }
        }
        /// <summary>
        /// A null item does nothing. Otherwise a confirmation popup opens, and all changes happen
        /// only in its Callback.
        /// </summary>
        private void DeleteSyncJob(SyncJob item)
        {
            if (item != null)
            {
                App.Current.Dispatcher.Invoke(() =>
                {
                    PopWindowHelper.OpenNotifyPopWindow(
                    new PopWindowEntity(btnName: $"{lang.ConfirmText}",
                                        popTitle: $"{lang.TipCaption}",
                                        popContent: item.TaskName + $" : {lang.Are_you_sure_you_want_to_delete_it}",
                                        maskChildContent: System.Windows.Application.Current?.MainWindow?.Content as UIElement)
                    {
                        Callback = () =>
                        {
                            // The job is stopped before it leaves the list and the database, and
                            // the counts are recomputed last so they exclude it.
                            item.StopCommand.Execute();
                            SyncJobList.Remove(item);
                            DatabaseHelper.DeleteSyncJob(item.Id);
                            SetTaskStatusCount();
                        }
                    });
                });
            }
        }
        /// <summary>
        /// Same flow as OpenSyncJobForm, but in Edit mode and with the job passed under
        /// "CurrentSyncJob" for the form to work on.
        /// </summary>
        private void EditSyncJob(SyncJob obj)
        {
            IDictionary dictionary = new Hashtable
            {
                { "OperType", OperTypeEnum.Edit },
                { "CurrentSyncJob", obj }
            };
            var result = CommonHelper.ShowView("SyncJobFormView", dictionary) ?? false;
            if (result)
            {
                ReloadSyncJobList();
            }
            App.Current.Dispatcher.Invoke(() =>
            {
                var mainViewModel = ((ViewModelLocator)System.Windows.Application.Current.FindResource("Locator"))?.Main;
                mainViewModel.RefreshTaskStatusCount();
                mainViewModel.RefreshSyncJobList();
            });
        }
        #endregion

        private void LookEntitlement()
        {
            // Passes the container instance as the view parameter; a true result reloads the job
            // list from storage.
            var result = CommonHelper.ShowView("EntitlementView", UnityHelper.ContainerInstance) ?? false;
            if (result)
            {
                ReloadSyncJobList();
            }
            App.Current.Dispatcher.Invoke(() =>
            {
                var mainViewModel = ((ViewModelLocator)System.Windows.Application.Current.FindResource("Locator"))?.Main;
                mainViewModel.RefreshTaskStatusCount();
                mainViewModel.RefreshSyncJobList();
                }
                ); ;
        }

        /// <summary>
        /// 设置任务状态查询变化时监听数据源集合变化来过滤
        /// </summary>
        private void CollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            switch (SelTaskStatus)
            {
                case "全部":
                case "成功":
                case "离线":
                case "异常":
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// 按任务状态 查询过滤
        /// </summary>
        private bool FilterDataPredicate(object item)
        {
            // The chosen label is turned back into its key and translated to Chinese, so a single
            // set of Chinese case labels works for both UI languages. For example, the English
            // label for success maps to the Chinese success label and keeps only rows whose
            // StatusColor is "success".
            switch (LpCulture.Translate(nameof(Chinese), LpCulture.GetKey(SelTaskStatus)))
            {
                // The "all" label and any label that matches no case pass straight through to the
                // text search.
                case "全部":
                    {
                        break;
                    }
                case "成功":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "success") return false;
                        break;
                    }
                case "离线":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "offline") return false;
                        break;
                    }
                case "异常":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "error") return false;
                        break;
                    }
            }
            // An empty search accepts every row that passed the status check.
            if (string.IsNullOrEmpty(SearchText))
                return true;

            SyncJob fitem = item as SyncJob;
            // Matching is case-sensitive substring search on the Id or the task name. For example,
            // "12" matches Id 112 as well as a task named "job12".
            if (fitem != null && (fitem.Id.ToString().Contains(SearchText) || fitem.TaskName?.Contains(SearchText) == true))
                return true;
            return false;
        }

        /// <summary>
        /// 批量启动任务
        /// </summary>
        private void BatchRunJob()
        {
            // Start all jobs, one after another, over the current list.
            Trace.WriteLine("启动所有任务");
            foreach (SyncJob job in SyncJobList)
            {
                // Enabled is a string flag. Disabled jobs get a hint log inserted at index 0, so
                // the newest entry is on top, and are skipped.
                if (job.Enabled == "false")
                {
                    job.SyncJobFactoryLogs.Insert(0, new SyncJobFactoryLogEntity
                    {
                        Msg = TranslationHelper.GetTranslation("enableOpenHint", lang),
                        Result = false,
                        CallTime = DateTime.Now
                    });
                    continue;
                }
                // The error flag is cleared and a "preparing to start" message is set even for
                // jobs that are already running.
                job.IsError = false;

                job.Message = TranslationHelper.GetTranslation("prepareStartText", lang);
                if (!job.IsRun)
                {
                    // The job is registered under its Id string before it starts, so the stop
                    // paths can find and remove it later.
                    SyncJobManager.Instance()[job.Id.ToString()] = job;

                    // Each start runs on its own long-running task. The counts are recomputed from
                    // that task once StartCommand returns.
                    Task.Factory.StartNew(() =>
                    {
                        job.StartCommand.Execute();
                        SetTaskStatusCount();
                    }, TaskCreationOptions.LongRunning);
                }

            }
        }


        /// <summary>
        /// 批量停止任务（异步操作）
        /// </summary>
        private void BatchStopJob()
        {
            // Mirrors BatchRunJob: disabled jobs get a hint log, the others have their error flag
            // cleared and a "preparing to stop" message set.
            Trace.WriteLine("停止所有任务");
            foreach (SyncJob job in SyncJobList)
            {
                if (job.Enabled == "false")
                {
                    job.SyncJobFactoryLogs.Insert(0, new SyncJobFactoryLogEntity
                    {
                        Msg = TranslationHelper.GetTranslation("enableCloseHint", lang),
                        Result = false,
                        CallTime = DateTime.Now
                    });
                    continue;
                }
                job.IsError = false;

                job.Message = TranslationHelper.GetTranslation("prepareCloseText", lang);

                // IsRun is checked inside the task, so a job only stops if it is still running
                // when the task executes. It is removed from the registry after StopCommand
                // returns.
                Task.Factory.StartNew(() =>
                {
                    if (job.IsRun)
                    {


                        job.StopCommand.Execute();
                        SyncJobManager.Instance().Remove(job.Id.ToString());
                        SetTaskStatusCount();
                    }
                }, TaskCreationOptions.LongRunning);
            }
        }


        /// <summary>
        /// 企业授权检测
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CheckEnterpriseLicense()
        {
            // Runs the enterprise check. On failure the message is shown through the Growl panel
            // registered under "globalSettingParentHandle", marshalled to the UI thread so
            // background callers can use it too.
            string cn;
            var b = Licensing.LicenseValidator.CheckEnterprise(out cn);
            if (!b)
            {
                App.Current.Dispatcher.Invoke(() =>
                {
                    Growl.Error(cn, "globalSettingParentHandle");
                });
            }
            return b;
        }

        /// <summary>
        /// 打开全局参数配置窗口
        /// </summary>
        private void OpenGlobalParamWin()
        {
            // The global settings dialog opens only after the enterprise check passes.
            if (!CheckEnterpriseLicense()) return;
            var keyValuePairs = new DialogParameters();
            UnityHelper.ContainerInstance.Resolve<IDialogService>().ShowDialog(
               nameof(GlobalParam),
               keyValuePairs,
               callbackResult =>
               {
                   if (callbackResult.Result == ButtonResult.OK)
                   {
                       // Settings are applied only when the dialog returns OK and also sets the
                       // "status" parameter to "OK"; Cancel does nothing.
                       if (callbackResult.Parameters.ContainsKey("status") && callbackResult.Parameters.GetValue<string>("status") == "OK")
                       {
                           // 引入全局配置
                           var globalSetting = UnityHelper.ContainerInstance.Resolve<ConfigModel>();
                           // The container's ConfigModel is filled from the saved global settings,
                           // and the application then restarts so every part starts from them.
                           ConfigHelper.ReadGlobalSetting(globalSetting);
                           // 重启应用程序
                           CommonHelper.RestartApp();
                       }
                   }
                   else if (callbackResult.Result == ButtonResult.Cancel)
                   {
                   }
               });
        }

        /// <summary>
        /// 开启事务
        /// </summary>
        private void EnableTran_Check()
        {
            // A failed licence check forces the flag back to false and raises PropertyChanged, so
            // the bound checkbox unticks.
            if (!CheckEnterpriseLicense())
            {
                EnableTran = false;
                RaisePropertyChanged(nameof(EnableTran));
                return;
            }
            // The new flag is saved before any job is told about it.
            ConfigHelper.WriteGlobalSetting();
            // Running jobs get the hint as their message. Otherwise, if any job is enabled, only
            // the first job in the list gets a hint log, because the loop breaks after one insert.
            if (SyncJobList.Count(p => p.IsRun == true) > 0)
            {
                SyncJobList.Where(p => p.IsRun == true).ToList().ForEach(p =>
                {
                    p.Message = TranslationHelper.GetTranslation("sameTranHint", lang);
                });
            }
            else if (SyncJobList.Count(p => p.Enabled == "true") > 0)
            {
                foreach (var item in SyncJobList)
                {
                    item.SyncJobFactoryLogs.Insert(0, new SyncJobFactoryLogEntity
                    {
                        Msg = TranslationHelper.GetTranslation("sameTranHint", lang),
                        Result = false,
                        CallTime = DateTime.Now
                    });
                    break;
                }
            }
            else
            {
                CheckEnterpriseLicense();
            }
        }

        /// <summary>
        /// 设置定时任务
        /// </summary>
        private void SetBatchPeriod()
        {
            // The confirmation text includes BatchPeriod, and nothing changes until the user
            // confirms.
            if (!CheckEnterpriseLicense()) return;
            PopWindowHelper.OpenNotifyPopWindow(
                new PopWindowEntity(btnName: lang.ConfirmText,
                                    popTitle: lang.TipCaption,
                                    popContent: lang.Are_you_sure_you_want_to_batch_set_the_period(BatchPeriod),
                                    maskChildContent: System.Windows.Application.Current?.MainWindow?.Content as UIElement)
                {
                    Callback = () =>
                    {
                        // Only jobs with a positive Id are updated and saved. Each save happens
                        // separately, inside the loop.
                        foreach (var job in SyncJobList.Where(p => p.Id > 0))
                        {
                            job.Period = BatchPeriod;
                            DatabaseHelper.SaveSyncJob(job);
                        }
                        // Period is not part of the filter, so Refresh is called explicitly to
                        // redraw the rows with their new values.
                        FilterData.Refresh();
                    }
                });
        }

        /// <summary>
        /// 表单保存后按本地存储刷新任务列表（运行中的任务保留原对象）
        /// </summary>
        private void ReloadSyncJobList()
        {
            // Syncs the list with storage by Id. Existing instances are kept, rows missing from
            // storage are removed and new stored rows are appended. For example, list Ids 1,2
            // against stored 2,3 removes 1, keeps the same object for 2 and adds 3.
            var stored = DatabaseHelper.GetSyncJobList();
            // ToList takes a snapshot, because removing from the collection while enumerating it
            // would throw.
            foreach (var job in SyncJobList.Where(p => !stored.Any(s => s.Id == p.Id)).ToList())
                SyncJobList.Remove(job);
            foreach (var job in stored.Where(s => !SyncJobList.Any(p => p.Id == s.Id)))
                SyncJobList.Add(job);
        }

        #region 获取硬件信息

        /// <summary>
        /// 获取硬件信息（编码）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetHardwareInfo(string wmiClass, string wmiProperty)
        {
            // The query text is built from the two arguments. For example, ("Win32_Processor",
            // "ProcessorId") gives "Select ProcessorId from Win32_Processor".
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select " + wmiProperty + " from " + wmiClass))
            {
                foreach (ManagementObject item in searcher.Get())
                {
                    // Returns the trimmed value of the first returned object whose property is not
                    // null.
                    if (item[wmiProperty] != null)
                        return item[wmiProperty].ToString().Trim();
                }
            }
            // Returns an empty string when no object has the property; callers test for that.
            return "";
        }

        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Task<string> GetCpuId()
        {
            return Task.Run(async () =>
            {
                string result = GetHardwareInfo("Win32_Processor", "ProcessorId");
                if (result == "")
                {
                    return await GetBoardId();
                }

                return result;
            });
        }

        /// <summary>
        /// 获取主板序列号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Task<string> GetBoardId()
        {
            return Task.Run(async () =>
            {

                string result = GetHardwareInfo("Win32_BaseBoard", "SerialNumber");
                if (result == "")
                {
                    return await GetCompositeId();
                }

                return result;
            });
        }

        /// <summary>
        /// 获取硬盘序列号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Task<string> GetDiskId()
        {
            return Task.Run(() =>
            {
                // The first disk's MediaType is read, which may be null when WMI has none, and is
                // then used to pick the serial from Win32_PhysicalMedia.
                ManagementObjectSearcher managementObjectSearcher1 = new ManagementObjectSearcher("Select MediaType from Win32_DiskDrive ");
                var deviceList = managementObjectSearcher1.Get().OfType<ManagementObject>().Where(d => true).Select(d => d["MediaType"] != null ? d["MediaType"].ToString() : null);
                string mediaType = deviceList.FirstOrDefault();
                string result = "";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select SerialNumber from Win32_PhysicalMedia where MediaType='" + mediaType + "'");
                // Gives the physical media query up to 10 seconds.
                searcher.Options.Timeout = new TimeSpan(0, 0, 0, 10);
                var deviceListRequired = searcher.Get().OfType<ManagementObject>().Where(d => true).Select(d => d["SerialNumber"] != null ? d["SerialNumber"].ToString().Trim() : null);
                // FirstOrDefault yields null when no row is returned, so callers can get null as
                // well as a serial.
                result = deviceListRequired.FirstOrDefault();

                return result;
            });
        }

        /// <summary>
        /// 获取CPU/硬盘/主板 复合序列号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Task<string> GetCompositeId()
        {
            return Task.Run(() =>
            {
                string cpu = GetCpuId().Result;
                string hardDisk = GetDiskId().Result;
                string board = GetBoardId().Result;
                return hardDisk + cpu + board;
            });
        }


        /// <summary>
        /// 获取机器码(MD5编码)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static async Task<string> GetMachineCode(string s)//获取机器码
        {
            // The string's ASCII bytes are hashed with MD5, GetMd5String hashes that digest again
            // and turns it into hex, and the first 8 of the 32 hex characters are kept.
            var str = await GetMd5String(bt: MD5.Create().ComputeHash(new ASCIIEncoding().GetBytes(s)));
            return str.Substring(0, 8);
        }




        /// <summary>
        /// 获取MD5（字符串）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static async Task<string> GetMd5String(byte[] bt)
        {
            // Hashes the given bytes with MD5 and returns the 16-byte digest as 32 lowercase hex
            // characters.
            StringBuilder stb = new StringBuilder();
            MD5 md5 = MD5.Create();
            byte[] stbt = md5.ComputeHash(bt);
            int i;
            for (i = 0; i < stbt.Length; i++)
            {
                // Convert.ToString with base 16 drops the leading zero. For example, byte 0x0A
                // gives "a", which the loop pads to "0a" so every byte adds two characters.
                string s = Convert.ToString(stbt[i], 16);
                while (s.Length < 2)
                    s = 0 + s;
                stb.Append(s);
            }
            return stb.ToString();
        }
        #endregion

        #region 注册算法



        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static async Task<bool> VerifySignature(string originalText, string signedData, string publicKey)//验证数字签名
        {
            // The key is loaded from its XML form. The text is encoded as UTF-16 little-endian
            // (Encoding.Unicode), so the signer must have used the same encoding.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            byte[] encryptedSignatureData = Convert.FromBase64String(signedData);
            byte[] originalData = Encoding.Unicode.GetBytes(originalText);
            rsa.FromXmlString(publicKey);
            // Checks the Base64-decoded signature against a SHA-1 hash of the text with RSA,
            // returning true only on a match.
            return rsa.VerifyData(originalData, new SHA1CryptoServiceProvider(), encryptedSignatureData);
        }



        /// <summary>
        /// 换位AES解码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static async Task<string> DecryptTransposed(string ciphertext, string key)//换位AES解码
        {
            byte[] plaintext, iv, ciphertextBytes, keyBytes,
                cipherKeyBytes = Convert.FromBase64String(ciphertext);
            // The key's UTF-8 bytes serve as both the HMAC key and the AES key. AES accepts only
            // 16, 24 or 32 bytes, so other lengths throw when Key is assigned.
            keyBytes = Encoding.UTF8.GetBytes(key);
            HMACSHA256 hmac = new HMACSHA256(keyBytes);
            // The salt is as long as the key. The last saltSize bytes of the decoded input are the
            // salt, and the first cipherSize bytes are the cipher.
            int saltSize = keyBytes.Length,
                ivSize = hmac.HashSize / 8,
                cipherSize = cipherKeyBytes.Length - ivSize - saltSize;
            byte[] salt = new byte[saltSize], cipher = new byte[cipherSize];
            Buffer.BlockCopy(cipherKeyBytes, 0, cipher, 0, cipherSize);
            Buffer.BlockCopy(cipherKeyBytes, cipherSize, salt, 0, saltSize);
            // The first saltSize cipher bytes are XORed with the salt to restore them before the
            // salt is put in front of the cipher.
            for (int i = 0; i < saltSize; i++)
                cipher[i] = (byte)(salt[i] ^ cipher[i]);// recobering cihper bytes
            ciphertextBytes = cipher;
            iv = new byte[ivSize];
            byte[] combined = new byte[salt.Length + ciphertextBytes.Length];
            Buffer.BlockCopy(salt, 0, combined, 0, salt.Length);
            Buffer.BlockCopy(ciphertextBytes, 0, combined, salt.Length, ciphertextBytes.Length);
            AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider();
            aesProvider.Key = keyBytes;
            aesProvider.GenerateIV();
            iv = aesProvider.IV;
            ciphertextBytes = combined;
            MemoryStream memoryStream = new MemoryStream(ciphertextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, aesProvider.CreateDecryptor(keyBytes, iv), CryptoStreamMode.Read);
            plaintext = new byte[ciphertextBytes.Length];
            cryptoStream.Read(plaintext, 0, plaintext.Length);
            // Decrypted bytes are turned into text with Encoding.Default, which on .NET Framework
            // is the system's ANSI code page.
            return Encoding.Default.GetString(plaintext);
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static async Task<int> CalculateScore(string input)
        {
            char v1;
            int i, v2;
            // Sums the UTF-16 code of every character of the input.
            for (i = 0, v2 = 0; i < input.Length; ++i)
            {
                v2 = v2 + (int)input[i];
            }

            string v3 = "";
            int v4 = 0, v5 = 0, v6 = 0, v7 = input.Length, v8 = 0;
            bool v9 = false;
            while (v7 != v8 || v8 == 0)
            {
                v1 = input[v8];

                // 43 is '+' and 48 to 57 are '0' to '9'. The first '+' sets the flag. Digits,
                // including ones after the '+', are collected into one number string. A second '+'
                // or any other character stops the scan.
                if (v1 == 43 && v9 == false) { v6 = v8; v9 = true; }
                else
                {
                    if (v1 >= 48 && v1 <= 57) { v3 += v1; }
                    else
                        break;
                }
                v8++;
            }

            // For example, "12+3" sums to 49+50+43+51 = 193 and collects "123", so it returns 316.
            // Without a '+' the result is 0. A run with no digits gives an empty string, and
            // Convert.ToDecimal throws on that.
            v5 = (int)Convert.ToDecimal(v3);
            if (v9 == true)
            {
                v4 = v2 + v5;
                return v4;
            }
            return v4;
        }
        #endregion

        private void OpenSyncJobView()
        {

            UnityHelper.ContainerInstance.Resolve<IDialogService>().ShowDialog(
               "SyncJobFormView",
               new DialogParameters(),
               callbackResult =>
               {

               });
        }
        private void ToggleSyncJob(SyncJob obj)
        {
            obj.IsRun = !obj.IsRun;
            switch (obj.IsRun)
            {
                case false:
                    if (!SyncJobManager.Instance().ContainsKey(obj.Id.ToString()))
                    {

                        Task.Factory.StartNew(() =>
                        {
                            SyncJobManager.Instance().Add(obj.Id.ToString(), obj);
                            obj.StartCommand.Execute();
                            App.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                SetTaskStatusCount();
                            }));
                        });
                    }
                    break;
                case true:
                    if (SyncJobManager.Instance().ContainsKey(obj.Id.ToString()))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            obj.StopCommand.Execute();

                            SyncJobManager.Instance().Remove(obj.Id.ToString());
                            App.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                SetTaskStatusCount();
                            }));
                        });
                    }
                    obj.IsRun = false;
                    break;
            }

        }

        private void EditEnabledSyncJob(SyncJob obj)
        {
            if (obj.Enabled == "false")
            {
                obj.SyncJobFactoryLogs.Insert(0, new SyncJobFactoryLogEntity
                {
                    Msg = TranslationHelper.GetTranslation("enabledEditHint", lang),
                    Result = false,
                    CallTime = DateTime.Now
                });
                return;
            }
            IDictionary dictionary = new Hashtable
                {
                    { "OperType", OperTypeEnum.Edit },
                    { "CurrentSyncJob", obj }
                };
            var result = CommonHelper.ShowView("SyncJobFormView", dictionary) ?? false;
            if (result)
            {
                ReloadSyncJobList();
            }
            App.Current.Dispatcher.Invoke(() =>
            {
                var mainViewModel = ((ViewModelLocator)System.Windows.Application.Current.FindResource("Locator"))?.Main;
                mainViewModel.RefreshTaskStatusCount();
                mainViewModel.RefreshSyncJobList();
            }
                ); ;
        }

        private bool FilterByJobState(object item)
        {
            if (string.IsNullOrEmpty(SelTaskStatus))
                return true;

            switch (SelTaskStatus)
            {
                case "Created":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "Created") return false;
                        break;
                    }
                case "Starting":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "Starting") return false;
                        break;
                    }
                case "Running":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "Running") return false;
                        break;
                    }
                case "Error":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "Error") return false;
                        break;
                    }
                case "Stopping":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "Stopping") return false;
                        break;
                    }
                case "Stopped":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "Stopped") return false;
                        break;
                    }
                case "WaitingResume":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "WaitingResume") return false;
                        break;
                    }
                case "Preparing":
                    {
                        SyncJob model = item as SyncJob;
                        if (model.StatusColor != "Preparing") return false;
                        break;
                    }
            }

            return true;
        }

        private void ShowJobSyncSuccess()
        {
            Growl.Info(lang.Run_successfully, "mainParentHandle");
        }

        private void ShowJobSyncFail()
        {
            Growl.Info($"{lang.JobSyncFailHint}", "mainParentHandle");
        }
        private void ShowFlushSyncSuccess()
        {
            Growl.Info(lang.FlushSyncSuccessHint, "mainParentHandle");
        }

        private void ShowFlushSyncFail()
        {
            Growl.Info(lang.FlushSyncFailHint, "mainParentHandle");
        }
        private void ShowMirrorSyncSuccess()
        {
            Growl.Info(lang.MirrorSyncSuccessHint, "mainParentHandle");
        }

        private void ShowMirrorSyncFail()
        {
            Growl.Info(lang.MirrorSyncFailHint, "mainParentHandle");
        }

        private void ShowMongodbHint()
        {
            Growl.Info(lang.MongodbHasHint, "mainParentHandle");
        }
    }
}
