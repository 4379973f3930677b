/*
 * Builds a ProjectWise pointer configuration file for Bentley CONNECTED Edition products from the
 * settings held in BentleyCfgFile. CreateBentleyOrdCeLocalPwConfigFile combines ConfigFileLocation
 * and ConfigFileName into the inherited _bentleyCfgFile path and replaces any file there. It then
 * writes a fixed header, the product identifier line and one pointer block. Inside that block,
 * each product whose flag is set gets a '# name' heading followed by the same variable assignments
 * from WritePwBentleyContent, so the settings are repeated once per selected product.
 * AdditionalContent, when present, is appended after the block and before the end marker.
 */
using System;
using System.IO;
using Harmony.Common;

namespace Harmony.DesignApps
{
    /// <summary>
    /// Holds no state of its own beyond two constant strings. Every value it writes comes from the
    /// inherited properties, which callers must set before calling
    /// CreateBentleyOrdCeLocalPwConfigFile.
    /// </summary>
    public class BentleyCePwCfgFile : BentleyCfgFile
    {
        #region Constructors

        public BentleyCePwCfgFile()
        {
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// These two strings form the line '_USTN_ORG=HMM' written near the top of the file.
        /// </summary>
        private readonly string _productIdentifierName = "_USTN_ORG";
        private readonly string _productIdentifierValue = "HMM";

        #endregion

        #region Private Functions

        /// <summary>
        /// Writes one 'NAME=value' line for each of seventeen settings whose value is neither null
        /// nor empty, always in this fixed order, and skips the rest entirely, lock included. When
        /// the paired Lock flag is true, a line holding only '//' follows the assignment. Every
        /// setting after _USTN_CONFIGURATION is preceded by a blank line, even when
        /// _USTN_CONFIGURATION itself was skipped. Example: with only UstnConfigurationValue
        /// 'C:\Cfg\' set and locked, the output is '_USTN_CONFIGURATION=C:\Cfg\' then '//'.
        /// </summary>
        private void WritePwBentleyContent(StreamWriter bentleyCfgFile)
        {
            if (!string.IsNullOrEmpty(UstnConfigurationValue))
            {
                bentleyCfgFile.WriteLine("_USTN_CONFIGURATION=" + UstnConfigurationValue);
                if (UstnConfigurationLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnOrganizationValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_ORGANIZATIONROOT=" + UstnOrganizationValue);
                if (UstnOrganizationLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(CivilOrganizationRootValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_CIVILORGANIZATIONROOT =" + CivilOrganizationRootValue);
                if (CivilOrganizationRootLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorkspacesRootValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSPACESROOT=" + UstnWorkspacesRootValue);
                if (UstnWorkspacesRootLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorkspaceNameValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSPACENAME=" + UstnWorkspaceNameValue);
                if (UstnWorkspaceNameLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorkspaceRootValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSPACEROOT=" + UstnWorkspaceRootValue);
                if (UstnWorkspaceRootLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorkspaceStandardsValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSPACESTANDARDS=" + UstnWorkspaceStandardsValue);
                if (UstnWorkspaceStandardsLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorkspacesListValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSPACESLIST=" + UstnWorkspacesListValue);
                if (UstnWorkspacesListLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            // Only the Pw variants of the workset root and name are written here. The NoPw
            // properties and UstnUserConfigurationValue are not read by this method.
            if (!string.IsNullOrEmpty(UstnWorksetsRootPwValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETSROOT=" + UstnWorksetsRootPwValue);
                if (UstnWorksetsRootPwLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetNamePwValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETNAME=" + UstnWorksetNamePwValue);
                if (UstnWorksetNamePwLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetRootValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETROOT=" + UstnWorksetRootValue);
                if (UstnWorksetRootLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetStandardsValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETSTANDARDS=" + UstnWorksetStandardsValue);
                if (UstnWorksetStandardsLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetsListValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETSLIST=" + UstnWorksetsListValue);
                if (UstnWorksetsListLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetDgnsValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETDGNS=" + UstnWorksetDgnsValue);
                if (UstnWorksetDgnsLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetOutValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETOUT=" + UstnWorksetOutValue);
                if (UstnWorksetOutLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetsDgnWsRootValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETSDGNWORKSPACEROOT=" + UstnWorksetsDgnWsRootValue);
                if (UstnWorksetsDgnWsRootLock)
                {
                    bentleyCfgFile.WriteLine("//");
                }
            }

            if (!string.IsNullOrEmpty(UstnWorksetDgnWsValue))
            {
                bentleyCfgFile.WriteLine();
                bentleyCfgFile.WriteLine("_USTN_WORKSETDGNWORKSPACE=" + UstnWorksetDgnWsValue);
                if (UstnWorksetDgnWsLock)
                {
                    bentleyCfgFile.WriteLine("//"); 
                }
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Replaces the file outright; unlike BentleySsDesktopCfgFile, it keeps no backup of a file
        /// already there. Any exception is logged by message and swallowed, and the method returns
        /// normally either way. That includes the ArgumentNullException Path.Combine raises when
        /// either property is null. A file interrupted mid-write stays on disk, partly written.
        /// </summary>
        public void CreateBentleyOrdCeLocalPwConfigFile()
        {
            try
            {
                // The path is set on each call rather than at construction, so changes to location
                // or name between calls take effect.
                _bentleyCfgFile = Path.Combine(ConfigFileLocation, ConfigFileName);

                // CreateDirectory does nothing when the folder exists. It must run before
                // CreateText, which fails on a missing folder.
                Directory.CreateDirectory(ConfigFileLocation);
                if (File.Exists(_bentleyCfgFile))
                {
                    File.Delete(_bentleyCfgFile);
                }

                // Disposing the writer at the end of the using block flushes and closes the file,
                // even when a write throws.
                using (var bentleyCfgFile = File.CreateText(_bentleyCfgFile))
                {
                    bentleyCfgFile.WriteLine("#############################################################################");
                    bentleyCfgFile.WriteLine("# Harmony Bentley CONNECTED Edition Project Wise Configurations");

                    bentleyCfgFile.WriteLine();
                    bentleyCfgFile.WriteLine(_productIdentifierName + "=" + _productIdentifierValue);


                    bentleyCfgFile.WriteLine();
                    bentleyCfgFile.WriteLine("###################################################");
                    bentleyCfgFile.WriteLine("# POINTER CONFIGURATION FOR CONNECTED EDITION(PW)");
                    bentleyCfgFile.WriteLine("# Used for the following products:");
                    // Products are taken in a fixed order: Microstation, OpenBridge Modeler, Open
                    // Buildings, Open Plant Modeler, Open Plant P&ID, Open Rail, OpenRoads, Open
                    // Site. Each set flag adds its heading and a full copy of the settings. With
                    // no flag set, the pointer block holds only its header and footer comments.
                    if (Microstation)
                    {
                        bentleyCfgFile.WriteLine("# Microstation");
                        WritePwBentleyContent(bentleyCfgFile);
                        bentleyCfgFile.WriteLine();
                    }

                    if (OpenBridgeModeler)
                    {
                        // Both branches write the same lines apart from the heading's spacing. The
                        // output therefore depends only on OpenBridgeModeler, not on whether an
                        // earlier product was written.
                        if (Microstation)
                        {
                            bentleyCfgFile.WriteLine("# OpenBridge Modeler");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                        else
                        {
                            bentleyCfgFile.WriteLine("# Open Bridge Modeler");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                    }

                    if (OpenBuildings)
                    {
                        // As above, both branches here and for the later products write identical
                        // lines.
                        if (Microstation || OpenBridgeModeler)
                        {
                            bentleyCfgFile.WriteLine("# Open Buildings");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                        else
                        {
                            bentleyCfgFile.WriteLine("# Open Buildings");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }

                    }

                    if (OpenPlantModeler)
                    {
                        if (Microstation || OpenBridgeModeler || OpenBuildings)
                        {
                            bentleyCfgFile.WriteLine("# Open Plant Modeler");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                        else
                        {
                            bentleyCfgFile.WriteLine("# Open Plant Modeler");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                    }

                    if (OpenPlantPID)
                    {
                        if (Microstation || OpenBridgeModeler || OpenBuildings || OpenPlantModeler)
                        {
                            bentleyCfgFile.WriteLine("# Open Plant P&ID");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                        else
                        {
                            bentleyCfgFile.WriteLine("# Open Plant P&ID");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                    }

                    // No blank line follows the Open Rail settings. When OpenRoads is also set,
                    // its heading comes directly after the last Open Rail line; when Open Rail is
                    // the last product, the closing separator does.
                    if (OpenRail)
                    {
                        if (Microstation || OpenBridgeModeler || OpenBuildings || OpenPlantModeler || OpenPlantPID)
                        {
                            bentleyCfgFile.WriteLine("# Open Rail");
                            WritePwBentleyContent(bentleyCfgFile);
                        }
                        else
                        {
                            bentleyCfgFile.WriteLine("# Open Rail");
                            WritePwBentleyContent(bentleyCfgFile);
                        }

                    }

                    if (OpenRoads)
                    {
                        if (Microstation || OpenBridgeModeler || OpenBuildings || OpenPlantModeler || OpenPlantPID || OpenRail)
                        {
                            bentleyCfgFile.WriteLine("# OpenRoads");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                        else
                        {
                            bentleyCfgFile.WriteLine("# OpenRoads");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                    }

                    if (OpenSite)
                    {
                        if (Microstation || OpenBridgeModeler || OpenBuildings || OpenPlantModeler ||
                            OpenPlantPID || OpenRail || OpenRoads)
                        {
                            bentleyCfgFile.WriteLine("# Open Site");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                        else
                        {
                            bentleyCfgFile.WriteLine("# Open Site");
                            WritePwBentleyContent(bentleyCfgFile);
                            bentleyCfgFile.WriteLine();
                        }
                    }

                    bentleyCfgFile.WriteLine("###################################################");
                    bentleyCfgFile.WriteLine("# END CONNECTED EDITION (PW) CONFIGURATION");
                    bentleyCfgFile.WriteLine("#############################################################################");

                    bentleyCfgFile.WriteLine();
                    // AdditionalContent is written verbatim after the pointer block, followed by a
                    // blank line. A null or empty value skips both lines.
                    if (!string.IsNullOrEmpty(AdditionalContent))
                    {
                        bentleyCfgFile.WriteLine(AdditionalContent);
                        bentleyCfgFile.WriteLine();
                    }

                    bentleyCfgFile.WriteLine("# END OF FILE");
                    bentleyCfgFile.WriteLine();
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, prefixed with the method name, so the stack trace is
                // not kept.
                SolutionTools.Log("CreateBentleyOrdCeLocalPwConfigFile " + ex.Message);
            }
        }

        #endregion
    }
}
