using Prism.Mvvm;

namespace DBSync.ViewModels.Components
{
    /// <summary>
    /// 状态灯
    /// </summary>
    public class SignalViewModel : BindableBase
    {
        /// <summary>
        /// SetProperty raises PropertyChanged only when the new state differs, so assigning the
        /// same state again leaves bound lights unchanged.
        /// </summary>
        private SignalStateEnum mState;
        public SignalStateEnum State
        {
            get => mState;
            set => SetProperty(ref mState, value);
        }
    }

    /// <summary>
    /// 状态枚举
    /// </summary>
    public enum SignalStateEnum
    {
        /// <summary>
        /// 离线
        /// </summary>
        Offline,
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 警告
        /// </summary>
        Warm,
        /// <summary>
        /// 错误
        /// </summary>
        Error,
        /// <summary>
        /// 正常（有任何日志都是在线正常，只有任务在线和详情页显示）
        /// </summary>
        Normal
    }
}
