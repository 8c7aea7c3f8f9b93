/*
 * Creates the MainWindowViewModel on the first read of Main and returns that same instance
 * afterwards.
 */
namespace DBSync.ViewModels
{
    /// <summary>
    /// 主窗口视图模型（应用资源 "Locator"）
    /// </summary>
    public class ViewModelLocator
    {
        private MainWindowViewModel mMain;

        public MainWindowViewModel Main => mMain ?? (mMain = new MainWindowViewModel());
    }
}
