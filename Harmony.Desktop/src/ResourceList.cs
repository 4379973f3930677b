/*
 * Reads an XML list of standards, fetches each standard's record through CloudApiCaller and passes
 * the first record to StandardProcessor. Each successful item is added to the local XML list. The
 * document is decrypted in place before any element is read, and the first organization element
 * supplies the id used for every request. StatusOK ends true if any standard succeeded. The
 * application names of successful standards are collected and, for the default Caller value,
 * written out one per line.
 */
using Harmony.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Harmony.Desktop
{
    public class ResourceList
    {
        private string _listLocation;
        private string _caller = "81615";
        private bool _calledFromProjectWise = false;

        private bool _statusOK = false;
        private string _lastStandardProcessed = null;

        public ResourceList(string listLocation)
        {
            LocationOfList = listLocation;
        }

        #region "Public Get Set Properties"
        public string LocationOfList
        {
            get { return _listLocation; }
            set { _listLocation = value; }
        }

        public string Caller
        {
            get { return _caller; }
            set { _caller = value; }
        }

        public bool CalledFromProjectWise
        {
            get { return _calledFromProjectWise; }
            set { _calledFromProjectWise = value; }
        }

        public bool StatusOK
        {
            get { return _statusOK; }
            set { _statusOK = value; }
        }

        public string LastStandardProcessed
        {
            get { return _lastStandardProcessed; }
            set { _lastStandardProcessed = value; }
        }
        #endregion

        public void ProcessResourceList()
        {
            ResourceItem ri;
            List<CloudStandardItem> items;

            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the list are not fetched.
            doc.XmlResolver = null;
            doc.Load(LocationOfList);

            XmlEncryption xmlEncryptor = new XmlEncryption(doc);
            xmlEncryptor.Decrypt();

            // The element names are those of the playlist the program writes (AppBootstrap.WritePlaylist).
            XmlNodeList nodelistOrgId = doc.GetElementsByTagName(CallerValidator.cs(607446768));
            string org = string.Empty;
            // Only the first organization element is read; if there is none, org stays empty.
            foreach (XmlNode node in nodelistOrgId)
            {
                org = node.InnerText;
                break;
            }

            // An empty organization marks failure but does not stop processing, and a later
            // successful standard sets StatusOK back to true.
            if (string.IsNullOrEmpty(org))
            {
                StatusOK = false;
            }

            XmlNodeList nodelist = doc.GetElementsByTagName(CallerValidator.cs(607446721));

            // The registry standards keys are cleared only when at least one standard is listed,
            // so an empty list leaves the existing keys in place.
            if (nodelist.Count == 0)
            {
                StatusOK = false;
            }
            else
            {
                // Go ahead and clear any of the standards keys so we have a fresh list locally.
                RegistryHandler registryHandler = new RegistryHandler();
                registryHandler.ClearStandardsSubKeys();
            }

            HashSet<string> allApplications = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (XmlNode node in nodelist)
            {
                string LocalStandard = null;
                try
                {
                    // A Standard element without StandardId throws here and is logged below; the
                    // remaining standards are still processed.
                    LocalStandard = node[CallerValidator.cs(607446685)].InnerText;

                    // Set before the request, so after any exception it still names the standard
                    // that failed.
                    LastStandardProcessed = LocalStandard;
                    CloudApiCaller cac = new CloudApiCaller(org, LocalStandard);
                    cac.Caller = Caller;

                    items = cac.Get();

                    // Either check returns from the whole method. The remaining standards are
                    // skipped, StatusOK ends false even after earlier successes, and the
                    // applications file is not written.
                    if (GlobalVariables.subscriptionType != "Public Domain")
                    {
                        SolutionTools.Log("unauthorized subscription type for public utility");
                        StatusOK = false;
                        return;
                    }
                    if (GlobalVariables.expirationDate < DateTime.Now)
                    {
                        SolutionTools.Log("subscription license is expired. Expiration Date : " + GlobalVariables.expirationDate.ToString());
                        StatusOK = false;
                        return;
                    }

                    // An empty result makes items[0] throw; the outer catch logs it and the loop
                    // moves on to the next standard.
                    ri = new ResourceItem();

                    // Only grab the first one.
                    ri.OrganizationId = items[0].OrganizationId;
                    ri.OrganizationName = items[0].OrganizationName;
                    ri.StandardId = items[0].StandardId;
                    ri.StandardTitle = items[0].StandardTitle;
                    ri.StandardDisplayTitle = items[0].StandardDisplayTitle;
                    ri.StandardVersion = items[0].StandardVersion;
                    ri.StandardStatus = items[0].StandardStatus;
                    ri.StandardInfrastructure = items[0].StandardInfrastructure;
                    ri.StandardVendor = items[0].StandardVendor;
                    ri.StandardApplication = items[0].StandardApplication;
                    ri.StandardSource = items[0].StandardSource;
                    ri.StandardTarget = items[0].StandardTarget;
                    ri.StandardDescription = items[0].StandardDescription;

                    ri.WorkingInProjectWise = CalledFromProjectWise;

                    ri.InitializeLocations();

                    StandardProcessor standardProcessor = new StandardProcessor(ri);
                    standardProcessor.CheckAndSetStandard();

                    // Only a successful standard is added to the local list and contributes
                    // applications; a failure leaves StatusOK unchanged.
                    if (standardProcessor.Success)
                    {
                        StatusOK = true;
                        XmlTools.AddResourceToLocalXmlList(ri);
                        
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(ri.StandardApplication))
                            {
                                // Names are split on semicolons, trimmed and deduplicated
                                // case-insensitively. For example, AppA; appa;AppB adds AppA and
                                // AppB, keeping the first spelling, and a trailing semicolon adds
                                // an empty name.
                                foreach (string endApp in ri.StandardApplication.Split(';'))
                                {
                                    allApplications.Add(endApp.Trim());
                                }
                            }
                        }
                        catch (Exception ex1)
                        {
                            SolutionTools.Log("Error collecting apps for standard [" + LocalStandard + "] : " + ex1.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SolutionTools.Log("Error calling addin for standard [" + LocalStandard + "] ... Error : " + ex.Message);
                }
            }

            // The file is overwritten on each run, so it lists only applications from this run's
            // successful standards, and an empty set writes an empty file.
            if (Caller == "81615")
            {
                try
                {
                    // Write the unique list of applications so the auto-configure can use this later.
                    string generatedxmlpath = GlobalVariables.localHarmonyAppRoot;
                    Directory.CreateDirectory(generatedxmlpath);
                    File.WriteAllText(Path.Combine(generatedxmlpath, @"GeneratedApps.txt"), string.Join(Environment.NewLine, allApplications));
                }
                catch (Exception ex)
                {
                    SolutionTools.Log("Error writing apps : " + ex.Message);
                }
            }
        }
    }
}
