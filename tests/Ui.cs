using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ETK_Demo.Tests
{
	/// <summary>
	/// Starts Form1 as Program does and works its controls the way a user's clicks reach them.
	/// </summary>
	static class Ui
	{
		internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		// Every test runs on this one UI thread, as the program's own forms, timers and dialogs do.
		static Ui()
		{
			Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		public static void Run(Action test)
		{
			Exception error = null;
			ManualResetEvent done = new ManualResetEvent(false);
			work.Add(() =>
			{
				try { test(); }
				catch (Exception e) { error = e; }
				finally { done.Set(); }
			});
			Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)), "the test hung");
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
		}

		// Runs a test on the UI thread with Form1 started as Program starts it, closed after.
		public static void WithForm(bool simulated, Action<Form1> test)
		{
			Run(() =>
			{
				Form1 form = Start(simulated);
				try { test(form); }
				finally { Close(form); }
			});
		}

		// Form1 switches to simulation when viadevelop.xyz is in the working directory.
		public static Form1 Start(bool simulated)
		{
			string dir = Path.Combine(Path.GetTempPath(), simulated ? "etk-sim" : "etk-board");
			Directory.CreateDirectory(dir);
			string marker = Path.Combine(dir, "viadevelop.xyz");
			if (simulated) File.WriteAllText(marker, "");
			else if (File.Exists(marker)) File.Delete(marker);
			Environment.CurrentDirectory = dir;

			Form1 form = new Form1();
			form.Show();
			Pump(100);
			return form;
		}

		// Closing the main window ends the program's message loop; here the loop goes on, so the
		// window's timers are stopped with it.
		public static void Close(Form1 form)
		{
			form.Close();
			foreach (string name in new[] { "gpioTimer", "monitorTimer", "WdtTimer", "flashTimer" })
			{
				System.Windows.Forms.Timer timer = Get<System.Windows.Forms.Timer>(form, name);
				if (timer != null) timer.Enabled = false;
			}
		}

		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, Any).GetValue(o);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, Any).Invoke(o, args);
		}

		public static void Click(Control c)
		{
			typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
			Pump(0);
		}

		// A press at height y, then the click, as a mouse gives them.
		public static void ClickAt(Control c, int y)
		{
			typeof(Control).GetMethod("OnMouseDown", Any).Invoke(c,
				new object[] { new MouseEventArgs(MouseButtons.Left, 1, 30, y, 0) });
			Click(c);
		}

		public static T Find<T>(Control parent, string text) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T && c.Text == text) return (T)c;
				T inner = Find<T>(c, text);
				if (inner != null) return inner;
			}
			return null;
		}

		public static List<T> All<T>(Control parent) where T : Control
		{
			List<T> found = new List<T>();
			foreach (Control c in parent.Controls)
			{
				if (c is T) found.Add((T)c);
				found.AddRange(All<T>(c));
			}
			return found;
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			do
			{
				Application.DoEvents();
			} while (DateTime.Now < end);
		}

		public static void PumpUntil(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!done() && DateTime.Now < end)
				Application.DoEvents();
			Assert.True(done(), "timed out");
		}

		public static Color Colour(Image image)
		{
			return ((Bitmap)image).GetPixel(0, 0);
		}

		public static string Clean(string s)
		{
			return s.TrimEnd('\0').Trim();
		}
	}

	/// <summary>
	/// A message box that Form1 opened, as the answerer saw it.
	/// </summary>
	class Dialog
	{
		public string Text;
		public MessageBoxDefaultButton Default;
	}

	/// <summary>
	/// Answers each modal dialog Form1 opens: message boxes through answer, file dialogs with
	/// fileName (null cancels). Mono runs this timer inside the dialog's own modal loop.
	/// </summary>
	class Answerer : IDisposable
	{
		const BindingFlags Any = Ui.Any;
		public readonly List<Dialog> Seen = new List<Dialog>();
		readonly HashSet<Form> answered = new HashSet<Form>();
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		readonly Func<Dialog, DialogResult> answer;
		public string FileName;

		public Answerer(Func<Dialog, DialogResult> answer)
		{
			this.answer = answer;
			timer.Interval = 50;
			timer.Tick += Tick;
			timer.Start();
		}

		public Answerer() : this(d => DialogResult.OK) { }

		public string[] Texts
		{
			get { return Seen.ConvertAll(d => d.Text).ToArray(); }
		}

		void Tick(object sender, EventArgs e)
		{
			List<Form> open = new List<Form>();
			foreach (Form f in Application.OpenForms) open.Add(f);
			foreach (Form f in open)
			{
				Type t = f.GetType();
				if (!answered.Add(f)) continue;
				if (t.Name == "MessageBoxForm")
				{
					Dialog d = new Dialog();
					d.Text = (string)t.GetField("msgbox_text", Any).GetValue(f);
					d.Default = (MessageBoxDefaultButton)t.GetField("msgbox_default", Any).GetValue(f);
					Seen.Add(d);
					f.DialogResult = answer(d);
				}
				else if (t.Name == "DialogForm")
				{
					FileDialog fd = (FileDialog)t.GetField("owner", Any).GetValue(f);
					if (FileName == null)
					{
						typeof(FileDialog).GetMethod("OnClickCancelButton", Any).Invoke(fd, new object[] { null, EventArgs.Empty });
						return;
					}
					((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(fd)).Text = FileName;
					typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Any).Invoke(fd, new object[] { null, EventArgs.Empty });
				}
			}
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}
}
