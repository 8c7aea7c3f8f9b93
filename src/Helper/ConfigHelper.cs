/*
 * Loads and saves the global settings as the JSON of a ConfigModel, with the static Config fields
 * holding the live values. ReadGlobalSetting lays the file over Config's current values and copies
 * the result back into Config. WriteGlobalSetting saves whatever Config holds at that moment. A
 * language change is set on Config first and then written the same way.
 */
using DBSync.Common;
using DBSync.Entitys;
using DBSync.Models;
using Newtonsoft.Json;
using System;
using System.IO;

namespace DBSync.Helper
{
    /// <summary>
    /// 全局参数文件 Config/GlobalParameters.txt（ConfigModel 的 JSON）
    /// </summary>
    public static class ConfigHelper
    {
        private static string FileName => Config.BaseDir + Config.GlobalParameters_FileName;

        /// <summary>
        /// 读文件到 model 和 Config；没有文件（或文件缺某项）时取 Config 的当前值
        /// </summary>
        public static void ReadGlobalSetting(ConfigModel model)
        {
            // The model is seeded from Config first because PopulateObject only overwrites the
            // properties present in the JSON. A setting missing from the file therefore keeps its
            // current value. For example, a file holding only PageSize changes just PageSize.
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(GetConfigModel()), model);
            if (File.Exists(FileName))
                JsonConvert.PopulateObject(File.ReadAllText(FileName), model);
            // These copies make Config hold the merged values, which a later WriteGlobalSetting
            // saves back.
            Config.PageSize = model.PageSize;
            Config.SleepTime = model.SleepTime;
            Config.ColumnCheckSteps = model.ColumnCheckSteps;
            Config.InitTimeout = model.InitTimeout;
            Config.QueryTimeout = model.QueryTimeout;
            Config.TimeOptimizationCount = model.TimeOptimizationCount;
            Config.Language = model.Language;
            Config.EnableTran = model.EnableTran;
        }

        /// <summary>
        /// Config 的当前值
        /// </summary>
        public static ConfigModel GetConfigModel()
        {
            return new ConfigModel
            {
                PageSize = Config.PageSize,
                SleepTime = Config.SleepTime,
                ColumnCheckSteps = Config.ColumnCheckSteps,
                InitTimeout = Config.InitTimeout,
                QueryTimeout = Config.QueryTimeout,
                TimeOptimizationCount = Config.TimeOptimizationCount,
                Language = Config.Language,
                EnableTran = Config.EnableTran,
            };
        }

        /// <summary>
        /// 把 Config 的当前值写入文件
        /// </summary>
        public static void WriteGlobalSetting()
        {
            Directory.CreateDirectory(Config.BaseDir);
            File.WriteAllText(FileName, JsonConvert.SerializeObject(GetConfigModel(), Formatting.Indented));
        }

        /// <summary>
        /// 配置中的语言：Chinese 或 English
        /// </summary>
        public static string GetLanguageFromConfig()
        {
            ReadGlobalSetting(new ConfigModel());
            // The value is read from Config after the read, so with no file it is Config's current
            // language.
            return Config.Language.ToString();
        }

        /// <summary>
        /// 保存语言设置，然后执行回调
        /// </summary>
        public static void WriteSpecialSetting(SpecialItem item, Action callback)
        {
            // A name that is not a LanguageEnum member throws here, and a null name throws as
            // well. In either case nothing is written and the callback does not run.
            Config.Language = (LanguageEnum)Enum.Parse(typeof(LanguageEnum), item.Language);
            WriteGlobalSetting();
            callback?.Invoke();
        }
    }
}
