/*
 * Keeps a local encrypted XML catalogue of standards in step with a cloud service reached through
 * CloudApiCaller. RefreshFromCloud fetches the full list and rebuilds the file through
 * SaveStandardsToCatalogue. LoadLocalStandards and Resources decrypt the file and read it back as
 * model objects. SaveStandard and Remove change the cloud first and patch the matching local row
 * only after the cloud call reports success. Every method that writes the file encrypts the
 * document before saving it. All methods, and AppBootstrap, share the same element names for the
 * root, each row and the row's fields.
 */
using Harmony.Common;
using Harmony.Desktop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

public sealed class CatalogueSynchroniser : IResourceSource
{
    /// <summary>
    /// Only SaveStandard sets this flag: false when validation fails or the cloud returns no id,
    /// and true after the local save. When SaveStandard throws, the flag keeps its previous value.
    /// </summary>
    private bool _syncSucceeded;
    public bool GetSyncSucceeded()
    {
        return _syncSucceeded;
    }
    public void SetSyncSucceeded(bool syncSucceeded)
    {
        _syncSucceeded = syncSucceeded;
    }
    /// <summary>
    /// Reports whether the cloud call to create the trial organisation succeeded; on success
    /// GlobalVariables.organizationCode holds the new organisation's code.
    /// </summary>
    public bool RegisterTrial(string orgName, string email, string phone)
    {
        {
            var withBlock = new CloudApiCaller();
            withBlock.TrialName = orgName;
            withBlock.TrialEmail = email;
            withBlock.TrialPhone = phone;
            if (withBlock.CreateTrialOrganization())
            {
                return true;
            }

            return false;
        }
    }
    public void SaveStandardsToCatalogue(List<ResourceItem> items)
    {
        // The catalogue is rebuilt from scratch, so every existing local row is discarded before
        // the new list is written; its folder may not exist yet on a new workstation.
        Directory.CreateDirectory(Path.GetDirectoryName(GlobalVariables.masterStandardsCatalogue));
        File.Delete(GlobalVariables.masterStandardsCatalogue);
        // The file was just deleted, so it must be recreated here or the Load below would fail to
        // find it.
        SolutionTools.CreateLocalMasterStandardsCatalogue();

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(GlobalVariables.masterStandardsCatalogue);
        new XmlEncryption(xmlDoc).Decrypt();
        XmlNode xmlNode;
        XmlNode orgCode;
        XmlNode standardID;
        XmlNode standardTitle;
        XmlNode standardDisplayTitle;
        XmlNode standardVersion;
        XmlNode standardStatus;
        XmlNode infrastructure;
        XmlNode vendor;
        XmlNode application;
        XmlNode source;
        XmlNode target;
        XmlNode description;
        // Rows are appended directly under this root element.
        XmlNode root = xmlDoc.SelectSingleNode(CallerValidator.cs(607446737));

        foreach (ResourceItem item in items)
        {
            try
            {
                xmlNode = xmlDoc.CreateElement(CallerValidator.cs(607446721));
                orgCode = xmlDoc.CreateElement(CallerValidator.cs(607446768));
                // Unlike WritePlaylist, each row takes its organisation code from the item itself.
                orgCode.InnerText = item.OrganizationId;
                xmlNode.AppendChild(orgCode);

                standardID = xmlDoc.CreateElement(CallerValidator.cs(607446685));
                standardID.InnerText = item.StandardId;
                xmlNode.AppendChild(standardID);

                standardTitle = xmlDoc.CreateElement(CallerValidator.cs(607446666));
                standardTitle.InnerText = item.StandardTitle;
                xmlNode.AppendChild(standardTitle);

                standardDisplayTitle = xmlDoc.CreateElement(CallerValidator.cs(607446710));
                standardDisplayTitle.InnerText = item.StandardDisplayTitle;
                xmlNode.AppendChild(standardDisplayTitle);

                standardVersion = xmlDoc.CreateElement(CallerValidator.cs(607446877));
                standardVersion.InnerText = item.StandardVersion;
                xmlNode.AppendChild(standardVersion);

                standardStatus = xmlDoc.CreateElement(CallerValidator.cs(607446855));
                standardStatus.InnerText = item.StandardStatus;
                xmlNode.AppendChild(standardStatus);

                infrastructure = xmlDoc.CreateElement(CallerValidator.cs(607446896));
                infrastructure.InnerText = item.StandardInfrastructure;
                xmlNode.AppendChild(infrastructure);

                vendor = xmlDoc.CreateElement(CallerValidator.cs(607446805));
                vendor.InnerText = item.StandardVendor;
                xmlNode.AppendChild(vendor);

                application = xmlDoc.CreateElement(CallerValidator.cs(607446846));
                application.InnerText = item.StandardApplication;
                xmlNode.AppendChild(application);

                source = xmlDoc.CreateElement(CallerValidator.cs(607446820));
                source.InnerText = item.StandardSource;
                xmlNode.AppendChild(source);

                target = xmlDoc.CreateElement(CallerValidator.cs(607446993));
                target.InnerText = item.StandardTarget;
                xmlNode.AppendChild(target);

                description = xmlDoc.CreateElement(CallerValidator.cs(607447034));
                description.InnerText = item.StandardDescription;
                xmlNode.AppendChild(description);

                root.AppendChild(xmlNode);
            }
            catch (Exception ex)
            {
                // A failure on any row logs the error and rethrows it as a new Exception carrying
                // only the message. Nothing is saved in that case, so the disk keeps the freshly
                // recreated, empty catalogue.
                string message = CallerValidator.cs(607447008) + ex.Message + CallerValidator.cs(607445087);
                SolutionTools.Log(message);
                throw new Exception(message);
            }
        }

        // Rows are added to the decrypted document, and the whole document is encrypted just
        // before it is written.
        new XmlEncryption(xmlDoc).Encrypt();
        xmlDoc.Save(GlobalVariables.masterStandardsCatalogue);
    }

