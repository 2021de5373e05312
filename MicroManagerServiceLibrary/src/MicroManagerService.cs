/*
 * MicroManagerService times one activity in memory and holds the application settings.
 * startActivity records a start time, and stopActivity records a stop time and returns a new
 * Activity that spans the two. The settings object is created with its defaults and has an empty
 * handler attached to its error event.
 */
using System;

namespace MicroManager.ServiceLibrary
{

    public class MicroManagerService
    {

        /// <summary>
        /// Both times start as the construction time, so calling stopActivity without startActivity
        /// gives an activity that began when the service was created.
        /// </summary>
        private DateTime lastStartTime = DateTime.Now;
        private DateTime lastStopTime = DateTime.Now;

        private MicroManagerAppSettings settings = null;
        private string settingsFile = null;

        public MicroManagerService()
        {
            settings = new MicroManagerAppSettings();

            // The attached handler does nothing, so settings errors raised through this event are
            // not acted on here.
            settings.SettingsEvent += new AppSettingsBase.AppSettingsEventHander(settings_SettingsEvent);
        }

        #region Service methods

        public void startActivity()
        {
            lastStartTime = DateTime.Now;
        }

        public Activity stopActivity()
        {
            lastStopTime = DateTime.Now;
            Activity activity = new Activity();
            activity.StartTime = lastStartTime;
            activity.EndTime = lastStopTime;
            return activity;
        }

        #endregion Service methods

        #region Access and utility methods

        private void settings_SettingsEvent(object o, AppSettingsEventArgs e)
        {
        }

        #endregion Access and utility methods

        #region Getters and Setters

        public MicroManagerAppSettings Settings
        {
            get
            {
                return this.settings;
            }

        }

        public string SettingsFile
        {
            get
            {
                return this.settingsFile;
            }
            set
            {
                settingsFile = value;
            }
        }


        #endregion Getters and Setters
    }
}
