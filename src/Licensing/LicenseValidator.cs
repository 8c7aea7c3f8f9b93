/*
 * Checks license codes against this machine and fills AuthHelper's license fields, then answers
 * level and task-count questions from them. LoadLicense replays the saved code at startup, and
 * Register checks a new code before saving it. Both go through Apply, which changes AuthHelper
 * only when the code decodes, names this hardware ID and has a verified signature. The checks
 * treat the machine as trial unless the license file exists and AuthHelper holds a non-trial level
 * for this hardware ID.
 */
using DBSync.Common;
using DBSync.Language;
using DBSync.Models;
using DBSync.ViewModels;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace DBSync.Licensing
{
    /// <summary>
    /// 授权检测
    /// </summary>
    public static class LicenseValidator
    {
        private static ILanguage lang => LanguageService.Instance.lang;

        /// <summary>
        /// 保存的授权码
        /// </summary>
        private static string LicenseFile => Config.BaseDir + "License.txt";

        /// <summary>
        /// 本机已注册的授权（已保存授权码，且其硬件ID与本机一致）；没有保存授权码时是试用版，不读 AuthHelper
        /// </summary>
        private static bool IsLicensed => File.Exists(LicenseFile) && AuthHelper.Level != LevelEnum.Trial && AuthHelper.LicenseHardwareID == AuthHelper.HardwareID;

        /// <summary>
        /// 启动时读回保存的授权码，校验通过才设置 AuthHelper 的授权信息
        /// </summary>
        public static void LoadLicense()
        {
            if (File.Exists(LicenseFile))
                Apply(File.ReadAllText(LicenseFile));
        }

        /// <summary>
        /// 注册授权码：校验通过才保存到 Config/License.txt 并设置 AuthHelper 的授权信息
        /// </summary>
        public static bool Register(string code)
        {
            if (!Apply(code))
                return false;
            Directory.CreateDirectory(Config.BaseDir);
            // The trimmed text is stored, which is the same text Apply decoded, so LoadLicense
            // later reads back a code that passed.
            File.WriteAllText(LicenseFile, code.Trim());
            return true;
        }

        /// <summary>
        /// 授权码为 LicenseModel 的 JSON 的 base64；Sign 是对“硬件ID|级别|子任务数”的 RSA/SHA1 签名，须经 AuthHelper.publicKey 验证，且硬件ID须为本机
        /// </summary>
        private static bool Apply(string code)
        {
            string hardwareID = AuthHelper.HardwareID;
            LicenseModel license;
            try
            {
                license = JsonConvert.DeserializeObject<LicenseModel>(Encoding.UTF8.GetString(Convert.FromBase64String(code.Trim())));
                // A code made for another hardware ID fails before its signature is checked,
                // because || stops at the first true test.
                if (license.LicenseHardwareID != hardwareID || !MainWindowViewModel.VerifySignature($"{license.LicenseHardwareID}|{license.Level}|{license.SubTaskNum}", license.Sign, AuthHelper.publicKey).Result)
                    return false;
            }
            catch (Exception)
            {
                // Bad base64, bad JSON, a JSON null (which makes license null) or a null code all
                // end here as false, and AuthHelper is left unchanged.
                return false;
            }
            AuthHelper.LicenseHardwareID = license.LicenseHardwareID;
            AuthHelper.Level = license.Level;
            AuthHelper.SubTaskNum = license.SubTaskNum;
            return true;
        }

        /// <summary>
        /// 试用检测：未注册时为试用版，任务数受 Config.TrialTaskNum 限制（代码中没有试用期限，试用不会过期）；message 为当前版本
        /// </summary>
        public static bool CheckTrial(out string message)
        {
            message = IsLicensed ? $"{lang.Level}:{AuthHelper.Level}" : $"{lang.Level}:{LevelEnum.Trial}";
            message += $"，{lang.TaskNum}:{GetTaskNum()}";
            // This always returns true, because the trial check only builds the level and
            // task-count message.
            return true;
        }

        /// <summary>
        /// 企业版及以上检测
        /// </summary>
        public static bool CheckEnterprise(out string message)
        {
            message = IsLicensed && AuthHelper.Level >= LevelEnum.Enterprise ? "" : lang.Only_enterprise_version_and_above_support_the_low_loss_mode;
            return message == "";
        }

        /// <summary>
        /// 当前授权可建的任务数
        /// </summary>
        public static int GetTaskNum()
        {
            // Without a valid registration, every level falls back to the trial count. Subscribe
            // is the only level whose count comes from the license itself.
            if (!IsLicensed)
                return Config.TrialTaskNum;
            switch (AuthHelper.Level)
            {
                case LevelEnum.Starter: return Config.StarterNum;
                case LevelEnum.Play: return Config.PlayTaskNum;
                case LevelEnum.Professional: return Config.ProTaskNum;
                case LevelEnum.Subscribe: return AuthHelper.SubTaskNum;
                case LevelEnum.Enterprise:
                case LevelEnum.Supreme: return Config.EntTaskNum;
                default: return Config.TrialTaskNum;
            }
        }
    }
}