    public void RefreshFromCloud()
    {
        List<ResourceItem> _items;
        ResourceItem _item;
        {
            var withBlock = new CloudApiCaller();
            // Get returns the organisation's full list of standards; ResultOk and StatusMessage
            // describe how the call went.
            List<CloudStandardItem> cloudItems = withBlock.Get();
            // On this specific failure message the stored organisation code is reset and the
            // sign-in flow runs again, which refreshes the catalogue for the new organisation.
            if (!withBlock.ResultOk && withBlock.StatusMessage == CallerValidator.cs(607445044))
            {
                // new request to establish an org code

                SolutionTools.SetOrganizationCode(CallerValidator.cs(607445206));
                UiHelper.ShowOnUiThread(CallerValidator.cs(607445198), GlobalVariables.appName);
                // The result of this call is ignored. If the user cancels the dialog, that method
                // deletes the local catalogue instead.
                AppBootstrap.InitialiseOrganization();
                // Returning here skips the rebuild, so this call leaves the local file as it was.
                return;
            }

            _items = new List<ResourceItem>();
            foreach (CloudStandardItem item in cloudItems)
            {
                // Each cloud item is copied field by field into a ResourceItem, the shape
                // SaveStandardsToCatalogue writes.
                _item = new ResourceItem();

                _item.StandardId = item.StandardId;
                _item.StandardInfrastructure = item.StandardInfrastructure;
                _item.StandardSource = item.StandardSource;
                _item.StandardTitle = item.StandardTitle;
                _item.StandardDisplayTitle = item.StandardDisplayTitle;
                _item.StandardVendor = item.StandardVendor;
                _item.StandardApplication = item.StandardApplication;
                _item.StandardTarget = item.StandardTarget;
                _item.StandardDescription = item.StandardDescription;
                _item.StandardStatus = item.StandardStatus;
                _item.StandardVersion = item.StandardVersion;
                _item.OrganizationId = item.OrganizationId;

                _items.Add(_item);
            }

            SaveStandardsToCatalogue(_items);
        }
    }

