using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ResourceOnlyGenerator.Tests
{
	/// <summary>
	/// Drives the program's forms as a user would: their controls, and the dialogs they open.
	/// </summary>
	internal static class Ui
	{
		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static bool Click(Control parent, string text)
		{
			foreach(Control c in parent.Controls)
			{
				if(c is Button && c.Text.Replace("&", "") == text) { ((Button)c).PerformClick(); return true; }
				if(Click(c, text)) return true;
			}
			return false;
		}

		/// <summary>Types a path as the file name of an open or save dialog and presses its button.</summary>
		public static bool ChooseFile(Form dialog, string path, string button)
		{
			Control label = null;
			foreach(Control c in dialog.Controls) if(c.Text == "File name:") label = c;
			foreach(Control c in dialog.Controls) if(c is ComboBox && c.Top == label.Top) c.Text = path;
			return Click(dialog, button);
		}

		/// <summary>An answer that picks dir in the folder dialog that main opened.</summary>
		public static Func<Form, bool> ChooseFolder(MainForm main, string dir)
		{
			return f => { Get<FolderBrowserDialog>(main, "myDirectoryBrowser").SelectedPath = dir; return Click(f, "OK"); };
		}

		/// <summary>An answer that copies the Errors dialog's list into missing and closes it.</summary>
		public static Func<Form, bool> ReadErrors(ArrayList missing)
		{
			return f => { missing.AddRange(Get<ListBox>(f, "lstMissing").Items); return Click(f, "Close"); };
		}

		/// <summary>A new folder holding a small picture under each name.</summary>
		public static string Pictures(params string[] names)
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			foreach(string name in names)
			{
				using(Bitmap bmp = new Bitmap(4, 4)) bmp.Save(Path.Combine(dir, name), ImageFormat.Png);
			}
			return dir;
		}

		/// <summary>The main window, shown, with the folder chosen through Open and the type chosen.</summary>
		public static MainForm Listed(string dir, string extension)
		{
			MainForm main = new MainForm();
			main.Show();
			using(Dialogs d = new Dialogs(ChooseFolder(main, dir)))
			{
				Click(main, "Open");
				d.AssertDone();
			}
			Get<ComboBox>(main, "mycboExtension").SelectedItem = extension;
			return main;
		}
	}

	/// <summary>
	/// Answers the modal dialogs that a step opens, in turn, from a timer that runs in their
	/// message loop. A dialog with no answer left, or still open after a minute, is closed and
	/// reported.
	/// </summary>
	internal sealed class Dialogs : IDisposable
	{
		private readonly Queue<Func<Form, bool>> answers;
		private readonly List<string> unexpected = new List<string>();
		private readonly Timer timer = new Timer();
		private readonly DateTime deadline = DateTime.Now.AddMinutes(1);
		private Form answered;

		public Dialogs(params Func<Form, bool>[] answers)
		{
			this.answers = new Queue<Func<Form, bool>>(answers);
			this.timer.Interval = 100;
			this.timer.Tick += new EventHandler(this.Tick);
			this.timer.Start();
		}

		private void Tick(object sender, EventArgs e)
		{
			Form top = null;
			foreach(Form f in Application.OpenForms) if(f.Modal && f.Visible && f != this.answered) top = f;
			if(top == null) return;
			if(this.answers.Count == 0 || DateTime.Now > this.deadline)
			{
				this.unexpected.Add(top.Text);
				this.answered = top;
				top.Close();
			}
			else if(this.answers.Peek()(top))
			{
				this.answers.Dequeue();
				this.answered = top;
			}
		}

		public void AssertDone()
		{
			Assert.Empty(this.unexpected);
			Assert.Empty(this.answers);
		}

		public void Dispose()
		{
			this.timer.Dispose();
		}
	}
}
