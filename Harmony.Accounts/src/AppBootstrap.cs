/*
 * Writes the playlist XML files, sets up the organisation code at startup, and provides a few
 * small dialog and path helpers. WritePlaylist and WritePlaylistPause each first save a file
 * holding only a root element, reload it, append rows and save again. InitialiseOrganization reads
 * the stored organisation code into GlobalVariables, shows the sign-in dialog when no usable code
 * is present, and then calls CatalogueSynchroniser.RefreshFromCloud. On one specific cloud
 * failure, RefreshFromCloud resets the code and calls InitialiseOrganization again, so the two
 * methods can call each other. Shared state lives in GlobalVariables: the organisation code, the
 * guest flag and the output paths.
 */
using Harmony.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public static class AppBootstrap
{
    public static void WritePlaylist(List<StandardInfoModel> items)
    {
        // CreateDirectory does nothing when the folder already exists, so this can run on every
        // call.
        Directory.CreateDirectory(GlobalVariables.playlistOutputPath);

        XmlDocument xmlDoc = new XmlDocument();
        XmlNode masterNode, orgCode, itemid;
        int i = 0;

        var root = xmlDoc.CreateElement(CallerValidator.cs(607446737));
        xmlDoc.AppendChild(root);
        // Saving here overwrites any earlier playlist with a bare root, so if an exception is
        // thrown before the final save, the file on disk holds no rows.
        xmlDoc.Save(GlobalVariables.playlistOutput);

        xmlDoc.Load(GlobalVariables.playlistOutput);
        // The lookup uses the same name as the root element created above, so it returns that
        // root.
        var topLevelNode = xmlDoc.SelectSingleNode(CallerValidator.cs(607446737));

        foreach (StandardInfoModel item in items)
        {
            // Each item gets one row element, which is attached to the root only after its child
            // elements are built.
            masterNode = xmlDoc.CreateElement(CallerValidator.cs(607446721));

            // exception for default SIX item
            if (item.StandardDisplayTitle == CallerValidator.cs(607443996) && item.StandardVersion == CallerValidator.cs(607443975))
            {
                // Only an item whose display title and version both match the two fixed values
                // triggers this text file, and File.CreateText overwrites it each time. That item
                // still gets its normal row below.
                using (var sw = File.CreateText(GlobalVariables.playlistOutputPath + CallerValidator.cs(607444031)))
                {
                    sw.WriteLine(CallerValidator.cs(607444013));
                    sw.WriteLine(CallerValidator.cs(607444200));
                    sw.WriteLine(CallerValidator.cs(607444109));
                    sw.WriteLine(CallerValidator.cs(607444136));
                    sw.WriteLine(CallerValidator.cs(607444290));
                    sw.WriteLine(CallerValidator.cs(607444332));
                    sw.WriteLine(CallerValidator.cs(607444240));
                    sw.WriteLine(CallerValidator.cs(607444280));
                    sw.WriteLine(CallerValidator.cs(607444436));
                    sw.WriteLine(CallerValidator.cs(607444465));
                    sw.WriteLine(CallerValidator.cs(607444365));
                    sw.WriteLine(CallerValidator.cs(607444402));
                }
            }

            // title of standard
            XmlNode standardTitle = xmlDoc.CreateElement(CallerValidator.cs(607446710));
            standardTitle.InnerText = item.StandardDisplayTitle;
            masterNode.AppendChild(standardTitle);

            itemid = xmlDoc.CreateElement(CallerValidator.cs(607446685));
            itemid.InnerText = item.StandardId;
            masterNode.AppendChild(itemid);

            orgCode = xmlDoc.CreateElement(CallerValidator.cs(607446768));
            // The organisation code comes from the global value rather than from the item, so
            // every row carries the currently selected organisation.
            orgCode.InnerText = GlobalVariables.organizationCode;

            masterNode.AppendChild(orgCode);

            topLevelNode.AppendChild(masterNode);
        }

        for (i = 0; i < items.Count; i++)
        {
            // The whole document is encrypted once per item, each time for elements with the
            // organisation-code name. With an empty list this loop does not run, and the root is
            // saved as it is.
            new XmlEncryption(xmlDoc, CallerValidator.cs(607446768)).Encrypt();               
        }

        xmlDoc.Save(GlobalVariables.playlistOutput);
    }

    public static void WritePlaylistPause()
    {
        // Writes a separate pause file holding one row with fixed text. Unlike WritePlaylist, it
        // applies no encryption.
        SolutionTools.CreatePlaylistPath();

        XmlDocument xmlDoc = new XmlDocument();
        XmlNode masterNode;

        var root = xmlDoc.CreateElement(CallerValidator.cs(607446737));
        xmlDoc.AppendChild(root);
        xmlDoc.Save(GlobalVariables.playlistPauseOutput);

        xmlDoc.Load(GlobalVariables.playlistPauseOutput);
        var topLevelNode = xmlDoc.SelectSingleNode(CallerValidator.cs(607446737));
        masterNode = xmlDoc.CreateElement(CallerValidator.cs(607446721));
        masterNode.InnerText = CallerValidator.cs(607444557);
        topLevelNode.AppendChild(masterNode);

        xmlDoc.Save(GlobalVariables.playlistPauseOutput);
    }

    public static bool InitialiseOrganization()
    {
        // The result reports only whether an organisation code is in place; it does not report
        // whether the catalogue refresh worked.
        GlobalVariables.organizationCode = SolutionTools.GetOrganizationCode();
        bool _success;
        CatalogueSynchroniser synchroniser = new CatalogueSynchroniser();

        if (GlobalVariables.organizationCode == GlobalVariables.guestOrganizationCode)
        {
            // This method only ever sets the guest flag; it never clears it.
            GlobalVariables.guestOrganizationMode = true;
        }

        // A null or empty code, or one equal to the fixed sentinel value, is treated as having no
        // organisation, and the user is asked to sign in.
        if (GlobalVariables.organizationCode == CallerValidator.cs(607445206) || string.IsNullOrEmpty(GlobalVariables.organizationCode))
        {
            var popup = new Accounts.OrganizationLoginWindow();
            popup.ShowDialog();

            // DialogResult is nullable; GetValueOrDefault turns a dialog closed without a result
            // into false, so that case takes the cancel branch.
            if (popup.DialogResult.GetValueOrDefault())
            {
                // gather auth response, set organization id global variable
                GlobalVariables.organizationCode = Accounts.OrganizationLoginWindow.SelectedOrganizationCode;
                // The chosen code is handed to SolutionTools before the refresh, because the
                // refresh's failure path overwrites it with the sentinel.
                SolutionTools.SetOrganizationCode(GlobalVariables.organizationCode);

                if (GlobalVariables.organizationCode == GlobalVariables.guestOrganizationCode)
                {
                    GlobalVariables.guestOrganizationMode = true;
                }

                synchroniser.RefreshFromCloud();
                _success = true;
            }
            else
            {
                // reject any authentication data
                File.Delete(GlobalVariables.masterStandardsCatalogue);
                _success = false;
            }
        }
        else
        {
            // A code that is already stored skips the dialog and goes straight to the refresh.
            synchroniser.RefreshFromCloud();
            _success = true;
        }

        return _success;
    }

    public static void ShowInfoDialog()
    {
        var popup = new Accounts.InfoDialog();
        popup.ShowDialog();
    }

    public static string ExtractSegment(string rootPath)
    {
        // The text after the first occurrence of the marker is kept, but only the marker's first
        // character is skipped. If the marker is absent, IndexOf returns -1, so the substring
        // starts at 0 and the whole path is kept. For example, with a one-character marker X,
        // "abcXdefghijklm" becomes "defghijklm".
        string _folderPath = rootPath.Substring((rootPath.IndexOf(CallerValidator.cs(607444545), StringComparison.OrdinalIgnoreCase) + 1));
        // Removes the next seven characters, so "defghijklm" becomes "klm". Fewer than seven
        // remaining characters makes Remove throw ArgumentOutOfRangeException.
        _folderPath = _folderPath.Remove(0, 7);
        _folderPath = (CallerValidator.cs(607444592) + _folderPath);

        return _folderPath;
    }
}
