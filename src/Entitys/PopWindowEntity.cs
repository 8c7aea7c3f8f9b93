/*
 * Carries the title, text and button caption of a confirmation popup, the element whose window
 * becomes its owner, and the action that PopWindowHelper runs when the user confirms.
 */
using System;
using System.Windows;

namespace DBSync.Entitys
{
    /// <summary>
    /// 提示/确认弹窗的内容
    /// </summary>
    public class PopWindowEntity
    {
        public PopWindowEntity()
        {
        }

        public PopWindowEntity(string btnName, string popTitle, string popContent, UIElement maskChildContent)
        {
            BtnName = btnName;
            PopTitle = popTitle;
            PopContent = popContent;
            MainContent = maskChildContent;
        }

        /// <summary>
        /// A null or empty caption keeps the popup's own button text.
        /// </summary>
        public string BtnName { get; set; }
        public string PopTitle { get; set; }
        public string PopContent { get; set; }
        public UIElement MainContent { get; set; }
        /// <summary>
        /// 确认后执行
        /// </summary>
        public Action Callback { get; set; }
    }
}
