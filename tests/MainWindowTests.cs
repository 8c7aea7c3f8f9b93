/*
 * Checks the job store and the main window's list logic. One test saves, edits, lists and deletes
 * a job through DatabaseHelper. The other builds a MainWindowViewModel without running its
 * constructor and fills SyncJobList directly. It then calls the private SetTaskStatusCount and
 * FilterDataPredicate through reflection, so the counts and the filter run without WPF.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DBSync.DBOper;
using DBSync.Models;
using DBSync.ViewModels;
using Xunit;

namespace DBSync.Tests
{
    /// <summary>
    /// The main window's store, status filter, search and counts (MainWindowViewModel's Init needs WPF, so its view model is built without it).
    /// </summary>
    public class MainWindowTests
    {
        [Fact]
        public void StoreSavesListsUpdatesAndDeletesJobs()
        {
            // InitDB runs first so the store exists before the first save, which gives the job its
            // Id.
            DatabaseHelper.InitDB();
            var job = new SyncJob { TaskName = "store_job", SourceDBType = "MySql", SourcePort = 3306, Period = 5, FieldMapConfig = "[]" };
            DatabaseHelper.SaveSyncJob(job);
            Assert.True(job.Id > 0);
            // The second save reuses the Id from the first, so the stored row must show Period 7
            // rather than 5.
            job.Period = 7;
            DatabaseHelper.SaveSyncJob(job);
            var stored = DatabaseHelper.GetSyncJobList().Single(p => p.Id == job.Id);
            Assert.Equal(("store_job", "MySql", 3306, 7, "[]"), (stored.TaskName, stored.SourceDBType, stored.SourcePort, stored.Period, stored.FieldMapConfig));

            // After deletion the Id no longer appears in a fresh listing.
            DatabaseHelper.DeleteSyncJob(job.Id);
            Assert.DoesNotContain(DatabaseHelper.GetSyncJobList(), p => p.Id == job.Id);
        }

        static MainWindowViewModel ViewModel(params SyncJob[] jobs)
        {
            // GetUninitializedObject skips every constructor and field initializer, so every
            // member other than SyncJobList keeps its default value.
            var vm = (MainWindowViewModel)FormatterServices.GetUninitializedObject(typeof(MainWindowViewModel));
            vm.SyncJobList = new ObservableCollection<SyncJob>(jobs);
            return vm;
        }

        /// <summary>
        /// Finds a non-public instance method by name and invokes it; GetMethod returns null for an
        /// unknown name, which would surface here as a NullReferenceException.
        /// </summary>
        static object Call(MainWindowViewModel vm, string method, params object[] args)
            => typeof(MainWindowViewModel).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, args);

        [Fact]
        public void StatusFilterSearchAndCountsFollowTheJobsState()
        {
            // One job per status (running, running with an error, stopped), so each of the three
            // counts should be 1.
            var running = new SyncJob { Id = 11, TaskName = "orders", IsRun = true };
            var failing = new SyncJob { Id = 12, TaskName = "users", IsRun = true, IsError = true };
            var stopped = new SyncJob { Id = 13, TaskName = "orders_copy" };
            var vm = ViewModel(running, failing, stopped);

            Call(vm, "SetTaskStatusCount");
            Assert.Equal((1, 1, 1), (vm.SuccessCount, vm.ErrorCount, vm.OfflineCount));

            // Shown applies the view model's own filter to one job, under whatever SelTaskStatus
            // and SearchText are set at that moment.
            bool Shown(SyncJob job) => (bool)Call(vm, "FilterDataPredicate", job);
            vm.SelTaskStatus = "Success";
            Assert.Equal(new[] { running }, vm.SyncJobList.Where(Shown));
            // The error status is selected by the value "异常", unlike the English values used for
            // the other two statuses.
            vm.SelTaskStatus = "异常";
            Assert.Equal(new[] { failing }, vm.SyncJobList.Where(Shown));
            vm.SelTaskStatus = "Offline";
            Assert.Equal(new[] { stopped }, vm.SyncJobList.Where(Shown));

            vm.SelTaskStatus = "All";
            // With All selected, the search text matches task names by substring, so "orders" hits
            // both orders and orders_copy.
            vm.SearchText = "orders";
            Assert.Equal(new[] { running, stopped }, vm.SyncJobList.Where(Shown));
            // "12" matches the failing job, whose Id is 12 and whose name holds no digits, so the
            // search also covers the Id.
            vm.SearchText = "12";
            Assert.Equal(new[] { failing }, vm.SyncJobList.Where(Shown));
        }
    }
}