    public List<ResourceItem> LoadLocalStandards()
    {
        // Makes sure a catalogue file exists before loading, unlike Resources, which loads without
        // this step.
        SolutionTools.CreateLocalMasterStandardsCatalogue();
        ResourceItem _item;
        List<ResourceItem> _items = new List<ResourceItem>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(GlobalVariables.masterStandardsCatalogue);
        new XmlEncryption(xmlDoc).Decrypt();
        // GetElementsByTagName finds row elements at any depth, not only directly under the root.
        XmlNodeList rows = xmlDoc.GetElementsByTagName(CallerValidator.cs(607446721));

        try
        {
            // A row missing any expected child makes the indexer return null, and reading
            // InnerText then throws. The catch ends the loop, logs the error, shows it, and
            // returns the rows collected so far.
            foreach (XmlNode node in rows)
            {
                if (node[CallerValidator.cs(607446855)].InnerText == CallerValidator.cs(607445351)) // only standard status == published            
                {
                    _item = new ResourceItem();

                    _item.OrganizationId = node[CallerValidator.cs(607446768)].InnerText;
                    _item.StandardId = node[CallerValidator.cs(607446685)].InnerText;
                    _item.StandardTitle = node[CallerValidator.cs(607446666)].InnerText;
                    _item.StandardDisplayTitle = node[CallerValidator.cs(607446710)].InnerText;
                    _item.StandardVersion = node[CallerValidator.cs(607446877)].InnerText;
                    _item.StandardStatus = node[CallerValidator.cs(607446855)].InnerText;
                    _item.StandardInfrastructure = node[CallerValidator.cs(607446896)].InnerText;
                    _item.StandardVendor = node[CallerValidator.cs(607446805)].InnerText;
                    _item.StandardApplication = node[CallerValidator.cs(607446846)].InnerText;
                    _item.StandardSource = node[CallerValidator.cs(607446820)].InnerText;
                    _item.StandardTarget = node[CallerValidator.cs(607446993)].InnerText;
                    _item.StandardDescription = node[CallerValidator.cs(607447034)].InnerText;

                    // Each accepted item is initialised before it is added, which Resources does
                    // not do.
                    _item.InitializeLocations();

                    _items.Add(_item);
                }
            }
        }
        catch (Exception e)
        {
            SolutionTools.Log(CallerValidator.cs(607445270) + e.Message);
            UiHelper.ShowOnUiThread(e.Message, CallerValidator.cs(607445290));
        }

        return _items;
    }

    public System.Collections.ObjectModel.ObservableCollection<StandardInfoModel> Resources()
    {
        // Returns every row whatever its status, as StandardInfoModel objects collected for UI
        // binding. The Load call sits outside the try, so a missing or unreadable file throws to
        // the caller.
        StandardInfoModel _item;
        System.Collections.ObjectModel.ObservableCollection<StandardInfoModel> _items = new System.Collections.ObjectModel.ObservableCollection<StandardInfoModel>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(GlobalVariables.masterStandardsCatalogue);
        new XmlEncryption(xmlDoc).Decrypt();
        XmlNodeList rows = xmlDoc.GetElementsByTagName(CallerValidator.cs(607446721));

        try
        {
            foreach (XmlNode row in rows)
            {
                _item = new StandardInfoModel();

                _item.OrganizationId = row[CallerValidator.cs(607446768)].InnerText;
                _item.StandardId = row[CallerValidator.cs(607446685)].InnerText;
                _item.StandardTitle = row[CallerValidator.cs(607446666)].InnerText;
                _item.StandardDisplayTitle = row[CallerValidator.cs(607446710)].InnerText;
                _item.StandardVersion = row[CallerValidator.cs(607446877)].InnerText;
                _item.StandardStatus = row[CallerValidator.cs(607446855)].InnerText;
                _item.StandardInfrastructure = row[CallerValidator.cs(607446896)].InnerText;
                _item.StandardVendor = row[CallerValidator.cs(607446805)].InnerText;
                _item.StandardApplication = row[CallerValidator.cs(607446846)].InnerText;
                _item.StandardSource = row[CallerValidator.cs(607446820)].InnerText;
                _item.StandardTarget = row[CallerValidator.cs(607446993)].InnerText;
                _item.StandardDescription = row[CallerValidator.cs(607447034)].InnerText;

                _items.Add(_item);
            }
        }
        catch (Exception e)
        {
            SolutionTools.Log(CallerValidator.cs(607445468) + e.Message);
            UiHelper.ShowOnUiThread(e.Message, CallerValidator.cs(607445290));
        }

        return _items;
    }

