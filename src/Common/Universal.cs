namespace DBSync.Util
{
    /// <summary>
    /// 全局状态
    /// </summary>
    public static class Universal
    {
        /// <summary>
        /// 允许关闭主窗口（托盘“Exit”），否则关闭只最小化到托盘
        /// </summary>
        public static bool allowClose;
    }
}
