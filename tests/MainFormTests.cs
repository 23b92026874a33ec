/*
 * Drives the main window as a user would, through reflection on its private controls and the Ui
 * helpers, and checks its list rows, status-bar panels and the shared AppContextUtility
 * collections. Each step that opens modal dialogs runs inside a Dialogs scope whose queued answers
 * handle them in turn. AssertDone then fails if an answer went unused or a dialog appeared with
 * none left, so a test also proves which dialogs a step opens.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace ResourceOnlyGenerator.Tests
{
	public class MainFormTests
	{
		private static ListView List(MainForm main)
		{
			return Ui.Get<ListView>(main, "mylvwResource");
		}

		private static string Status(MainForm main, string panel)
		{
			return Ui.Get<StatusBarPanel>(main, panel).Text;
		}

		/// <summary>
		/// Builds one "text|second column" string per row, sorts them and joins them with spaces,
		/// so comparisons ignore list order; red.png and blue.png give "blue|png red|png".
		/// </summary>
		private static string Rows(MainForm main)
		{
			ArrayList rows = new ArrayList();
			foreach(ListViewItem item in List(main).Items) rows.Add(item.SubItems[0].Text + "|" + item.SubItems[1].Text);
			rows.Sort();
			return string.Join(" ", (string[])rows.ToArray(typeof(string)));
		}

		[Fact]
		public void StartShowsCaptionedButtonsSettingsListAndStatusBar()
		{
			using(MainForm main = new MainForm())
			{
				main.Show();
				ToolTip tips = Ui.Get<ToolTip>(main, "myToolTip");
				foreach(string name in new string[] {"btnNew", "btnSave", "btnLoadResourceFile", "btnDelete", "btnReport"})
				{
					Button button = Ui.Get<Button>(main, name);
					Assert.True(button.Visible);
					Assert.NotEqual("", button.Text);
					Assert.NotEqual("", tips.GetToolTip(button));
				}
				Assert.Equal("Settings", Ui.Get<GroupBox>(main, "grpSettings").Text);
				Assert.Equal(2, List(main).Columns.Count);
				Assert.Equal(3, Ui.Get<StatusBar>(main, "myStatusBar").Panels.Count);
			}
		}

		[Fact]
		public void OpenPutsTheChosenFolderInTheFolderBox()
		{
			string dir = Ui.Pictures();
			using(MainForm main = Ui.Listed(dir, null))
			{
				Assert.Equal(dir, Ui.Get<TextBox>(main, "mytxtResourceDirectory").Text);
			}
		}

		[Fact]
		public void ChoosingAnExtensionListsThatTypeOnce()
		{
			// logo.small.png is expected as "logo.small|png", so only the last dot splits name
			// from type, and y.jpg stays out while *.png is chosen.
			string dir = Ui.Pictures("red.png", "blue.png", "logo.small.png", "y.jpg");
			using(MainForm main = Ui.Listed(dir, "*.png"))
			{
				Assert.Equal("blue|png logo.small|png red|png", Rows(main));
				Assert.Equal("3 pictures", Status(main, "myStatusBarPanelNbrImages"));
				Assert.Equal("3 .png added", Status(main, "myStatusBarPanelImages"));

				ComboBox extension = Ui.Get<ComboBox>(main, "mycboExtension");
				// Choosing *.jpg adds y.jpg; choosing *.png again must not list the three png
				// pictures a second time, leaving four rows.
				extension.SelectedItem = "*.jpg";
				extension.SelectedItem = "*.png";
				Assert.Equal("blue|png logo.small|png red|png y|jpg", Rows(main));
				Assert.Equal("4 pictures", Status(main, "myStatusBarPanelNbrImages"));
			}
		}

		[Fact]
		public void ChoosingAnExtensionReportsNoFileAndMissingFolder()
		{
			string dir = Ui.Pictures("red.png");
			using(MainForm main = Ui.Listed(dir, "*.gif"))
			{
				Assert.Equal("There are not *.gif in this directory ...", Status(main, "myStatusBarPanelError"));
				// Deleting the folder after listing makes the next type choice report it missing
				// and leave the list empty.
				Directory.Delete(dir, true);
				Ui.Get<ComboBox>(main, "mycboExtension").SelectedItem = "*.png";
				Assert.Equal("Directory " + dir + " does not exists", Status(main, "myStatusBarPanelError"));
				Assert.Empty(List(main).Items);
			}
		}

		[Fact]
		public void DeleteRemovesTheSelectedPictureOnlyWhenConfirmed()
		{
			string dir = Ui.Pictures("red.png", "blue.png");
			using(MainForm main = Ui.Listed(dir, "*.png"))
			{
				ListViewItem blue = null;
				foreach(ListViewItem item in List(main).Items) if(item.Text == "blue") blue = item;
				// Sets both focus and selection on the blue row before Delete, which asks for
				// confirmation through a dialog.
				blue.Focused = true;
				blue.Selected = true;

				using(Dialogs d = new Dialogs(f => Ui.Click(f, "Cancel")))
				{
					Ui.Click(main, "Delete");
					d.AssertDone();
				}
				// Cancel must leave both the shared collection and the list untouched.
				Assert.Equal(2, AppContextUtility.ImagesCollection.Count);
				Assert.Equal("blue|png red|png", Rows(main));

				using(Dialogs d = new Dialogs(f => Ui.Click(f, "OK")))
				{
					Ui.Click(main, "Delete");
					d.AssertDone();
				}
				Assert.Equal("red|png", Rows(main));
				// OK removes the full path from the shared collection, not just the row, and the
				// count panel follows.
				Assert.False(AppContextUtility.ImagesCollection.Contains(Path.Combine(dir, "blue.png")));
				Assert.Single(AppContextUtility.ImagesCollection);
				Assert.Equal("1 pictures", Status(main, "myStatusBarPanelNbrImages"));
			}
		}

		[Fact]
		public void NewEmptiesTheSessionAfterAskingOnlyWhenPicturesAreListed()
		{
			// With nothing listed, New must open no dialog: this Dialogs scope has no answers, so
			// any dialog would be closed and recorded as unexpected.
			using(MainForm empty = new MainForm())
			using(Dialogs d = new Dialogs())
			{
				empty.Show();
				Ui.Click(empty, "New");
				d.AssertDone();
			}

			string dir = Ui.Pictures("red.png");
			using(MainForm main = Ui.Listed(dir, "*.png"))
			using(Dialogs d = new Dialogs(f => Ui.Click(f, "OK")))
			{
				Ui.Click(main, "New");
				d.AssertDone();
				Assert.Empty(List(main).Items);
				Assert.Empty(AppContextUtility.ImagesCollection);
				Assert.Equal("", Ui.Get<TextBox>(main, "mytxtResourceDirectory").Text);
				Assert.Equal("", Status(main, "myStatusBarPanelNbrImages") + Status(main, "myStatusBarPanelImages"));
			}
		}

		[Fact]
		public void LoadListsTheResxPicturesAndReportsMissingFiles()
		{
			string dir = Ui.Pictures("red.png", "blue.png");
			string resx = Path.Combine(dir, "icons.resx");
			// The resx keys are full paths, one of them for gone.png, which is never written to
			// disk.
			using(ResXResourceWriter writer = new ResXResourceWriter(resx))
			{
				foreach(string name in new string[] {"red.png", "blue.png", "gone.png"})
					writer.AddResource(Path.Combine(dir, name), new Bitmap(4, 4));
			}

			using(MainForm main = new MainForm())
			{
				main.Show();
				ArrayList missing = new ArrayList();
				// Load opens a file dialog and, because gone.png is missing, then the Errors
				// dialog, whose list is copied into missing.
				using(Dialogs d = new Dialogs(f => Ui.ChooseFile(f, resx, "Open"),
												Ui.ReadErrors(missing)))
				{
					Ui.Click(main, "Load");
					d.AssertDone();
				}
				Assert.Equal("blue|png gone|png red|png", Rows(main));
				Assert.Equal("3 pictures", Status(main, "myStatusBarPanelNbrImages"));
				Assert.Equal(new object[] {Path.Combine(dir, "gone.png")}, missing.ToArray());

				// Cancelling the file dialog must keep the listed pictures as they were.
				using(Dialogs d = new Dialogs(f => Ui.Click(f, "Cancel")))
				{
					Ui.Click(main, "Load");
					d.AssertDone();
				}
				Assert.Equal("blue|png gone|png red|png", Rows(main));
			}
		}

		[Fact]
		public void ReportListsMissingPicturesAndShowsNothingWithoutThem()
		{
			using(MainForm main = new MainForm())
			{
				main.Show();
				AppContextUtility.ImagesMissingCollection.Add("/nowhere/a.png");
				ArrayList missing = new ArrayList();
				// With a missing path in the shared collection, Report opens the Errors dialog
				// listing it; once the collection is cleared, the second Report must open no
				// dialog.
				using(Dialogs d = new Dialogs(Ui.ReadErrors(missing)))
				{
					Ui.Click(main, "Report");
					d.AssertDone();
				}
				Assert.Equal("/nowhere/a.png", Assert.Single(missing));

				AppContextUtility.ImagesMissingCollection.Clear();
				using(Dialogs d = new Dialogs())
				{
					Ui.Click(main, "Report");
					d.AssertDone();
				}
			}
		}
	}
}
