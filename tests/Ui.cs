/*
 * Drives the application's WinForms screens from xUnit tests. It resets the data folders beside
 * the assembly that holds Main, writes and reads the tab-separated UTF-16 data files, and reaches
 * private fields and event handlers through reflection. Type and Call copy what a user does: Type
 * sets a text box and then runs its LostFocus handler. OnNext and Answer arm a timer that acts on
 * a modal form, so they must be called before the blocking call that opens that form.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using OIL_PPC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PocketOil.Tests
{
	static class Ui
	{
		/// <summary>
		/// Every data, ini and output path is resolved against this folder.
		/// </summary>
		public static readonly string AppFolder = Path.GetDirectoryName(typeof(Main).Assembly.Location);

		public static string PathOf(string file)
		{
			return Path.Combine(AppFolder, file);
		}

		/// <summary>
		/// Recreates DATA_in and DATA_out empty and deletes the syd and ini files. With no
		/// arguments, no ini file is left behind.
		/// </summary>
		public static void Fresh(params string[] ini)
		{
			foreach (string dir in new[] { "DATA_in", "DATA_out" })
			{
				if (Directory.Exists(PathOf(dir)))
					Directory.Delete(PathOf(dir), true);
				Directory.CreateDirectory(PathOf(dir));
			}
			File.Delete(PathOf("PocketOil.syd"));
			File.Delete(PathOf("PocketOil.ini"));
			if (ini.Length > 0)
				File.WriteAllLines(PathOf("PocketOil.ini"), ini, Encoding.Unicode);
		}

		public static Main Start(params string[] ini)
		{
			Fresh(ini);
			return new Main();
		}

		/// <summary>
		/// Columns are written with '|' and stored as tabs, and each row ends in CRLF, so "1|A"
		/// becomes "1\tA\r\n". With no rows, the call only creates the file or leaves it as it is.
		/// </summary>
		public static void Append(string file, params string[] rows)
		{
			using (StreamWriter sw = new StreamWriter(PathOf(file), true, Encoding.Unicode))
				foreach (string row in rows)
					sw.Write(row.Replace('|', '\t') + "\r\n");
		}

		public static string[] Rows(string file)
		{
			// Splitting "a\r\nb\r\n" gives ["a","b",""], and the trailing empty piece is dropped.
			// An empty file gives no rows.
			string[] rows = File.ReadAllText(PathOf(file), Encoding.Unicode).Split(new[] { "\r\n" }, StringSplitOptions.None);
			return rows.Take(rows.Length - 1).ToArray();
		}

		public static string[] Fields(string row)
		{
			return row.Split('\t');
		}

		/// <summary>
		/// Walks up the base types, because GetField on a derived type does not return the private
		/// fields of its bases.
		/// </summary>
		static FieldInfo Field(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				FieldInfo fi = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
				if (fi != null)
					return fi;
			}
			throw new MissingFieldException(name);
		}

		public static T Get<T>(object form, string name)
		{
			return (T)Field(form.GetType(), name).GetValue(form);
		}

		public static void Type(object form, string textBox, string text)
		{
			Get<TextBox>(form, textBox).Text = text;
			Call(form, textBox + "_LostFocus");
		}

		/// <summary>
		/// Only the first handler found is invoked. It gets a null sender and EventArgs.Empty, so
		/// it must take two parameters.
		/// </summary>
		public static void Call(object form, string handler)
		{
			for (Type type = form.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo mi = type.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (mi != null)
				{
					mi.Invoke(form, new object[] { null, EventArgs.Empty });
					return;
				}
			}
			throw new MissingMethodException(handler);
		}

		public static void OnNext(Func<Form, bool> which, Action<Form> act)
		{
			// The tick runs on the UI thread, so it fires only while a message loop pumps, for
			// example inside ShowDialog.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && which(f));
				if (form == null)
					return;
				// The timer is disposed before the action runs, so the action runs once. An
				// exception is logged and the form is closed so the blocked test can continue.
				timer.Dispose();
				try
				{
					act(form);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
					form.Close();
				}
			};
			timer.Start();
		}

		public static void OnNext<T>(Action<T> act) where T : Form
		{
			OnNext(f => f is T, f => act((T)f));
		}

		/// <summary>
		/// Matches the message box by its type name. Setting DialogResult closes the modal box with
		/// that answer.
		/// </summary>
		public static void Answer(DialogResult result)
		{
			OnNext(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = result);
		}
	}
}
