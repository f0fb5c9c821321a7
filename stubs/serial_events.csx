// Stand-in for Windows' serial event thread. Mono's SerialPort never raises DataReceived, so this
// script, run by Mono's csharp shell, starts SerialTool's own entry point and, while LorlazoMain's
// port is open, raises DataReceived on that port whenever bytes wait in it, as Windows does.
//     csharp -r:src/bin/Debug/net48/SerialTool.exe stubs/serial_events.csx
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

var program = typeof(MIMETIA.SerialTool.LorlazoMain).Assembly;
// The exe's binding redirects do not apply under this host: load the libraries beside SerialTool.exe.
AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
{
    var file = Path.Combine(Path.GetDirectoryName(program.Location), new AssemblyName(e.Name).Name + ".dll");
    return File.Exists(file) ? Assembly.LoadFrom(file) : null;
};
var hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
var portField = typeof(MIMETIA.SerialTool.LorlazoMain).GetField("_serialPort", hidden);
var onDataReceived = typeof(SerialPort).GetMethod("OnDataReceived", hidden, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
var chars = typeof(SerialDataReceivedEventArgs).GetConstructors(hidden)[0].Invoke(new object[] { SerialData.Chars });
new Thread(() =>
{
    while (true)
    {
        Thread.Sleep(50);
        try
        {
            var port = portField.GetValue(null) as SerialPort;
            if (port != null && port.IsOpen && port.BytesToRead > 0)
                onDataReceived.Invoke(port, new[] { chars });
        }
        catch (Exception)
        {
            // The port was closed between the checks; the next pass finds it closed.
        }
    }
}) { IsBackground = true }.Start();
program.EntryPoint.Invoke(null, null);
