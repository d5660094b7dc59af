using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CysabexStudioClass;
using GalroRix;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// Drives the tool's forms: a UI thread per test, message pumping, answers to modal dialogs, private handlers.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// This test folder as the install folder: its own service state, the services installed, setup done.
        /// </summary>
        public static void PrepareInstall()
        {
            Environment.SetEnvironmentVariable("SELNOREX_SERVICES", Path.Combine(Application.StartupPath, "services"));
            foreach (string service in new[] { "SelnoRex-Controls-Service", "SelnoRex-Main-Service" })
            {
                if (!CysabexSystemServiceTools.SystemServiceExists(service))
                {
                    CysabexSystemServiceTools.SystemServiceInstall(service, "");
                }
            }
            File.WriteAllText(Path.Combine(Application.StartupPath, "SelnoRex-Controls-Config.ini"), "");
        }

        public static void Run(Action body)
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
                Control.CheckForIllegalCrossThreadCalls = false;
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromMinutes(10)), "UI thread did not finish");
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Pumps messages until the condition holds (bounded).
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 12000 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition(), "condition not reached");
        }

        /// <summary>
        /// Acts on the next form that opens (a modal dialog or message box) once it is shown.
        /// </summary>
        public static void OnNextDialog(Action<Form> act)
        {
            OnNextDialog(f => true, act);
        }

        public static void OnNextDialog(Func<Form, bool> match, Action<Form> act)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible && match(f));
                if (dialog != null)
                {
                    timer.Stop();
                    act(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next message box and keeps its text.
        /// </summary>
        public static List<string> Answer(DialogResult result)
        {
            List<string> texts = new List<string>();
            OnNextDialog(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                texts.Add(MessageText(f));
                f.DialogResult = result;
            });
            return texts;
        }

        public static string MessageText(Form messageBox)
        {
            FieldInfo field = messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field == null ? messageBox.Text : (string)field.GetValue(messageBox);
        }

        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        public static void Click(object target, string handler)
        {
            Call(target, handler, target, EventArgs.Empty);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// The tool started as a user starts it: shown, its Load sequence run and its lists loaded.
        /// From then on until the test ends, a control touched from another thread throws, as under
        /// the debugger on .NET.
        /// </summary>
        public static MainHome_Controls_Tools StartTool()
        {
            PrepareInstall();
            MainHome_Controls_Tools tool = new MainHome_Controls_Tools();
            tool.Show();
            Until(() => !Get<bool>(tool, "IsLoadRoleList") && !Get<bool>(tool, "IsLoadMsgGroupList") && !Get<bool>(tool, "IsLoadLinkLableList") && !Get<bool>(tool, "IsLoadOnlineUserList"));
            Control.CheckForIllegalCrossThreadCalls = true;
            return tool;
        }
    }
}
