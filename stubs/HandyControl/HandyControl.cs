// Plain stand-in for HandyControl (no registry here serves it), written for DBSync: its Window is a WPF window,
// its Growl notifications are written to System.Diagnostics.Trace instead of being drawn. Only the members the program calls.
using System.Diagnostics;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class Window : System.Windows.Window
    {
    }

    public static class Growl
    {
        public static void Error(string message, string token = "") => Trace.WriteLine($"Growl error [{token}]: {message}");

        public static void Info(string message, string token = "") => Trace.WriteLine($"Growl info [{token}]: {message}");
    }
}
