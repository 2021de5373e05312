namespace MicroManager.DataLibrary
{
    using System;
	
    /// <summary>
    /// A Data Transfer Object for the ACTIVITIES Table.
    /// </summary>
    public class ActivityDTO
    {
        public ActivityDTO()
        {
        }

        /// <summary>
        /// Id is the record key; update finds records by it, and new records get it from the DAO.
        /// </summary>
        private long id;
        private DateTime startTime;
        private DateTime endTime;
        /// <summary>
        /// Holds the Id of the project this activity is logged against.
        /// </summary>
        private long projectId;
        /// <summary>
        /// Holds free text; it is the last field on its line, so it reads back whole even when it
        /// contains the delimiter.
        /// </summary>
        private string description;
   
 
        /// <summary>
        /// The unique Activty ID.
        /// </summary>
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

        /// <summary>
        /// The Start Time of the Activty.
        /// </summary>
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

        /// <summary>
        /// The End Time of the Activty.
        /// </summary>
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

        /// <summary>
        /// The Identifier of the Project.
        /// </summary>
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
   
        /// <summary>
        /// The Activty Description.
        /// </summary>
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

    }
}
