using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EA.Tests
{
    /// <summary>
    /// The test output tree (out/test: bin, Xml, Log, EA\Packages) and the stand-in update server
    /// that the tests reach as the programs do, through http_proxy.
    /// </summary>
    public static class StandIns
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(StandIns).Assembly.Location);
        public static readonly string Root = Path.GetDirectoryName(Bin);
        public static readonly string Packages = Path.GetFullPath(Path.Combine(Root, "..", "packages"));
        public static readonly string OEMFile = Path.Combine(Bin, "Xml", "MibeRioOEM.xml");
        public static readonly string SettingsFile = Path.Combine(Bin, "Xml", "MibeRioOEMSettings.xml");
        public static readonly string ProxyFile = Path.Combine(Bin, "Xml", "MibeRioOEMProxySettings.xml");
        public static readonly string ClientArea = Path.Combine(Root, "EA", "Packages", "ClientArea", "MibeRio");
        public static readonly string ServerUrl;
        private static readonly string m_OEMText = File.ReadAllText(OEMFile);

        static StandIns()
        {
            ServerUrl = StartServer(null, null);
            Environment.SetEnvironmentVariable("http_proxy", ServerUrl);
            WebRequest.DefaultWebProxy = new WebProxy(ServerUrl);
        }

        /// <summary>
        /// Starts the stand-in update server on a free loopback port; with a user it asks for
        /// proxy credentials.
        /// </summary>
        public static string StartServer(string user, string password)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            listener.Start();
            var server = new UpdateServer.Program(Packages, user, password);
            new Thread(() => server.Serve(listener)) { IsBackground = true }.Start();
            return "http://127.0.0.1:" + port;
        }

        /// <summary>
        /// A fresh install: the shipped OEM file, no saved settings, no update yet.
        /// </summary>
        public static void Reset()
        {
            File.WriteAllText(OEMFile, m_OEMText);
            foreach (var file in new[] { SettingsFile, ProxyFile, Path.Combine(Bin, "MibeRio.XT.EA.Revit.2021.dll"), Path.Combine(Bin, "MibeRio.XT.EA.Revit.2018.dll") })
            {
                File.Delete(file);
            }
            if (Directory.Exists(Path.Combine(Root, "EA")))
            {
                Directory.Delete(Path.Combine(Root, "EA"), true);
            }
        }
    }

    public static class Capture
    {
        /// <summary>
        /// Runs an action with the console's output captured, and returns that output.
        /// </summary>
        public static string Output(Action action)
        {
            var oldOut = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(oldOut);
            }
            return writer.ToString();
        }
    }

    /// <summary>
    /// Answers the dialogs that a run opens, one step after the other, as a user would: a WinForms
    /// timer waits for an open form of the step's type whose button is enabled, fills it in and
    /// clicks that button.
    /// </summary>
    public sealed class DialogClicker : IDisposable
    {
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly Queue<Tuple<string, string, Action<Form>>> m_Steps = new Queue<Tuple<string, string, Action<Form>>>();
        public readonly List<string> Answered = new List<string>();
        private DateTime m_LastAnswer = DateTime.Now;

        /// <summary>
        /// Steps such as "UpdaterStart.cmdOk": form type name, then button name.
        /// </summary>
        public DialogClicker(params string[] steps)
        {
            foreach (var step in steps)
            {
                Then(step, null);
            }
            m_Timer.Tick += Tick;
            m_Timer.Start();
        }

        public DialogClicker Then(string step, Action<Form> fillIn)
        {
            var parts = step.Split('.');
            m_Steps.Enqueue(Tuple.Create(parts[0], parts[1], fillIn));
            return this;
        }

        private void Tick(object sender, EventArgs e)
        {
            if (m_Steps.Count == 0)
            {
                return;
            }
            if (DateTime.Now - m_LastAnswer > TimeSpan.FromSeconds(30))
            {
                // A step that never comes: close what is open, so that the run ends and its test fails.
                Answered.Add("timeout");
                m_Steps.Clear();
                Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
                return;
            }
            var step = m_Steps.Peek();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                var button = form.GetType().Name == step.Item1 && form.Visible ? form.Controls.Find(step.Item2, true).FirstOrDefault() as Button : null;
                if (button == null || !button.Enabled || !button.Visible)
                {
                    continue;
                }
                m_Steps.Dequeue();
                m_LastAnswer = DateTime.Now;
                Answered.Add(step.Item1 + "." + step.Item2);
                step.Item3?.Invoke(form);
                // Clicked after this tick, so that a dialog the click opens does not stop the timer.
                form.BeginInvoke(new Action(button.PerformClick));
                return;
            }
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }

    /// <summary>
    /// Runs the host example in an AppDomain of its own, as a fresh start of the host: the main
    /// module it loads there is gone afterwards.
    /// </summary>
    public class HostRun : MarshalByRefObject
    {
        public static string Run(out string[] answered, string[] hostArguments, params string[] dialogSteps)
        {
            AppDomain domain = AppDomain.CreateDomain("host", null, new AppDomainSetup { ApplicationBase = StandIns.Bin });
            try
            {
                var run = (HostRun)domain.CreateInstanceAndUnwrap(typeof(HostRun).Assembly.FullName, typeof(HostRun).FullName);
                return run.RunHost(hostArguments, dialogSteps, out answered);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public string RunHost(string[] hostArguments, string[] dialogSteps, out string[] answered)
        {
            using (var clicker = new DialogClicker(dialogSteps))
            {
                string output = Capture.Output(() => RevitHost.Program.Main(hostArguments));
                answered = clicker.Answered.ToArray();
                return output;
            }
        }
    }
}
