using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using Ibenza.UI.Winforms;
using NETXP.Controls;

namespace ResourceOnlyGenerator
{
	/// <summary>
	/// Progress dialog that builds the resx, resources and linked DLL from the chosen images when
	/// it loads.
	/// </summary>
	public class Task : System.Windows.Forms.Form
	{
		private Ibenza.UI.Winforms.ProgressTaskList progressTaskList1;
		private NETXP.Controls.XPButton btnClose;
		
		///<summary>
		///Retrieves the value of the COR system directory (where mscorlib.dll is stored).
		/// 
		///</summary>
		/// <param name="buffer">
		/// The caller allocated string buffer that the method copies
		/// the COR system directory path to.
		///</param>
		/// <param name="bufferLength">
		/// The length of 'buffer', in characters.
		///</param>
		///<param name="length">
		///If the method succeeds, contains the length of the string copied into 'buffer'.
		/// 
		///</param>
		/// 
		///<returns>
		///If the function succeeds, the return value is 0.
		/// 
		///If the function fails, the return value is an HRESULT error code.
		///</returns>
		[DllImport("mscoree.dll")]
		private static extern int GetCORSystemDirectory(
			[MarshalAs(UnmanagedType.LPWStr)]StringBuilder buffer,
			int bufferLength,
			out int length);

		private System.ComponentModel.Container components = null;

		///<summary>
		///The delegate of the asynchronous call
		///</summary>
		private delegate void Generate();

		///<summary>
		/// Class constructor.
		///</summary>
		public Task()
		{
			InitializeComponent();
		}

