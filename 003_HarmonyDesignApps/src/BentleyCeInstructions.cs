using System;
using System.IO;
using System.Linq;
using System.Xml;
using Harmony.Common;

namespace Harmony.DesignApps
{
    public class BentleyCeInstructions
    {
        #region BentleyCeInstructionsVariables

        string _harmonyStandardId;
        string _ordFile;
        string _ordFileValue;
        string _platform;
        string _productName;
        bool _microstation;
        bool _openBridgeModeler;
        bool _openBuildings;
        bool _openPlantModeler;
        bool _openPlantPID;
        bool _openRail;
        bool _openRoads;
        bool _openSite;
        string _harmonyInstructionName;
        string _ustnConfigurationValue;
        bool _ustnConfigurationLock;
        string _ustnOrganizationValue;
        bool _ustnOrganizationLock;
        string _civilOrganizationRootValue;
        bool _civilOrganizationRootLock;
        string _ustnWorkspacesRootValue;
        bool _ustnWorkspacesRootLock;
        string _ustnWorkspaceNameValue;
        bool _ustnWorkspaceNameLock;
        string _ustnWorkspaceRootValue;
        bool _ustnWorkspaceRootLock;
        string _ustnWorkspaceStandardsValue;
        bool _ustnWorkspaceStandardsLock;
        string _ustnWorkspacesListValue;
        bool _ustnWorkspacesListLock;
        string _ustnUserConfigurationValue;
        string _ustnWorksetsRootPwValue;
        bool _ustnWorksetsRootPwLock;
        string _ustnWorksetsRootNoPwValue;
        string _ustnWorksetsRootNoPwValueOverride;
        bool _ustnWorksetsRootNoPwLock;
        string _ustnWorksetNamePwValue;
        bool _ustnWorksetNamePwLock;
        string _ustnWorksetNameNoPwValue;
        bool _ustnWorksetNameNoPwLock;
        string _ustnWorksetRootValue;
        bool _ustnWorksetRootLock;
        string _ustnWorksetRootNoPwValue;
        bool _ustnWorksetRootNoPwLock;
        string _ustnWorksetStandardsValue;
        bool _ustnWorksetStandardsLock;
        string _ustnWorksetStandardsNoPwValue;
        bool _ustnWorksetStandardsNoPwLock;
        string _ustnWorksetsListValue;
        bool _ustnWorksetsListLock;
        string _ustnWorksetDgnsValue;
        bool _ustnWorksetDgnsLock;
        string _ustnWorksetOutValue;
        bool _ustnWorksetOutLock;
        string _ustnWorksetsDgnWsRootValue;
        bool _ustnWorksetsDgnWsRootLock;
        string _ustnWorksetDgnWsValue;
        bool _ustnWorksetDgnWsLock;

        string _additionalContent;
        string _projectWiseCfgLocation;
        bool _projectWiseStatus;

        #endregion

        #region BentleyCeInstructionsConstructor

        public BentleyCeInstructions(string filename)
        {
            _ordFile = filename;
            Platform = GlobalVariables.Windows64;
        }

        #endregion

        #region BentleyCeInstructionsProperties

        public string HarmonyStandardId { get => _harmonyStandardId; set => _harmonyStandardId = value; }
        public string OrdFile { get => _ordFileValue; set => _ordFileValue = value; }
        public string Platform { get => _platform; set => _platform = value; }
        public string ProductName { get => _productName; set => _productName = value; }
        public bool Microstation { get => _microstation; set => _microstation = value; }
        public bool OpenBridgeModeler { get => _openBridgeModeler; set => _openBridgeModeler = value; }
        public bool OpenBuildings { get => _openBuildings; set => _openBuildings = value; }
        public bool OpenPlantModeler { get => _openPlantModeler; set => _openPlantModeler = value; }
        public bool OpenPlantPID { get => _openPlantPID; set => _openPlantPID = value; }
        public bool OpenRail { get => _openRail; set => _openRail = value; }
        public bool OpenRoads { get => _openRoads; set => _openRoads = value; }
        public bool OpenSite { get => _openSite; set => _openSite = value; }
        public string HarmonyInstructionName { get => _harmonyInstructionName; set => _harmonyInstructionName = value; }
        public string UstnConfigurationValue { get => _ustnConfigurationValue; set => _ustnConfigurationValue = value; }
        public bool UstnConfigurationLock { get => _ustnConfigurationLock; set => _ustnConfigurationLock = value; }
        public string UstnOrganizationValue { get => _ustnOrganizationValue; set => _ustnOrganizationValue = value; }
        public bool UstnOrganizationLock { get => _ustnOrganizationLock; set => _ustnOrganizationLock = value; }
        public string CivilOrganizationRootValue { get => _civilOrganizationRootValue; set => _civilOrganizationRootValue = value; }
        public bool CivilOrganizationRootLock { get => _civilOrganizationRootLock; set => _civilOrganizationRootLock = value; }
        public string UstnWorkspacesRootValue { get => _ustnWorkspacesRootValue; set => _ustnWorkspacesRootValue = value; }
        public bool UstnWorkspacesRootLock { get => _ustnWorkspacesRootLock; set => _ustnWorkspacesRootLock = value; }
        public string UstnWorkspaceNameValue { get => _ustnWorkspaceNameValue; set => _ustnWorkspaceNameValue = value; }
        public bool UstnWorkspaceNameLock { get => _ustnWorkspaceNameLock; set => _ustnWorkspaceNameLock = value; }
        public string UstnWorkspaceRootValue { get => _ustnWorkspaceRootValue; set => _ustnWorkspaceRootValue = value; }
        public bool UstnWorkspaceRootLock { get => _ustnWorkspaceRootLock; set => _ustnWorkspaceRootLock = value; }
        public string UstnWorkspaceStandardsValue { get => _ustnWorkspaceStandardsValue; set => _ustnWorkspaceStandardsValue = value; }
        public bool UstnWorkspaceStandardsLock { get => _ustnWorkspaceStandardsLock; set => _ustnWorkspaceStandardsLock = value; }
        public string UstnWorkspacesListValue { get => _ustnWorkspacesListValue; set => _ustnWorkspacesListValue = value; }
        public bool UstnWorkspacesListLock { get => _ustnWorkspacesListLock; set => _ustnWorkspacesListLock = value; }
        public string UstnUserConfigurationValue { get => _ustnUserConfigurationValue; set => _ustnUserConfigurationValue = value; }
        public string UstnWorksetsRootPwValue { get => _ustnWorksetsRootPwValue; set => _ustnWorksetsRootPwValue = value; }
        public bool UstnWorksetsRootPwLock { get => _ustnWorksetsRootPwLock; set => _ustnWorksetsRootPwLock = value; }
        public string UstnWorksetsRootNoPwValue { get => _ustnWorksetsRootNoPwValue; set => _ustnWorksetsRootNoPwValue = value; }
        public string UstnWorksetsRootNoPwValueOverride { get => _ustnWorksetsRootNoPwValueOverride; set => _ustnWorksetsRootNoPwValueOverride = value; }
        public bool UstnWorksetsRootNoPwLock { get => _ustnWorksetsRootNoPwLock; set => _ustnWorksetsRootNoPwLock = value; }
        public string UstnWorksetNamePwValue { get => _ustnWorksetNamePwValue; set => _ustnWorksetNamePwValue = value; }
        public bool UstnWorksetNamePwLock { get => _ustnWorksetNamePwLock; set => _ustnWorksetNamePwLock = value; }
        public string UstnWorksetNameNoPwValue { get => _ustnWorksetNameNoPwValue; set => _ustnWorksetNameNoPwValue = value; }
        public bool UstnWorksetNameNoPwLock { get => _ustnWorksetNameNoPwLock; set => _ustnWorksetNameNoPwLock = value; }
        public string UstnWorksetRootValue { get => _ustnWorksetRootValue; set => _ustnWorksetRootValue = value; }
        public bool UstnWorksetRootLock { get => _ustnWorksetRootLock; set => _ustnWorksetRootLock = value; }
        public string UstnWorksetRootNoPwValue { get => _ustnWorksetRootNoPwValue; set => _ustnWorksetRootNoPwValue = value; }
        public bool UstnWorksetRootNoPwLock { get => _ustnWorksetRootNoPwLock; set => _ustnWorksetRootNoPwLock = value; }
        public string UstnWorksetStandardsValue { get => _ustnWorksetStandardsValue; set => _ustnWorksetStandardsValue = value; }
        public bool UstnWorksetStandardsLock { get => _ustnWorksetStandardsLock; set => _ustnWorksetStandardsLock = value; }
        public string UstnWorksetStandardsNoPwValue { get => _ustnWorksetStandardsNoPwValue; set => _ustnWorksetStandardsNoPwValue = value; }
        public bool UstnWorksetStandardsNoPwLock { get => _ustnWorksetStandardsNoPwLock; set => _ustnWorksetStandardsNoPwLock = value; }
        public string UstnWorksetsListValue { get => _ustnWorksetsListValue; set => _ustnWorksetsListValue = value; }
        public bool UstnWorksetsListLock { get => _ustnWorksetsListLock; set => _ustnWorksetsListLock = value; }
        public string UstnWorksetDgnsValue { get => _ustnWorksetDgnsValue; set => _ustnWorksetDgnsValue = value; }
        public bool UstnWorksetDgnsLock { get => _ustnWorksetDgnsLock; set => _ustnWorksetDgnsLock = value; }
        public string UstnWorksetOutValue { get => _ustnWorksetOutValue; set => _ustnWorksetOutValue = value; }
        public bool UstnWorksetOutLock { get => _ustnWorksetOutLock; set => _ustnWorksetOutLock = value; }
        public string UstnWorksetsDgnWsRootValue { get => _ustnWorksetsDgnWsRootValue; set => _ustnWorksetsDgnWsRootValue = value; }
        public bool UstnWorksetsDgnWsRootLock { get => _ustnWorksetsDgnWsRootLock; set => _ustnWorksetsDgnWsRootLock = value; }
        public string UstnWorksetDgnWsValue { get => _ustnWorksetDgnWsValue; set => _ustnWorksetDgnWsValue = value; }
        public bool UstnWorksetDgnWsLock { get => _ustnWorksetDgnWsLock; set => _ustnWorksetDgnWsLock = value; }

