using System;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices; // DllImport, Marshal
using MicroManager.ServiceLibrary;

namespace MicroManagerForms
{
	/// <summary>
	/// MicroManager windows application implemented C# and the .NET Framework.
	/// </summary>
	public class MainApplication
	{
		/// <summary>
		/// The name of the file where preferences will be saved and loaded.
		/// </summary>
		private const string SETTINGS_FILE = @"settings.xml";

		/// <summary>
		/// The MicroManager Service layer object
		/// </summary>
		private MicroManagerService microManagerService = null;

		/// <summary>
		/// The Activity Service layer object
		/// </summary>
		private ActivityService activityService = null;
		
		/// <summary>
		/// The Project Service layer object
		/// </summary>
		private ProjectService projectService = null;
	
		/// <summary>
		/// In the constructor, we will create the data layer objects
		/// and read in the user settings
		/// </summary>
		public MainApplication()
		{
			this.microManagerService = new MicroManagerService();
			this.activityService     = new ActivityService();
			this.projectService      = new ProjectService();
			// SettingsFile must be set before MainForm is built. The form loads and saves settings
			// through this path.
			this.microManagerService.SettingsFile = SETTINGS_FILE;
			this.microManagerService.Settings.Load( SETTINGS_FILE );
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			MainApplication app = new MainApplication();
			MainForm mainForm = new MainForm( app.microManagerService, app.activityService, app.projectService );

			if(app.microManagerService.Settings.PromptAtStartupEnabled)
			{
				// Closing the window only hides it, so this loop also ends only through
				// Application.Exit.
				Application.Run( mainForm );
			}
			else
			{
				// The constructor's hideAppUntilNextInterval sets the timer from
				// PromptIntervalEnabled. Here it is started explicitly because no form is shown.
				mainForm.initTimer();
				// Without a form argument the message loop runs with the window hidden. It ends
				// only through Application.Exit.
				Application.Run();
			}
		}
	}

	/// <summary>
	/// MicroManager main GUI form.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Constants

		/// <summary>
		/// The ASCII Carraige Return char
		/// </summary>
		private const char ENTER_KEY_CHAR = (char) 13;

		/// <summary>
		/// Indicates whether MicroManager should flash its window in the
		/// Windows Taskbar to grab the attention of the user.
		/// </summary>
		private const bool FLASH_TASKBAR = true;

		/// <summary>
		/// Used with WndProc to capture the QueryEndSession message for Windows XP and up.
		/// </summary>
		public const int WM_QUERYENDSESSION = 0x0011;
		
		/// <summary>
		/// Used with WndProc to capture the EndSession message for Windows XP and up.
		/// </summary>
		public const int WM_ENDSESSION = 0x0016;
		#endregion //Constants

		#region Form Elements

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ComboBox comboBoxActivityHistory;
		private System.Windows.Forms.TextBox textBoxActivity;
		private System.Windows.Forms.ComboBox comboBoxProjects;
		private System.Windows.Forms.Button buttonSaveActivity;
		private System.Timers.Timer timer1;
		public  System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu systrayContextMenu;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemSystrayExit;
		private System.Windows.Forms.MenuItem menuItemSystrayAbout;
		private System.Windows.Forms.MenuItem menuItemSystrayOpen;
		private System.Windows.Forms.MenuItem menuItemExport;
		private System.Windows.Forms.Button buttonProjectQuickAdd;
		private System.Windows.Forms.ToolTip toolTipProjectQuickAdd;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItemOptions;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemManageProjects;
		private System.Windows.Forms.MenuItem menuItemManageActivities;
		private System.Windows.Forms.MenuItem menuItemSystrayManageProjects;
		private System.Windows.Forms.MenuItem menuItemSystrayManageActivities;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.MenuItem menuItem5;
		#endregion

		#region Win32 API Functions

		/// <summary>
		/// Win32 Flash Window API function
		/// </summary>
		/// <param name="pfwi">The flash window structure</param>
		[DllImport("user32.dll")]public static extern int FlashWindowEx(ref FLASHWINFO pfwi);  

		/// <summary>
		/// System flags for the FLASHWINFO structure
		/// </summary>
		public enum FLASHWINFOFLAGS : int
		{
			FLASHW_STOP = 0,
			FLASHW_CAPTION = 0x00000001,
			FLASHW_TRAY = 0x00000002,
			FLASHW_ALL = (FLASHW_CAPTION | FLASHW_TRAY),
			FLASHW_TIMER = 0x00000004,
			FLASHW_TIMERNOFG = 0x0000000C,
		}

