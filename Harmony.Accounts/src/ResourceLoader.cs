using Harmony.Common;
using Harmony.Desktop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// The local catalogue of the standards this workstation holds (GlobalVariables.localStandardsCatalogue),
/// read in the schema XmlTools records them in, and its refresh from the cloud: the list that the
/// playlist page and the cloud library page show.
/// </summary>
public sealed class ResourceLoader
{
    /// <summary>
    /// Every row of the local catalogue, with its locations set. A row missing an element stops
    /// the read: the user is told, and the rows read before it are returned.
    /// </summary>
    public List<ResourceItem> Retrieve()
    {
        // Creates the file on the first run, so an empty list is read rather than a missing file.
        SolutionTools.CreateLocalStandardsCatalogue();
        List<ResourceItem> items = new List<ResourceItem>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(GlobalVariables.localStandardsCatalogue);
        new XmlEncryption(xmlDoc).Decrypt();

        try
        {
            foreach (XmlNode row in xmlDoc.GetElementsByTagName("Standard"))
            {
                ResourceItem item = new ResourceItem
                {
                    OrganizationId = row["OrganizationId"].InnerText,
                    OrganizationName = row["OrganizationName"].InnerText,
                    StandardId = row["StandardId"].InnerText,
                    StandardTitle = row["StandardTitle"].InnerText,
                    StandardDisplayTitle = row["StandardDisplayTitle"].InnerText,
                    StandardVersion = row["StandardVersion"].InnerText,
                    StandardStatus = row["StandardStatus"].InnerText,
                    StandardInfrastructure = row["StandardInfrastructure"].InnerText,
                    StandardVendor = row["StandardVendor"].InnerText,
                    StandardApplication = row["StandardApplication"].InnerText,
                    StandardSource = row["StandardSource"].InnerText,
                    StandardTarget = row["StandardTarget"].InnerText,
                    StandardDescription = row["StandardDescription"].InnerText
                };
                item.InitializeLocations();
                items.Add(item);
            }
        }
        catch (Exception e)
        {
            SolutionTools.Log("ResourceLoader: " + e.Message);
            UiHelper.ShowOnUiThread(e.Message, GlobalVariables.appName);
        }

        return items;
    }

    /// <summary>
    /// Rewrites each row of the local catalogue with its standard's current definition in the
    /// cloud; a row the cloud no longer holds stays as it is. Returns how many rows were rewritten.
    /// </summary>
    public int RetrieveSharedDataToArray()
    {
        int updated = 0;
        foreach (ResourceItem local in Retrieve())
        {
            ResourceItem shared = RetrieveShared(local);
            if (shared != null)
            {
                XmlTools.AddResourceToLocalXmlList(shared);
                updated++;
            }
        }
        return updated;
    }

    /// <summary>
    /// The standard's current definition in the cloud, asked for under its own organisation, with
    /// its locations set; null when the cloud does not hold it. The answer overwrites the
    /// organisation's values in GlobalVariables, so the signed-in organisation's are put back.
    /// </summary>
    public ResourceItem RetrieveShared(ResourceItem local)
    {
        CloudOrganizationItem signedIn = new CloudOrganizationItem
        {
            OrganizationCode = GlobalVariables.organizationCode,
            OrganizationName = GlobalVariables.organizationName,
            SubscriptionType = GlobalVariables.subscriptionType,
            Trial = GlobalVariables.trialMode
        };
        DateTime expirationDate = GlobalVariables.expirationDate;
        CloudStandardItem cloud = new CloudApiCaller(local.OrganizationId, local.StandardId).Get()
            .FirstOrDefault(s => s.StandardId == local.StandardId);
        signedIn.SetGlobalVariables();
        GlobalVariables.expirationDate = expirationDate;
        if (cloud == null)
        {
            return null;
        }

        ResourceItem item = new ResourceItem
        {
            OrganizationId = cloud.OrganizationId,
            OrganizationName = cloud.OrganizationName,
            StandardId = cloud.StandardId,
            StandardTitle = cloud.StandardTitle,
            StandardDisplayTitle = cloud.StandardDisplayTitle,
            StandardVersion = cloud.StandardVersion,
            StandardStatus = cloud.StandardStatus,
            StandardInfrastructure = cloud.StandardInfrastructure,
            StandardVendor = cloud.StandardVendor,
            StandardApplication = cloud.StandardApplication,
            StandardSource = cloud.StandardSource,
            StandardTarget = cloud.StandardTarget,
            StandardDescription = cloud.StandardDescription
        };
        item.InitializeLocations();
        return item;
    }
}
