using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder, cleared maps, the default settings, and the simulator's
/// side of the two UDP ports. Forms run on a UI thread of their own, as in a program.
/// </summary>
public abstract class Harness : IDisposable
{
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    protected readonly string folder = Path.Combine(Path.GetTempPath(), "instruments-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
    protected readonly Listener commands = new Listener(InstrumentSettings.interfacePortNumber);
    protected readonly Listener status = new Listener(InstrumentSettings.interfacePortNumber + 1);

    protected Harness()
    {
        ApplicationSettings.dataFilePath = folder;
        InstrumentSettings.defaultStepping = 10;
        foreach (Type map in typeof(MemoryMap.RadioData).Assembly.GetTypes().Where(t => t.Namespace == "MemoryMap" && t.BaseType.IsGenericType))
        {
            Call(map, "openOrCreate");
            Call(map, "initialize");
            map.GetField("data", Members).SetValue(null, Activator.CreateInstance(map.GetNestedType("Data")));
            Call(map, "write");
        }
    }

    public void Dispose()
    {
        commands.Dispose();
        status.Dispose();
    }

    protected static object Call(object target, string method, params object[] args)
    {
        Type type = target as Type ?? target.GetType();
        return type.GetMethods(Members).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target is Type ? null : target, args);
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, Members).GetValue(target);
    }

    /// <summary>
    /// Runs the body on an STA thread; an exception that a handler throws fails the test.
    /// </summary>
    protected static void OnUiThread(Action body)
    {
        Exception error = null;
        Thread thread = new Thread(() =>
        {
            ThreadExceptionEventHandler handler = (s, e) => error = error ?? e.Exception;
            Application.ThreadException += handler;
            try
            {
                body();
            }
            catch (Exception e)
            {
                error = error ?? e;
            }
            Application.ThreadException -= handler;
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
        {
            ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    /// <summary>
    /// Runs the message loop, so the timers tick, until the condition holds.
    /// </summary>
    protected static void Until(Func<bool> condition, int milliseconds = 5000)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.ElapsedMilliseconds < milliseconds, "timed out");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    protected static void Pump(int milliseconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        Until(() => clock.ElapsedMilliseconds >= milliseconds, milliseconds + 5000);
    }

    protected static T Start<T>() where T : Form, new()
    {
        T form = new T();
        form.Show();
        Application.DoEvents();
        return form;
    }

    protected static Widget WidgetOf(Form form)
    {
        return form.Controls.OfType<Widget>().Single();
    }

    protected static T Element<T>(Form form, string name) where T : Element
    {
        return (T)WidgetOf(form).Instrument.GetObject(name);
    }

    protected static double Value(Form form, string name)
    {
        return Element<Slider>(form, name).Value;
    }

    /// <summary>
    /// A left press and release at a point of the scene, as the window system delivers them.
    /// </summary>
    protected static void Click(Form form, int x, int y)
    {
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        Call(WidgetOf(form), "OnMouseDown", e);
        Call(WidgetOf(form), "OnMouseUp", e);
    }

    /// <summary>
    /// Runs body while the program from the test's folder runs under Mono with the arguments,
    /// as a host panel starts it; the program is ended after.
    /// </summary>
    protected static void WhileRunning(string program, string arguments, Action body)
    {
        using (Process process = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + " " + arguments) { UseShellExecute = false }))
        {
            try
            {
                body();
            }
            finally
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
        }
    }

    protected static ToolStripMenuItem MenuItem(Form form, string name)
    {
        return Field<ToolStripMenuItem>(form, name);
    }

    /// <summary>
    /// Answers the next modal dialog of type T: inspect runs while it is shown, then it is closed.
    /// </summary>
    protected static void WhenShown<T>(Action<T> inspect) where T : Form
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
            if (dialog != null && dialog.Visible)
            {
                timer.Dispose();
                try
                {
                    inspect(dialog);
                }
                finally
                {
                    dialog.Close();
                }
            }
        };
        timer.Start();
    }

    protected sealed class Listener : IDisposable
    {
        private readonly UdpClient client;
        public readonly List<string> Messages = new List<string>();

        public Listener(int port)
        {
            client = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        }

        public List<string> Read()
        {
            while (client.Available > 0)
            {
                IPEndPoint from = null;
                Messages.Add(Encoding.ASCII.GetString(client.Receive(ref from)));
            }
            return Messages;
        }

        public string Last()
        {
            return Read().LastOrDefault();
        }

        public void Dispose()
        {
            client.Close();
        }
    }
}