		/// <summary>
		/// Structure used by Windows API function FlashWindowEx to flash the MicroManager window
		/// </summary>
		public struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd; 
			public int dwFlags; 
			public uint uCount; 
			public int dwTimeout;
		}

		/// <summary>
		/// Registers a global hotkey
		/// </summary>
		/// <param name="hWnd">Parent window handle</param>
		/// <param name="id">Unique ID for the hotkey</param>
		/// <param name="fsModifiers">Hotkey modifier keys (ctrl, alt, shift, win)</param>
		/// <param name="vlc">Virtual key code of hotkey</param>
		[DllImport("user32.dll")]public static extern bool RegisterHotKey( IntPtr hWnd, 
			Int32 id, Int32 fsModifiers, Int32 vlc);

		/// <summary>
		/// Unregisters a global hotkey
		/// </summary>
		/// <param name="hWnd">Parent window handle</param>
		/// <param name="id">Unique ID of hotkey</param>
		[DllImport("user32.dll")]public static extern bool UnregisterHotKey( IntPtr hWnd, 
			Int32 id );
		#endregion
		
		#region Variable declarations

		/// <summary>
		/// Is true if the application is shutting down
		/// </summary>
		private bool isApplicationShuttingDown = false;

		/// <summary>
		/// The MicroManager service layer object
		/// </summary>
		private MicroManagerService microManagerService = null;

		/// <summary>
		/// The Activity service layer object
		/// </summary>
		private ActivityService activityService = null;
		
		/// <summary>
		/// The Project service layer object
		/// </summary>
		private ProjectService projectService = null;
		#endregion //Variable declarations

		#region Constructors

		/// <summary>
		/// In the constructor, we will load the local user settings
		/// and the list of Activity entries found in the data file
		/// </summary>
		/// <param name="mService">The MicroManager service layer object to use.</param>
		/// <param name="aService">The Activity service layer object to use.</param>
		/// <param name="pService">The Project service layer object to use.</param>
		public MainForm( MicroManagerService mService, ActivityService aService, ProjectService pService )
		{
			// Controls and timer1 must exist before the settings below are applied to them.
			InitializeComponent();
			this.toolTipProjectQuickAdd.SetToolTip( this.buttonProjectQuickAdd, "Add Project" );
			this.microManagerService = mService;
			this.activityService = aService;
			this.projectService = pService;
			this.loadUserPreferences();
			this.updateActivityHistoryList();
			this.initProjectList();
			// The first activity's start time is the moment the form is built.
			this.saveNextActivityStartTime();
			if( !this.microManagerService.Settings.PromptAtStartupEnabled)
			{
				this.hideAppUntilNextInterval();
			}
		}
		#endregion //Constructors

		#region General Methods

		/// <summary>
		/// Loads and configures the active window based on the user settings
		/// </summary>
		private void loadUserPreferences()
		{
			if( this.microManagerService.Settings.Load( this.microManagerService.SettingsFile ) )
			{
				// set prompt interval time on the timer
				this.timer1.Interval = this.microManagerService.Settings.PromptInterval;

				// show/hide the activity history dropdown
				this.comboBoxActivityHistory.Visible = this.microManagerService.Settings.RememberActivityHistoryEnabled;

				// set the number of items to display in the dropdown
				this.comboBoxActivityHistory.MaxDropDownItems = this.microManagerService.Settings.MaxActivityHistoryCount;

			}
			else
			{
				// set default values, since loading the settings failed
				setDefaultPreferences();
			}
			// The hotkey is registered whether settings loaded or defaults were used. This also
			// creates the window handle it binds to.
			RegisterAppHotKey();
		}

		/// <summary>
		/// Reloads the application settings and configures the application.
		/// </summary>
		private void reloadAppSettings()
		{
			// set the timer enabled flag to the value from Settings
			this.timer1.Enabled = this.microManagerService.Settings.PromptIntervalEnabled;

			// get the prompt interval time from Settings
			this.timer1.Interval = this.microManagerService.Settings.PromptInterval;

			// restore the state of the activity history checkbox from settings
			this.comboBoxActivityHistory.Visible = this.microManagerService.Settings.RememberActivityHistoryEnabled;

			// restore the state of the max activity history dropdown from settings
			this.comboBoxActivityHistory.MaxDropDownItems = this.microManagerService.Settings.MaxActivityHistoryCount;

			// The list is rebuilt because the remember flag or maximum count may have changed.
			this.updateActivityHistoryList();

			// The old registration is removed first so the same id can be registered with the keys
			// now in settings.
			this.UnregisterAppHotKey();
			this.RegisterAppHotKey();
		}

		/// <summary>
		/// Default preferences if loading settings.xml fails.
		/// </summary>
		private void setDefaultPreferences()
		{
			// set prompt interval time on the timer
			this.microManagerService.Settings.PromptInterval = this.timer1.Interval;

			// PromptInterval above took the timer's designer value, 1,800,000 ms, which is 30
			// minutes.
			this.microManagerService.Settings.PromptIntervalEnabled = true;
			// Twenty matches the designer's MaxDropDownItems for the history list.
			this.microManagerService.Settings.MaxActivityHistoryCount = 20;
			// Defaults are written back so the next Load finds a settings file.
			saveUserPreferences();
		}

		/// <summary>
		/// Saves the user preferences to the settings file
		/// </summary>
		private void saveUserPreferences()
		{
			this.microManagerService.Settings.SaveAppSettings( this.microManagerService.SettingsFile );
		}

		/// <summary>
		/// Saves out the start time of an activity using the MicroManager service layer
		/// </summary>   
		private void saveNextActivityStartTime()
		{
			this.microManagerService.startActivity();
		}
		#endregion //General Methods

		#region Windows Form Designer generated code				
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemExport = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemManageProjects = new System.Windows.Forms.MenuItem();
			this.menuItemManageActivities = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.comboBoxActivityHistory = new System.Windows.Forms.ComboBox();
			this.textBoxActivity = new System.Windows.Forms.TextBox();
			this.comboBoxProjects = new System.Windows.Forms.ComboBox();
			this.buttonSaveActivity = new System.Windows.Forms.Button();
			this.timer1 = new System.Timers.Timer();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.systrayContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemSystrayOpen = new System.Windows.Forms.MenuItem();
			this.menuItemSystrayManageProjects = new System.Windows.Forms.MenuItem();
			this.menuItemSystrayManageActivities = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemSystrayAbout = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemSystrayExit = new System.Windows.Forms.MenuItem();
			this.buttonProjectQuickAdd = new System.Windows.Forms.Button();
			this.toolTipProjectQuickAdd = new System.Windows.Forms.ToolTip(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemTools,
																					  this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemExport,
																						 this.menuItemExit});
			this.menuItemFile.Text = "&File";
			// 
			// menuItemExport
			// 
			this.menuItemExport.Index = 0;
			this.menuItemExport.Text = "&Export...";
			this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 1;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.Index = 1;
			this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemManageProjects,
																						  this.menuItemManageActivities,
																						  this.menuItemOptions});
			this.menuItemTools.Text = "&Tools";
			// 
			// menuItemManageProjects
			// 
			this.menuItemManageProjects.Index = 0;
			this.menuItemManageProjects.Text = "Manage &Projects";
			this.menuItemManageProjects.Click += new System.EventHandler(this.menuItemManageProjects_Click);
			// 
			// menuItemManageActivities
			// 
			this.menuItemManageActivities.Index = 1;
			this.menuItemManageActivities.Text = "Manage &Activities";
			this.menuItemManageActivities.Click += new System.EventHandler(this.menuItemManageActivities_Click);
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Index = 2;
			this.menuItemOptions.Text = "&Options...";
			this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 2;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemAbout});
			this.menuItemHelp.Text = "&Help";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 0;
			this.menuItemAbout.Text = "&About MicroManager";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// comboBoxActivityHistory
			// 
			this.comboBoxActivityHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxActivityHistory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxActivityHistory.DropDownWidth = 288;
			this.comboBoxActivityHistory.Location = new System.Drawing.Point(0, 5);
			this.comboBoxActivityHistory.MaxDropDownItems = 20;
			this.comboBoxActivityHistory.Name = "comboBoxActivityHistory";
			this.comboBoxActivityHistory.Size = new System.Drawing.Size(288, 21);
			this.comboBoxActivityHistory.TabIndex = 0;
			this.comboBoxActivityHistory.SelectedIndexChanged += new System.EventHandler(this.comboBoxActivityHistory_SelectedIndexChanged);
			// 
			// textBoxActivity
			// 
			this.textBoxActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxActivity.Location = new System.Drawing.Point(0, 32);
			this.textBoxActivity.Multiline = true;
			this.textBoxActivity.Name = "textBoxActivity";
			this.textBoxActivity.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxActivity.Size = new System.Drawing.Size(288, 80);
			this.textBoxActivity.TabIndex = 1;
			this.textBoxActivity.Text = "";
			// 
			// comboBoxProjects
			// 
			this.comboBoxProjects.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxProjects.DropDownWidth = 256;
			this.comboBoxProjects.Location = new System.Drawing.Point(32, 120);
			this.comboBoxProjects.MaxDropDownItems = 100;
			this.comboBoxProjects.Name = "comboBoxProjects";
			this.comboBoxProjects.Size = new System.Drawing.Size(256, 21);
			this.comboBoxProjects.Sorted = true;
			this.comboBoxProjects.TabIndex = 2;
			// 
			// buttonSaveActivity
			// 
			this.buttonSaveActivity.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonSaveActivity.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonSaveActivity.Location = new System.Drawing.Point(105, 152);
			this.buttonSaveActivity.Name = "buttonSaveActivity";
			this.buttonSaveActivity.Size = new System.Drawing.Size(83, 24);
			this.buttonSaveActivity.TabIndex = 3;
			this.buttonSaveActivity.Text = "Save Activity";
			this.buttonSaveActivity.Click += new System.EventHandler(this.buttonSaveActivity_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 1800000;
			this.timer1.SynchronizingObject = this;
			this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.systrayContextMenu;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "MicroManager";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// systrayContextMenu
			// 
			this.systrayContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItemSystrayOpen,
																							   this.menuItemSystrayManageProjects,
																							   this.menuItemSystrayManageActivities,
																							   this.menuItem4,
																							   this.menuItemSystrayAbout,
																							   this.menuItem5,
																							   this.menuItemSystrayExit});
			// 
			// menuItemSystrayOpen
			// 
			this.menuItemSystrayOpen.Index = 0;
			this.menuItemSystrayOpen.Text = "Open MicroManager";
			this.menuItemSystrayOpen.Click += new System.EventHandler(this.menuItemSystrayOpen_Click);
			// 
			// menuItemSystrayManageProjects
			// 
			this.menuItemSystrayManageProjects.Index = 1;
			this.menuItemSystrayManageProjects.Text = "Manage &Projects";
			this.menuItemSystrayManageProjects.Click += new System.EventHandler(this.menuItemSystrayManageProjects_Click);
			// 
			// menuItemSystrayManageActivities
			// 
			this.menuItemSystrayManageActivities.Index = 2;
			this.menuItemSystrayManageActivities.Text = "Manage &Activities";
			this.menuItemSystrayManageActivities.Click += new System.EventHandler(this.menuItemSystrayManageActivities_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "-";
			// 
			// menuItemSystrayAbout
			// 
			this.menuItemSystrayAbout.Index = 4;
			this.menuItemSystrayAbout.Text = "About...";
			this.menuItemSystrayAbout.Click += new System.EventHandler(this.menuItemSystrayAbout_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 5;
			this.menuItem5.Text = "-";
			// 
			// menuItemSystrayExit
			// 
			this.menuItemSystrayExit.Index = 6;
			this.menuItemSystrayExit.Text = "Exit MicroManager";
			this.menuItemSystrayExit.Click += new System.EventHandler(this.menuItemSystrayExit_Click);
			// 
			// buttonProjectQuickAdd
			// 
			this.buttonProjectQuickAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonProjectQuickAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonProjectQuickAdd.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.buttonProjectQuickAdd.Image = ((System.Drawing.Image)(resources.GetObject("buttonProjectQuickAdd.Image")));
			this.buttonProjectQuickAdd.Location = new System.Drawing.Point(4, 120);
			this.buttonProjectQuickAdd.Name = "buttonProjectQuickAdd";
			this.buttonProjectQuickAdd.Size = new System.Drawing.Size(23, 23);
			this.buttonProjectQuickAdd.TabIndex = 5;
			this.buttonProjectQuickAdd.Click += new System.EventHandler(this.buttonProjectQuickAdd_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 166);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(292, 22);
			this.statusBar1.TabIndex = 6;
			// 
			// MainForm
			// 
			this.AcceptButton = this.buttonSaveActivity;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 188);
			this.Controls.Add(this.buttonSaveActivity);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.buttonProjectQuickAdd);
			this.Controls.Add(this.comboBoxProjects);
			this.Controls.Add(this.textBoxActivity);
			this.Controls.Add(this.comboBoxActivityHistory);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "MicroManager";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(MainForm_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Form Event Handlers

        /// <summary>
        /// Show the window saving the last task.
        /// </summary>    
		private void promptUserForActivity()
		{
			promptUserForActivity(false);
		}
		
        /// <summary>
        /// Show the window saving the last task.
        /// </summary>      
		private void promptUserForActivity(bool doFlash)
		{
			// disable while the window is open
			this.timer1.Enabled = false;
			if(doFlash)
			{
				this.Visible = true;
				// The window is shown minimized and flashed instead of popping up over whatever
				// the user is doing.
				this.WindowState = FormWindowState.Minimized;
				FLASHWINFO fi = new FLASHWINFO();
				// FlashWindowEx needs the marshalled size of the struct. It is 20 bytes in a
				// 32-bit process and 32 in a 64-bit one because of IntPtr alignment.
				fi.cbSize = Convert.ToUInt32(Marshal.SizeOf(typeof(FLASHWINFO)));
				fi.hwnd = this.Handle;
				// FLASHW_ALL (0x3) | FLASHW_TIMERNOFG (0xC) = 0xF. Caption and tray button flash
				// until the window comes to the foreground. A zero timeout uses the default rate.
				fi.dwFlags = (int)(FLASHWINFOFLAGS.FLASHW_ALL | FLASHWINFOFLAGS.FLASHW_TIMERNOFG);
				fi.dwTimeout = 0;
				FlashWindowEx(ref fi);  //Flash the form
			}
			else
			{
				this.Visible = true;
			}
		}

        /// <summary>
        /// Event handler for the Save button
        /// </summary>
        private void buttonSaveActivity_Click(object sender, System.EventArgs e)
        {
            saveActivity();
        }

        /// <summary>
        /// Main function call when save the activity
        /// </summary>
        private void saveActivity()
        {
            // A project must be selected. With no enabled project nothing is stored, and the
            // current activity goes on.
            if (this.comboBoxProjects.SelectedItem == null)
            {
                MessageBox.Show(this, "Please select a project for this activity", "Select Project", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Stop the current activity
            Activity activity = this.microManagerService.stopActivity();

            // Set the description and project on the new activity object
            activity.Description = this.textBoxActivity.Text;
            activity.ProjectId = ((Project)this.comboBoxProjects.SelectedItem).Id;

            // Save the current activity
            this.activityService.createActivity(activity);
            this.updateActivityHistoryList();

            // check to see if the application is closing
            if (this.isApplicationShuttingDown)
            {
                // On the shutdown path no new activity is started, so the saved one is the last
                // recorded.
                ShutDownFinalize();
            }
            else
            {
                // hide the window until the next interval
                this.hideAppUntilNextInterval();

                // clear the description and reactivate the timer
                if (this.microManagerService.Settings.ShowLastActivityEnteredEnabled)
                {
                    // The last description is kept but selected, so typing replaces it while Enter
                    // saves it again.
                    this.textBoxActivity.SelectAll();
                    foreach (Activity item in this.comboBoxActivityHistory.Items)
                    {
                        if (item.Description == this.textBoxActivity.Text)
                        {
                            // Setting SelectedItem raises SelectedIndexChanged. That copies the
                            // stored description back and reselects that activity's project.
                            this.comboBoxActivityHistory.SelectedItem = item;
                        }
                    }
                }
                else
                {
                    this.textBoxActivity.Clear();
                    this.textBoxActivity.Focus();
                }

                this.microManagerService.startActivity();
            }
        }      

        /// <summary>
        /// Load up the Activity History list using objects from activityService
        /// If the item already exists, do not add it.
        /// </summary>
        private void updateActivityHistoryList()
        {
            this.comboBoxActivityHistory.DisplayMember = "Description";
            this.comboBoxActivityHistory.ValueMember = "Id";

            ArrayList activityHistory = this.activityService.getAllActivities();
            // The list is reversed so the last entries from the service come first and win the
            // duplicate check.
            activityHistory.Reverse();
            this.comboBoxActivityHistory.Items.Clear();

            int dropDownItems = 0;
            int maxDropDownItems;
            bool dropDownItemFound;
            foreach (Activity item in activityHistory)
            {
                // With history off the limit is 0. The check below then stops after the first
                // distinct item is added.
                maxDropDownItems = 0;
                if (this.microManagerService.Settings.RememberActivityHistoryEnabled)
                {
                    maxDropDownItems = this.microManagerService.Settings.MaxActivityHistoryCount;
                }
                dropDownItemFound = false;
                foreach (Activity itemFound in this.comboBoxActivityHistory.Items)
                {
                    // Duplicates are judged by exact, case-sensitive description only. The same
                    // text under two projects appears once, as the first one met.
                    if (item.Description.Equals(itemFound.Description))
                    {
                        dropDownItemFound = true;
                    }
                }
                if (!dropDownItemFound)
                {
                    this.comboBoxActivityHistory.Items.Add(item);
                    dropDownItems++;
                }

                // Duplicates still count toward the stop check. For example, with a limit of 20,
                // the loop ends once 20 distinct descriptions are in the list, however many
                // repeats were skipped.
                if (dropDownItems >= maxDropDownItems)
                {
                    break;
                }
            }
        }

		/// <summary>
		/// Hides the window and resets the timer until the next prompt.
		/// </summary>
		private void hideAppUntilNextInterval()
		{
			this.Hide();
			// The timer restarts here only when PromptIntervalEnabled is set.
			this.timer1.Enabled = this.microManagerService.Settings.PromptIntervalEnabled;
		}

		/// <summary>
		/// handler for the Exit menu item
		/// </summary>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			ShutDown( true );
		}

		/// <summary>
		/// handler to listen for form's closing event when the user
		/// clicks the x, or alt+q
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is cancelled for every close but the one ShutDownFinalize starts, so the close
			// box only hides the window. The window and its handle, which owns the hotkey
			// registration, stay alive.
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Intercepts a Windows Message (WndProc) and hides or shows
		/// the main window.
		/// </summary>
		/// <param name="m">Any msg, but only checks against the hotkey
		/// message and WM_QUERYENDSESSION</param>
		protected override void WndProc(ref System.Windows.Forms.Message m) 
		{
            // 0x0312 is WM_HOTKEY. Only one hotkey is registered on this window, so any such
            // message toggles it. The timer is not disabled here, unlike promptUserForActivity.
            if (m.Msg == 0x0312) // WM_HOTKEY
			{   
				// show or hide the main window in response to the
                // application hotkey
                this.Visible = !this.Visible;
			}
            base.WndProc(ref m);

            // Shut down when Windows asks to end the session
            if (m.Msg == WM_QUERYENDSESSION)
            {
                // Passing false honours PromptAtCloseEnabled here, unlike the menu exits. It runs
                // after base.WndProc so default handling of the message comes first.
                ShutDown(false);
                // The cancelled Closing refused the end of the session; it is allowed once the
                // shutdown is done, and refused only while the last activity is still to be saved.
                m.Result = (IntPtr)(this.isApplicationShuttingDown ? 0 : 1);
            }		
        }
		
		/// <summary>
		/// Shutdown MicroManager and release resources.
		/// </summary>
		/// <param name="ignorePrompAtCloseFlag">Set to true if ignoring the 
		/// MicroManager Options PromptAtClose setting.</param>
		private void ShutDown( bool ignorePrompAtCloseFlag )
		{
			if(this.microManagerService.Settings.PromptAtCloseEnabled && !ignorePrompAtCloseFlag)
			{
				string caption = "Save Last Activity?";
				string message = "MicroManager is closing.  Would you like to save your last activity?";					
				if( MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==  System.Windows.Forms.DialogResult.Yes )
				{
					// This flag makes the next saveActivity finish the shutdown instead of hiding
					// the window and starting a new activity.
					this.isApplicationShuttingDown = true;
					this.promptUserForActivity();
				}
				else
				{
					ShutDownFinalize();
				}
			}
			else
			{
				ShutDownFinalize();
			}
		}

		/// <summary>
		/// Finalizes the shutdown of MicroManager and releases resources.
		/// </summary>
		private void ShutDownFinalize()
		{
			// The tray icon is hidden first so no icon lingers after exit.
			this.notifyIcon1.Visible = false;
			this.Hide();				
			// The hotkey is released while the window handle still exists.
			this.UnregisterAppHotKey();
			// Unhooked so that this close, and the one Application.Exit asks for, are not cancelled.
			this.Closing -= new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Close();				
			Application.Exit();
		}

		/// <summary>
		/// Bring up the UI to save the last activity from the notify icon
		/// in the system tray.
		/// </summary>
		private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
		{
			this.promptUserForActivity();
		}

        /// <summary>
        /// Save the Activity when the user presses Enter in the window
        /// </summary>
        private void MainForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ENTER_KEY_CHAR)
            {
                saveActivity();
                // Handled stops the Enter character from reaching the multiline text box.
                // KeyPreview lets the form see it first.
                e.Handled = true;
            }
        }
		
		/// <summary>
		/// Initialize the project dropdown list by getting the list
		/// of projects from the Service Layer.
		/// </summary>
		private void initProjectList()
		{
			comboBoxProjects.DisplayMember = "Name";
			comboBoxProjects.ValueMember = "Id";
			refreshProjectList();
		}

		/// <summary>
		/// Refreshes the Project comboBox and loads it with data from the 
		/// Project Service Layer.
		/// </summary>
		public void refreshProjectList()
		{
			comboBoxProjects.Items.Clear();
			ArrayList enabledProjects = this.projectService.getEnabledProjects();
		    Project[] projects = (Project[])enabledProjects.ToArray(typeof (Project));
            comboBoxProjects.Items.AddRange(projects);
			// The list is Sorted, so index 0 is first in sort order, not first from the service.
			// Nothing is selected when the list is empty.
			if(comboBoxProjects.Items.Count >= 1)
			{
				comboBoxProjects.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Exits the MicroManager application
		/// </summary>
		private void menuItemSystrayExit_Click(object sender, System.EventArgs e)
		{
			this.ShutDown( true );
		}

        /// <summary>
        /// Handler for opening MicroManager
        /// </summary>
        private void menuItemSystrayOpen_Click(object sender, System.EventArgs e)
        {
            this.promptUserForActivity();
        }

        /// <summary>
        /// Handles changes in the selected activity and loads
        /// the activity description and project.
        /// </summary>
        private void comboBoxActivityHistory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Activity activity = (Activity)this.comboBoxActivityHistory.SelectedItem;
            this.textBoxActivity.Text = activity.Description;
            this.comboBoxProjects.SelectedItem = this.projectService.findById(activity.ProjectId);
		}

		/// <summary>
		/// Handler for the Export menu item click.
		/// </summary>
		private void menuItemExport_Click(object sender, System.EventArgs e)
		{
			this.showExportWizard();
		}


		/// <summary>
		/// Load the export wizards
		/// </summary>
		private void showExportWizard()
		{
			ExportWizardForm exportWizard = new ExportWizardForm();
			exportWizard.ShowDialog(this);
		}

		/// <summary>
		/// For adding a new project 
		/// </summary>
		private void buttonProjectQuickAdd_Click(object sender, System.EventArgs e)
		{
			string newProjectName = InputBox("Enter new project name below.", "Project Quick Add", "Add Project Name Here");
			// Null or empty input adds nothing.
			if( newProjectName != null && newProjectName.Length > 0 )
			{
				Project project = new Project();
				project.Name = newProjectName;
				project.Enabled = true;
				project = projectService.createProject( project );
				// The list is rebuilt before selecting, so the new project is among the items.
				this.refreshProjectList();
				comboBoxProjects.SelectedItem = projectService.findById( project.Id );
			}
		}
 
		/// <summary>
		/// Shows an input dialog and returns the text entered.
		/// </summary>
		/// <param name="prompt">message string</param>
		/// <param name="title">title of dialog box</param>
		/// <param name="defaultValue">default text to use in the input box</param>
		/// <returns>The text entered by the user</returns>
		private static string InputBox(string prompt, string title, string defaultValue)
		{
			InputBoxDialog dialog = new InputBoxDialog();
			dialog.FormPrompt = prompt;
			dialog.FormCaption = title;
			dialog.DefaultValue = defaultValue;
			dialog.ShowDialog();
			string result = dialog.InputResponse;
			dialog.Close();
			return result;
		}

		/// <summary>
		/// Handler for Timer tick.
		/// </summary>
		private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The timer's SynchronizingObject is this form, so Elapsed runs on the UI thread and
			// may touch controls here. Flashing is asked for because this prompt arrives
			// unrequested.
			promptUserForActivity(true);
		}

        /// <summary>
        /// Handler for the main menu Tools -> Options menu item
        /// </summary>
        private void menuItemOptions_Click(object sender, System.EventArgs e)
        {
            this.showOptionsWindow();
        }

		/// <summary>
		/// Displays the OptionsForm.  
		/// </summary>
		private void showOptionsWindow()
		{
			OptionsForm optionsWindow = new OptionsForm( this.microManagerService.Settings );
			DialogResult result = optionsWindow.ShowDialog( this );
			if( result == System.Windows.Forms.DialogResult.OK )
			{
				this.microManagerService.Settings.SaveAppSettings( this.microManagerService.SettingsFile );
				this.reloadAppSettings();
			}
		}

		public bool promptAtStarupEnabled()
		{
			return microManagerService.Settings.PromptAtStartupEnabled;
        }

		public void initTimer()
		{
			this.timer1.Start();
		}

		/// <summary>
		/// Open the about form from the system tray context menu
		/// </summary>
		private void menuItemSystrayAbout_Click(object sender, System.EventArgs e)
		{
			this.openAboutForm();
		}

		/// <summary>
		/// Opens the about form
		/// </summary>
		private void openAboutForm()
		{
			AboutForm aboutForm = new AboutForm();
			aboutForm.ShowDialog(this);
		}

		/// <summary>
		/// Opens the about form from the main menu
		/// </summary>
		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			this.openAboutForm();
		}

		/// <summary>
		/// Open the manage projects form from the main menu.
		/// </summary>
		private void menuItemManageProjects_Click(object sender, System.EventArgs e)
		{
			openManageProjectsForm();
			// The list is refreshed after the dialog so enabled or renamed projects show.
			this.refreshProjectList();
		}

		/// <summary>
		/// Opens the manage projects form.
		/// </summary>
		private void openManageProjectsForm()
		{
			ManageProjectsForm form = new ManageProjectsForm( projectService );
			form.ShowDialog(this);
		}

		/// <summary>
		/// Register the application hot key.
		/// </summary>
		private void RegisterAppHotKey()
		{
			byte modifier = 0;
			// Modifiers are added rather than OR-ed. This gives the same result only when the two
			// settings hold different flags. For example, Alt 1 + Control 2 = 3, but the same flag
			// twice, 2 + 2, yields 4.
			modifier += this.microManagerService.Settings.HotKeyModifier1;
			modifier += this.microManagerService.Settings.HotKeyModifier2;
			byte character = this.microManagerService.Settings.HotKeyCharacter;
			// The hotkey id is this type's hash code. UnregisterAppHotKey computes the same
			// expression, so both must stay in step or the key cannot be released.
			RegisterHotKey(this.Handle, this.GetType().GetHashCode(), modifier, character );
		}

		/// <summary>
		/// Unregister the application hot key.
		/// </summary>
		private void UnregisterAppHotKey()
		{
			UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
		}

		/// <summary>
		/// Open the manage activities form from the main menu.
		/// </summary>
		private void menuItemManageActivities_Click(object sender, System.EventArgs e)
		{
			ManageActivitiesForm form = new ManageActivitiesForm( this.activityService, this.projectService );
			form.ShowDialog(this);
		}

		/// <summary>
		/// Opens the manage projects form from the system tray.
		/// </summary>
		private void menuItemSystrayManageProjects_Click(object sender, System.EventArgs e)
		{
			openManageProjectsForm();
			// The list is refreshed after the dialog so enabled or renamed projects show.
			this.refreshProjectList();
		}

		/// <summary>
		/// Opens the manage activities form from the system tray.
		/// </summary>
		private void menuItemSystrayManageActivities_Click(object sender, System.EventArgs e)
		{
			ManageActivitiesForm form = new ManageActivitiesForm( this.activityService, this.projectService );
			form.ShowDialog(this);
		}
		#endregion //Form Event Handlers
	}
}
