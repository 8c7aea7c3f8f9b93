using DBSync.Common;
using DBSync.Language;

namespace DBSync.Licensing
{
    /// <summary>
    /// 授权检测
    /// </summary>
    public static class LicenseValidator
    {
        private static ILanguage lang => LanguageService.Instance.lang;

        /// <summary>
        /// 本机已注册的授权（授权码的硬件ID与本机一致）
        /// </summary>
        private static bool IsLicensed => AuthHelper.Level != LevelEnum.Trial && AuthHelper.LicenseHardwareID == AuthHelper.HardwareID;

        /// <summary>
        /// 试用检测：未注册时为试用版，任务数受 Config.TrialTaskNum 限制；message 为当前版本
        /// </summary>
        public static bool CheckTrial(out string message)
        {
            message = IsLicensed ? $"{lang.Level}:{AuthHelper.Level}" : $"{lang.Level}:{LevelEnum.Trial}";
            message += $"，{lang.TaskNum}:{GetTaskNum()}";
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
            if (!IsLicensed)
                return Config.TrialTaskNum;
            switch (AuthHelper.Level)
            {
                case LevelEnum.Starter: return Config.StarterNum;
                case LevelEnum.Play: return Config.PlayTaskNum;
                case LevelEnum.Professional: return Config.ProTaskNum;
                case LevelEnum.Subscribe: return AuthHelper.SubTaskNum;
                default: return Config.EntTaskNum;
            }
        }
    }
}
