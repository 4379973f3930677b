using System;
using System.IO;
using System.Xml;
using Harmony.Common;
using Harmony.DesignApps;

namespace Harmony.Desktop
{
    public class XmlTools
    {
        public XmlTools() {}

        public static void AddResourceToLocalXmlList(ResourceItem resource)
        {

            XmlDocument xDoc;
            XmlNode xeStandard;
            string existingWorksetsRoot = string.Empty;
            if (string.IsNullOrEmpty(resource.OrganizationName))
            {
                resource.OrganizationName = GlobalVariables.organizationName;
            }

            // If no local file then create one...
            SolutionTools.CreateLocalStandardsCatalogue();

            xDoc = new XmlDocument();  // define a new XmlDocument object
            xDoc.Load(GlobalVariables.localStandardsCatalogue);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();
            XmlNode xStandardCatalogueHead = xDoc.SelectSingleNode("StandardsCatalogue");
            XmlNodeList standardNodes = xDoc.GetElementsByTagName("Standard");

            // If the element already exists in the configuration file, remove it, so it can be replaced.
            foreach (XmlNode item in standardNodes)
            {
                if (item["StandardId"].InnerText == resource.StandardId)
                {
                    // Read the existing WorksetsRoot before removing, so it can be preserved
                    existingWorksetsRoot = item["WorksetsRoot"]?.InnerText ?? string.Empty;
                    item.RemoveAll();
                    xStandardCatalogueHead.RemoveChild(item);
                    break;
                }
            }

            // Add the new element...
            xeStandard = xDoc.CreateElement("Standard");

            XmlNode xeOrganizationId = xDoc.CreateElement("OrganizationId");
            xeOrganizationId.InnerText = resource.OrganizationId;
            xeStandard.AppendChild(xeOrganizationId);

            XmlNode xOrganizationName = xDoc.CreateElement("OrganizationName");
            xOrganizationName.InnerText = resource.OrganizationName;
            xeStandard.AppendChild(xOrganizationName);

            XmlNode xeStandardId = xDoc.CreateElement("StandardId");
            xeStandardId.InnerText = resource.StandardId;
            xeStandard.AppendChild(xeStandardId);

            XmlNode xeStandardTitle = xDoc.CreateElement("StandardTitle");
            xeStandardTitle.InnerText = resource.StandardTitle;
            xeStandard.AppendChild(xeStandardTitle);

            XmlNode xeStandardDisplayTitle = xDoc.CreateElement("StandardDisplayTitle");
            xeStandardDisplayTitle.InnerText = resource.StandardDisplayTitle;
            xeStandard.AppendChild(xeStandardDisplayTitle);

            XmlNode xeStandardVersion = xDoc.CreateElement("StandardVersion");
            xeStandardVersion.InnerText = resource.StandardVersion;
            xeStandard.AppendChild(xeStandardVersion);

            XmlNode xeStandardStatus = xDoc.CreateElement("StandardStatus");
            xeStandardStatus.InnerText = resource.StandardStatus;
            xeStandard.AppendChild(xeStandardStatus);

            XmlNode xeStandardInfrastructure = xDoc.CreateElement("StandardInfrastructure");
            xeStandardInfrastructure.InnerText = resource.StandardInfrastructure;
            xeStandard.AppendChild(xeStandardInfrastructure);

            XmlNode xeStandardVendor = xDoc.CreateElement("StandardVendor");
            xeStandardVendor.InnerText = resource.StandardVendor;
            xeStandard.AppendChild(xeStandardVendor);

            XmlNode xeStandardApplication = xDoc.CreateElement("StandardApplication");
            xeStandardApplication.InnerText = resource.StandardApplication;
            xeStandard.AppendChild(xeStandardApplication);

            // Preserve any existing WorksetsRoot override
            XmlNode xeWorksetsRoot = xDoc.CreateElement("WorksetsRoot");
            xeWorksetsRoot.InnerText = existingWorksetsRoot;
            xeStandard.AppendChild(xeWorksetsRoot);

            XmlNode xeStandardSource = xDoc.CreateElement("StandardSource");
            xeStandardSource.InnerText = resource.StandardSource;
            xeStandard.AppendChild(xeStandardSource);

            XmlNode xeStandardTarget = xDoc.CreateElement("StandardTarget");
            xeStandardTarget.InnerText = resource.StandardTarget;
            xeStandard.AppendChild(xeStandardTarget);

            XmlNode xeStandardDescription = xDoc.CreateElement("StandardDescription");
            xeStandardDescription.InnerText = resource.StandardDescription;
            xeStandard.AppendChild(xeStandardDescription);

            xStandardCatalogueHead.AppendChild(xeStandard);

            new XmlEncryption(xDoc).Encrypt();
            xDoc.Save(GlobalVariables.localStandardsCatalogue);

        }



        public static void RemoveResourceFromLocalXmlList(ResourceItem resource)
        {
            XmlDocument xDoc = new XmlDocument();  // define a new XmlDocument object
            xDoc.Load(GlobalVariables.localStandardsCatalogue);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();
            XmlNode xStandardCatalogueHead = xDoc.SelectSingleNode("StandardsCatalogue");
            XmlNodeList standardNodes = xDoc.GetElementsByTagName("Standard");

            foreach (XmlNode item in standardNodes)
            {
                if (item["StandardId"].InnerText == resource.StandardId)
                {
                    item.RemoveAll();
                    xStandardCatalogueHead.RemoveChild(item);
                    break;
                }
            }

            new XmlEncryption(xDoc).Encrypt();
            xDoc.Save(GlobalVariables.localStandardsCatalogue);

        }       


