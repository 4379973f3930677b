using Harmony.Common;
using Harmony.Desktop;
using Harmony.ProjectWise.Retrieve;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Adds a ProjectWise project, picked in the ProjectWise client's own dialogs, to the local
/// catalogue as a standard. The cloud library page calls it as its resource manager
/// (IntializeResourceArray, ShowUI, GetErrorMessage), the playlist page as Add Playlist
/// (PopulateFromProjectWise, Succeeded, ErrorMessage). The source it is given must be the
/// ProjectWise infrastructure: no other source has such dialogs.
/// </summary>
public sealed class ResourceValidator
{
    private readonly string _source;
    private List<ResourceItem> _resources = new List<ResourceItem>();
    private bool _succeeded;
    private string _errorMessage = string.Empty;

    public ResourceValidator(string source)
    {
        _source = source;
    }

    /// <summary>
    /// Reads the standards the local catalogue already lists.
    /// </summary>
    public void IntializeResourceArray()
    {
        _resources = new ResourceLoader().Retrieve();
    }

    /// <summary>
    /// Shows the ProjectWise login and project picker, then records the project: its source and id
    /// are "datasource\project path", its title the project's name, its target the local standards
    /// folder. A project the catalogue already lists is not recorded again, since that would blank
    /// the version and status of its row.
    /// </summary>
    public bool ShowUI()
    {
        _succeeded = false;
        if (_source != StandardInfrastructure.PROJECTWISE)
        {
            _errorMessage = "Only a ProjectWise project can be added here.";
            return false;
        }

        DatasourceBrowser browser = new DatasourceBrowser();
        browser.GetProjectFromUser();
        if (!browser.ProjectResultsOk)
        {
            _errorMessage = "No ProjectWise project was picked.";
            return false;
        }

        string source = browser.DatasourceName + @"\" + browser.ProjectFullName;
        if (_resources.Any(r => r.StandardSource == source))
        {
            _errorMessage = browser.ProjectName + " is already listed.";
            return false;
        }

        XmlTools.AddResourceToLocalXmlList(new ResourceItem
        {
            OrganizationId = GlobalVariables.organizationCode,
            StandardId = source,
            StandardTitle = browser.ProjectName,
            StandardDisplayTitle = browser.ProjectName,
            StandardInfrastructure = StandardInfrastructure.PROJECTWISE,
            StandardSource = source,
            StandardTarget = GlobalVariables.localMasterStandardsPath
        });
        _succeeded = true;
        return true;
    }

    public string GetErrorMessage()
    {
        return _errorMessage;
    }

    /// <summary>
    /// The playlist page's form of IntializeResourceArray and ShowUI.
    /// </summary>
    public void PopulateFromProjectWise()
    {
        IntializeResourceArray();
        ShowUI();
    }

    public bool Succeeded()
    {
        return _succeeded;
    }

    public string ErrorMessage()
    {
        return GetErrorMessage();
    }
}
