using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using Harmony.Common;

namespace Harmony.ProjectWise.Retrieve
{
    public class PWResourceExporter
	{
        // Variables
        int lngDocId;
        int lngDocCount;
        string DatasourceStr = string.Empty;
        string ResourceStr = string.Empty;
        int ProjectIdInt = 0;
        string exportLocation = string.Empty;
        bool exportStatus = false;
        bool FilesWhereDeleted = false;

        //Declared Functions required for authentication
        [DllImport("dmscli.dll", EntryPoint = "aaApi_LoginWithSecurityToken", CharSet = CharSet.Unicode)]
        private static extern bool aaApi_LoginWithSecurityToken([Optional, MarshalAs(UnmanagedType.LPWStr)] string datasourceName, [MarshalAs(UnmanagedType.LPWStr)] string securityToken, bool login_UI, [MarshalAs(UnmanagedType.LPWStr)] string custom_properties_encoded_string, long[] model);




        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        public PWResourceExporter()
        {

        }
        /// <summary>
        /// The name of the ProjectWise datasource
        /// </summary>
        public string DatasourceName
        {
            get { return DatasourceStr; }
            set { DatasourceStr = value; }
        }

        /// <summary>
        /// The name of the project within the ProjectWise Datasource
        /// </summary>
        public string ResourceToExport
        {
            get { return ResourceStr; }
            set { ResourceStr = value; }
        }
        /// <summary>
        /// The functional id using the ProjectWise API
        /// </summary>
        public int ProjectId
        {
            get { return ProjectIdInt; }
            set { ProjectIdInt = value; }
        }

        /// <summary>
        /// Where the files will be exported to
        /// </summary>
        public string ExportLocation
        {
            get { return exportLocation; }
            set { exportLocation = value; }
        }

        /// <summary>
        /// The result (status) of the export result
        /// </summary>
        public bool Status
        {
            get { return exportStatus; }
            set { exportStatus = value; }
        }

        /// <summary>
        /// Indicates if any files which where in the export location already where deleted
        /// This indicates the proper operation of the DIRECTORY SYNC mode
        /// </summary>
        public bool FilesDeleted
        {
            get { return FilesWhereDeleted; }
            set { FilesWhereDeleted = value; }
        }
        /// <summary>
        /// Show ProjectWise error message
        /// </summary>
        public static void ShowPWError()
        {
            // Id, message and detail are joined with no separator.
            SolutionTools.Log(PWWrapper.aaApi_GetLastErrorId() + PWWrapper.aaApi_GetLastErrorMessage() + PWWrapper.aaApi_GetLastErrorDetail());
        }



        /// <summary>
        /// Wrapper for Exporting ProjectWise Resources
        /// </summary>
        private void ExportMethod()
        {
            ActuallyExportPWResource();
        }

        /// <summary>
        /// Exits with failure
        /// </summary>
        /// <param name="exitStatus"></param>
		private void FailureExit(int exitStatus)
		{
			// Environment.Exit ends the whole process, not only this export.
			System.Environment.Exit(exitStatus);
		}


		public void ExportPWResource()
		{
			// Wait blocks the caller until the export finishes; exceptions inside are already
			// caught, so Status is how failure is reported.
			Task.Run(() => ExportMethod()).Wait();
		}