		///<summary>
		///Clean up any resources being used.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnClose = new NETXP.Controls.XPButton();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.Location = new System.Drawing.Point(0, 88);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(184, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// Task
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(176, 109);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                       this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "Task";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Please wait ...";
			this.Load += new System.EventHandler(this.Task_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Task_Load(object sender, System.EventArgs e)
		{
			progressTaskList1 = new ProgressTaskList();
			progressTaskList1.AutoScroll = true;
			progressTaskList1.BackColor = System.Drawing.Color.Transparent;
			progressTaskList1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			progressTaskList1.Dock = System.Windows.Forms.DockStyle.Fill;
			progressTaskList1.Location = new System.Drawing.Point(0, 0);
			progressTaskList1.Name = "progressTaskList1";
			progressTaskList1.Size = new System.Drawing.Size(288, 159);
			progressTaskList1.TabIndex = 2;
            
			// declare all tasks we are going to process and 
			// put them into the TaskItems collection
			
			progressTaskList1.TaskItems.AddRange(new string[] {"Creating resX File ...",
                                                               "Creating Resource File ...",
                                                                  "Creating Assembly ..."});
                            
			progressTaskList1.Visible = false;
			// add progress bar to the form otherwise it wouldn't show
			this.Controls.Add(progressTaskList1);
			progressTaskList1.Visible = true;
            
			// Start the messages loop
			progressTaskList1.Start();

			// make an asynchronous call to perform long distance operation
			Generate generate = new Generate(CreateFile);
			// Run CreateFile on a thread-pool thread so Load returns and the form can paint and
			// animate while the files are built.
			generate.BeginInvoke(null, null);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		///<summary>
		/// Create an assembly file containing images etc.
		///</summary>
		private void CreateFile()
		{
			try
			{
				// create a resx file
				GenerateResXFile(AppContextUtility.ResxFileName);
				// Each NextTask call follows the TaskItems order set in Load, so the steps must
				// stay in that sequence.
				this.Invoke(new MethodInvoker(progressTaskList1.NextTask)); // advance to the next item
				
				// create a resource file
				GenerateResourceFile(AppContextUtility.ResxFileName);
				this.Invoke(new MethodInvoker(progressTaskList1.NextTask)); // advance to the next item

				// create the DLL assembly via Asselmbly Linker command line compiler "Al.exe"
				StringBuilder systemDirectory = new StringBuilder(1024);
				int length;
				GetCORSystemDirectory(systemDirectory,
										 systemDirectory.Capacity,
										 out length);

				// Al.exe sits beside mscorlib.dll, and the returned directory is used as a prefix
				// with no separator added. The existence check turns a missing linker into a
				// FileNotFoundException, which the first handler reports.
				string AlFileName = systemDirectory.ToString() + "al.exe";
				if (!File.Exists(AlFileName))
				{
					throw (new FileNotFoundException("al.exe not found in " + systemDirectory.ToString()));
				}

				// The linker arguments below are relative names, so they resolve against
				// BackupDirectory, where the .resources file was written.
				Directory.SetCurrentDirectory(AppContextUtility.BackupDirectory);
                
				// keep the file name a single, quoted argument
				string safeName = (AppContextUtility.ResxFileName == null) ? "" : AppContextUtility.ResxFileName.Replace("\"", "");

				ProcessStartInfo psi = new ProcessStartInfo(AlFileName);
				psi.UseShellExecute           = false;
				// For a name of "icons" this gives /embed:"icons.resources"
				// /out:"icons.resources.dll".
				psi.Arguments                 = " /embed:\"" + safeName + ".resources\" /out:\"" + safeName + ".resources.dll\"";  
				psi.WindowStyle               = ProcessWindowStyle.Hidden;
                             
				// Block this worker until the linker ends, so the last task only completes after
				// the DLL step has run.
				Process.Start(psi).WaitForExit();
						
				// this is a last step task
				this.Invoke(new MethodInvoker(progressTaskList1.NextTask));
			}
			// catch all file not found situations
			catch (FileNotFoundException fnfe)
			{	
				MessageBox.Show("Error : " + fnfe.Message, "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (System.Exception ex)
			{
				// Any other failure from the three steps ends the run here, and the remaining
				// tasks are not advanced.
				MessageBox.Show("Error : " + ex.Message, "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		///<summary>
		/// A resX file is an XML file that keeps track images/text etc. 
		/// The RESGEN (Resource generator) and AL(Assembly Linker) will use this file as input parameter. 
		/// 
		/// RESGEN.EXE generates binary file resource (RESFILES) that the assembly contains. 
		/// Create a resx file
		///</summary> 
		private void GenerateResXFile(string theName)
		{
			FileInfo file = new FileInfo(theName);
			string strFileResx = AppContextUtility.BackupDirectory + "\\"+ file.Name + ".resx";
			ResXResourceWriter reswriter = new ResXResourceWriter(strFileResx);

			int index;
			string strItem = "";
			// Names are told apart without regard to case, as the resource writer does.
			Hashtable names = new Hashtable(StringComparer.OrdinalIgnoreCase);
			
			try
			{
				foreach (string s in AppContextUtility.ImagesCollection)
				{
					if (File.Exists(s))
					{
						// retreive file name from the path
						index = s.LastIndexOf("\\");
						// When there is no backslash, index is -1 and the whole string is kept. For
						// example, "C:\img\a.png" becomes "a.png". A picture whose name a picture of
						// another folder already has keeps its full path as its name.
						strItem = s.Substring(index+1, s.Length-(index+1));
						if (names.Contains(strItem)) strItem = s;
						names[strItem] = s;
					
						Image img = Image.FromFile(s);

						// add image into resource
						reswriter.AddResource(strItem, img);
						// the writer has stored the picture, so its file is let go
						img.Dispose();
					}
					else
					{
						// Missing files are recorded only in this first pass. GenerateResourceFile
						// skips them without adding them again, so each appears once in the list.
						AppContextUtility.ImagesMissingCollection.Add(s);
					}
				}
			}
			finally
			{
				// The .resx file is only written out in full once the writer is closed.
				reswriter.Close();
			}
		}

		///<summary>
		/// Create a .RESOURCE file that contain .resx data
		///</summary>
		private void GenerateResourceFile(string theName)
		{
			FileInfo file = new FileInfo(theName);
			string res = AppContextUtility.BackupDirectory + "\\" + file.Name + ".resources";
			int index;
			string strItem ="";

			ResourceWriter resourceWriter = new ResourceWriter(res);
			Hashtable names = new Hashtable(StringComparer.OrdinalIgnoreCase);
			// The writer reads the pictures only when it is closed, so they are let go after that.
			ArrayList images = new ArrayList();

			try
			{
				foreach (string s in AppContextUtility.ImagesCollection)
				{
					if (File.Exists(s))
					{
						// retreive file name from the path
						index = s.LastIndexOf("\\");
						strItem = s.Substring(index+1, s.Length-(index+1));
						// the same names as in the .resx file
						if (names.Contains(strItem)) strItem = s;
						names[strItem] = s;
					
						Image img = Image.FromFile(s);
						images.Add(img);

						// add image into resource
						resourceWriter.AddResource(strItem, img);
					}
				}
			}
			finally
			{
				// Closing writes the binary file that the linker then embeds.
				resourceWriter.Close();
				foreach (Image img in images) img.Dispose();
			}
		}
	}
}
