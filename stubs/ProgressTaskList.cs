/*
 * 
 * Stand-in for Ibenza.UI.Winforms.ProgressTaskList, an outside control that no registry serves.
 * It shows the task items as a list: Start marks the first as running, each NextTask marks the
 * running one done and the next running; after the last, all are done.
 * 
 */
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Ibenza.UI.Winforms
{
	/// <summary>
	/// A list of tasks that shows which are done and which one is running.
	/// </summary>
	public class ProgressTaskList : System.Windows.Forms.Panel
	{
		private StringCollection taskItems = new StringCollection();
		private int current = -1;

		/// <summary>
		/// The tasks, in the order they are processed.
		/// </summary>
		public StringCollection TaskItems
		{
			get { return this.taskItems; }
		}

		/// <summary>
		/// Shows the task items and marks the first as running.
		/// </summary>
		public void Start()
		{
			this.Controls.Clear();
			for(int i = 0; i < this.taskItems.Count; i++)
			{
				Label label = new Label();
				label.AutoSize = true;
				label.Location = new System.Drawing.Point(4, 4 + 20 * i);
				this.Controls.Add(label);
			}
			this.current = 0;
			this.ShowState();
		}

		/// <summary>
		/// Marks the running task done and the next one running.
		/// </summary>
		public void NextTask()
		{
			this.current++;
			this.ShowState();
		}

		private void ShowState()
		{
			for(int i = 0; i < this.taskItems.Count; i++)
			{
				string mark = (i < this.current) ? "[done] " : (i == this.current) ? "[running] " : "[ ] ";
				this.Controls[i].Text = mark + this.taskItems[i];
			}
		}
	}
}
