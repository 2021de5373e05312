/*
 * ActivityService moves activities between the domain Activity type and DataLibrary.ActivityDTO,
 * and passes them to an ActivityDAO. Creating and updating map the domain object to a DTO first.
 * Reading maps each DTO back, then fills each Project by asking a fresh ProjectService by
 * ProjectId. The month filter is built on the full read, so every query loads all stored
 * activities.
 */
using System;
using System.Collections;

namespace MicroManager.ServiceLibrary
{
    public class ActivityService
    {

        DataLibrary.ActivityDAO activityDao = null;

        public ActivityService()
        {
            // The DAO is given the file name activities.txt and a tab string; all reads and writes
            // go through it.
            activityDao = new DataLibrary.ActivityDAO("activities.txt", "\t");
        }

        public Activity createActivity(Activity activity)
        {
            DataLibrary.ActivityDTO activityDTO = mapDomainObjectToDTO(activity);
            activityDTO = activityDao.create(activityDTO);
            // The result is built from the DTO that the DAO's create returned, not from the
            // argument, and only ProjectId is set on it, not Project.
            return mapDTOToDomainObject(activityDTO);
        }

        public void updateActivity(Activity activity)
        {
            activityDao.update(mapDomainObjectToDTO(activity));
        }

        public ArrayList getAllActivities()
        {
            ArrayList activityDTOList = activityDao.findAll();
            ArrayList activityList = new ArrayList(activityDTOList.Count);
            foreach (DataLibrary.ActivityDTO activityDTO in activityDTOList)
            {
                activityList.Add(mapDTOToDomainObject(activityDTO));
            }

            // complete the init of all the project fields in the returned activity list
            ProjectService projectService = new ProjectService();
            // Each activity needs one findById call, so a list of 50 activities makes 50 project
            // lookups, and each one gets its own Project instance even when they share an id.
            foreach (Activity activity in activityList)
            {
                activity.Project = projectService.findById(activity.ProjectId);
            }

            return activityList;
        }

        public ArrayList getActivityByMonthYear(int month, int year)
        {
            ArrayList activities = getAllActivities();
            ArrayList activitiesForMonth = new ArrayList();

            foreach (Activity activity in activities)
            {
                // Only EndTime is checked, so an activity that starts on 31 March and ends on 1
                // April is counted in April only.
                if (activity.EndTime.Year == year)
                {
                    if (activity.EndTime.Month == month)
                    {
                        activitiesForMonth.Add(activity);
                    }
                }
            }
            return activitiesForMonth;
        }

        #region Private Methods

        private DataLibrary.ActivityDTO mapDomainObjectToDTO(Activity activity)
        {
            DataLibrary.ActivityDTO dto = new DataLibrary.ActivityDTO();
            dto.Id = activity.Id;
            dto.ProjectId = activity.ProjectId;
            dto.Description = activity.Description;
            dto.StartTime = activity.StartTime;
            dto.EndTime = activity.EndTime;
            return dto;
        }

        private Activity mapDTOToDomainObject(DataLibrary.ActivityDTO activityDTO)
        {
            Activity activity = new Activity();
            activity.Id = activityDTO.Id;
            activity.ProjectId = activityDTO.ProjectId;
            activity.Description = activityDTO.Description;
            activity.StartTime = activityDTO.StartTime;
            activity.EndTime = activityDTO.EndTime;
            return activity;
        }

        #endregion Private Methods
    }
}
