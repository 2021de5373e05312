/*
 * ProjectService moves projects between the domain Project type and DataLibrary.ProjectDTO, and
 * passes them to a ProjectDAO. Create, update and find map in one direction, call the DAO and map
 * back. getAllProjects seeds storage: when the DAO returns no projects, it creates and saves a
 * default project and returns it alone. getEnabledProjects filters that same result, so it can
 * also trigger the seeding.
 */
using System;
using System.Collections;

namespace MicroManager.ServiceLibrary
{
    public class ProjectService
    {

        DataLibrary.ProjectDAO dao = null;

        public ProjectService()
        {
            // The DAO is given the file name projects.txt and a tab string; every method here goes
            // through it.
            dao = new MicroManager.DataLibrary.ProjectDAO("projects.txt", "\t");
        }

        public Project createProject(Project project)
        {
            DataLibrary.ProjectDTO projectDTO = mapDomainObjectToDTO(project);
            projectDTO = dao.create(projectDTO);
            // The result is mapped from the DTO the DAO returned, so values the DAO sets on create
            // appear in it, not just the argument's values.
            return mapDTOToDomainObject(projectDTO);
        }

        public void updateProject(Project project)
        {
            dao.update(mapDomainObjectToDTO(project));
        }

        public Project findById(long id)
        {
            DataLibrary.ProjectDTO projectDTO = dao.findById(id);
            // The DTO returned by the DAO is mapped directly, with no check for a missing project.
            return mapDTOToDomainObject(projectDTO);
        }

        /// <summary>
        /// For the first time project loads.
        /// </summary>
        /// <returns></returns>
        private Project createDefaultProject()
        {
            // The Id and both dates keep their defaults; createProject hands this project to the
            // DAO, which decides what gets stored.
            Project defaultProject = new Project();
            defaultProject.BusinessId = "none";
            defaultProject.Name = "default";
            defaultProject.Description = "Default project to start with.";
            defaultProject.Enabled = true;
            return defaultProject;
        }

        public ArrayList getEnabledProjects()
        {
            ArrayList allProjects = getAllProjects();
            ArrayList enabledProjects = new ArrayList(allProjects.Count);
            foreach (Project project in allProjects)
            {
                // Disabled projects are left out, but their ids stay valid for findById.
                if (project.Enabled)
                {
                    enabledProjects.Add(project);
                }
            }

            return enabledProjects;
        }

        public ArrayList getAllProjects()
        {
            ArrayList projectDTOList = dao.findAll();
            ArrayList projectList = null;

            // The first call on empty storage writes a project, so later calls read it back from
            // the DAO instead of creating another.
            if (projectDTOList.Count == 0)
            {
                projectList = new ArrayList(1);
                Project defaultProject = createProject(createDefaultProject());
                projectList.Add(defaultProject);
            }
            else
            {
                projectList = new ArrayList(projectDTOList.Count);
                foreach (DataLibrary.ProjectDTO projectDTO in projectDTOList)
                {
                    projectList.Add(mapDTOToDomainObject(projectDTO));
                }
            }
            return projectList;
        }

        #region Private Methods

        private DataLibrary.ProjectDTO mapDomainObjectToDTO(Project project)
        {
            DataLibrary.ProjectDTO dto = new DataLibrary.ProjectDTO();
            dto.Id = project.Id;
            dto.BusinessId = project.BusinessId;
            dto.Name =  project.Name;
            dto.CreateDate = project.CreateDate;
            dto.Description = project.Description;
            dto.Enabled = project.Enabled;
            dto.LastModifiedDate = project.LastModifiedDate;
            return dto;
        }

        private Project mapDTOToDomainObject(DataLibrary.ProjectDTO projectDTO)
        {
            Project project = new Project();
            project.Id = projectDTO.Id;
            project.BusinessId = projectDTO.BusinessId;
            project.Name = projectDTO.Name;
            project.CreateDate = projectDTO.CreateDate;
            project.Description = projectDTO.Description;
            project.Enabled = projectDTO.Enabled;
            project.LastModifiedDate = projectDTO.LastModifiedDate;
            return project;
        }

        #endregion Private Methods
    }
}
