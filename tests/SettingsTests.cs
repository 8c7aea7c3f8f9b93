/*
 * Tests the global-parameter dialog, the language setting and the trial-licence fallback. The
 * constructor snapshots Config's values and the settings file's text, and adds a Trace listener
 * that captures each Growl line. Dispose removes the listener, then restores the file or deletes
 * it when none existed. It also copies the saved values back into Config. Growl messages reach the
 * listener because Growl writes each one with Trace.WriteLine before anything is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DBSync.Common;
using DBSync.Entitys;
using DBSync.Helper;
using DBSync.Language;
using DBSync.Licensing;
using DBSync.Models;
using DBSync.ViewModels;
using Newtonsoft.Json;
using Prism.Services.Dialogs;
using Xunit;

namespace DBSync.Tests
{
    /// <summary>
    /// Global parameters and the language setting in Config/GlobalParameters.txt; Config's values and the file are restored after each test.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Full path of the settings file; the tests delete and rewrite it, so its contents are
        /// saved first.
        /// </summary>
        static readonly string FileName = Config.BaseDir + Config.GlobalParameters_FileName;
        /// <summary>
        /// These initializers run when each instance is built, and xUnit builds a new instance per
        /// test, so each test restores the state it found.
        /// </summary>
        readonly ConfigModel savedConfig = ConfigHelper.GetConfigModel();
        readonly string savedFile = File.Exists(FileName) ? File.ReadAllText(FileName) : null;
        readonly List<string> growls = new List<string>();
        readonly GrowlListener listener;

        /// <summary>
        /// Collects every WriteLine sent to Trace; Write is ignored because Growl only calls
        /// WriteLine.
        /// </summary>
        class GrowlListener : TraceListener
        {
            readonly List<string> lines;
            public GrowlListener(List<string> lines) { this.lines = lines; }
            public override void Write(string message) { }
            public override void WriteLine(string message) => lines.Add(message);
        }

        public SettingsTests()
        {
            listener = new GrowlListener(growls);
            // Trace listeners are global, so this one also sees lines from anything else writing
            // to Trace; the bad-value test clears the list right before the call it checks.
            Trace.Listeners.Add(listener);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(listener);
            // A null snapshot means no file existed before the test, so the file the test wrote is
            // removed.
            if (savedFile == null) File.Delete(FileName); else File.WriteAllText(FileName, savedFile);
            // Copies each saved value back, including Language, which the language test changes.
            Config.PageSize = savedConfig.PageSize;
            Config.SleepTime = savedConfig.SleepTime;
            Config.ColumnCheckSteps = savedConfig.ColumnCheckSteps;
            Config.InitTimeout = savedConfig.InitTimeout;
            Config.QueryTimeout = savedConfig.QueryTimeout;
            Config.TimeOptimizationCount = savedConfig.TimeOptimizationCount;
            Config.Language = savedConfig.Language;
            Config.EnableTran = savedConfig.EnableTran;
        }

        /// <summary>
        /// Packs the six numeric parameters into one tuple so a single Assert.Equal compares them
        /// all; PageSize sits in the slot the dialog calls Increment.
        /// </summary>
        static (int, int, int, int, int, int) Values(ConfigModel m) => (m.PageSize, m.SleepTime, m.ColumnCheckSteps, m.InitTimeout, m.QueryTimeout, m.TimeOptimizationCount);

        [Fact]
        public void SaveWritesConfigAndFile_ReportsOK_AndTheFileIsReadBack()
        {
            // Deleting the file first makes the readback at the end depend only on what Save
            // writes.
            File.Delete(FileName);
            var vm = new GlobalParamViewModel();
            IDialogResult result = null;
            // RequestClose is how the dialog reports its result; result stays null unless Save
            // closes it.
            vm.RequestClose += r => result = r;
            vm.OnDialogOpened(new DialogParameters());
            // On opening, the dialog shows Config's current values, with Increment showing
            // PageSize.
            Assert.Equal(Values(ConfigHelper.GetConfigModel()), (vm.Increment, vm.SleepTime, vm.ColumnCheckSteps, vm.InitTimeout, vm.QueryTimeout, vm.TimeOptimizationCount));

            (vm.Increment, vm.SleepTime, vm.ColumnCheckSteps, vm.InitTimeout, vm.QueryTimeout, vm.TimeOptimizationCount) = (300, 5, 700, 60, 30, 9000);
            // All six values are valid (Increment 300 is below TimeOptimizationCount 9000), so
            // Save updates Config and writes the JSON file.
            vm.SaveCommand.Execute();

            var expected = (300, 5, 700, 60, 30, 9000);
            Assert.Equal(ButtonResult.OK, result.Result);
            Assert.Equal("OK", result.Parameters.GetValue<string>("status"));
            Assert.Equal(expected, Values(ConfigHelper.GetConfigModel()));
            // The file holds a ConfigModel as JSON, read here with Json.NET rather than through
            // ConfigHelper.
            Assert.Equal(expected, Values(JsonConvert.DeserializeObject<ConfigModel>(File.ReadAllText(FileName))));

            // what the main window and the next start do: read the file back into a model and Config
            Config.PageSize = Config.TimeOptimizationCount = 1;
            // Both values were just set to 1, so the next asserts prove ReadGlobalSetting put the
            // file's values back into the model and into Config.
            var model = new ConfigModel();
            ConfigHelper.ReadGlobalSetting(model);
            Assert.Equal(expected, Values(model));
            Assert.Equal(expected, Values(ConfigHelper.GetConfigModel()));

            // no file: the model gets Config's values
            File.Delete(FileName);
            model = new ConfigModel();
            // With no file, the model receives Config's current values, which are still the ones
            // saved above; EnableTran is checked separately because the tuple leaves it out.
            ConfigHelper.ReadGlobalSetting(model);
            Assert.Equal(expected, Values(model));
            Assert.Equal(Config.EnableTran, model.EnableTran);
        }

        [Fact]
        public void SaveRefusesEachBadValueWithItsMessage_AndWritesNothing()
        {
            File.Delete(FileName);
            var lang = LanguageService.Instance.lang;
            var before = Values(ConfigHelper.GetConfigModel());
            // Each case starts from the valid set 300, 5, 700, 60, 30, 9000 and breaks one value.
            // The last case sets Increment equal to TimeOptimizationCount (9000), which Save also
            // refuses, so Increment must be strictly smaller.
            var cases = new (Action<GlobalParamViewModel> bad, string message)[]
            {
                (vm => vm.Increment = 0, lang.Incremental_Get_Config_Exception),
                (vm => vm.SleepTime = -1, lang.Sleep_Time_Config_Exception),
                (vm => vm.ColumnCheckSteps = 0, lang.Field_Detection_Config_Exception),
                (vm => vm.InitTimeout = 0, lang.Init_Timeout_Config_Exception),
                (vm => vm.QueryTimeout = -5, lang.Query_Timeout_Config_Exception),
                (vm => vm.TimeOptimizationCount = 0, lang.Time_Optimize_Config_Exception),
                (vm => vm.Increment = vm.TimeOptimizationCount, lang.Increment_must_less_than_TimeOptimizationCount),
            };
            foreach (var (bad, message) in cases)
            {
                var vm = new GlobalParamViewModel();
                IDialogResult result = null;
                vm.RequestClose += r => result = r;
                (vm.Increment, vm.SleepTime, vm.ColumnCheckSteps, vm.InitTimeout, vm.QueryTimeout, vm.TimeOptimizationCount) = (300, 5, 700, 60, 30, 9000);
                bad(vm);
                // Cleared after the view model is built and just before Save, so only the
                // refusal's own Growl line is counted.
                growls.Clear();
                vm.SaveCommand.Execute();

                Assert.Null(result);
                Assert.Single(growls);
                // The Trace line starts with a Growl prefix carrying kind and token, so only its
                // end is compared with the localized message.
                Assert.EndsWith(message, growls[0]);
                // A refused Save leaves Config untouched, writes no file and does not close the
                // dialog.
                Assert.Equal(before, Values(ConfigHelper.GetConfigModel()));
                Assert.False(File.Exists(FileName));
            }
        }

        [Fact]
        public void LanguageIsSavedAndReadBack_KeepingTheOtherValues()
        {
            File.Delete(FileName);
            // PageSize 1234 is set before writing English; later the file brings that value back,
            // so WriteSpecialSetting stores the other values alongside the language.
            Config.Language = LanguageEnum.Chinese;
            Config.PageSize = 1234;
            var called = false;
            // The callback runs once the setting is written; a null callback is accepted too, as
            // the later call shows.
            ConfigHelper.WriteSpecialSetting(new SpecialItem { Language = nameof(English) }, () => called = true);
            Assert.True(called);

            Config.Language = LanguageEnum.Chinese;
            Config.PageSize = 1;
            // Language and PageSize are overwritten just before, yet come back as English and
            // 1234, so GetLanguageFromConfig also loads the file into Config.
            Assert.Equal(nameof(English), ConfigHelper.GetLanguageFromConfig());
            Assert.Equal((LanguageEnum.English, 1234), (Config.Language, Config.PageSize));

            ConfigHelper.WriteSpecialSetting(new SpecialItem { Language = nameof(Chinese) }, null);
            Config.Language = LanguageEnum.English;
            // ReadMetaData reads the same file into Config, so Language returns to the Chinese
            // just written.
            MetaHelper.ReadMetaData();
            Assert.Equal(LanguageEnum.Chinese, Config.Language);
        }

        [Fact]
        public void NoStoredLicenceIsTheTrial_DecidedWithoutAuthHelper()
        {
            // Requires that no License.txt exists in the base directory. In that case the
            // validator returns the trial task count and refuses enterprise features with the
            // low-loss-mode message.
            Assert.False(File.Exists(Config.BaseDir + "License.txt"));
            Assert.Equal(Config.TrialTaskNum, LicenseValidator.GetTaskNum());
            Assert.False(LicenseValidator.CheckEnterprise(out string message));
            Assert.Equal(LanguageService.Instance.lang.Only_enterprise_version_and_above_support_the_low_loss_mode, message);
        }
    }
}
