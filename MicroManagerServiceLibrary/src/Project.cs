/*
 * Project is a persisted project record with a numeric Id, a business code, a name, a description,
 * an enabled flag and two dates. Its identity is its Id, so equality and hashing both use Id
 * alone. Separate Project instances loaded for different activities therefore match in list
 * lookups and act as a single Hashtable key in the report builders.
 */
using System;

namespace MicroManager.ServiceLibrary
{
    public class Project
    {

        /// <summary>
        /// Id is both the storage key and the sole basis of equality; a new Project keeps the
        /// default 0 until the DAO's create returns one with an id.
        /// </summary>
        private long id;
        private string businessId;
        private string name;
        private string description;
        private bool enabled;
        private DateTime createDate;
        private DateTime lastModifiedDate;


        #region Constructors

        public Project()
        {
        }

        #endregion Constructors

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

       #endregion Getters and Setters

        #region Utility Methods

        public override string ToString()
        {
            // A null Name makes this return null; the CSV report writes an empty field in that
            // case.
            return Name;
        }

		/// <summary>
		/// Overide so contains, indexof, and other methods work as expected
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			bool areEqual = false;
			// The exact type must match and only Id is compared, so two projects with the same Id
			// but different names count as equal.
			if (typeof(Project) == obj.GetType())
			{
				Project projectCompare = (Project) obj;
				if (projectCompare.Id == this.Id)
				{
					areEqual = true;
				}
			}
			return areEqual;
		}

		/// <summary>
		/// The hash comes from the Id, as Equals does, so equal projects from different lookups
		/// find the same Hashtable key.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}

        #endregion Utility Methods
    }
}