		/// <summary>
		/// Issue the Export action to ProjectWise
		/// </summary>
		public void ActuallyExportPWResource()
        {
            try
            {
                PWWrapper.aaApi_Initialize(0);
                bool loginSuccess = false;
                string loginStatus = string.Empty;
                int i;
				string pwSessionLoginToken = string.Empty;

				try
				{
					pwSessionLoginToken = ConnectionClientToken.GetLoginToken(DatasourceName);
				}
				catch (System.Exception anyException)
				{
					// You must be logged in proceed
					loginStatus = anyException.Message;
					loginSuccess = false;
				}
				// A token is used only when one was obtained; if GetLoginToken threw, the token
				// stays empty and the fallbacks below run.
				if (!string.IsNullOrEmpty(pwSessionLoginToken))
				{
					// Passing false for login_UI keeps the token attempt from showing a dialog;
					// the dialog is left for the last fallback.
					bool OK = aaApi_LoginWithSecurityToken(DatasourceName, pwSessionLoginToken, false, null, null);
					if (OK == false)
					{
						loginStatus = "Failure to log-in with Security Token " + DatasourceName + " Please login... ";

						loginSuccess = false;
					}
					else
					{
						loginSuccess = true;
					}
				}

				// If connection hasn't already been established using the Token ... use one of the other methods
				if (loginSuccess == false)
                {
                    // We aren't logged-in so check the Session Username/Password Supplied

                    if (!string.IsNullOrEmpty(GlobalVariables.pwSessionUserName) && !string.IsNullOrEmpty(GlobalVariables.pwSessionPassword))
                    {

                        //Try to connect using the global stored SessionUserName and SessionPassword supplying a zero length SessionDatasource
                        loginSuccess = PWWrapper.aaApi_Login(PWWrapper.DataSourceType.Unknown, DatasourceName, GlobalVariables.pwSessionUserName, GlobalVariables.pwSessionPassword, string.Empty, false);
                        if (!loginSuccess)
                        {
                            // Show the details from login connection
                            loginStatus = "Login with stored username [" + GlobalVariables.pwSessionUserName + "] using datasource [" + DatasourceName + "] failed. Attempting to connect with the datasource using the current windows log-in credentials...";
                        }
                        // Stored credentials failed, so retry with empty username and password,
                        // which relies on the current Windows account.
                        if (loginSuccess == false)
                        {
                            // We haven't been able to connect using the user supplied Username/UserPassword/Datasource combination so try the zero length paramters and rely on the 'current' Windows User Username/UserPassword
                            loginSuccess = PWWrapper.aaApi_Login(PWWrapper.DataSourceType.Unknown, DatasourceName, string.Empty, string.Empty, string.Empty, false);
                            if (!loginSuccess)
                            {
                                // Show the details from login connection
                                loginStatus = "Login with datasource [" + DatasourceName + "] failed. Attempting to login to the datasource using the login dialog...";
                            }
                        }
                        if (loginSuccess == false)
                        {
                            // We don't have a valid connnection reference, so lets assume first use of ProjectWise Explorer Interface assumption is the current logged in Acccess Login will be populated in the dialog
                            System.Text.StringBuilder activeDataSource = new StringBuilder(DatasourceName, DatasourceName.Length);
                            var result = PWWrapper.aaApi_LoginDlg(PWWrapper.DataSourceType.Unknown, activeDataSource, activeDataSource.Length, string.Empty, string.Empty, string.Empty);

                            // Only a return of 1 counts as success; any other value ends the
                            // export with Status false.
                            if (result != 1)
                            {
                                loginStatus = "Unable to login to a ProjectWise connection. Exiting action during aaApi_LoginDlg().";

                                // Update the status
                                Status = false;

                                // Close the connection
                                PWWrapper.aaApi_Uninitialize();

                                SolutionTools.Log(loginStatus);

                                return;
                            }
                            else
                            {
                                // Successful connection established using the LoginDlg
                                loginSuccess = true;
							}
                        }
                    }
                    else
                    {
                        // We haven't been supplied with a valid stored username and password so attempt the zero length parameter use of the existing enviroment
                        loginSuccess = PWWrapper.aaApi_Login(PWWrapper.DataSourceType.Unknown, DatasourceName, string.Empty, string.Empty, string.Empty, false);
                        // This branch skips the stored-credential attempt because no username and
                        // password were supplied, going straight to the Windows account and then
                        // the dialog.
                        if (loginSuccess == false)
                        {
                            // We don't have a valid connection reference

							// Invoke PW Dialog for the login
							System.Text.StringBuilder activeDataSource = new StringBuilder(string.Empty, 255);
                            var result = PWWrapper.aaApi_LoginDlg(PWWrapper.DataSourceType.Unknown, activeDataSource, activeDataSource.Capacity, string.Empty, string.Empty, string.Empty);
                            if (result != 1)
                            {
                                loginStatus = "Unable to login to a ProjectWise connection. Exiting during aaApi_LoginDlg() when using zero length parameters and PW ProjectWise DataSource name.";

                                // Update the status
                                Status = false;

                                // Close the connection
                                PWWrapper.aaApi_Uninitialize();

                                SolutionTools.Log(loginStatus);

                                return;
                            }
                            else
                            {
                                // Successful connection established 
                                loginSuccess = true;
                            }
                        }
                    }
                }
                // We haven't been able to connect to ProjectWise
                if (loginSuccess == false)
                {
                    SolutionTools.Log(loginStatus);
                    return;
                }

                var documentData = new StringBuilder(1024);

                // Get the Project id
                ProjectId = PWWrapper.aaApi_GetProjectIdByNamePath(ResourceToExport);

                // Get the number of documents in the project
                lngDocCount = PWWrapper.aaApi_SelectDocumentsByProjectId(ProjectId);
                if (lngDocCount < 0)
                {
                    // The project could not be read, so the export folder is left as it is
                    ShowPWError();
                    Status = false;
                    PWWrapper.aaApi_Uninitialize();
                    return;
                }

                // Create the export folder if it doesnt exist
                Directory.CreateDirectory(ExportLocation);

                // Delete files in this directory which are not in this project i.e. Mirror if they have been deleted
                DirectoryInfo exportDirectory = new DirectoryInfo(ExportLocation);

                // Get the folders in this directory
                var directories = exportDirectory.GetDirectories();
                // Every subfolder of the export location is removed recursively, whether or not it
                // matches anything in the project, so only top-level files survive a run.
                if (directories.Count() > 0)
                {
                    foreach (var directory in directories)
                    {
                        Directory.Delete(directory.FullName, true);
                    }
                }

                // Get the export directory files
                foreach (var file in exportDirectory.GetFiles())
                {
                    // A file is kept only when its name exactly matches a document name in the
                    // current selection; the comparison is case-sensitive, so a file differing
                    // only in case is deleted.
                    var deleteFile = true;

                    // Loop through ProjectWise documents to check if they match
                    for (i = 0; i < lngDocCount; i++)
                    {
                        if (file.Name == PWWrapper.aaApi_GetDocumentStringProperty(PWWrapper.DocumentProperty.Name, i))
                        {
                            deleteFile = false;
                        }
                    }
                    if (deleteFile == true)
                    {
                        File.Delete(file.FullName);
                        FilesDeleted = true;
                    }
                }

                // Loop through documents
                bool allFetched = true;
                for (i = 0; i < lngDocCount; i++)
                {
                    // Only documents whose OriginalNumber property is zero are fetched; all others
                    // are skipped.
                    if (PWWrapper.aaApi_GetDocumentNumericProperty(PWWrapper.DocumentProperty.OriginalNumber, i) == 0)
                    {
                        lngDocId = PWWrapper.aaApi_GetDocumentId(i);
                        // Get the document
                        if (!PWWrapper.aaApi_FetchDocumentFromServer(PWWrapper.FetchDocumentFlags.GiveOut, ProjectId, lngDocId, ExportLocation, documentData, documentData.Capacity))
                        {
                            ShowPWError();
                            allFetched = false;
                        }
                    }
                }
                // Declare a successful export only when every document was fetched
                Status = allFetched;

                // Close the connection
                PWWrapper.aaApi_Uninitialize();
                return;
            }
            catch (Exception anyException)
            {
                SolutionTools.Log(anyException.Message);

                // Update the status
                Status = false;

                // Close the connection
                PWWrapper.aaApi_Uninitialize();

                return;
            }
        }
    }


}