        public static ResourceItem GetCurrentDefinitionFromMaster(ResourceItem downloadedStandard)
        {
            ResourceItem currentResourceInMaster = new ResourceItem();

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(GlobalVariables.masterStandardsCatalogue);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();
            XmlNode xStandardCatalogueHead = xDoc.SelectSingleNode("StandardsCatalogue");


            XmlNodeList standardNodes = xDoc.GetElementsByTagName("Standard");

            // Match up the selected standard to base it's mapping...
            foreach (XmlNode item in standardNodes)
            {
                if (item["StandardId"].InnerText == downloadedStandard.StandardId)
                {

                    currentResourceInMaster.StandardId = item["StandardId"].InnerText;
                    currentResourceInMaster.StandardTitle = item["StandardTitle"].InnerText;
                    currentResourceInMaster.StandardDisplayTitle = item["StandardDisplayTitle"].InnerText;
                    currentResourceInMaster.StandardVersion = item["StandardVersion"].InnerText;
                    currentResourceInMaster.StandardStatus = item["StandardStatus"].InnerText;
                    currentResourceInMaster.StandardInfrastructure = item["StandardInfrastructure"].InnerText;
                    currentResourceInMaster.StandardVendor = item["StandardVendor"].InnerText;
                    currentResourceInMaster.StandardApplication = item["StandardApplication"].InnerText;
                    currentResourceInMaster.StandardSource = item["StandardSource"].InnerText;
                    currentResourceInMaster.StandardTarget = item["StandardTarget"].InnerText;
                    currentResourceInMaster.StandardDescription = item["StandardDescription"].InnerText;


                    currentResourceInMaster.InitializeLocations();

                    //break out of loop...
                    break;
                }

            }

            return currentResourceInMaster;

        }


        public static string GetBentleyWorksetsRootOverride(string standardId)
        {
            // Returns the WorksetsRoot override path for the given standardId, or string.Empty if not set.
            string result = string.Empty;

            if (!File.Exists(GlobalVariables.localStandardsCatalogue))
            {
                return string.Empty;
            }

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(GlobalVariables.localStandardsCatalogue);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();

            XmlNodeList standardNodes = xDoc.GetElementsByTagName("Standard");

            foreach (XmlNode item in standardNodes)
            {
                if (item["StandardId"].InnerText == standardId)
                {
                    result = item["WorksetsRoot"]?.InnerText ?? string.Empty;
                    break;
                }
            }

            return result;
        }


        public static bool SetBentleyWorksetsRootOverride(string standardId, string worksetsRoot)
        {
            // Updates or inserts the WorksetsRoot element for the given standardId in the local install XML.
            // Returns true on success, false if the standard was not found.
            try
            {
                if (!File.Exists(GlobalVariables.localStandardsCatalogue))
                {
                    return false;
                }

                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(GlobalVariables.localStandardsCatalogue);
                XmlEncryption xEncryption = new XmlEncryption(xDoc);
                xEncryption.Decrypt();

                XmlNodeList standardNodes = xDoc.GetElementsByTagName("Standard");

                foreach (XmlNode item in standardNodes)
                {
                    if (item["StandardId"]?.InnerText == standardId)
                    {
                        XmlNode worksetsRootNode = item["WorksetsRoot"];

                        if (worksetsRootNode == null)
                        {
                            // Element doesn't exist yet — create and append it
                            worksetsRootNode = xDoc.CreateElement("WorksetsRoot");
                            item.AppendChild(worksetsRootNode);
                        }

                        worksetsRootNode.InnerText = worksetsRoot;

                        new XmlEncryption(xDoc).Encrypt();
                        xDoc.Save(GlobalVariables.localStandardsCatalogue);

                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error setting WorksetsRoot: " + ex.Message);
                return false;
            }
        }


        public static string GetDesignAppPlatform(string instructionsFileToCheck)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(instructionsFileToCheck);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();

            return xDoc.DocumentElement.GetAttribute("platformSpecifier");
        }

        public static string GetAutodeskProductType(string instructionsFileToCheck)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(instructionsFileToCheck);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();

            return xDoc.DocumentElement.GetAttribute("product");
        }

        public static string GetBentleyProductType(string instructionsFileToCheck)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(instructionsFileToCheck);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();

            return xDoc.DocumentElement.GetAttribute("mstncompprodname");
        }

        public static AutodeskProfileInfo GetAutodeskProfileInfo(string fileName)
        {
            AutodeskProfileInfo info = new AutodeskProfileInfo();

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(fileName);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();

            XmlElement root = xDoc.DocumentElement;

            info.ProfileName = root.GetAttribute("name");
            info.Product = root.GetAttribute("product");
            info.Version = root.GetAttribute("AcadProductVersion");


            return info;
        }

        public static BentleyConfigInfo GetBentleyConfigInfo(string fileName)
        {
            BentleyConfigInfo info = new BentleyConfigInfo();

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(fileName);
            XmlEncryption xEncryption = new XmlEncryption(xDoc);
            xEncryption.Decrypt();

            XmlElement root = xDoc.DocumentElement;

            info.Platform = root.GetAttribute("platformSpecifier");
            info.Product = root.GetAttribute("product");
            info.Version = root.GetAttribute("mstncompprodname");
            info.ConfigurationName = root.GetAttribute("configurationName");

            return info;
        }

    }




}
