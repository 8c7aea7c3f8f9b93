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
            mRegisterCommand = new DelegateCommand(Register);
        }

        private void Register()
        {
        }
    }
}
