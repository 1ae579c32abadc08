// Stand-in for the embedded browser (CefSharp.WinForms.WebView): no browser engine is served here.
// It shows the URL it was given, raises LoadCompleted once shown, and keeps the objects handed to
// RegisterJsObject. It has no script engine: ExecuteScript runs statements of the form
// name.method(arg, ...), with quoted strings or integers as arguments, on the registered objects
// by reflection, and ignores every other statement. The one-line script box under the page runs
// what a person types there the same way and shows the returned value or the error.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace CefSharp
{
    /// <summary>
    /// Has no members here. The browser's BrowserSettings carries options that the engine reads,
    /// and none of them exist in this stub.
    /// </summary>
    public class BrowserSettings
    {
    }

    public class LoadCompletedEventArgs : EventArgs
    {
        public LoadCompletedEventArgs(string url) { Url = url; }
        public string Url { get; private set; }
    }

    public delegate void LoadCompletedEventHandler(object sender, LoadCompletedEventArgs url);
}

namespace CefSharp.WinForms
{
    public class WebView : Control
    {
        private readonly Dictionary<string, object> jsObjects = new Dictionary<string, object>();
        private readonly TextBox script = new TextBox { Dock = DockStyle.Fill };
        private readonly ListBox output = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true, IntegralHeight = false };
        private bool loaded;

        public event LoadCompletedEventHandler LoadCompleted;

        /// <summary>
        /// The settings argument is ignored here.
        /// </summary>
        public WebView(string url, BrowserSettings settings)
        {
            Address = url;
            Label address = new Label { Dock = DockStyle.Top, Text = url, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            Button run = new Button { Dock = DockStyle.Right, Text = "Run", Width = 60 };
            Panel box = new Panel { Dock = DockStyle.Bottom, Height = 24 };
            box.Controls.Add(script);
            box.Controls.Add(run);
            Controls.Add(output);
            Controls.Add(box);
            Controls.Add(address);
            run.Click += (s, e) => RunScriptBox();
            script.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.SuppressKeyPress = true;
                    RunScriptBox();
                }
            };
        }

        public string Address { get; private set; }

        public void RegisterJsObject(string name, object objectToBind)
        {
            jsObjects[name] = objectToBind;
        }

        /// <summary>
        /// Does nothing here, since no page history is kept. In the browser it clears the back and
        /// forward list.
        /// </summary>
        public void ClearHistory()
        {
        }

        /// <summary>Runs each call statement of the script; other statements are ignored.</summary>
        public void ExecuteScript(string script)
        {
            // Runs the calls at once on the calling thread. An error from a called method, a
            // missing method or an argument that cannot be converted comes back to the caller as
            // an exception, whereas the browser runs script inside its page and does not report
            // script errors to the caller this way.
            foreach (string statement in Statements(script))
            {
                Call call = Call.Parse(statement);
                if (call != null && jsObjects.ContainsKey(call.Target))
                    Invoke(call);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (loaded)
                return;
            loaded = true;
            BeginInvoke(new Action(() =>
            {
                if (LoadCompleted != null)
                    LoadCompleted(this, new LoadCompletedEventArgs(Address));
            }));
        }

        private void RunScriptBox()
        {
            string text = script.Text.Trim();
            string result;
            try
            {
                Call call = Call.Parse(text.TrimEnd(';'));
                if (call == null)
                    throw new FormatException("not a call of the form name.method(arg, ...)");
                if (!jsObjects.ContainsKey(call.Target))
                    throw new MissingMemberException(call.Target + " is not registered");
                object value = Invoke(call);
                result = value == null ? "(no value)" : value.ToString();
            }
            catch (Exception ex)
            {
                result = "error: " + ex.Message;
            }
            output.Items.Add("> " + text);
            output.Items.Add(result);
            output.TopIndex = output.Items.Count - 1;
            script.Clear();
        }

        private object Invoke(Call call)
        {
            object target = jsObjects[call.Target];
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name != call.Method || parameters.Length != call.Args.Count)
                    continue;
                object[] args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                    args[i] = Convert.ChangeType(call.Args[i], parameters[i].ParameterType);
                try
                {
                    return method.Invoke(target, args);
                }
                catch (TargetInvocationException ex)
                {
                    throw ex.InnerException;
                }
            }
            throw new MissingMethodException(call.Target + "." + call.Method + " with " + call.Args.Count + " arguments");
        }

        /// <summary>Splits a script at semicolons that stand outside quotes.</summary>
        private static IEnumerable<string> Statements(string script)
        {
            StringBuilder current = new StringBuilder();
            char quote = '\0';
            for (int i = 0; i < script.Length; i++)
            {
                char c = script[i];
                if (quote != '\0')
                {
                    if (c == '\\' && i + 1 < script.Length)
                        current.Append(c).Append(script[++i]);
                    else
                    {
                        if (c == quote)
                            quote = '\0';
                        current.Append(c);
                    }
                    continue;
                }
                if (c == ';')
                {
                    yield return current.ToString();
                    current.Clear();
                    continue;
                }
                if (c == '"' || c == '\'')
                    quote = c;
                current.Append(c);
            }
            yield return current.ToString();
        }

        /// <summary>One statement name.method(arg, ...): the arguments are strings or integers.</summary>
        private class Call
        {
            public string Target, Method;
            public List<object> Args = new List<object>();

            public static Call Parse(string statement)
            {
                string s = statement.Trim();
                int dot = s.IndexOf('.'), open = s.IndexOf('(');
                if (dot <= 0 || open < dot || !s.EndsWith(")"))
                    return null;
                Call call = new Call { Target = s.Substring(0, dot).Trim(), Method = s.Substring(dot + 1, open - dot - 1).Trim() };
                if (!IsName(call.Target) || !IsName(call.Method))
                    return null;
                int pos = open + 1, end = s.Length - 1;
                Skip(s, ref pos, end);
                while (pos < end)
                {
                    char c = s[pos];
                    if (c == '"' || c == '\'')
                    {
                        StringBuilder text = new StringBuilder();
                        for (pos++; pos < end && s[pos] != c; pos++)
                        {
                            if (s[pos] == '\\' && pos + 1 < end)
                                pos++;
                            text.Append(s[pos]);
                        }
                        if (pos >= end)
                            return null;
                        pos++;
                        call.Args.Add(text.ToString());
                    }
                    else
                    {
                        int start = pos;
                        while (pos < end && (char.IsDigit(s[pos]) || (pos == start && s[pos] == '-')))
                            pos++;
                        int number;
                        if (!int.TryParse(s.Substring(start, pos - start), out number))
                            return null;
                        call.Args.Add(number);
                    }
                    Skip(s, ref pos, end);
                    if (pos < end)
                    {
                        if (s[pos] != ',')
                            return null;
                        pos++;
                        Skip(s, ref pos, end);
                    }
                }
                return call;
            }

            private static void Skip(string s, ref int pos, int end)
            {
                while (pos < end && char.IsWhiteSpace(s[pos]))
                    pos++;
            }

            private static bool IsName(string name)
            {
                if (name.Length == 0 || char.IsDigit(name[0]))
                    return false;
                foreach (char c in name)
                    if (!char.IsLetterOrDigit(c) && c != '_' && c != '$')
                        return false;
                return true;
            }
        }
    }
}
