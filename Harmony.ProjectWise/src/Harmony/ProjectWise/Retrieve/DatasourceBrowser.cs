using System;
using System.Text;

namespace Harmony.ProjectWise.Retrieve
{
    /// <summary>
    /// Lets the user pick a ProjectWise datasource and a project in it through the ProjectWise
    /// client's own dialogs; a standard's source is then "datasource\project path".
    /// </summary>
    public class DatasourceBrowser
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DatasourceBrowser()
        {

        }

        /// <summary>
        /// True when the user logged in to a datasource
        /// </summary>
        public bool DatasourceResultsOk { get; set; }

        /// <summary>
        /// True when the user picked a project in that datasource
        /// </summary>
        public bool ProjectResultsOk { get; set; }

        /// <summary>
        /// The name of the ProjectWise datasource
        /// </summary>
        public string DatasourceName { get; set; } = string.Empty;

        /// <summary>
        /// The project's path within the datasource, names separated by backslashes
        /// </summary>
        public string ProjectFullName { get; set; } = string.Empty;

        /// <summary>
        /// The project's own name, the last name of its path
        /// </summary>
        public string ProjectName { get; set; } = string.Empty;

        /// <summary>
        /// Shows the login dialog, where the datasource is picked, then the project picker
        /// </summary>
        public void GetProjectFromUser()
        {
            DatasourceResultsOk = false;
            ProjectResultsOk = false;
            PWWrapper.aaApi_Initialize(0);
            try
            {
                StringBuilder datasource = new StringBuilder(string.Empty, 255);
                if (PWWrapper.aaApi_LoginDlg(PWWrapper.DataSourceType.Unknown, datasource, datasource.Capacity, string.Empty, string.Empty, string.Empty) != 1)
                {
                    return;
                }
                DatasourceName = datasource.ToString();
                DatasourceResultsOk = true;

                int projectId = PWWrapper.aaApi_SelectProjectDlg(IntPtr.Zero, "Select the project of the standard", 0);
                StringBuilder namePath = new StringBuilder(1024);
                if (projectId <= 0 || !PWWrapper.aaApi_GetProjectNamePath(projectId, false, '\\', namePath, namePath.Capacity))
                {
                    return;
                }
                ProjectFullName = namePath.ToString();
                ProjectName = ProjectFullName.Substring(ProjectFullName.LastIndexOf('\\') + 1);
                ProjectResultsOk = true;
            }
            finally
            {
                // Close the connection
                PWWrapper.aaApi_Uninitialize();
            }
        }
    }
}
