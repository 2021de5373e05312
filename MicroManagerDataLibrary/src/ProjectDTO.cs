namespace MicroManager.DataLibrary
{
    using System;

    /// <summary>
    /// A Data Transfer Object for the PROJECTS Table.
    /// </summary>
    public class ProjectDTO
    {
        public ProjectDTO()
        {
        }

        /// <summary>
        /// Id is the record key; update and findById find projects by it, and create assigns it.
        /// </summary>
        private long id;
        /// <summary>
        /// Holds a string identifier kept apart from the numeric Id, with no uniqueness check here.
        /// </summary>
        private string businessId;
        private string name;
        private string description;
        /// <summary>
        /// False until set; the file stores it as True or False.
        /// </summary>
        private bool enabled;
        /// <summary>
        /// Set by ProjectDAO.create to the local time when the project is created.
        /// </summary>
        private DateTime createDate;
        /// <summary>
        /// Set by ProjectDAO.create to the local time when the project is created; update leaves it
        /// as the caller gave it.
        /// </summary>
        private DateTime lastModifiedDate;
   
 
        /// <summary>
        /// The unique Project ID.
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
        /// The Business ID of the Project, a String Identifier.
        /// </summary>
        public string BusinessId
        {
            get 
            {
                return this.businessId;
            }
            set 
            {
                this.businessId = value;
            }
        }
        
        /// <summary>
        /// The name or title of the Project.
        /// </summary>
        public string Name
        {
            get 
            {
                return this.name;
            }
            set 
            {
                this.name = value;
            }
        }
   
        /// <summary>
        /// The Description of the Project.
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


        /// <summary>
        /// Returns whether the Project is enabled or disabled.
        /// </summary>
        public bool Enabled
        {
            get 
            {
                return this.enabled;
            }
            set 
            {
                this.enabled = value;
            }
        }

        /// <summary>
        /// When this Project was created.
        /// </summary>
        public DateTime CreateDate
        {
            get 
            {
                return this.createDate;
            }
            set 
            {
                this.createDate = value;
            }
        }

        /// <summary>
        /// Last modified date for this Project.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get 
            {
                return this.lastModifiedDate;
            }
            set 
            {
                this.lastModifiedDate = value;
            }
        }
    }
}