        public string AdditionalContent { get => _additionalContent; set => _additionalContent = value; }
        public string ProjectWiseCfgLocation { get => _projectWiseCfgLocation; set => _projectWiseCfgLocation = value; }
        public bool ProjectWiseStatus { get => _projectWiseStatus; set => _projectWiseStatus = value; }

        #endregion

        #region BentleyCeInstructionsFileMethods

        /// <summary>
        /// Rebuilds the instruction file from the current property values. The old file is deleted
        /// first, so nothing from a previous run survives and the file holds exactly what the
        /// properties hold now.
        /// </summary>
        public void CreateEncryptedOrdComposerFile()
        {
            if (File.Exists(_ordFile))
            {
                File.Delete(_ordFile);
            }
            Directory.CreateDirectory(GlobalVariables.localAppInstructionsPath);
            XmlDocument ordFileCreate = new XmlDocument();
            XmlNode root = ordFileCreate.CreateElement(GlobalVariables.InstructionsRootName);
            ordFileCreate.AppendChild(root);
            // The empty root is saved and then loaded back into a second document. Every node
            // below is created from ordFile, not ordFileCreate, because nodes can only be appended
            // to the document that created them.
            ordFileCreate.Save(_ordFile);
            XmlDocument ordFile = new XmlDocument();
            ordFile.Load(_ordFile);
            XmlNode rootElement = ordFile.SelectSingleNode(GlobalVariables.InstructionsRootName);
            XmlElement rootXNode = rootElement as XmlElement;
            rootXNode.SetAttribute(GlobalVariables.PlatformSpecifier, Platform);
            // The root attributes carry the platform, the platform id, the instruction name and
            // one true/false flag for each application. Only the setting elements below are
            // conditional.
            rootXNode.SetAttribute(GlobalVariables.VersionId, GlobalVariables.PlatformId);
            // Check to make sure the instructions file name doesn't already have 'SELECTINSTRUCTIONS_', if not add it on
            if (!HarmonyInstructionName.StartsWith(GlobalVariables.SelectInstructionsBentleyOrd))
            {
                // The prefix is added only when it is missing, so it never doubles. With a name of
                // "X" the attribute becomes the prefix followed by "X"; a name that already starts
                // with the prefix is stored as it is.
                rootXNode.SetAttribute(GlobalVariables.ConfigurationName, GlobalVariables.SelectInstructionsBentleyOrd + HarmonyInstructionName);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.ConfigurationName, HarmonyInstructionName);
            }
            // Every application flag is always written as TrueOrd or FalseOrd. SetDgnAppSettings
            // reads anything other than TrueOrd back as false.
            if (Microstation)
            {
                rootXNode.SetAttribute(GlobalVariables.Microstation, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.Microstation, GlobalVariables.FalseOrd);
            }
            if (OpenBridgeModeler)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBridgeModeler, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBridgeModeler, GlobalVariables.FalseOrd);
            }
            if (OpenBuildings)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBuildings, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBuildings, GlobalVariables.FalseOrd);
            }
            if (OpenPlantModeler)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantModeler, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantModeler, GlobalVariables.FalseOrd);
            }
            if (OpenPlantPID)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantPID, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantPID, GlobalVariables.FalseOrd);
            }
            if (OpenRail)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRail, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRail, GlobalVariables.FalseOrd);
            }
            if (OpenRoads)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRoads, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRoads, GlobalVariables.FalseOrd);
            }
            if (OpenSite)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenSite, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenSite, GlobalVariables.FalseOrd);
            }
            //USTN_CONFIGURATION
            if (!string.IsNullOrEmpty(UstnConfigurationValue))
            {
                XmlNode setting1 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZC = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZC.InnerText = GlobalVariables.UstnConfiguration;
                setting1.AppendChild(sUstnZC);
                XmlElement sUstnZV = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZV.InnerText = UstnConfigurationValue;
                setting1.AppendChild(sUstnZV);
                // Every setting except the user configuration gets an Islocked child.
                // ReadOrdComposerFile reads that child without a null check, so any setting that
                // carries a lock must keep it.
                XmlElement sUstnZL = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnConfigurationLock)
                {
                    sUstnZL.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZL.InnerText = GlobalVariables.FalseOrd;
                }
                setting1.AppendChild(sUstnZL);
                rootElement.AppendChild(setting1);
            }
            //USTN_ORGANIZATION
            if (!string.IsNullOrEmpty(UstnOrganizationValue))
            {
                XmlNode setting2 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZN = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZN.InnerText = GlobalVariables.UstnOrganization;
                setting2.AppendChild(sUstnZN);
                XmlElement sUstnZQ = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZQ.InnerText = UstnOrganizationValue;
                setting2.AppendChild(sUstnZQ);
                XmlElement sUstnZT = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnOrganizationLock)
                {
                    sUstnZT.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZT.InnerText = GlobalVariables.FalseOrd;
                }
                setting2.AppendChild(sUstnZT);
                rootElement.AppendChild(setting2);
            }
            //CIVIL_ORGANIZATION_ROOT
            if (!string.IsNullOrEmpty(CivilOrganizationRootValue))
            {
                XmlNode setting3 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sCivMUstnZN = ordFile.CreateElement(GlobalVariables.Name);
                sCivMUstnZN.InnerText = GlobalVariables.CivilOrganizationRoot;
                setting3.AppendChild(sCivMUstnZN);
                XmlElement sCivMUstnZQ = ordFile.CreateElement(GlobalVariables.Value);
                sCivMUstnZQ.InnerText = CivilOrganizationRootValue;
                setting3.AppendChild(sCivMUstnZQ);
                XmlElement sCivMUstnZT = ordFile.CreateElement(GlobalVariables.Islocked);
                if (CivilOrganizationRootLock)
                {
                    sCivMUstnZT.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sCivMUstnZT.InnerText = GlobalVariables.FalseOrd;
                }
                setting3.AppendChild(sCivMUstnZT);
                rootElement.AppendChild(setting3);
            }
            //USTN_WORKSPACESROOT
            if (!string.IsNullOrEmpty(UstnWorkspacesRootValue))
            {
                XmlNode setting4 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZD = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZD.InnerText = GlobalVariables.UstnWorkspacesRoot;
                setting4.AppendChild(sUstnZD);
                XmlElement sUstnZH = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZH.InnerText = UstnWorkspacesRootValue;
                setting4.AppendChild(sUstnZH);
                XmlElement sUstnZK = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspacesRootLock)
                {
                    sUstnZK.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZK.InnerText = GlobalVariables.FalseOrd;
                }
                setting4.AppendChild(sUstnZK);
                rootElement.AppendChild(setting4);
            }
            //USTN_WORKSPACENAME
            if (!string.IsNullOrEmpty(UstnWorkspaceNameValue))
            {
                XmlNode setting5 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZJ = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZJ.InnerText = GlobalVariables.UstnWorkspaceName;
                setting5.AppendChild(sUstnZJ);
                XmlElement sUstnZSP = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSP.InnerText = UstnWorkspaceNameValue;
                setting5.AppendChild(sUstnZSP);
                XmlElement sUstnZSL = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspaceNameLock)
                {
                    sUstnZSL.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSL.InnerText = GlobalVariables.FalseOrd;
                }
                setting5.AppendChild(sUstnZSL);
                rootElement.AppendChild(setting5);
            }
            //USTN_WORKSPACEROOT
            if (!string.IsNullOrEmpty(UstnWorkspaceRootValue))
            {
                XmlNode setting6 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZP = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZP.InnerText = GlobalVariables.UstnWorkspaceRoot;
                setting6.AppendChild(sUstnZP);
                XmlElement sUstnZR = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZR.InnerText = UstnWorkspaceRootValue;
                setting6.AppendChild(sUstnZR);
                XmlElement sUstnZS = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspaceRootLock)
                {
                    sUstnZS.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZS.InnerText = GlobalVariables.FalseOrd;
                }
                setting6.AppendChild(sUstnZS);
                rootElement.AppendChild(setting6);
            }
            //USTN_WORKSPACESTANDARDS
            if (!string.IsNullOrEmpty(UstnWorkspaceStandardsValue))
            {
                XmlNode setting7 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSE = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSE.InnerText = GlobalVariables.UstnWorkspaceStandards;
                setting7.AppendChild(sUstnZSE);
                XmlElement sUstnZS2 = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZS2.InnerText = UstnWorkspaceStandardsValue;
                setting7.AppendChild(sUstnZS2);
                XmlElement sUstnZST = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspaceStandardsLock)
                {
                    sUstnZST.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZST.InnerText = GlobalVariables.FalseOrd;
                }
                setting7.AppendChild(sUstnZST);
                rootElement.AppendChild(setting7);
            }
            //USTN_WORKSPACESLIST
            if (!string.IsNullOrEmpty(UstnWorkspacesListValue))
            {
                XmlNode setting8 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZDV = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZDV.InnerText = GlobalVariables.UstnWorkspacesList;
                setting8.AppendChild(sUstnZDV);
                XmlElement sUstnZSL = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSL.InnerText = UstnWorkspacesListValue;
                setting8.AppendChild(sUstnZSL);
                XmlElement sUstnZDD = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspacesListLock)
                {
                    sUstnZDD.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZDD.InnerText = GlobalVariables.FalseOrd;
                }
                setting8.AppendChild(sUstnZDD);
                rootElement.AppendChild(setting8);
            }
            //USTN_WORKSETSROOT_PW
            if (!string.IsNullOrEmpty(UstnWorksetsRootPwValue))
            {
                XmlNode setting9 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSR = ordFile.CreateElement(GlobalVariables.Name);
                // The Pw and NoPw forms of a setting share the same name text. Only the ProjectWise
                // attribute on the name element, TrueOrd or FalseOrd, tells them apart when the
                // file is read, so the attribute must stay on both forms.
                sUstnZSR.InnerText = GlobalVariables.UstnWorksetsRoot;
                setting9.AppendChild(sUstnZSR);
                XmlElement sUstnZSRE = sUstnZSR as XmlElement;
                sUstnZSRE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement sUstnZSO = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSO.InnerText = UstnWorksetsRootPwValue;
                setting9.AppendChild(sUstnZSO);
                XmlElement sUstnZSC = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsRootPwLock)
                {
                    sUstnZSC.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSC.InnerText = GlobalVariables.FalseOrd;
                }
                setting9.AppendChild(sUstnZSC);
                rootElement.AppendChild(setting9);
            }
            //USTN_WORKSETSROOT_NOPW
            if (!string.IsNullOrEmpty(UstnWorksetsRootNoPwValue))
            {
                XmlNode setting10 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSRN = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSRN.InnerText = GlobalVariables.UstnWorksetsRoot;
                setting10.AppendChild(sUstnZSRN);
                XmlElement sUstnZSRNE = sUstnZSRN as XmlElement;
                sUstnZSRNE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement sUstnZSON = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSON.InnerText = UstnWorksetsRootNoPwValue;
                setting10.AppendChild(sUstnZSON);
                XmlElement sUstnZSCN = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsRootNoPwLock)
                {
                    sUstnZSCN.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSCN.InnerText = GlobalVariables.FalseOrd;
                }
                setting10.AppendChild(sUstnZSCN);
                rootElement.AppendChild(setting10);
            }
            //USTN_WORKSETNAME_PW
            if (!string.IsNullOrEmpty(UstnWorksetNamePwValue))
            {
                XmlNode setting11 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZJS = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZJS.InnerText = GlobalVariables.UstnWorksetName;
                setting11.AppendChild(sUstnZJS);
                XmlElement sUstnZJSE = sUstnZJS as XmlElement;
                sUstnZJSE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement sUstnZSWN = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSWN.InnerText = UstnWorksetNamePwValue;
                setting11.AppendChild(sUstnZSWN);
                XmlElement sUstnZDWN = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetNamePwLock)
                {
                    sUstnZDWN.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZDWN.InnerText = GlobalVariables.FalseOrd;
                }
                setting11.AppendChild(sUstnZDWN);
                rootElement.AppendChild(setting11);
            }
            //USTN_WORKSETNAME_NOPW
            if (!string.IsNullOrEmpty(UstnWorksetNameNoPwValue))
            {
                XmlNode setting12 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZJSN = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZJSN.InnerText = GlobalVariables.UstnWorksetName;
                setting12.AppendChild(sUstnZJSN);
                XmlElement sUstnZJSNE = sUstnZJSN as XmlElement;
                sUstnZJSNE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement sUstnZSWNN = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSWNN.InnerText = UstnWorksetNameNoPwValue;
                setting12.AppendChild(sUstnZSWNN);
                XmlElement sUstnZDWNN = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetNameNoPwLock)
                {
                    sUstnZDWNN.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZDWNN.InnerText = GlobalVariables.FalseOrd;
                }
                setting12.AppendChild(sUstnZDWNN);
                rootElement.AppendChild(setting12);
            }
            //USTN_WORKSETROOT_ORIG - always PW
            if (!string.IsNullOrEmpty(UstnWorksetRootValue))
            {
                // Pw form of the original workset root. The name is the same as the NoPw block
                // below; the ProjectWise attribute is TrueOrd here.
                XmlNode setting13 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSRO = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSRO.InnerText = GlobalVariables.UstnWorksetRootOrig;
                setting13.AppendChild(sUstnZSRO);
                XmlElement sUstnZSROE = sUstnZSRO as XmlElement;
                sUstnZSROE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement sUstnZSCO = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSCO.InnerText = UstnWorksetRootValue;
                setting13.AppendChild(sUstnZSCO);
                XmlElement sUstnZCOL = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetRootLock)
                {
                    sUstnZCOL.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZCOL.InnerText = GlobalVariables.FalseOrd;
                }
                setting13.AppendChild(sUstnZCOL);
                rootElement.AppendChild(setting13);
            }
            //USTN_WORKSETROOT_ORIG - always NO PW
            if (!string.IsNullOrEmpty(UstnWorksetRootNoPwValue))
            {
                XmlNode setting14 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSRON = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSRON.InnerText = GlobalVariables.UstnWorksetRootOrig;
                setting14.AppendChild(sUstnZSRON);
                XmlElement sUstnZSRONE = sUstnZSRON as XmlElement;
                sUstnZSRONE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement sUstnZSCON = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSCON.InnerText = UstnWorksetRootNoPwValue;
                setting14.AppendChild(sUstnZSCON);
                XmlElement sUstnZCOLN = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetRootNoPwLock)
                {
                    sUstnZCOLN.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZCOLN.InnerText = GlobalVariables.FalseOrd;
                }
                setting14.AppendChild(sUstnZCOLN);
                rootElement.AppendChild(setting14);
            }
            //USTN_WORKSETSTANDARDS_PW
            if (!string.IsNullOrEmpty(UstnWorksetStandardsValue))
            {
                XmlNode setting15 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSES = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSES.InnerText = GlobalVariables.UstnWorksetsStandards;
                setting15.AppendChild(sUstnZSES);
                XmlElement sUstnZSESE = sUstnZSES as XmlElement;
                sUstnZSESE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement sUstnZS2N = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZS2N.InnerText = UstnWorksetStandardsValue;
                setting15.AppendChild(sUstnZS2N);
                XmlElement sUstnZSTN = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetStandardsLock)
                {
                    sUstnZSTN.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSTN.InnerText = GlobalVariables.FalseOrd;
                }
                setting15.AppendChild(sUstnZSTN);
                rootElement.AppendChild(setting15);
            }
            //USTN_WORKSETSTANDARDS_NOPW
            if (!string.IsNullOrEmpty(UstnWorksetStandardsNoPwValue))
            {
                XmlNode setting16 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSESN = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSESN.InnerText = GlobalVariables.UstnWorksetsStandards;
                setting16.AppendChild(sUstnZSESN);
                XmlElement sUstnZSESNE = sUstnZSESN as XmlElement;
                sUstnZSESNE.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement sUstnZS2NN = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZS2NN.InnerText = UstnWorksetStandardsNoPwValue;
                setting16.AppendChild(sUstnZS2NN);
                XmlElement sUstnZSTNN = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetStandardsNoPwLock)
                {
                    sUstnZSTNN.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSTNN.InnerText = GlobalVariables.FalseOrd;
                }
                setting16.AppendChild(sUstnZSTNN);
                rootElement.AppendChild(setting16);
            }
            //USTN_WORKSETSLIST
            if (!string.IsNullOrEmpty(UstnWorksetsListValue))
            {
                XmlNode setting17 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSL = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSL.InnerText = GlobalVariables.UstnWorksetsList;
                setting17.AppendChild(sUstnZSL);
                XmlElement sUstnZSLV = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSLV.InnerText = UstnWorksetsListValue;
                setting17.AppendChild(sUstnZSLV);
                XmlElement sUstnZSLLOCK = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsListLock)
                {
                    sUstnZSLLOCK.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSLLOCK.InnerText = GlobalVariables.FalseOrd;
                }
                setting17.AppendChild(sUstnZSLLOCK);
                rootElement.AppendChild(setting17);
            }
            //USTN_WORKSETDGNs
            if (!string.IsNullOrEmpty(UstnWorksetDgnsValue))
            {
                XmlNode setting18 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSD = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSD.InnerText = GlobalVariables.UstnWorksetDgns;
                setting18.AppendChild(sUstnZSD);
                XmlElement sUstnZSDV = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSDV.InnerText = UstnWorksetDgnsValue;
                setting18.AppendChild(sUstnZSDV);
                XmlElement sUstnZSDLOCK = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetDgnsLock)
                {
                    sUstnZSDLOCK.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSDLOCK.InnerText = GlobalVariables.FalseOrd;
                }
                setting18.AppendChild(sUstnZSDLOCK);
                rootElement.AppendChild(setting18);
            }
            //USTN_WORKSETOUT
            if (!string.IsNullOrEmpty(UstnWorksetOutValue))
            {
                XmlNode setting19 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSO = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSO.InnerText = GlobalVariables.UstnWorksetOut;
                setting19.AppendChild(sUstnZSO);
                XmlElement sUstnZSOV = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSOV.InnerText = UstnWorksetOutValue;
                setting19.AppendChild(sUstnZSOV);
                XmlElement sUstnZSOLOCK = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetOutLock)
                {
                    sUstnZSOLOCK.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSOLOCK.InnerText = GlobalVariables.FalseOrd;
                }
                setting19.AppendChild(sUstnZSOLOCK);
                rootElement.AppendChild(setting19);
            }
            //USTN_WORKSETSDGNWSROOT
            if (!string.IsNullOrEmpty(UstnWorksetsDgnWsRootValue))
            {
                XmlNode setting20 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSDWSR = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSDWSR.InnerText = GlobalVariables.UstnWorksetsDgnsWsRoot;
                setting20.AppendChild(sUstnZSDWSR);
                XmlElement sUstnZSDWSRV = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSDWSRV.InnerText = UstnWorksetsDgnWsRootValue;
                setting20.AppendChild(sUstnZSDWSRV);
                XmlElement sUstnZSDWSRLOCK = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsDgnWsRootLock)
                {
                    sUstnZSDWSRLOCK.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSDWSRLOCK.InnerText = GlobalVariables.FalseOrd;
                }
                setting20.AppendChild(sUstnZSDWSRLOCK);
                rootElement.AppendChild(setting20);
            }
            //USTN_WORKSETSDGNWS
            if (!string.IsNullOrEmpty(UstnWorksetDgnWsValue))
            {
                XmlNode setting21 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSDWS = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSDWS.InnerText = GlobalVariables.UstnWorksetsDgnWs;
                setting21.AppendChild(sUstnZSDWS);
                XmlElement sUstnZSDWSV = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSDWSV.InnerText = UstnWorksetDgnWsValue;
                setting21.AppendChild(sUstnZSDWSV);
                XmlElement sUstnZSDWSLOCK = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetDgnWsLock)
                {
                    sUstnZSDWSLOCK.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    sUstnZSDWSLOCK.InnerText = GlobalVariables.FalseOrd;
                }
                setting21.AppendChild(sUstnZSDWSLOCK);
                rootElement.AppendChild(setting21);
            }
            // The user configuration has no Islocked element, and the reader does not look for
            // one.
            if (!string.IsNullOrEmpty(UstnUserConfigurationValue))
            {
                XmlNode setting22 = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement sUstnZSU = ordFile.CreateElement(GlobalVariables.Name);
                sUstnZSU.InnerText = GlobalVariables.UstnUserConfiguration;
                setting22.AppendChild(sUstnZSU);
                XmlElement sUstnZSUV = ordFile.CreateElement(GlobalVariables.Value);
                sUstnZSUV.InnerText = UstnUserConfigurationValue;
                setting22.AppendChild(sUstnZSUV);
                rootElement.AppendChild(setting22);
            }
            // Additional content and the configuration file location are stored as their own
            // elements, not as settings, so the switch in ReadOrdComposerFile never sees them.
            if (!string.IsNullOrEmpty(AdditionalContent))
            {
                XmlNode additionalSettings1 = ordFile.CreateElement(GlobalVariables.AdditionalSettings);
                XmlElement additionalValues = ordFile.CreateElement(GlobalVariables.Value);
                additionalValues.InnerText = AdditionalContent;
                additionalSettings1.AppendChild(additionalValues);
                rootElement.AppendChild(additionalSettings1);
            }
            if (!string.IsNullOrEmpty(ProjectWiseCfgLocation))
            {
                XmlNode projectWiseCfgLoc = ordFile.CreateElement(GlobalVariables.PwCfgLoc);
                XmlElement projectWiseValues = ordFile.CreateElement(GlobalVariables.Value);
                projectWiseValues.InnerText = ProjectWiseCfgLocation;
                projectWiseCfgLoc.AppendChild(projectWiseValues);
                rootElement.AppendChild(projectWiseCfgLoc);
            }
            // Encryption is applied to the in-memory document before the one final save. The file
            // is written only once after the empty root, so the saved result is always the
            // encrypted form.
            XmlEncryption encryption = new XmlEncryption(ordFile);
            encryption.Encrypt();
            ordFile.Save(_ordFile);
        }

        #endregion

        #region BentleyCeInstructionsOtherMethods

        /// <summary>
        /// Sets each application flag from its root attribute. A missing attribute gives an empty
        /// string from GetAttribute, which counts as false.
        /// </summary>
        void SetDgnAppSettings(XmlElement rootXNode)
        {
            // MICROSTATION
            if (rootXNode.GetAttribute(GlobalVariables.Microstation) == GlobalVariables.TrueOrd)
            {
                Microstation = true;
            }
            else
            {
                Microstation = false;
            }
            //OPENBRIDGEMODELER
            if (rootXNode.GetAttribute(GlobalVariables.OpenBridgeModeler) == GlobalVariables.TrueOrd)
            {
                OpenBridgeModeler = true;
            }
            else
            {
                OpenBridgeModeler = false;
            }
            //OPENBUILDINGS
            if (rootXNode.GetAttribute(GlobalVariables.OpenBuildings) == GlobalVariables.TrueOrd)
            {
                OpenBuildings = true;
            }
            else
            {
                OpenBuildings = false;
            }
            //OPENPLANTMODELER
            if (rootXNode.GetAttribute(GlobalVariables.OpenPlantModeler) == GlobalVariables.TrueOrd)
            {
                OpenPlantModeler = true;
            }
            else
            {
                OpenPlantModeler = false;
            }
            //OPENPLANTPID
            if (rootXNode.GetAttribute(GlobalVariables.OpenPlantPID) == GlobalVariables.TrueOrd)
            {
                OpenPlantPID = true;
            }
            else
            {
                OpenPlantPID = false;
            }
            //OPENRAIL
            if (rootXNode.GetAttribute(GlobalVariables.OpenRail) == GlobalVariables.TrueOrd)
            {
                OpenRail = true;
            }
            else
            {
                OpenRail = false;
            }
            //OPENROADS
            if (rootXNode.GetAttribute(GlobalVariables.OpenRoads) == GlobalVariables.TrueOrd)
            {
                OpenRoads = true;
            }
            else
            {
                OpenRoads = false;
            }
            //OPENSITE
            if (rootXNode.GetAttribute(GlobalVariables.OpenSite) == GlobalVariables.TrueOrd)
            {
                OpenSite = true;

            }
            else
            {
                OpenSite = false;
            }
        }

        void UnsetApp(string product)
        {
            AppUnsetter acu = new AppUnsetter(product);

            string exceptionMessage = string.Empty;

            var (message, unset) = acu.UnsetApp();
            exceptionMessage = message;

            if (!unset)
            {
                SolutionTools.Log(exceptionMessage);
            }
        }

        #endregion

        #region BentleyCeInstructionsReadingData

        /// <summary>
        /// Loads the instruction file from the constructor path and decrypts it in memory.
        /// Decryption must happen before any node lookup. The file on disk is not changed.
        /// </summary>
        public void ReadOrdComposerFile()
        {
            // load XML
            string setting;

            XmlDocument doc = new XmlDocument();
            doc.Load(_ordFile);
            XmlEncryption encryption = new XmlEncryption(doc);
            encryption.Decrypt();
            XmlNode rootElement = doc.SelectSingleNode(GlobalVariables.InstructionsRootName);
            //GET CE ROOT INFO
            XmlElement rootXNode = doc.DocumentElement;
            // The instruction name is read back with the prefix that
            // CreateEncryptedOrdComposerFile may have added. Writing the file again does not
            // double the prefix, because of the StartsWith check.
            HarmonyInstructionName = rootXNode.GetAttribute(GlobalVariables.ConfigurationName);
            SetDgnAppSettings(rootXNode);
            // Settings are matched on the text of their Name child. Names not listed in the switch
            // are ignored. If a name occurs more than once, the last one in the document wins.
            foreach (XmlNode node1 in doc.GetElementsByTagName(GlobalVariables.Setting))
            {
                setting = node1[GlobalVariables.Name].InnerText;
                switch (setting)
                {
                    case GlobalVariables.UstnConfiguration:
                        UstnConfigurationValue = node1[GlobalVariables.Value].InnerText;
                        // Any Islocked text other than TrueOrd, including an empty one, reads as
                        // unlocked.
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnConfigurationLock = true;
                        }
                        else
                        {
                            UstnConfigurationLock = false;
                        }
                        break;
                    case GlobalVariables.UstnOrganization:
                        UstnOrganizationValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnOrganizationLock = true;
                        }
                        else
                        {
                            UstnOrganizationLock = false;
                        }
                        break;
                    case GlobalVariables.CivilOrganizationRoot:
                        CivilOrganizationRootValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            CivilOrganizationRootLock = true;
                        }
                        else
                        {
                            CivilOrganizationRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspacesRoot:
                        UstnWorkspacesRootValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspacesRootLock = true;
                        }
                        else
                        {
                            UstnWorkspacesRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspaceName:
                        UstnWorkspaceNameValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspaceNameLock = true;
                        }
                        else
                        {
                            UstnWorkspaceNameLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspaceRoot:
                        UstnWorkspaceRootValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspaceRootLock = true;
                        }
                        else
                        {
                            UstnWorkspaceRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspaceStandards:
                        UstnWorkspaceStandardsValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspaceStandardsLock = true;
                        }
                        else
                        {
                            UstnWorkspaceStandardsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspacesList:
                        UstnWorkspacesListValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspacesListLock = true;
                        }
                        else
                        {
                            UstnWorkspacesListLock = false;
                        }
                        break;
                    // A workset root with no ProjectWise attribute is treated as the Pw form. Only an
                    // explicit FalseOrd sends the value to the NoPw properties.
                    case GlobalVariables.UstnWorksetsRoot:
                        XmlElement instanceXnode1 = node1[GlobalVariables.Name] as XmlElement;
                        string instance = string.Empty;
                        if (instanceXnode1 != null && instanceXnode1.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            instance = instanceXnode1.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            instance = GlobalVariables.TrueOrd;
                        }
                        if (instance == GlobalVariables.FalseOrd)
                        {
                            UstnWorksetsRootNoPwValue = node1[GlobalVariables.Value].InnerText;
                            if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetsRootNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetsRootNoPwLock = false;
                            }
                            // This break leaves the switch for this node only; the loop goes on
                            // with the next setting.
                            break;
                        }
                        UstnWorksetsRootPwValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetsRootPwLock = true;
                        }
                        else
                        {
                            UstnWorksetsRootPwLock = false;
                        }
                        break;
                    // Same Pw/NoPw split as the workset root: a missing attribute means Pw.
                    case GlobalVariables.UstnWorksetName:
                        XmlElement instanceXnode2 = node1[GlobalVariables.Name] as XmlElement;
                        string instance2 = string.Empty;
                        if (instanceXnode2 != null && instanceXnode2.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            instance2 = instanceXnode2.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            instance2 = GlobalVariables.TrueOrd;
                        }
                        if (instance2 == GlobalVariables.FalseOrd)
                        {
                            UstnWorksetNameNoPwValue = node1[GlobalVariables.Value].InnerText;
                            if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetNameNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetNameNoPwLock = false;
                            }
                            break;
                        }
                        UstnWorksetNamePwValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetNamePwLock = true;
                        }
                        else
                        {
                            UstnWorksetNamePwLock = false;
                        }
                        break;
                    // Same Pw/NoPw split for the original workset root, which is written twice
                    // under one name.
                    case GlobalVariables.UstnWorksetRootOrig:
                        XmlElement instanceXnode3 = node1[GlobalVariables.Name] as XmlElement;
                        string instance3 = string.Empty;
                        if (instanceXnode3 != null && instanceXnode3.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            instance3 = instanceXnode3.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            instance3 = GlobalVariables.TrueOrd;
                        }
                        if (instance3 == GlobalVariables.FalseOrd)
                        {
                            UstnWorksetRootNoPwValue = node1[GlobalVariables.Value].InnerText;
                            if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetRootNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetRootNoPwLock = false;
                            }
                            break;
                        }
                        UstnWorksetRootValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetRootLock = true;
                        }
                        else
                        {
                            UstnWorksetRootLock = false;
                        }
                        break;
                    // Same Pw/NoPw split for workset standards.
                    case GlobalVariables.UstnWorksetsStandards:
                        XmlElement instanceXnode4 = node1[GlobalVariables.Name] as XmlElement;
                        string instance4 = string.Empty;
                        if (instanceXnode4 != null && instanceXnode4.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            instance4 = instanceXnode4.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            instance4 = GlobalVariables.TrueOrd;
                        }
                        if (instance4 == GlobalVariables.FalseOrd)
                        {
                            UstnWorksetStandardsNoPwValue = node1[GlobalVariables.Value].InnerText;
                            if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetStandardsNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetStandardsNoPwLock = false;
                            }
                            break;
                        }
                        UstnWorksetStandardsValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetStandardsLock = true;
                        }
                        else
                        {
                            UstnWorksetStandardsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetsList:
                        UstnWorksetsListValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetsListLock = true;
                        }
                        else
                        {
                            UstnWorksetsListLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetDgns:
                        UstnWorksetDgnsValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetDgnsLock = true;
                        }
                        else
                        {
                            UstnWorksetDgnsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetOut:
                        UstnWorksetOutValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetOutLock = true;
                        }
                        else
                        {
                            UstnWorksetOutLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetsDgnsWsRoot:
                        UstnWorksetsDgnWsRootValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetsDgnWsRootLock = true;
                        }
                        else
                        {
                            UstnWorksetsDgnWsRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetsDgnWs:
                        UstnWorksetDgnWsValue = node1[GlobalVariables.Value].InnerText;
                        if (node1[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetDgnWsLock = true;
                        }
                        else
                        {
                            UstnWorksetDgnWsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnUserConfiguration:
                        UstnUserConfigurationValue = node1[GlobalVariables.Value].InnerText;
                        break;
                    default:
                        break;
                }
            }
            // Only the last additional-settings element is kept if several are present.
            foreach (XmlNode node2 in doc.GetElementsByTagName(GlobalVariables.AdditionalSettings))
            {
                AdditionalContent = node2[GlobalVariables.Value].InnerText;
            }
            // Only the last location element is kept if several are present. When the file has
            // none, ProjectWiseCfgLocation keeps its earlier value.
            foreach (XmlNode node3 in doc.GetElementsByTagName(GlobalVariables.PwCfgLoc))
            {
                ProjectWiseCfgLocation = node3[GlobalVariables.Value].InnerText;
            }
        }

        #endregion

        #region BentleyCeInstructionsCreateAndWriteMethods

        /// <summary>
        /// Copies every value read from the instruction file into one application's desktop
        /// configuration object.
        /// </summary>
        void GetConfigFileSettings(BentleyCeDesktopCfgFile cfg1)
        {
            try
            {
                // HarmonyStandardId is not stored in the instruction file; it comes only from the
                // caller. It is copied only when it is non-empty, so otherwise the object keeps
                // its own value. Any exception from this copy is discarded.
                if (!string.IsNullOrEmpty(HarmonyStandardId))
                {
                    cfg1.HarmonyStandardId = HarmonyStandardId;
                }
            }
            catch { }
            cfg1.HarmonyInstructionName = HarmonyInstructionName;
            cfg1.UstnConfigurationValue = UstnConfigurationValue;
            cfg1.UstnConfigurationLock = UstnConfigurationLock;
            cfg1.UstnOrganizationValue = UstnOrganizationValue;
            cfg1.UstnOrganizationLock = UstnOrganizationLock;
            cfg1.CivilOrganizationRootValue = CivilOrganizationRootValue;
            cfg1.CivilOrganizationRootLock = CivilOrganizationRootLock;
            cfg1.UstnWorkspacesRootValue = UstnWorkspacesRootValue;
            cfg1.UstnWorkspacesRootLock = UstnWorkspacesRootLock;
            cfg1.UstnWorkspaceNameValue = UstnWorkspaceNameValue;
            cfg1.UstnWorkspaceNameLock = UstnWorkspaceNameLock;
            cfg1.UstnWorkspaceRootValue = UstnWorkspaceRootValue;
            cfg1.UstnWorkspaceRootLock = UstnWorkspaceRootLock;
            cfg1.UstnWorkspaceStandardsValue = UstnWorkspaceStandardsValue;
            cfg1.UstnWorkspaceStandardsLock = UstnWorkspaceStandardsLock;
            cfg1.UstnWorkspacesListValue = UstnWorkspacesListValue;
            cfg1.UstnWorkspacesListLock = UstnWorkspacesListLock;
            cfg1.UstnUserConfigurationValue = UstnUserConfigurationValue;
            cfg1.UstnWorksetsRootPwValue = UstnWorksetsRootPwValue;
            cfg1.UstnWorksetsRootPwLock = UstnWorksetsRootPwLock;
            cfg1.UstnWorksetsRootNoPwValue = UstnWorksetsRootNoPwValue;
            // The NoPw override is also never read from the file; only the caller supplies it.
            cfg1.UstnWorksetsRootNoPwValueOverride = UstnWorksetsRootNoPwValueOverride;
            cfg1.UstnWorksetsRootNoPwLock = UstnWorksetsRootNoPwLock;
            cfg1.UstnWorksetNamePwValue = UstnWorksetNamePwValue;
            cfg1.UstnWorksetNamePwLock = UstnWorksetNamePwLock;
            cfg1.UstnWorksetNameNoPwValue = UstnWorksetNameNoPwValue;
            cfg1.UstnWorksetNameNoPwLock = UstnWorksetNameNoPwLock;
            cfg1.UstnWorksetRootValue = UstnWorksetRootValue;
            cfg1.UstnWorksetRootLock = UstnWorksetRootLock;
            cfg1.UstnWorksetRootNoPwValue = UstnWorksetRootNoPwValue;
            cfg1.UstnWorksetRootNoPwLock = UstnWorksetRootNoPwLock;
            cfg1.UstnWorksetStandardsValue = UstnWorksetStandardsValue;
            cfg1.UstnWorksetStandardsLock = UstnWorksetStandardsLock;
            cfg1.UstnWorksetStandardsNoPwValue = UstnWorksetStandardsNoPwValue;
            cfg1.UstnWorksetStandardsNoPwLock = UstnWorksetStandardsNoPwLock;
            cfg1.UstnWorksetsListValue = UstnWorksetsListValue;
            cfg1.UstnWorksetsListLock = UstnWorksetsListLock;
            cfg1.UstnWorksetDgnsValue = UstnWorksetDgnsValue;
            cfg1.UstnWorksetDgnsLock = UstnWorksetDgnsLock;
            cfg1.UstnWorksetOutValue = UstnWorksetOutValue;
            cfg1.UstnWorksetOutLock = UstnWorksetOutLock;
            cfg1.UstnWorksetsDgnWsRootValue = UstnWorksetsDgnWsRootValue;
            cfg1.UstnWorksetsDgnWsRootLock = UstnWorksetsDgnWsRootLock;
            cfg1.UstnWorksetDgnWsValue = UstnWorksetDgnWsValue;
            cfg1.UstnWorksetDgnWsLock = UstnWorksetDgnWsLock;
            cfg1.AdditionalContent = AdditionalContent;
        }

        /// <summary>
        /// Fills the shared configuration object. It copies the same values as
        /// GetConfigFileSettings except HarmonyStandardId, the NoPw override and the NoPw original
        /// workset root.
        /// </summary>
        void GetPwConfigFileSettings(BentleyCePwCfgFile cfg2)
        {
            cfg2.HarmonyInstructionName = HarmonyInstructionName;
            cfg2.UstnConfigurationValue = UstnConfigurationValue;
            cfg2.UstnConfigurationLock = UstnConfigurationLock;
            cfg2.UstnOrganizationValue = UstnOrganizationValue;
            cfg2.UstnOrganizationLock = UstnOrganizationLock;
            cfg2.CivilOrganizationRootValue = CivilOrganizationRootValue;
            cfg2.CivilOrganizationRootLock = CivilOrganizationRootLock;
            cfg2.UstnWorkspacesRootValue = UstnWorkspacesRootValue;
            cfg2.UstnWorkspacesRootLock = UstnWorkspacesRootLock;
            cfg2.UstnWorkspaceNameValue = UstnWorkspaceNameValue;
            cfg2.UstnWorkspaceNameLock = UstnWorkspaceNameLock;
            cfg2.UstnWorkspaceRootValue = UstnWorkspaceRootValue;
            cfg2.UstnWorkspaceRootLock = UstnWorkspaceRootLock;
            cfg2.UstnWorkspaceStandardsValue = UstnWorkspaceStandardsValue;
            cfg2.UstnWorkspaceStandardsLock = UstnWorkspaceStandardsLock;
            cfg2.UstnWorkspacesListValue = UstnWorkspacesListValue;
            cfg2.UstnWorkspacesListLock = UstnWorkspacesListLock;
            cfg2.UstnUserConfigurationValue = UstnUserConfigurationValue;
            cfg2.UstnWorksetsRootPwValue = UstnWorksetsRootPwValue;
            cfg2.UstnWorksetsRootPwLock = UstnWorksetsRootPwLock;
            cfg2.UstnWorksetsRootNoPwValue = UstnWorksetsRootNoPwValue;
            cfg2.UstnWorksetsRootNoPwLock = UstnWorksetsRootNoPwLock;
            cfg2.UstnWorksetNamePwValue = UstnWorksetNamePwValue;
            cfg2.UstnWorksetNamePwLock = UstnWorksetNamePwLock;
            cfg2.UstnWorksetNameNoPwValue = UstnWorksetNameNoPwValue;
            cfg2.UstnWorksetNameNoPwLock = UstnWorksetNameNoPwLock;
            cfg2.UstnWorksetRootValue = UstnWorksetRootValue;
            cfg2.UstnWorksetRootLock = UstnWorksetRootLock;
            cfg2.UstnWorksetStandardsValue = UstnWorksetStandardsValue;
            cfg2.UstnWorksetStandardsLock = UstnWorksetStandardsLock;
            cfg2.UstnWorksetStandardsNoPwValue = UstnWorksetStandardsNoPwValue;
            cfg2.UstnWorksetStandardsNoPwLock = UstnWorksetStandardsNoPwLock;
            cfg2.UstnWorksetsListValue = UstnWorksetsListValue;
            cfg2.UstnWorksetsListLock = UstnWorksetsListLock;
            cfg2.UstnWorksetDgnsValue = UstnWorksetDgnsValue;
            cfg2.UstnWorksetDgnsLock = UstnWorksetDgnsLock;
            cfg2.UstnWorksetOutValue = UstnWorksetOutValue;
            cfg2.UstnWorksetOutLock = UstnWorksetOutLock;
            cfg2.UstnWorksetsDgnWsRootValue = UstnWorksetsDgnWsRootValue;
            cfg2.UstnWorksetsDgnWsRootLock = UstnWorksetsDgnWsRootLock;
            cfg2.UstnWorksetDgnWsValue = UstnWorksetDgnWsValue;
            cfg2.UstnWorksetDgnWsLock = UstnWorksetDgnWsLock;
            cfg2.AdditionalContent = AdditionalContent;
        }

        /// <summary>
        /// Reads the instruction file first, so the application flags and setting values always
        /// come from the file and replace anything set on the properties before. ProjectWiseStatus
        /// is not read from the file and must be set by the caller.
        /// </summary>
        public void ProcessBentleyCeInstructions()
        {
            ReadOrdComposerFile();
            if (ProjectWiseStatus == false)
            {
                if (Microstation == true)
                {

                    // Each selected application gets its own configuration object. Its local
                    // desktop file and network file are written only if the object reports the
                    // application installed. A selected but uninstalled application is skipped
                    // without notice.
                    BentleyCeDesktopCfgFile cfg1 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyMicrostationCe);
                    if (cfg1.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg1);
                        cfg1.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg1.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenBridgeModeler == true)
                {
                    BentleyCeDesktopCfgFile cfg2 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenBridgeModelerCe);
                    if (cfg2.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg2);
                        cfg2.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg2.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenBuildings == true)
                {
                    BentleyCeDesktopCfgFile cfg3 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenBuildingsCe);
                    if (cfg3.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg3);
                        cfg3.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg3.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenPlantModeler == true)
                {
                    BentleyCeDesktopCfgFile cfg4 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenPlantModelerCe);
                    if (cfg4.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg4);
                        cfg4.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg4.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenPlantPID == true)
                {
                    BentleyCeDesktopCfgFile cfg5 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenPlantPIDCe);
                    if (cfg5.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg5);
                        cfg5.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg5.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenRail == true)
                {
                    BentleyCeDesktopCfgFile cfg6 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenRailCe);
                    if (cfg6.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg6);
                        cfg6.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg6.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenRoads == true)
                {

                    BentleyCeDesktopCfgFile cfg7 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOrdCe);
                    if (cfg7.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg7);
                        cfg7.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg7.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenSite == true)
                {
                    BentleyCeDesktopCfgFile cfg8 = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenSiteCe);
                    if (cfg8.AppInstalled == true)
                    {
                        GetConfigFileSettings(cfg8);
                        cfg8.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        cfg8.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
            }
            else
            {
                // In document-management mode one shared configuration file is written for all
                // applications, whether or not they are installed locally.
                BentleyCePwCfgFile pwCfg = new BentleyCePwCfgFile();
                // The stored location is split into folder and file name. For example,
                // "C:\cfg\site.cfg" gives the location "C:\cfg" and the name "site.cfg".
                pwCfg.ConfigFileLocation = Path.GetDirectoryName(ProjectWiseCfgLocation);
                pwCfg.ConfigFileName = ProjectWiseCfgLocation.Split('\\').Last();
                GetPwConfigFileSettings(pwCfg);
                // Flags on the shared configuration are only ever set to true here, never cleared.
                // A newly built object therefore ends up with exactly the selected applications.
                if (Microstation == true)
                {
                    pwCfg.Microstation = true;
                }
                if (OpenBridgeModeler == true)
                {
                    pwCfg.OpenBridgeModeler = true;
                }
                if (OpenBuildings == true)
                {
                    pwCfg.OpenBuildings = true;
                }
                if (OpenPlantModeler == true)
                {
                    pwCfg.OpenPlantModeler = true;
                }
                if (OpenPlantPID == true)
                {
                    pwCfg.OpenPlantPID = true;
                }
                if (OpenRail == true)
                {
                    pwCfg.OpenRail = true;
                }
                if (OpenRoads == true)
                {
                    pwCfg.OpenRoads = true;
                }
                if (OpenSite == true)
                {
                    pwCfg.OpenSite = true;
                }
                pwCfg.CreateBentleyOrdCeLocalPwConfigFile();
            }
        }

        #endregion



    }
}
