namespace MicroManager.DataLibrary
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Data Access Object for the PROJECTS Table.
    /// </summary>
    public class ProjectDAO
    {

        /// <summary>
        /// Parameterless construction is closed to callers, so every instance gets its file name
        /// and delimiter from the public constructor.
        /// </summary>
        private ProjectDAO()
        {
            init();
        }

        private FileDataAdaptor dataAdaptor;
        /// <summary>
        /// In-memory copy of the file's projects in file order; it is empty until the first findAll
        /// loads it.
        /// </summary>
        private ArrayList projectCache;
        private string delimiter = "\t";
        private string fileName = "projects.txt";
 
        /// <summary>
        /// Overloaded Constructor.
        /// </summary>
        /// <param name="dataSourceFileName">string</param>
        /// <param name="delimiter">string</param>
        public ProjectDAO(string dataSourceFileName, string delimiter)
        {
            this.fileName = dataSourceFileName;
            this.delimiter = delimiter;

            init();
        }

        private void init()
        {
            dataAdaptor = new FileDataAdaptor(fileName);
            projectCache = new ArrayList();
        }

        /// <summary>
        /// Stub method used to generate the next key if a real DBMS 
        /// table was being used behind this class.
        /// </summary>
        /// <returns>long</returns>
        private long getNextSequenceNumber()
        {
            long returnValue = 1;

            ArrayList allEntries = findAll();
            
            int numRows = allEntries.Count;
            if (numRows >= 1)
            {
                ProjectDTO obj = (ProjectDTO)allEntries[numRows - 1];
                returnValue = obj.Id + 1;
            }

            return returnValue;
        }

        /// <summary>
        /// Finds all ProjectDTO objects returning results in an ArrayList.
        /// </summary>
        /// <returns>ArrayList</returns>
        public ArrayList findAll()
        {
            // An empty cache counts as not loaded, so an empty file is read again on every call.
            if (projectCache == null || projectCache.Count < 1)
            {
                projectCache = readProjectFile(this.fileName, this.delimiter);
            }

            return projectCache;
        }


        /// <summary>
        /// Find the Project by Id.
        /// </summary>
        /// <param name="id">long</param>
        /// <returns>ProjectDTO</returns>
        public ProjectDTO findById(long id)
        {
            ProjectDTO returnValue = null;
            
            // Only interested in the first value string, so do a pattern match
            // on that only.  If serching in other columns, these will need to
            // be added to the pattern.
            string searchPattern = "^" + id + Regex.Escape(this.delimiter) + ".*";
            ArrayList resultSet = new ArrayList();

            ArrayList linesInFile = dataAdaptor.retreive(searchPattern);

            foreach(string currLine in linesInFile)
            {
                ProjectDTO project = mapLineToProject(currLine);
                resultSet.Add(project);
            }

            if (resultSet.Count > 0)
            {
                // When several lines carry the same Id, the first in the file is returned.
                returnValue = (ProjectDTO)resultSet[0];
            }
            
            return returnValue;
        }

        /// <summary>
        /// Updates the an Project Object.
        /// </summary>
        /// <param name="project">project</param>
        public void update(ProjectDTO project)
        {
            // Sorting runs on a clone so the cache keeps file order, and file order decides the
            // next key. findAll loads the cache first, so a new DAO finds the stored record.
            ArrayList tempCache = (ArrayList)findAll().Clone();
            tempCache.Sort(new ProjectDTOCompare(ProjectDTOCompare.SortOrder.IdAsc));

            // The record found in the sorted clone is replaced at its own place in the cache, so
            // the file keeps its order.
            int found = tempCache.BinarySearch(project, new ProjectDTOCompare(ProjectDTOCompare.SortOrder.IdAsc));
            if (found >= 0)
            {
                // LastModifiedDate is stored as given; update does not stamp it.
                projectCache[projectCache.IndexOf(tempCache[found])] = project;
                save();
            }
        }


        /// <summary>
        /// Creates a new Project Object.
        /// </summary>
        /// <param name="project">Project</param>
        public ProjectDTO create(ProjectDTO project)
        {
            project.Id = getNextSequenceNumber();
            // Both stamps come from the local clock, and create overwrites any dates the caller
            // set.
            project.CreateDate = DateTime.Now;
            project.LastModifiedDate = DateTime.Now;
            // The key is taken before the project joins the cache, so the new project does not
            // count toward its own number.
            projectCache.Add(project);

            return addProjectToFile(project);
        }

        /// <summary>
        /// Adds the new Project to the data file.
        /// </summary>
        /// <param name="project">Project</param>
        /// <returns>ProjectDTO</returns>
        private ProjectDTO addProjectToFile(ProjectDTO project)
        {
            // Appending writes only the new line; the rest of the file stays as it is.
            dataAdaptor.appendLine(mapProjectToLine(project));
            return project;
        }
    
        /// <summary>
        /// Opens and reads the Project Tracker File.
        /// </summary>
        /// <param name="fileName">string</param>
        /// <param name="delimiter">string</param>
        /// <returns>ArrayList</returns>
        private ArrayList readProjectFile(string fileName, string delimiter)
        {
            ArrayList linesInFile = readFile(fileName);
                ArrayList projects = new ArrayList();

            foreach (string line in linesInFile)
            {
                projects.Add(mapLineToProject(line));
            }

            return projects;
        }

        /// <summary>
        /// Read the file lines.
        /// </summary>
        /// <param name="fileName">string</param>
        /// <returns>ArrayList</returns>
        private ArrayList readFile(string fileName)
        {
            return dataAdaptor.readFile();
        }

        /// <summary>
        /// Convert the file's lines (Strings) to ProjectDTO objects.
        /// </summary>
        /// <param name="line">string</param>
        /// <returns>ProjectDTO</returns>
        private ProjectDTO mapLineToProject(string line)
        {
            // The delimiter is matched as the plain text that mapProjectToLine writes, and the
            // seventh field, the description, keeps the rest of the line.
            string[] parts = new Regex(Regex.Escape(this.delimiter)).Split(line, 7);
            IEnumerator list = parts.GetEnumerator();

            ProjectDTO project = new ProjectDTO();

            if (list.MoveNext())
            {
                // Convert.ToInt32 throws on text that is not a number and caps the Id at the int
                // range, though Id is a long.
                project.Id = Convert.ToInt32((string)list.Current);
            }
            if (list.MoveNext())
            {
                project.BusinessId = list.Current.ToString();
            }
            if (list.MoveNext())
            {
                // Convert.ToBoolean accepts only "True" or "False", matching any letter case, as
                // written by mapProjectToLine; other text throws.
                project.Enabled = Convert.ToBoolean((string)list.Current);
            }
            if (list.MoveNext())
            {
                project.CreateDate = Convert.ToDateTime((string)list.Current);
            }
            if (list.MoveNext())
            {
                project.LastModifiedDate = Convert.ToDateTime((string)list.Current);
            }
            if (list.MoveNext())
            {
                project.Name = list.Current.ToString();
            }
            if (list.MoveNext())
            {
                project.Description = list.Current.ToString();
            }

            return project;
        }

        /// <summary>
        /// Convert the ProjectDTO objects to lines to be saved to a file.
        /// </summary>
        /// <param name="project">Project</param>
        /// <returns>string</returns>
        private string mapProjectToLine(ProjectDTO project)
        {
            StringBuilder line = new StringBuilder();
            
            line.Append(project.Id).Append(this.delimiter);
            line.Append(project.BusinessId).Append(this.delimiter);
            line.Append(project.Enabled).Append(this.delimiter);
            // Dates are written with the current culture's default format, so the file reads back
            // only under a culture that parses that format.
            line.Append(project.CreateDate).Append(this.delimiter);
            line.Append(project.LastModifiedDate).Append(this.delimiter);
            // A name containing the delimiter shifts every later field when the line is read back.
            line.Append(project.Name).Append(this.delimiter);
            // Line breaks in the description become spaces, so the record stays on one line.
            line.Append(Regex.Replace(project.Description + "", "\r\n|\r|\n", " "));
            
            return line.ToString();
        }

        /// <summary>
        /// Rewrites the whole file from the cache, replacing what was there.
        /// </summary>
        private void save()
        {
            ArrayList lines = new ArrayList();
            foreach (ProjectDTO project in projectCache)
            {
                lines.Add(mapProjectToLine(project));
            }

            dataAdaptor.save(lines);
        }
    }
}
