using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UniLib.Common;
using UniLib.Modules;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UniForm.Tests
{
    /// <summary>
    /// Files under the program's folder, the signed-in user, and the dialogs a call opens.
    /// </summary>
    internal static class TestHelp
    {
        public static string Root => mConfig.GetRootPath();

        public static void Write(string relativePath, string text)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public static void Delete(string relativePath)
        {
            File.Delete(Path.Combine(Root, relativePath));
        }

        public const string UsersXml =
            "<UserList><Users>" +
            "<UserStruct><Name>op</Name><Password>pw</Password><Permits>" +
            "<UserPermitStruct><Item>DeviceDataView</Item><Permit>READ</Permit></UserPermitStruct></Permits></UserStruct>" +
            "<UserStruct><Name>eng</Name><Password>pw2</Password><Permits>" +
            "<UserPermitStruct><Item>DeviceDataView</Item><Permit>READ WRITE</Permit></UserPermitStruct></Permits></UserStruct>" +
            "<UserStruct><Name>guest</Name><Password>pw3</Password></UserStruct>" +
            "</Users></UserList>";

        /// <summary>
        /// Signs the user in from the test users file, or signs everybody out for null.
        /// </summary>
        public static void SignIn(string name, string password)
        {
            Write("config/Users.xml", UsersXml);
            typeof(UserInterface).GetField("_currentUser", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(UserInterface.GetInstance(), null);
            if (name != null)
            {
                Assert.True(UserInterface.GetInstance().Login(name, password));
            }
        }

        /// <summary>
        /// Runs the action while a timer watches for modal dialogs. Message boxes have their text
        /// recorded and are closed; any other dialog goes to answer, each tick while it is open.
        /// Returns the texts of the message boxes in order.
        /// </summary>
        public static List<string> WithDialogs(Action action, Action<Form> answer = null)
        {
            var said = new List<string>();
            var seen = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        if (seen.Add(form))
                        {
                            said.Add((string)text.GetValue(form));
                            form.Close();
                        }
                    }
                    else if (answer != null)
                    {
                        answer(form);
                    }
                    else
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return said;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
