/*
 * Code-behind for the main shell window. It adds a system tray icon, turns closing into
 * minimizing, and draws its own title bar with dragging, double-click maximize, and minimize,
 * maximize and close buttons. A close goes through only after Universal.allowClose has been set,
 * which the tray menu's Exit item does. Every other close, including the title-bar close button,
 * is cancelled and the window is minimized, and minimizing removes it from the taskbar. The tray
 * icon is released when the window finally closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using DBSync.Util;
using DBSync.Language;

namespace DBSync.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //系统托盘
        private System.Windows.Forms.NotifyIcon notifyIcon;

        /// <summary>
        /// Set to the window being constructed so other code can reach the shell; a later instance
        /// would replace it.
        /// </summary>
        public static MainWindow Instance { get; private set; }

        public MainWindow()
        {
            Instance = this;
            InitializeComponent();
            InitMiniSystemTray();
        }

        /// <summary>
        /// 窗口关闭时 清除系统托盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // Runs only after a close that Window_Closing let through; hiding before disposing
            // takes the icon out of the tray as the window goes away.
            if (notifyIcon != null)
            {
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
                return;
            }
        }

        /// <summary>
        /// 初始化系统托盘
        /// </summary>
        private void InitMiniSystemTray()
        {
            //1.0设置系统托盘  
            this.notifyIcon = new System.Windows.Forms.NotifyIcon();
            this.notifyIcon.BalloonTipText = "DBSync";
            this.notifyIcon.Text = "DBSync";
            // The icon file is loaded from the program's base directory, and constructing the Icon
            // throws if the file is missing there.
            this.notifyIcon.Icon = new System.Drawing.Icon(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wpfapp1.ico"));//程序图标，我放在debug目录下的  
            // A double click restores the window through Show, while a single left click runs
            // ShowWindowCommand instead.
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_MouseDoubleClick);
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_MouseClick);
            System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();
            // The menu items call this class's Show and Close overloads that take sender and event
            // args, not the Window methods of the same name.
            System.Windows.Forms.MenuItem showMenuItem = new System.Windows.Forms.MenuItem("Settings", new EventHandler(Show));//打开面板  
            System.Windows.Forms.MenuItem exitMenuItem = new System.Windows.Forms.MenuItem("Exit", new EventHandler(Close));//关闭面板  
            contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { showMenuItem, exitMenuItem });//设置右键菜单内容  
            this.notifyIcon.ContextMenu = contextMenu;//设置托盘具有上下文菜单  
            this.notifyIcon.Visible = true; //设置托盘有效性
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Show(object sender, EventArgs e)
        {
            // Restores the window from the minimized state and undoes the taskbar hiding done by
            // Window_StateChanged.
            this.WindowState = WindowState.Normal;
            this.ShowInTaskbar = true;
            this.Activate();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close(object sender, EventArgs e)
        {
            // Setting the flag first is what lets Window_Closing accept the close; the
            // parameterless call below is Window.Close, not this overload.
            Universal.allowClose = true;
            this.Close();
        }

        /// <summary>
        /// 窗口状态发生改变时，隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Only minimizing hides the taskbar button; in this file only Show brings it back.
            if (this.WindowState == WindowState.Minimized)
            {
                this.ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// 关闭窗口执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any close without the flag set is cancelled and turned into a minimize, which also
            // hides the window from the taskbar.
            if (Universal.allowClose)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
                this.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// 点击同步任务数据表格时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 设置顶部菜单可拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which is true inside this left-button-down
            // handler.
            this.DragMove();
        }

        /// <summary>
        /// 最大化最小化时处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Two clicks toggle the state: Normal becomes Maximized, and any other state,
            // including Minimized, becomes Normal.
            if (e.ClickCount == 2)
            {
                if (this.WindowState == WindowState.Normal)
                {
                    this.WindowState = WindowState.Maximized;
                }
                else
                {
                    this.WindowState = WindowState.Normal;
                }
            }
        }

        /// <summary>
        /// 鼠标进入时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToggleButton toggleButton = (ToggleButton)sender;
            // The cast assumes this handler is attached only to ToggleButtons, since any other
            // sender throws InvalidCastException. Hover sets the text to opaque white, and
            // MouseLeave restores a fixed grey.
            toggleButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        }

        /// <summary>
        /// （顶部菜单）鼠标离开时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToggleButton toggleButton = (ToggleButton)sender;
            toggleButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 147, 153, 159));
        }

        /// <summary>
        /// （顶部菜单）点击左上角最小化按钮执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        ///（顶部菜单） 点击左上角关闭按钮执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Goes through Window_Closing, so unless the tray Exit item has set the flag, this
            // only minimizes the window.
            this.Close();
        }

        /// <summary>
        /// （顶部菜单）点击左上角最大化按钮执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMax_Click(object sender, RoutedEventArgs e)
        {
            // Both style keys must be resources reachable from the window, or FindResource throws;
            // the style swapped in matches the new state.
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
                btnMax.Style = (System.Windows.Style)FindResource("btnWindow");
            }
            else
            {
                this.WindowState = WindowState.Maximized;
                btnMax.Style = (System.Windows.Style)FindResource("btnWindowBig");
            }
        }

        /// <summary>
        /// 双击系统托盘图标时显示界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.Show(sender, e);
        }

        /// <summary>
        /// 左键单击系统托盘图标时显示界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Right clicks are left to the context menu; only the left button runs the command.
            if (e.Button == MouseButtons.Left)
            {
                new ShowWindowCommand().Execute(null);
            }
        }

        /// <summary>
        /// 下拉选择变化时执行其 Tag 绑定的命令
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((sender as FrameworkElement)?.Tag as ICommand)?.Execute(null);
        }
    } 
}
