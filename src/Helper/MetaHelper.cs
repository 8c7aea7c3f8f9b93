namespace DBSync.Helper
{
    /// <summary>
    /// 读取程序的配置数据
    /// </summary>
    public static class MetaHelper
    {
        /// <summary>
        /// 从 Config/GlobalParameters.txt 读回全局参数
        /// </summary>
        public static void ReadMetaData()
        {
            ConfigHelper.ReadGlobalSetting(new Models.ConfigModel());
        }
    }
}
