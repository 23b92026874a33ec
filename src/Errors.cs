/*
 * Shows a fixed-size dialog whose list is filled on load with each path in the shared
 * missing-pictures collection; its Close button, also the Accept button, closes it.
 */
using System;
using System.Windows.Forms;

namespace ResourceOnlyGenerator
{
	/// <summary>
	/// Report dialog that lists the pictures whose files were not found.
	/// </summary>
	public class Errors : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstMissing;
		private NETXP.Controls.XPButton btnClose;

		///<summary>
		/// Class constructor.
		///</summary>
		public Errors()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lstMissing = new System.Windows.Forms.ListBox();
			this.btnClose = new NETXP.Controls.XPButton();
			this.SuspendLayout();
			// 
			// lstMissing
			// 
			this.lstMissing.HorizontalScrollbar = true;
			this.lstMissing.Location = new System.Drawing.Point(8, 8);
			this.lstMissing.Name = "lstMissing";
			this.lstMissing.Size = new System.Drawing.Size(464, 160);
			this.lstMissing.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.Location = new System.Drawing.Point(384, 176);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// Errors
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	   this.lstMissing,
																	   this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Errors";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Missing pictures";
			this.Load += new System.EventHandler(this.Errors_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/*
		 * 
		 * List every missing picture
		 * 
		 */
		private void Errors_Load(object sender, System.EventArgs e)
		{
			// The shared collection is read only at load time, so paths added while the dialog is
			// open are not listed.
			foreach(string fName in AppContextUtility.ImagesMissingCollection)
			{
				this.lstMissing.Items.Add(fName);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
