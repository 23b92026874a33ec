/*
 * Checks Save end to end: a folder dialog picks the backup folder, a file dialog names icons.resx
 * in it, the Task dialog is closed once every step shows done, and an Errors dialog may follow.
 * The tests then read back the resx file, the icons.resources file and the icons.resources.dll
 * assembly in the backup folder.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace ResourceOnlyGenerator.Tests
{
	public class SaveTests
	{
		/// <summary>Answers Save's folder and file dialogs with the folder and the name icons.</summary>
		private static Dialogs Save(MainForm main, string backup, params Func<Form, bool>[] then)
		{
			// The folder and file answers come first because Dialogs answers dialogs in queue
			// order; Save(main, backup, CloseWhenDone) yields three answers.
			Func<Form, bool>[] answers = new Func<Form, bool>[then.Length + 2];
			answers[0] = Ui.ChooseFolder(main, backup);
			answers[1] = f => Ui.ChooseFile(f, Path.Combine(backup, "icons.resx"), "Save");
			then.CopyTo(answers, 2);
			return new Dialogs(answers);
		}

		/// <summary>Closes the Task dialog once it shows its three steps done.</summary>
		private static bool CloseWhenDone(Form f)
		{
			// Returning false keeps this answer queued, so the timer retries on later ticks until
			// the task has finished.
			if(!(f is Task)) return false;
			foreach(Control step in Ui.Get<Control>(f, "progressTaskList1").Controls)
				if(!step.Text.StartsWith("[done]")) return false;
			return Ui.Click(f, "Close");
		}

		private static Hashtable Resources(Stream stream)
		{
			Hashtable found = new Hashtable();
			using(ResourceReader reader = new ResourceReader(stream))
				foreach(DictionaryEntry entry in reader) found[Path.GetFileName((string)entry.Key)] = entry.Value;
			return found;
		}

		[Fact]
		public void SaveWritesResxResourcesAndLinkedDll()
		{
			string dir = Ui.Pictures("red.png", "blue.png", "green.png");
			string backup = Ui.Pictures();
			using(MainForm main = Ui.Listed(dir, "*.png"))
			using(Dialogs d = Save(main, backup, CloseWhenDone))
			{
				Ui.Click(main, "Save");
				d.AssertDone();
			}

			Assert.True(File.Exists(Path.Combine(backup, "icons.resx")));
			Assembly dll = Assembly.LoadFile(Path.Combine(backup, "icons.resources.dll"));
			// The dll must embed a manifest resource named icons.resources holding all three
			// pictures as images.
			Hashtable found = Resources(dll.GetManifestResourceStream("icons.resources"));
			Assert.Equal(3, found.Count);
			foreach(string name in new string[] {"red.png", "blue.png", "green.png"})
				Assert.IsAssignableFrom<Image>(found[name]);
		}

		[Fact]
		public void SaveLeavesOutAndReportsMissingPicture()
		{
			string dir = Ui.Pictures("red.png", "blue.png");
			string backup = Ui.Pictures();
			ArrayList missing = new ArrayList();
			using(MainForm main = Ui.Listed(dir, "*.png"))
			using(Dialogs d = Save(main, backup, CloseWhenDone,
									Ui.ReadErrors(missing)))
			{
				// blue.png is deleted after it was listed, so Save meets a missing file: it must
				// report it and leave it out of both the .resources and the resx output.
				File.Delete(Path.Combine(dir, "blue.png"));
				Ui.Click(main, "Save");
				d.AssertDone();
			}

			Assert.Equal(Path.Combine(dir, "blue.png"), Assert.Single(missing));
			Assert.Equal(new string[] {"red.png"}, Resources(File.OpenRead(Path.Combine(backup, "icons.resources"))).Keys);
			using(ResXResourceReader resx = new ResXResourceReader(Path.Combine(backup, "icons.resx")))
				foreach(DictionaryEntry entry in resx) Assert.EndsWith("red.png", (string)entry.Key);
		}

		[Fact]
		public void SaveWithoutNameSaysSoAndStartsNoTask()
		{
			string dir = Ui.Pictures("red.png");
			string backup = Ui.Pictures();
			using(MainForm main = Ui.Listed(dir, "*.png"))
			{
				// the name of an earlier save is not taken again
				using(Dialogs d = Save(main, backup, CloseWhenDone))
				{
					Ui.Click(main, "Save");
					d.AssertDone();
				}
				File.Delete(Path.Combine(backup, "icons.resx"));
				// The answers confirm the folder dialog and cancel the file dialog; no
				// CloseWhenDone is queued, so a Task dialog would count as unexpected.
				using(Dialogs d = new Dialogs(f => Ui.Click(f, "OK"), f => Ui.Click(f, "Cancel")))
				{
					Ui.Click(main, "Save");
					d.AssertDone();
				}
				Assert.Equal("The name of the resource file is empty ...", Ui.Get<StatusBarPanel>(main, "myStatusBarPanelError").Text);
				Assert.False(File.Exists(Path.Combine(backup, "icons.resx")));
			}
		}
	}
}
