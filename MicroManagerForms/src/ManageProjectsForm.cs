/*
 * Lets the user edit all stored projects in one dialog. Projects from the shared ProjectService
 * fill a sorted list box that holds the Project objects themselves. Selecting one copies its
 * fields into the settings controls, and leaving the settings group or pressing OK copies them
 * back into that object. OK then sends each listed project to updateProject.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MicroManager.ServiceLibrary;

namespace MicroManagerForms
{
	public class ManageProjectsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ListBox listBoxProjects;
		private System.Windows.Forms.GroupBox groupBoxProjects;
		private System.Windows.Forms.TextBox textBoxProjectDescription;
		private System.Windows.Forms.Label labelProjectDescription;
		private System.Windows.Forms.TextBox textBoxProjectBusinessCode;
		private System.Windows.Forms.Label labelBusinessCode;
		private System.Windows.Forms.TextBox textBoxProjectName;
		private System.Windows.Forms.Label labelProjectName;
		private System.Windows.Forms.GroupBox groupBoxProjectSettings;
		private System.Windows.Forms.CheckBox checkBoxProjectEnabled;
		private System.Windows.Forms.Button buttonNewProject;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Supplied by the caller and handed on to NewProjectForm, so both dialogs read and write
		/// through one service.
		/// </summary>
		private MicroManager.ServiceLibrary.ProjectService projectService = null;

		public ManageProjectsForm(MicroManager.ServiceLibrary.ProjectService projectService)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// This must be set before initListBoxProjects, which queries the service, and that
			// call in turn needs the list box created by InitializeComponent.
			this.projectService = projectService;
			initListBoxProjects();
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
			this.listBoxProjects = new System.Windows.Forms.ListBox();
			this.groupBoxProjects = new System.Windows.Forms.GroupBox();
			this.groupBoxProjectSettings = new System.Windows.Forms.GroupBox();
			this.checkBoxProjectEnabled = new System.Windows.Forms.CheckBox();
			this.textBoxProjectDescription = new System.Windows.Forms.TextBox();
			this.labelProjectDescription = new System.Windows.Forms.Label();
			this.textBoxProjectBusinessCode = new System.Windows.Forms.TextBox();
			this.labelBusinessCode = new System.Windows.Forms.Label();
			this.textBoxProjectName = new System.Windows.Forms.TextBox();
			this.labelProjectName = new System.Windows.Forms.Label();
			this.buttonNewProject = new System.Windows.Forms.Button();
			this.groupBoxProjects.SuspendLayout();
			this.groupBoxProjectSettings.SuspendLayout();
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
			// listBoxProjects
			// 
			this.listBoxProjects.Location = new System.Drawing.Point(8, 16);
			this.listBoxProjects.Name = "listBoxProjects";
			this.listBoxProjects.Size = new System.Drawing.Size(120, 199);
			this.listBoxProjects.Sorted = true;
			this.listBoxProjects.TabIndex = 2;
			this.listBoxProjects.SelectedIndexChanged += new System.EventHandler(this.listBoxProjects_SelectedIndexChanged);
			// 
			// groupBoxProjects
			// 
			this.groupBoxProjects.Controls.Add(this.listBoxProjects);
			this.groupBoxProjects.Location = new System.Drawing.Point(8, 0);
			this.groupBoxProjects.Name = "groupBoxProjects";
			this.groupBoxProjects.Size = new System.Drawing.Size(136, 224);
			this.groupBoxProjects.TabIndex = 11;
			this.groupBoxProjects.TabStop = false;
			this.groupBoxProjects.Text = "Projects";
			// 
			// groupBoxProjectSettings
			// 
			this.groupBoxProjectSettings.Controls.Add(this.checkBoxProjectEnabled);
			this.groupBoxProjectSettings.Controls.Add(this.textBoxProjectDescription);
			this.groupBoxProjectSettings.Controls.Add(this.labelProjectDescription);
			this.groupBoxProjectSettings.Controls.Add(this.textBoxProjectBusinessCode);
			this.groupBoxProjectSettings.Controls.Add(this.labelBusinessCode);
			this.groupBoxProjectSettings.Controls.Add(this.textBoxProjectName);
			this.groupBoxProjectSettings.Controls.Add(this.labelProjectName);
			this.groupBoxProjectSettings.Location = new System.Drawing.Point(152, 0);
			this.groupBoxProjectSettings.Name = "groupBoxProjectSettings";
			this.groupBoxProjectSettings.Size = new System.Drawing.Size(344, 224);
			this.groupBoxProjectSettings.TabIndex = 12;
			this.groupBoxProjectSettings.TabStop = false;
			this.groupBoxProjectSettings.Text = "Project Settings";
			this.groupBoxProjectSettings.Leave += new System.EventHandler(this.groupBoxProjectSettings_Leave);
			// 
			// checkBoxProjectEnabled
			// 
			this.checkBoxProjectEnabled.Location = new System.Drawing.Point(16, 160);
			this.checkBoxProjectEnabled.Name = "checkBoxProjectEnabled";
			this.checkBoxProjectEnabled.TabIndex = 17;
			this.checkBoxProjectEnabled.Text = "Enabled";
			// 
			// textBoxProjectDescription
			// 
			this.textBoxProjectDescription.Location = new System.Drawing.Point(100, 80);
			this.textBoxProjectDescription.Multiline = true;
			this.textBoxProjectDescription.Name = "textBoxProjectDescription";
			this.textBoxProjectDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxProjectDescription.Size = new System.Drawing.Size(240, 72);
			this.textBoxProjectDescription.TabIndex = 16;
			this.textBoxProjectDescription.Text = "";
			// 
			// labelProjectDescription
			// 
			this.labelProjectDescription.Location = new System.Drawing.Point(12, 80);
			this.labelProjectDescription.Name = "labelProjectDescription";
			this.labelProjectDescription.TabIndex = 15;
			this.labelProjectDescription.Text = "Description:";
			// 
			// textBoxProjectBusinessCode
			// 
			this.textBoxProjectBusinessCode.Location = new System.Drawing.Point(100, 56);
			this.textBoxProjectBusinessCode.Name = "textBoxProjectBusinessCode";
			this.textBoxProjectBusinessCode.Size = new System.Drawing.Size(240, 20);
			this.textBoxProjectBusinessCode.TabIndex = 14;
			this.textBoxProjectBusinessCode.Text = "";
			// 
			// labelBusinessCode
			// 
			this.labelBusinessCode.Location = new System.Drawing.Point(12, 56);
			this.labelBusinessCode.Name = "labelBusinessCode";
			this.labelBusinessCode.TabIndex = 13;
			this.labelBusinessCode.Text = "Business Code:";
			// 
			// textBoxProjectName
			// 
			this.textBoxProjectName.Location = new System.Drawing.Point(100, 32);
			this.textBoxProjectName.Name = "textBoxProjectName";
			this.textBoxProjectName.Size = new System.Drawing.Size(240, 20);
			this.textBoxProjectName.TabIndex = 12;
			this.textBoxProjectName.Text = "";
			// 
			// labelProjectName
			// 
			this.labelProjectName.Location = new System.Drawing.Point(12, 32);
			this.labelProjectName.Name = "labelProjectName";
			this.labelProjectName.Size = new System.Drawing.Size(40, 23);
			this.labelProjectName.TabIndex = 11;
			this.labelProjectName.Text = "Name:";
			// 
			// buttonNewProject
			// 
			this.buttonNewProject.Location = new System.Drawing.Point(16, 232);
			this.buttonNewProject.Name = "buttonNewProject";
			this.buttonNewProject.TabIndex = 13;
			this.buttonNewProject.Text = "New Project";
			this.buttonNewProject.Click += new System.EventHandler(this.buttonNewProject_Click);
			// 
			// ManageProjectsForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(498, 265);
			this.Controls.Add(this.buttonNewProject);
			this.Controls.Add(this.groupBoxProjects);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupBoxProjectSettings);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageProjectsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage Projects";
			this.groupBoxProjects.ResumeLayout(false);
			this.groupBoxProjectSettings.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void initListBoxProjects()
		{
			listBoxProjects.Items.Clear();
			listBoxProjects.ValueMember = "Id";
			// Only the display text comes from Name; the items remain Project objects, which the
			// sync methods cast back.
			listBoxProjects.DisplayMember = "Name";			
			listBoxProjects.Items.AddRange((Project[])projectService.getAllProjects().ToArray(typeof(Project)));
		}

		private void listBoxProjects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			synchListBoxToProjectSettings();
		}

		private void synchListBoxToProjectSettings()
		{
			if (listBoxProjects.SelectedItem == null)
			{
				return;
			}
			textBoxProjectName.Text = ((Project)listBoxProjects.SelectedItem).Name;
			textBoxProjectBusinessCode.Text = ((Project)listBoxProjects.SelectedItem).BusinessId;
			textBoxProjectDescription.Text = ((Project)listBoxProjects.SelectedItem).Description;
			checkBoxProjectEnabled.Checked = ((Project)listBoxProjects.SelectedItem).Enabled;
		}

		private void saveFormChanges()
		{
			// Every listed project is sent to updateProject, whether or not it was edited; with an
			// empty list nothing is sent.
			foreach (Project project in listBoxProjects.Items)
			{
				projectService.updateProject(project);
			}
		}

		/// <summary>
		/// Enter clicks OK while focus may still be in the settings group, so the edits are copied
		/// to the selected item here as well.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			synchProjectSettingsValuesToListBoxItems();
			saveFormChanges();
			// Cancel skips saveFormChanges, yet values already copied on Leave stay in the Project
			// objects held by the list.
			this.Close();
		}

		private void groupBoxProjectSettings_Leave(object sender, System.EventArgs e)
		{
			synchProjectSettingsValuesToListBoxItems();
		}

		private void synchProjectSettingsValuesToListBoxItems()
		{
			if (listBoxProjects.SelectedItem == null)
			{
				return;
			}
			((Project)listBoxProjects.SelectedItem).Name = textBoxProjectName.Text;
			((Project)listBoxProjects.SelectedItem).BusinessId = textBoxProjectBusinessCode.Text;
			((Project)listBoxProjects.SelectedItem).Description = textBoxProjectDescription.Text;
			((Project)listBoxProjects.SelectedItem).Enabled = checkBoxProjectEnabled.Checked;
		}

		private void buttonNewProject_Click(object sender, System.EventArgs e)
		{
			NewProjectForm newProjectForm = new NewProjectForm(this.projectService);
			newProjectForm.ShowDialog();
			// A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
			// released here.
			newProjectForm.Dispose();
			// Reloads whatever the dialog returned, so a project saved by NewProjectForm appears
			// in the list.
			initListBoxProjects();
		}
	}
}
