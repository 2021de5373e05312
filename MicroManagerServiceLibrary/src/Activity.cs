/*
 * Activity is a plain holder for one timed work entry: an id, start and end times, the id of its
 * project, a description and an optional Project object. The services and report builders read
 * EndTime to decide which year, month and day an entry counts toward.
 */
using System;

namespace MicroManager.ServiceLibrary
{
    public class Activity
    {

        private long id;
        private DateTime startTime;
        private DateTime endTime;
        private long projectId;
        /// <summary>
        /// This field is not filled when an activity is mapped from storage, which carries only
        /// ProjectId; ActivityService.getAllActivities fills it with a lookup by ProjectId.
        /// </summary>
        private Project project;
        private string description;

        #region Contructors

        public Activity()
        {
        }

        #endregion Contructors

        #region Getters and Setters

        public long Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                this.endTime = value;
            }
        }

        public long ProjectId
        {
            get
            {
                return this.projectId;
            }
            set
            {
                this.projectId = value;
            }
        }

        public Project Project
        {
            get
            {
                return this.project;
            }
            set
            {
                this.project = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        #endregion Getters and Setters

        /// <summary>
        /// The description is returned as it stands, so an activity with no description gives null
        /// here.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
    }
}
