/*
 * Builds a list of picture files and hands saving to a separate Task dialog. The list is filled by
 * scanning a chosen folder for one extension or by reading the keys of an existing .resx. The list
 * view and AppContextUtility.ImagesCollection change together on each add, delete or reset, and
 * Initialize clears both along with the status panels and the current selection. Choosing a row
 * sets the current picture and item, which Delete uses to find the matching stored path by file
 * name. After a load or save, paths in ImagesMissingCollection are shown through the Report
 * button.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;

namespace ResourceOnlyGenerator
{
	/// <summary>
	/// Main Form Class
	/// 
	/// This class generates resx that contains only picture Resources ( no other types )
	/// </summary>
	/// 
	public partial class MainForm : System.Windows.Forms.Form
	{
		
		#region Designer variables
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chType;
		private NETXP.Controls.XPButton btnOpen;
		private NETXP.Controls.XPGroupBox grpSettings;
		private System.Windows.Forms.FolderBrowserDialog myDirectoryBrowser;
		private System.Windows.Forms.Label lblDirectory;
		private System.Windows.Forms.Label lblExtension;
		private System.Windows.Forms.StatusBar myStatusBar;
		private System.Windows.Forms.TextBox mytxtResourceDirectory;
		private System.Windows.Forms.ComboBox mycboExtension;
		/// <summary>
		/// Rows hold two subitems, the name without extension and the extension without its dot;
		/// selection and Delete rebuild "name.ext" from them.
		/// </summary>
		private System.Windows.Forms.ListView mylvwResource;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusBarPanel myStatusBarPanelError;
		private System.Windows.Forms.StatusBarPanel myStatusBarPanelNbrImages;
		private System.Windows.Forms.StatusBarPanel myStatusBarPanelImages;
		private System.Windows.Forms.ToolTip myToolTip;
		private System.Windows.Forms.Button btnLoadResourceFile;
		private System.Windows.Forms.OpenFileDialog myFileDialog;
		private System.Windows.Forms.Button btnReport;
		private System.Windows.Forms.SaveFileDialog mySaveFileDialog;
		/// <summary>
		/// Name plus extension of the focused row, e.g. "logo.png"; GetIndexOfPicture compares it
		/// with the file names of stored paths.
		/// </summary>
		private string		myCurrentPicture = string.Empty;
		/// <summary>
		/// Stays set when the selection is emptied, because the selection handler ignores that
		/// case; only Initialize resets it.
		/// </summary>
		private ListViewItem myCurrentListViewItem = null;
		#endregion

		#region Constructors
		public MainForm()
		{
			InitializeComponent();

			// init application settings
			AppContextUtility.Init();
		}
		#endregion


		/// <summary>
		/// The designer container, which owns the tooltip, is disposed only on explicit disposal;
		/// the base call handles the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/*
		 * 
		 * Initialize components
		 * 
		 */
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnLoadResourceFile = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.mylvwResource = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chType = new System.Windows.Forms.ColumnHeader();
			this.lblDirectory = new System.Windows.Forms.Label();
			this.mytxtResourceDirectory = new System.Windows.Forms.TextBox();
			this.btnOpen = new NETXP.Controls.XPButton();
			this.grpSettings = new NETXP.Controls.XPGroupBox();
			this.mycboExtension = new System.Windows.Forms.ComboBox();
			this.lblExtension = new System.Windows.Forms.Label();
			this.myDirectoryBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.myStatusBar = new System.Windows.Forms.StatusBar();
			this.myStatusBarPanelError = new System.Windows.Forms.StatusBarPanel();
			this.myStatusBarPanelNbrImages = new System.Windows.Forms.StatusBarPanel();
			this.myStatusBarPanelImages = new System.Windows.Forms.StatusBarPanel();
			this.myToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.myFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.btnReport = new System.Windows.Forms.Button();
			this.mySaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.grpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.myStatusBarPanelError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.myStatusBarPanelNbrImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.myStatusBarPanelImages)).BeginInit();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(642, 42);
			this.toolBar1.TabIndex = 0;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(56, 0);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(56, 48);
			this.btnSave.TabIndex = 2;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnLoadResourceFile
			// 
			this.btnLoadResourceFile.Location = new System.Drawing.Point(112, 0);
			this.btnLoadResourceFile.Name = "btnLoadResourceFile";
			this.btnLoadResourceFile.Size = new System.Drawing.Size(56, 48);
			this.btnLoadResourceFile.TabIndex = 3;
			this.btnLoadResourceFile.Click += new System.EventHandler(this.btnLoadResourceFile_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(168, 0);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(56, 48);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(0, 0);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(56, 48);
			this.btnNew.TabIndex = 5;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// mylvwResource
			// 
			this.mylvwResource.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.chName,
																							this.chType});
			this.mylvwResource.Location = new System.Drawing.Point(8, 168);
			this.mylvwResource.MultiSelect = false;
			this.mylvwResource.Name = "mylvwResource";
			this.mylvwResource.Size = new System.Drawing.Size(624, 248);
			this.mylvwResource.TabIndex = 8;
			this.mylvwResource.View = System.Windows.Forms.View.Details;
			this.mylvwResource.SelectedIndexChanged += new System.EventHandler(this.mylvwResource_SelectedIndexChanged);
			// 
			// chName
			// 
			this.chName.Text = "Resource Name";
			this.chName.Width = 489;
			// 
			// chType
			// 
			this.chType.Text = "Extension";
			this.chType.Width = 131;
			// 
			// lblDirectory
			// 
			this.lblDirectory.Location = new System.Drawing.Point(16, 24);
			this.lblDirectory.Name = "lblDirectory";
			this.lblDirectory.Size = new System.Drawing.Size(240, 23);
			this.lblDirectory.TabIndex = 0;
			this.lblDirectory.Text = "Select Directory where resources are located : ";
			// 
			// mytxtResourceDirectory
			// 
			this.mytxtResourceDirectory.Location = new System.Drawing.Point(264, 24);
			this.mytxtResourceDirectory.Name = "mytxtResourceDirectory";
			this.mytxtResourceDirectory.ReadOnly = true;
			this.mytxtResourceDirectory.Size = new System.Drawing.Size(304, 20);
			this.mytxtResourceDirectory.TabIndex = 1;
			this.mytxtResourceDirectory.Text = "";
			// 
			// btnOpen
			// 
			this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOpen.Location = new System.Drawing.Point(576, 24);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(40, 23);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.Text = "&Open";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// grpSettings
			// 
			this.grpSettings.BackColor = System.Drawing.SystemColors.Control;
			this.grpSettings.Controls.Add(this.mycboExtension);
			this.grpSettings.Controls.Add(this.lblExtension);
			this.grpSettings.Controls.Add(this.lblDirectory);
			this.grpSettings.Controls.Add(this.mytxtResourceDirectory);
			this.grpSettings.Controls.Add(this.btnOpen);
			this.grpSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpSettings.Location = new System.Drawing.Point(8, 56);
			this.grpSettings.Name = "grpSettings";
			this.grpSettings.Size = new System.Drawing.Size(624, 100);
			this.grpSettings.TabIndex = 9;
			this.grpSettings.TabStop = false;
			this.grpSettings.Text = "Settings";
			// 
			// mycboExtension
			// 
			this.mycboExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mycboExtension.Items.AddRange(new object[] {
																"*.bmp",
																"*.jpg",
																"*.jpeg",
																"*.png",
																"*.gif",
																"*.ico"});
			this.mycboExtension.Location = new System.Drawing.Point(264, 56);
			this.mycboExtension.Name = "mycboExtension";
			this.mycboExtension.Size = new System.Drawing.Size(304, 21);
			this.mycboExtension.TabIndex = 4;
			this.mycboExtension.SelectedIndexChanged += new System.EventHandler(this.cboExtension_SelectedIndexChanged);
			// 
			// lblExtension
			// 
			this.lblExtension.Location = new System.Drawing.Point(16, 56);
			this.lblExtension.Name = "lblExtension";
			this.lblExtension.Size = new System.Drawing.Size(240, 23);
			this.lblExtension.TabIndex = 3;
			this.lblExtension.Text = "Select file extension";
			// 
			// myStatusBar
			// 
			this.myStatusBar.Location = new System.Drawing.Point(0, 431);
			this.myStatusBar.Name = "myStatusBar";
			this.myStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							this.myStatusBarPanelError,
																							this.myStatusBarPanelNbrImages,
																							this.myStatusBarPanelImages});
			this.myStatusBar.ShowPanels = true;
			this.myStatusBar.Size = new System.Drawing.Size(642, 22);
			this.myStatusBar.TabIndex = 10;
			// 
			// myStatusBarPanelError
			// 
			this.myStatusBarPanelError.Width = 350;
			// 
			// myStatusBarPanelNbrImages
			// 
			this.myStatusBarPanelNbrImages.Width = 150;
			// 
			// myStatusBarPanelImages
			// 
			this.myStatusBarPanelImages.Width = 150;
			// 
			// btnReport
			// 
			this.btnReport.Location = new System.Drawing.Point(224, 0);
			this.btnReport.Name = "btnReport";
			this.btnReport.Size = new System.Drawing.Size(56, 48);
			this.btnReport.TabIndex = 11;
			this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(642, 453);
			this.Controls.Add(this.btnReport);
			this.Controls.Add(this.myStatusBar);
			this.Controls.Add(this.grpSettings);
			this.Controls.Add(this.mylvwResource);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnLoadResourceFile);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.toolBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Resource Only Assembly Generator by Sample Author";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.grpSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.myStatusBarPanelError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.myStatusBarPanelNbrImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.myStatusBarPanelImages)).EndInit();
			this.ResumeLayout(false);

		}


		/*
		 * 
		 * Main method
		 * 
		 */
		[STAThread]
		static void Main() 
		{
			// STAThread on Main gives the message loop the single-threaded apartment that the
			// common file and folder dialogs need.
			Application.Run(new MainForm());
		}




		/*
		 * 
		 * Caption the toolbar buttons and give them their tooltips
		 * 
		 */
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// The ampersand makes the next letter an Alt shortcut, so Alt+N triggers New.
			this.btnNew.Text				= "&New";
			this.btnSave.Text				= "&Save";
			this.btnLoadResourceFile.Text	= "&Load";
			this.btnDelete.Text				= "&Delete";
			this.btnReport.Text				= "&Report";
			this.myToolTip.SetToolTip(this.btnNew, "Start a new resource file");
			this.myToolTip.SetToolTip(this.btnSave, "Save the pictures into a resx, a resources and a DLL file");
			this.myToolTip.SetToolTip(this.btnLoadResourceFile, "Load a resx resource file");
			this.myToolTip.SetToolTip(this.btnDelete, "Delete the selected picture");
			this.myToolTip.SetToolTip(this.btnReport, "Show the pictures whose files are missing");
		}







		/*
		 * 
		 * Choose a resource directory
		 * 
		 */
		private void btnOpen_Click(object sender, System.EventArgs e)
		{				
			// A fresh dialog each time; btnSave_Click later reuses whichever instance this field
			// holds.
			this.myDirectoryBrowser = new FolderBrowserDialog();

			// if user choose a directory
			// update the backup directory
			if(myDirectoryBrowser.ShowDialog() == DialogResult.OK)
			{
				// The chosen folder becomes both the backup directory and the scan source shown in
				// the read-only box; nothing is scanned until an extension is picked.
				AppContextUtility.BackupDirectory = myDirectoryBrowser.SelectedPath;
				this.mytxtResourceDirectory.Text = myDirectoryBrowser.SelectedPath;
			}
		}




		/*
		 * 
		 * selected a file extension
		 * display pictures
		 * 
		 */
		private void cboExtension_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// directory does not exists
			if(!Directory.Exists(this.mytxtResourceDirectory.Text)) 
			{
				// Also reached before any folder is chosen, since the text is then empty and
				// Directory.Exists returns false for it.
				myStatusBarPanelError.Text = "Directory " + this.mytxtResourceDirectory.Text + " does not exists";
				return;
			}

			// recuperate all files for a specified extension
			string[] arrayFiles = System.IO.Directory.GetFiles(this.mytxtResourceDirectory.Text, this.mycboExtension.Text);	

			// update status panel 
			if(arrayFiles.Length == 0) myStatusBarPanelError.Text = "There are not " + this.mycboExtension.Text + " in this directory ...";

			// redaraw all images
			foreach(string fileName in arrayFiles)
			{
				// Full paths act as keys, so re-picking an extension or rescanning a folder adds
				// nothing twice, and pictures of other extensions stay listed.
				if(!AppContextUtility.ImagesCollection.Contains(fileName))
				{				
					// add file name into private list
					AppContextUtility.ImagesCollection.Add(fileName);

					FileInfo fInfo				= new FileInfo(fileName);
					
					// add item into list view
					string[] arrSubItems		= new string[2];
					// Split at the last dot: "icon.small.png" gives "icon.small", and the
					// extension ".png" loses its dot to give "png".
					arrSubItems[0]				= fInfo.Name.Substring(0, fInfo.Name.LastIndexOf("."));
					arrSubItems[1]				= fInfo.Extension.Remove(0, 1);
					System.Windows.Forms.ListViewItem lvItem = new System.Windows.Forms.ListViewItem(arrSubItems);					
					this.mylvwResource.Items.Add( lvItem);

					// The first panel shows the running total across all scans and loads.
					myStatusBarPanelNbrImages.Text		= AppContextUtility.ImagesCollection.Count.ToString() + " pictures";
					// Uses the number of matches found; e.g. three files for "*.png" show "3 .png
					// added".
					myStatusBarPanelImages.Text			= arrayFiles.Length.ToString() + " " + this.mycboExtension.Text.Remove(0, 1) + " added";
				}
			}
		}





		/*
		 * 
		 * Clear All, Start a new Ressource file
		 * 
		 */
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			// clear all, start a new Ressource resx file
			if(AppContextUtility.ImagesCollection.Count != 0 && MessageBox.Show("Do you really want to remove all images ?", "Conformation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				// Only asks when something is listed; an empty session needs no reset.
				this.Initialize();
			}
		}


		/*
		 * 
		 * Delete a selected image
		 * 
		 */
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if(this.myCurrentListViewItem != null && AppContextUtility.ImagesCollection.Count != 0)
			{				
				// The prompt rebuilds the full name from both columns, e.g. "logo" and "png" give
				// "logo.png".
				if(MessageBox.Show("Do you really want to delete " + this.myCurrentListViewItem.SubItems[0].Text + "." + this.myCurrentListViewItem.SubItems[1].Text + " ?", "Delete a resource", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					// With -1 only the row is removed; if two folders held the same file name, the
					// first matching path is the one dropped.
					int index	= this.GetIndexOfPicture();
					if(index != -1)	AppContextUtility.ImagesCollection.RemoveAt(index);
				
					this.mylvwResource.Items.Remove(this.myCurrentListViewItem);
					myStatusBarPanelNbrImages.Text	= AppContextUtility.ImagesCollection.Count.ToString() + " pictures";	
				}
			}
		}




		/*
		 * 
		 * Save pictures into resx resource file
		 * 
		 */
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// no images to be saved
			if(AppContextUtility.ImagesCollection.Count == 0) return;

			// The source folder must still exist; a cancelled folder prompt keeps the current
			// BackupDirectory, which then seeds the save dialog.
			try
			{
				// check if the specifies directory still exists
				if(!Directory.Exists(this.mytxtResourceDirectory.Text))
					throw new DirectoryNotFoundException(this.mytxtResourceDirectory.Text);

				// get the backup directory 
				if(this.myDirectoryBrowser.ShowDialog() == DialogResult.OK)
					AppContextUtility.BackupDirectory = this.myDirectoryBrowser.SelectedPath;
	
				// return all .resx files for a specified backup directory
				this.mySaveFileDialog.InitialDirectory	= AppContextUtility.BackupDirectory;
				this.mySaveFileDialog.Filter			= "resx files (*.resx)|*.resx";
				if(DialogResult.OK == this.mySaveFileDialog.ShowDialog())
				{
					FileInfo fName							= new FileInfo(this.mySaveFileDialog.FileName);
					// Drops the last five characters, the ".resx" of a name chosen under this
					// filter: "icons.resx" gives "icons".
					AppContextUtility.ResxFileName			= fName.Name.Substring(0, fName.Name.Length - 5);
				}
				else
					AppContextUtility.ResxFileName			= string.Empty;

				// resource name is not empty
				if(AppContextUtility.ResxFileName != string.Empty)
				{
					myStatusBarPanelError.Text				= "Your backup directory is " + AppContextUtility.BackupDirectory;
					// Task runs modally on these shared values, so the source folder and the
					// cleared missing list must be set before it opens.
					AppContextUtility.DirectorySource		= this.mytxtResourceDirectory.Text;
					AppContextUtility.ImagesMissingCollection.Clear();
					
					// show background task window
					Task t		= new Task();
					// Blocks until Task closes; anything added to ImagesMissingCollection
					// meanwhile opens the report right after.
					t.ShowDialog();

					// report
					if(AppContextUtility.ImagesMissingCollection.Count != 0)
						this.btnReport.PerformClick();
				}
				else
					myStatusBarPanelError.Text								= "The name of the resource file is empty ...";
			}
			catch(DirectoryNotFoundException dEx)
			{
				// Raised above when the source folder no longer exists; the message carries that
				// path.
				MessageBox.Show("Error : " + dEx.Message + " not found !", "Error Directory Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error); 
			}
			catch(FileNotFoundException fEx)
			{
				MessageBox.Show("Error : " + fEx.Message, "Error File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error); 
			}
			catch(Exception ex){ MessageBox.Show("Error : " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 		}
		}




		/*
		 * 
		 * Set the selected picture
		 * 
		 */
		private void mylvwResource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListView listView	= (ListView)sender;
			// The event also fires when the selection clears; skipping that case keeps the last
			// choice available to Delete.
			if(listView.SelectedItems.Count != 0)
			{
				this.myCurrentPicture		= mylvwResource.FocusedItem.SubItems[0].Text + "." + mylvwResource.FocusedItem.SubItems[1].Text;
				this.myCurrentListViewItem	= mylvwResource.FocusedItem;
			}
		}




		/*
		 * 
		 * Open a resource file and upload resource
		 * 
		 */
		private void btnLoadResourceFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				// pictures collection contains data, ask user if he or she really
				// wants to cancel his or her current work (no backup has been done ...)
				if(AppContextUtility.ImagesCollection.Count != 0)
				{
					// Cancel leaves the session untouched; OK clears it before the file prompt,
					// even if that prompt is then cancelled.
					if(MessageBox.Show("If you load a resx file, your current session will be lost. Do you really want to cancel your current session ?", "Cancel your current session", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
						this.Initialize();
					else 
						return;
				}
				
				// Show Open Dialog Box
				this.myFileDialog.InitialDirectory = @"c:\";
				this.myFileDialog.Filter = "resx files (*.resx)|*.resx";

				// user chooses a resx file
				if(this.myFileDialog.ShowDialog() == DialogResult.OK)
				{
					// clean data
					this.Initialize();

					// uploads new resource
					string fName									= this.myFileDialog.FileName;
					FileInfo fInfo									= new FileInfo(fName);
					// The .resx folder becomes the source; CheckLoadedFiles later makes it the
					// current directory so relative keys resolve against it.
					AppContextUtility.DirectorySource				= fInfo.Directory.ToString();
					this.mytxtResourceDirectory.Text				= AppContextUtility.DirectorySource;

					// Only each entry's key is used, taken as a picture path; the values are not
					// read into the list.
					ResXResourceReader resourceFileReader			= new ResXResourceReader(fName);
					foreach(DictionaryEntry entry in resourceFileReader)
					{
						// set wait cursor
						Cursor.Current			= Cursors.WaitCursor;
						
						// build new shell picture
						// set shell picture for no error
						FileInfo fInfoImage		= new FileInfo(entry.Key.ToString());
						string[] arrSubItems	= new string[2];
						// Resource keys are taken as file paths, and name and extension are split
						// at the last dot as for folder scans; a key with no dot has no extension.
						arrSubItems[0]			= Path.GetFileNameWithoutExtension(fInfoImage.Name);
						// TrimStart leaves "png" from ".png", and a key without a dot gives an
						// empty extension column.
						arrSubItems[1]			= fInfoImage.Extension.TrimStart('.');
						System.Windows.Forms.ListViewItem lvItem	= new System.Windows.Forms.ListViewItem(arrSubItems);
						this.mylvwResource.Items.Add(lvItem);
						
						// add image name, path and extension
						AppContextUtility.ImagesCollection.Add(entry.Key.ToString());
						
						// restore cursor
						Cursor.Current			= Cursors.Default;
					}

					// check loaded files
					this.CheckLoadedFiles();
					// Missing files are reported before the count is updated and before the reader
					// is closed.
					if(AppContextUtility.ImagesMissingCollection.Count != 0)
						btnReport.PerformClick();
				
					// update status panel
					myStatusBarPanelNbrImages.Text =  AppContextUtility.ImagesCollection.Count.ToString() + " pictures";
					
					// close stream
					resourceFileReader.Close();
				}
			}
			catch(DirectoryNotFoundException dEx){ MessageBox.Show("Error : " + dEx.Message + " not found !", "Directory Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error); 
				// A missing folder resets the session, since some entries may already be listed;
				// other errors leave any partial list in place.
				this.Initialize();}
			catch(Exception ex){ MessageBox.Show("Error : " + ex.Message); 	}
		}




		/*
		 * 
		 * Display error and file name
		 * 
		 */
		private void btnReport_Click(object sender, System.EventArgs e)
		{
			// The Errors dialog opens modally, and only when the missing list has entries.
			if(AppContextUtility.ImagesMissingCollection.Count != 0)
			{
				Errors re	= new Errors();
				re.ShowDialog();
			}
		}



		/*
		 * 
		 * return picture index
		 * 
		 */
		private int GetIndexOfPicture()
		{
			// Linear search on file name only: "logo.png" matches "C:\pics\logo.png". Returns the
			// first hit, or -1 when none matches.
			int index		= -1;
			for(int i=0; i<AppContextUtility.ImagesCollection.Count; i++)
			{
				FileInfo fName			= new FileInfo(AppContextUtility.ImagesCollection[i]);
				if(fName.Name.CompareTo(this.myCurrentPicture) == 0) { index		= i; break; }
			}

			return index;
		}




		// initialize interface for a new session
		private void Initialize()
		{
			// Shared settings and the view are cleared together, so the collection and the rows
			// agree after a reset.
			AppContextUtility.ImagesCollection.Clear();
			AppContextUtility.DirectorySource				= string.Empty;
			AppContextUtility.ImagesMissingCollection.Clear();
			AppContextUtility.ResxFileName					= string.Empty;
			this.mytxtResourceDirectory.Text				= string.Empty;
			myStatusBarPanelError.Text						= string.Empty;
			myStatusBarPanelImages.Text						= string.Empty;
			myStatusBarPanelNbrImages.Text					= string.Empty;
			AppContextUtility.BackupDirectory				= string.Empty;
			this.myCurrentListViewItem						= null;
			this.myCurrentPicture							= string.Empty;

			this.mylvwResource.Items.Clear();
		}



		// check if all files exists
		private void CheckLoadedFiles()
		{
			try
			{
				// Cleared first, so the result reflects only the current collection.
				AppContextUtility.ImagesMissingCollection.Clear();

				// go to specified directory
				Directory.SetCurrentDirectory(this.mytxtResourceDirectory.Text);
				// Relative keys resolve against the source folder, which was just made the current
				// directory; absolute keys are checked where they point.
				foreach(string fName in AppContextUtility.ImagesCollection)
				{
					if(!File.Exists(fName))
					{
						AppContextUtility.ImagesMissingCollection.Add(fName);
					}
				}
			}
			catch(DirectoryNotFoundException)
			{
				// Raised by SetCurrentDirectory when the folder is gone; the check stops with the
				// missing list as filled so far.
				myStatusBarPanelError.Text			= AppContextUtility.BackupDirectory + " does not exists !";
			}
			catch(ArgumentException)
			{
				// An empty folder text makes SetCurrentDirectory throw this instead, with the same
				// result.
				myStatusBarPanelError.Text			= AppContextUtility.BackupDirectory + " does not exists !";
			}
		}
	}
}
