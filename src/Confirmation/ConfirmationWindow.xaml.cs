/*
 * Shows a fixed-size dialog with a caller-supplied title and message, and records the user's
 * answer in a static value that IsConfirm returns after the window closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace DbSync
{
    /// <summary>
    /// ConfirmationWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfirmationWindow : Window
    {
        /// <summary>
        /// Static, so every instance shares it, and constructing another dialog overwrites the
        /// previous answer.
        /// </summary>
        public static MessageBoxResult isConfirm { get; set; }

        public ConfirmationWindow(
            string Title, 
            string Message)
        {
            InitializeComponent();
            // Reset here so that closing the window without pressing either button leaves the
            // answer as No.
            ConfirmationWindow.isConfirm = MessageBoxResult.No;
            ResizeMode = ResizeMode.NoResize;
            ConfirmMessage.Content = Message;
            this.Title = Title;
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            ConfirmationWindow.isConfirm = MessageBoxResult.Yes;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ConfirmationWindow.isConfirm = MessageBoxResult.No;
            this.Close();
        }

        public static MessageBoxResult IsConfirm()
        {
            return ConfirmationWindow.isConfirm;
        }
    }
}