    public void SaveStandard(StandardInfoModel item)
    {
        // Only items with the published status must pass StandardValidator; other statuses skip
        // the check.
        if (item.StandardStatus == CallerValidator.cs(607445351) && StandardValidator.IsValid(item) == false)
        {
            SetSyncSucceeded(false);
            return;
        }

        XmlDocument xmlDoc;
        CloudStandardItem postItem;
        CloudStandardItem resultItem;
        XmlNode xmlNode;
        string findThis;
        XmlNode root;

        // Only for this one infrastructure value is the source path normalised: a fixed
        // three-character prefix is stripped, then the first occurrence of a fixed fragment is cut
        // out.
        if (item.StandardInfrastructure == CallerValidator.cs(607445407))
        {
            if (item.StandardSource.StartsWith(CallerValidator.cs(607445389)))
            {
                item.StandardSource = item.StandardSource.Remove(0, 3);
            }

            findThis = CallerValidator.cs(607445379);

            if (item.StandardSource.Contains(findThis))
            {
                // Only the first occurrence is removed. For example, with source "aFb" and
                // fragment "F", first is "a", last is "b", and the result is "ab".
                int pos = item.StandardSource.IndexOf(findThis);
                int skip = findThis.Length;

                string first = item.StandardSource.Substring(0, pos);
                string last = item.StandardSource.Substring((pos + skip));

                item.StandardSource = first + last;
            }


            // remove teh leading stuff and trailing slashes
            item.StandardSource = item.StandardSource.Trim(' ', '\\');
        }

        if (string.IsNullOrEmpty(item.StandardTitle))
        {
            // The title is always forced to the last backslash-separated segment of the source.
            // For example, "srv\share\App" gives "App". A source ending in a backslash, which is
            // not trimmed for other infrastructures, gives an empty title.
            item.StandardTitle = item.StandardSource.Split('\\').Last();
        }

        if (item.StandardTitle != (item.StandardSource.Split('\\').Last()))
        {
            item.StandardTitle = item.StandardSource.Split('\\').Last();
        }


        postItem = new CloudStandardItem();
        // The organisation comes from the global code, not from the item.
        postItem.OrganizationId = GlobalVariables.organizationCode;
        if (string.IsNullOrEmpty(item.StandardId))
        {
            // A null id is sent as an empty string.
            postItem.StandardId = string.Empty;
        }
        else
        {
            postItem.StandardId = item.StandardId;
        }

        postItem.StandardApplication = item.StandardApplication;
        postItem.StandardDescription = item.StandardDescription;
        postItem.StandardDisplayTitle = item.StandardDisplayTitle;
        postItem.StandardInfrastructure = item.StandardInfrastructure;
        postItem.StandardSource = item.StandardSource;
        postItem.StandardStatus = item.StandardStatus;
        postItem.StandardTarget = item.StandardTarget;
        postItem.StandardTitle = item.StandardTitle;
        postItem.StandardVendor = item.StandardVendor;
        postItem.StandardVersion = item.StandardVersion;

        // The row written locally is built from this response rather than from the input, so the
        // local file holds what the cloud returned.
        resultItem = new CloudApiCaller().Post(postItem);

        // An empty id in the response counts as failure, and the local file is left unchanged.
        if (string.IsNullOrEmpty(resultItem.StandardId))
        {
            SetSyncSucceeded(false);
            return;
        }

        xmlDoc = new XmlDocument();
        xmlDoc.Load(GlobalVariables.masterStandardsCatalogue);
        new XmlEncryption(xmlDoc).Decrypt();
        root = xmlDoc.SelectSingleNode(CallerValidator.cs(607446737));

        // update the master standards catalogue file on user desktop with added record
        XmlNodeList rows = xmlDoc.GetElementsByTagName(CallerValidator.cs(607446721));
        try
        {
            foreach (XmlNode row in rows)
            {
                // Stops right after removing the first row with the same id, so enumeration of the
                // live XmlNodeList does not continue over a document that has just changed.
                if (row[CallerValidator.cs(607446685)].InnerText == resultItem.StandardId)
                {
                    // RemoveAll clears the row's children before the row itself is detached from
                    // the root.
                    row.RemoveAll();
                    root.RemoveChild(row);
                    break;
                }
            }

            // create new node and attach
            xmlNode = xmlDoc.CreateElement(CallerValidator.cs(607446721));
            XmlNode orgCode = xmlDoc.CreateElement(CallerValidator.cs(607446768));
            orgCode.InnerText = resultItem.OrganizationId;
            xmlNode.AppendChild(orgCode);

            XmlNode standardID = xmlDoc.CreateElement(CallerValidator.cs(607446685));
            standardID.InnerText = resultItem.StandardId;
            xmlNode.AppendChild(standardID);

            XmlNode standardTitle = xmlDoc.CreateElement(CallerValidator.cs(607446666));
            standardTitle.InnerText = resultItem.StandardTitle;
            xmlNode.AppendChild(standardTitle);

            XmlNode standardDisplayTitle = xmlDoc.CreateElement(CallerValidator.cs(607446710));
            standardDisplayTitle.InnerText = resultItem.StandardDisplayTitle;
            xmlNode.AppendChild(standardDisplayTitle);

            XmlNode standardVersion = xmlDoc.CreateElement(CallerValidator.cs(607446877));
            standardVersion.InnerText = resultItem.StandardVersion;
            xmlNode.AppendChild(standardVersion);

            XmlNode standardStatus = xmlDoc.CreateElement(CallerValidator.cs(607446855));
            standardStatus.InnerText = resultItem.StandardStatus;
            xmlNode.AppendChild(standardStatus);

            XmlNode infrastructure = xmlDoc.CreateElement(CallerValidator.cs(607446896));
            infrastructure.InnerText = resultItem.StandardInfrastructure;
            xmlNode.AppendChild(infrastructure);

            XmlNode vendor = xmlDoc.CreateElement(CallerValidator.cs(607446805));
            vendor.InnerText = resultItem.StandardVendor;
            xmlNode.AppendChild(vendor);

            XmlNode application = xmlDoc.CreateElement(CallerValidator.cs(607446846));
            application.InnerText = resultItem.StandardApplication;
            xmlNode.AppendChild(application);

            XmlNode source = xmlDoc.CreateElement(CallerValidator.cs(607446820));
            source.InnerText = resultItem.StandardSource;
            xmlNode.AppendChild(source);

            XmlNode target = xmlDoc.CreateElement(CallerValidator.cs(607446993));
            target.InnerText = resultItem.StandardTarget;
            xmlNode.AppendChild(target);

            XmlNode description = xmlDoc.CreateElement(CallerValidator.cs(607447034));
            description.InnerText = resultItem.StandardDescription;
            xmlNode.AppendChild(description);

            // A new or updated row is appended at the end, so an updated standard moves to the end
            // of the file.
            root.AppendChild(xmlNode);

            new XmlEncryption(xmlDoc).Encrypt();
            xmlDoc.Save(GlobalVariables.masterStandardsCatalogue);

            SetSyncSucceeded(true);
        }
        catch (Exception e)
        {
            // This path is reached after the cloud has already accepted the item, so the cloud and
            // the local file can then differ.
            string message = CallerValidator.cs(607447008) + e.Message + CallerValidator.cs(607445087);
            SolutionTools.Log(message);
            throw new Exception(message);
        }
    }

