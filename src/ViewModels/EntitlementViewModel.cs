/*
 * Backs the licence dialog. On construction it fills bindable text with the machine's hardware ID,
 * the hardware ID the licence was issued for, and the trial-check message, and it binds a command
 * that submits the typed registration code. Every property raises change notification through
 * SetProperty, so the view updates when ShowLicense reassigns them after a successful
 * registration.
 */
using DBSync.Common;
using DBSync.Licensing;
using HandyControl.Controls;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using System.Runtime.CompilerServices;
using System.Windows;
using DBSync.Language;

namespace DBSync.ViewModels
{
    /// <summary>
    /// 授权信息视图模型
    /// </summary>
    public class EntitlementViewModel : BindableBase
    {
        private string mRemainingMinutes;
        public string RemainingMinutes
        {
            get { return mRemainingMinutes; }
            set { SetProperty(ref mRemainingMinutes, value); }
        }

        private string mHardwareID;
        public string HardwareID
        {
            get { return mHardwareID; }
            set { SetProperty(ref mHardwareID, value); }
        }

        private string mLicense_HardwareID;
        public string License_HardwareID
        {
            get { return mLicense_HardwareID; }
            set { SetProperty(ref mLicense_HardwareID, value); }
        }



        private string mEvaluation_Lock_EnabledInfo;
        public string Evaluation_Lock_EnabledInfo
        {
            get { return mEvaluation_Lock_EnabledInfo; }
            set { SetProperty(ref mEvaluation_Lock_EnabledInfo, value); }
        }


        private string mWeiXin;
        public string WeiXin
        {
            get { return mWeiXin; }
            set { SetProperty(ref mWeiXin, value); }
        }

        private string mTaobao;
        public string Taobao
        {
            get { return mTaobao; }
            set { SetProperty(ref mTaobao, value); }
        }

        private string mEmail;
        public string Email
        {
            get { return mEmail; }
            set { SetProperty(ref mEmail, value); }
        }

        private string mBuyInfo;
        public string BuyInfo
        {
            get { return mBuyInfo; }
            set { SetProperty(ref mBuyInfo, value); }
        }

        private string mRegisterCode;
        public string RegisterCode
        {
            get { return mRegisterCode; }
            set { SetProperty(ref mRegisterCode, value); }
        }


        private DelegateCommand mRegisterCommand;
        public DelegateCommand RegisterCommand
        {
            get { return mRegisterCommand; }
        }

        private ILanguage lang { get; } = LanguageService.Instance.lang;

        public EntitlementViewModel()
        {
            // The command is created before ShowLicense runs, so the view gets a ready command and
            // filled fields as soon as the model is built.
            mRegisterCommand = new DelegateCommand(Register);
            ShowLicense();
        }

        /// <summary>
        /// 显示本机硬件ID、授权的硬件ID与级别；代码中没有试用期限，剩余时间为无限制
        /// </summary>
        private void ShowLicense()
        {
            HardwareID = AuthHelper.HardwareID;
            License_HardwareID = AuthHelper.LicenseHardwareID;
            // Only the out message of the trial check is displayed here.
            LicenseValidator.CheckTrial(out string message);
            Evaluation_Lock_EnabledInfo = message;
            // Remaining time is always the localized Limitless text and is not computed.
            RemainingMinutes = lang.Limitless;
        }

        /// <summary>
        /// 注册授权码：签名与本机硬件ID校验通过才保存并生效，否则提示失败
        /// </summary>
        private void Register()
        {
            // RegisterCode is whatever the user typed; a false result leaves every displayed field
            // unchanged and only shows the failure toast.
            if (!LicenseValidator.Register(RegisterCode))
            {
                Growl.Error(lang.Save_Failed);
                return;
            }
            // After success the fields are read again, so the dialog shows the new licence's
            // hardware ID and trial message before the success toast.
            ShowLicense();
            Growl.Info(lang.Saved_successfully);
        }
    }
}
