/*
 * Loads every project into a combo box and every activity into a list box, then lets the user edit
 * the selected activity's description, project, start time and end time. Selecting an activity
 * copies its values into the editors. Each editor's change handler writes its value back into that
 * same Activity object, so edits to several activities accumulate in memory. OK passes every
 * listed activity to ActivityService.updateActivity; Cancel makes no service call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MicroManager.ServiceLibrary;

namespace MicroManagerForms
{
	/// <summary>
	/// Dialog for editing all activities at once. Each edit goes straight into the Activity object
	/// held by the list box, and the objects are written to the service only when OK is pressed.
	/// </summary>
	public class ManageActivitiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ListBox listBoxActivities;
		private System.Windows.Forms.GroupBox groupBoxActivities;
		private System.Windows.Forms.GroupBox groupBoxActivitySettings;
		private System.Windows.Forms.TextBox textBoxActivityDescription;
		private System.Windows.Forms.Label labelActivityDescription;
		private System.Windows.Forms.ComboBox comboBoxActivityProject;
		private System.Windows.Forms.Label labelActivityProject;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
		private System.Windows.Forms.Label labelStartTime;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndTime;
		private System.Windows.Forms.Label labelEndTime;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept for the OK handler; the project service is used only by the constructor.
		/// </summary>
		private MicroManager.ServiceLibrary.ActivityService activityService = null;

		public ManageActivitiesForm(MicroManager.ServiceLibrary.ActivityService activityService, MicroManager.ServiceLibrary.ProjectService projectService)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.activityService = activityService;
			this.comboBoxActivityProject.DisplayMember = "Name";
			// Items are the Project objects themselves, shown by Name; the project handler reads
			// Id back from the selected one.
			this.comboBoxActivityProject.Items.AddRange((Project[])projectService.getAllProjects().ToArray(typeof(Project)));
			// The list holds the very Activity objects the handlers write to, so OK sends whatever
			// was edited in them.
			this.listBoxActivities.Items.AddRange((Activity[])activityService.getAllActivities().ToArray(typeof(Activity)));
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.listBoxActivities = new System.Windows.Forms.ListBox();
			this.groupBoxActivities = new System.Windows.Forms.GroupBox();
			this.groupBoxActivitySettings = new System.Windows.Forms.GroupBox();
			this.textBoxActivityDescription = new System.Windows.Forms.TextBox();
			this.labelActivityDescription = new System.Windows.Forms.Label();
			this.comboBoxActivityProject = new System.Windows.Forms.ComboBox();
			this.labelActivityProject = new System.Windows.Forms.Label();
			this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
			this.labelStartTime = new System.Windows.Forms.Label();
			this.dateTimePickerEndTime = new System.Windows.Forms.DateTimePicker();
			this.labelEndTime = new System.Windows.Forms.Label();
			this.groupBoxActivities.SuspendLayout();
			this.groupBoxActivitySettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(416, 232);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(336, 232);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// listBoxActivities
			// 
			this.listBoxActivities.Location = new System.Drawing.Point(8, 16);
			this.listBoxActivities.Name = "listBoxActivities";
			this.listBoxActivities.Size = new System.Drawing.Size(120, 199);
			this.listBoxActivities.TabIndex = 2;
			this.listBoxActivities.SelectedIndexChanged += new System.EventHandler(this.listBoxActivities_SelectedIndexChanged);
			// 
			// groupBoxActivities
			// 
			this.groupBoxActivities.Controls.Add(this.listBoxActivities);
			this.groupBoxActivities.Location = new System.Drawing.Point(8, 0);
			this.groupBoxActivities.Name = "groupBoxActivities";
			this.groupBoxActivities.Size = new System.Drawing.Size(136, 224);
			this.groupBoxActivities.TabIndex = 11;
			this.groupBoxActivities.TabStop = false;
			this.groupBoxActivities.Text = "Activities";
			// 
			// groupBoxActivitySettings
			// 
			this.groupBoxActivitySettings.Controls.Add(this.labelEndTime);
			this.groupBoxActivitySettings.Controls.Add(this.dateTimePickerEndTime);
			this.groupBoxActivitySettings.Controls.Add(this.labelStartTime);
			this.groupBoxActivitySettings.Controls.Add(this.dateTimePickerStartTime);
			this.groupBoxActivitySettings.Controls.Add(this.labelActivityProject);
			this.groupBoxActivitySettings.Controls.Add(this.comboBoxActivityProject);
			this.groupBoxActivitySettings.Controls.Add(this.labelActivityDescription);
			this.groupBoxActivitySettings.Controls.Add(this.textBoxActivityDescription);
			this.groupBoxActivitySettings.Location = new System.Drawing.Point(152, 0);
			this.groupBoxActivitySettings.Name = "groupBoxActivitySettings";
			this.groupBoxActivitySettings.Size = new System.Drawing.Size(344, 224);
			this.groupBoxActivitySettings.TabIndex = 12;
			this.groupBoxActivitySettings.TabStop = false;
			this.groupBoxActivitySettings.Text = "Activity Settings";
			// 
			// textBoxActivityDescription
			// 
			this.textBoxActivityDescription.Location = new System.Drawing.Point(100, 32);
			this.textBoxActivityDescription.Multiline = true;
			this.textBoxActivityDescription.Name = "textBoxActivityDescription";
			this.textBoxActivityDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxActivityDescription.Size = new System.Drawing.Size(240, 72);
			this.textBoxActivityDescription.TabIndex = 12;
			this.textBoxActivityDescription.Text = "";
			this.textBoxActivityDescription.TextChanged += new System.EventHandler(this.textBoxActivityDescription_TextChanged);
			// 
			// labelActivityDescription
			// 
			this.labelActivityDescription.Location = new System.Drawing.Point(12, 32);
			this.labelActivityDescription.Name = "labelActivityDescription";
			this.labelActivityDescription.Size = new System.Drawing.Size(88, 23);
			this.labelActivityDescription.TabIndex = 11;
			this.labelActivityDescription.Text = "Description:";
			// 
			// comboBoxActivityProject
			// 
			this.comboBoxActivityProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxActivityProject.Location = new System.Drawing.Point(100, 112);
			this.comboBoxActivityProject.Name = "comboBoxActivityProject";
			this.comboBoxActivityProject.Size = new System.Drawing.Size(240, 21);
			this.comboBoxActivityProject.TabIndex = 14;
			this.comboBoxActivityProject.SelectedIndexChanged += new System.EventHandler(this.comboBoxActivityProject_SelectedIndexChanged);
			// 
			// labelActivityProject
			// 
			this.labelActivityProject.Location = new System.Drawing.Point(12, 112);
			this.labelActivityProject.Name = "labelActivityProject";
			this.labelActivityProject.Size = new System.Drawing.Size(88, 23);
			this.labelActivityProject.TabIndex = 13;
			this.labelActivityProject.Text = "Project:";
			// 
			// dateTimePickerStartTime
			// 
			this.dateTimePickerStartTime.CustomFormat = "MM/dd/yyyy HH:mm:ss";
			this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePickerStartTime.Location = new System.Drawing.Point(100, 144);
			this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
			this.dateTimePickerStartTime.Size = new System.Drawing.Size(240, 20);
			this.dateTimePickerStartTime.TabIndex = 16;
			this.dateTimePickerStartTime.ValueChanged += new System.EventHandler(this.dateTimePickerStartTime_ValueChanged);
			// 
			// labelStartTime
			// 
			this.labelStartTime.Location = new System.Drawing.Point(12, 144);
			this.labelStartTime.Name = "labelStartTime";
			this.labelStartTime.Size = new System.Drawing.Size(88, 23);
			this.labelStartTime.TabIndex = 15;
			this.labelStartTime.Text = "Start Time:";
			// 
			// dateTimePickerEndTime
			// 
			this.dateTimePickerEndTime.CustomFormat = "MM/dd/yyyy HH:mm:ss";
			this.dateTimePickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePickerEndTime.Location = new System.Drawing.Point(100, 176);
			this.dateTimePickerEndTime.Name = "dateTimePickerEndTime";
			this.dateTimePickerEndTime.Size = new System.Drawing.Size(240, 20);
			this.dateTimePickerEndTime.TabIndex = 18;
			this.dateTimePickerEndTime.ValueChanged += new System.EventHandler(this.dateTimePickerEndTime_ValueChanged);
			// 
			// labelEndTime
			// 
			this.labelEndTime.Location = new System.Drawing.Point(12, 176);
			this.labelEndTime.Name = "labelEndTime";
			this.labelEndTime.Size = new System.Drawing.Size(88, 23);
			this.labelEndTime.TabIndex = 17;
			this.labelEndTime.Text = "End Time:";
			// 
			// ManageActivitiesForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(498, 265);
			this.Controls.Add(this.groupBoxActivities);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupBoxActivitySettings);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageActivitiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage Activities";
			this.groupBoxActivities.ResumeLayout(false);
			this.groupBoxActivitySettings.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the selected activity; each field's change handler then writes the same value
		/// back into it.
		/// </summary>
		private void listBoxActivities_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Activity activity = (Activity)this.listBoxActivities.SelectedItem;
			// With no selection, the editors keep showing the last activity and are not cleared.
			if (activity == null)
			{
				return;
			}
			this.textBoxActivityDescription.Text = activity.Description;
			// If no combo item equals activity.Project, the selection becomes empty, and the
			// project handler's null check then leaves ProjectId alone.
			this.comboBoxActivityProject.SelectedItem = activity.Project;
			this.dateTimePickerStartTime.Value = activity.StartTime;
			this.dateTimePickerEndTime.Value = activity.EndTime;
		}

		private void textBoxActivityDescription_TextChanged(object sender, System.EventArgs e)
		{
			// Without a selection, typing changes no activity.
			if (this.listBoxActivities.SelectedItem != null)
			{
				((Activity)this.listBoxActivities.SelectedItem).Description = this.textBoxActivityDescription.Text;
			}
		}

		private void comboBoxActivityProject_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Both are needed, because with no project chosen there is no Id to copy.
			if (this.listBoxActivities.SelectedItem != null && this.comboBoxActivityProject.SelectedItem != null)
			{
				((Activity)this.listBoxActivities.SelectedItem).ProjectId = ((Project)this.comboBoxActivityProject.SelectedItem).Id;
			}
		}

		private void dateTimePickerStartTime_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.listBoxActivities.SelectedItem != null)
			{
				((Activity)this.listBoxActivities.SelectedItem).StartTime = this.dateTimePickerStartTime.Value;
			}
		}

		private void dateTimePickerEndTime_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.listBoxActivities.SelectedItem != null)
			{
				((Activity)this.listBoxActivities.SelectedItem).EndTime = this.dateTimePickerEndTime.Value;
			}
		}

		/// <summary>
		/// Every listed activity is sent to the service, changed or not.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			foreach (Activity activity in this.listBoxActivities.Items)
			{
				this.activityService.updateActivity(activity);
			}
			// Close keeps the OK result set by the button's DialogResult, which ShowDialog then
			// returns.
			this.Close();
		}
	}
}