    public void Remove(StandardInfoModel item)
    {
        bool _success;
        try
        {
            var request = new CloudApiCaller() { StandardId = item.StandardId };
            // A cloud error is logged and rethrown, and a false result just returns. In both cases
            // the local file is not touched.
            _success = request.Delete();
        }
        catch (Exception ex)
        {
            SolutionTools.Log(CallerValidator.cs(607445424) + ex.Message);
            throw new Exception(CallerValidator.cs(607445424) + ex.Message);
        }

        if (_success == false)
        {
            return;
        }

        try
        {
            // update the master standards catalogue file on user desktop with removed record
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(GlobalVariables.masterStandardsCatalogue);
            new XmlEncryption(xmlDoc).Decrypt();
            XmlNode root = xmlDoc.SelectSingleNode(CallerValidator.cs(607446737));

            XmlNodeList rows = xmlDoc.GetElementsByTagName(CallerValidator.cs(607446721));
            {
                foreach (XmlNode row in rows)
                {
                    // Only the first row with a matching id is removed. If none matches, the file
                    // is re-encrypted and saved without changes.
                    if (row[CallerValidator.cs(607446685)].InnerText == item.StandardId)
                    {
                        row.RemoveAll();
                        root.RemoveChild(row);
                        break;
                    }
                }

                new XmlEncryption(xmlDoc).Encrypt();
                xmlDoc.Save(GlobalVariables.masterStandardsCatalogue);
            }
        }
        catch (Exception e)
        {
            SolutionTools.Log(CallerValidator.cs(607445600) + e.Message);
            throw new Exception(CallerValidator.cs(607445600) + e.Message);
        }
    }
}
