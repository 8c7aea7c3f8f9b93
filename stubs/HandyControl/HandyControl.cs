// Plain stand-in for HandyControl (no registry here serves it), written for DBSync: its Window is a WPF window,
// its Growl notifications are written to System.Diagnostics.Trace and, in the running program, shown in a
// WPF MessageBox instead of being drawn as a notification. Only the members the program calls.
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class Window : System.Windows.Window
    {
    }

    public static class Growl
    {
        public static void Error(string message, string token = "") => Notify(message, token, "error");

        public static void Info(string message, string token = "") => Notify(message, token, "info");

        static void Notify(string message, string token, string kind)
        {
            Trace.WriteLine($"Growl {kind} [{token}]: {message}");
            // WPF is loaded only in the running program (Mono has no WPF, so the tests never get past this check)
            if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework")) Show(message, kind == "error");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Show(string message, bool error)
        {
            var app = Application.Current;
            app?.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(message, app.MainWindow?.Title ?? "DBSync", MessageBoxButton.OK,
                error ? MessageBoxImage.Error : MessageBoxImage.Information)));
        }
    }
}
