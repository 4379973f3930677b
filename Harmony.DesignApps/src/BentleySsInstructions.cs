using System.IO;
using System.Xml;
using Harmony.Common;

namespace Harmony.DesignApps
{
    /// <summary>
    /// Writes and reads the encrypted instruction file of a Bentley SS product, the counterpart
    /// of BentleyCeInstructions. The root carries the platform, the product and the instruction
    /// name; the include value, the additional content and the ProjectWise configuration location
    /// are each an element with a Value child, written only when set.
    /// </summary>
    public class BentleySsInstructions
    {
        private const string IncludeSetting = "IncludeValue";

        private readonly string _ssFile;

        public BentleySsInstructions(string filename)
        {
            _ssFile = filename;
            Platform = GlobalVariables.Windows64;
        }

        public string Platform { get; set; }

        public string HarmonyInstructionName { get; set; }

        public string ProductName { get; set; }

        public string IncludeValue { get; set; }

        public string AdditionalContent { get; set; }

        public string ProjectWiseCfgLocation { get; set; }

        /// <summary>
        /// Rebuilds the instruction file from the current property values.
        /// </summary>
        public void CreateEncryptedSsComposerFile()
        {
            Directory.CreateDirectory(GlobalVariables.localAppInstructionsPath);
            XmlDocument ssFile = new XmlDocument();
            XmlElement root = ssFile.CreateElement(GlobalVariables.InstructionsRootName);
            ssFile.AppendChild(root);
            root.SetAttribute(GlobalVariables.PlatformSpecifier, Platform);
            root.SetAttribute(GlobalVariables.VersionId, ProductName);
            // The instruction name gets the same prefix as a CE instruction name, once.
            if (HarmonyInstructionName.StartsWith(GlobalVariables.SelectInstructionsBentleyOrd))
            {
                root.SetAttribute(GlobalVariables.ConfigurationName, HarmonyInstructionName);
            }
            else
            {
                root.SetAttribute(GlobalVariables.ConfigurationName, GlobalVariables.SelectInstructionsBentleyOrd + HarmonyInstructionName);
            }
            AppendValue(root, IncludeSetting, IncludeValue);
            AppendValue(root, GlobalVariables.AdditionalSettings, AdditionalContent);
            AppendValue(root, GlobalVariables.PwCfgLoc, ProjectWiseCfgLocation);
            new XmlEncryption(ssFile).Encrypt();
            ssFile.Save(_ssFile);
        }

        /// <summary>
        /// Loads the instruction file from the constructor path and decrypts it in memory. A value
        /// the file does not hold reads back as null.
        /// </summary>
        public void ReadSsComposerFile()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(_ssFile);
            new XmlEncryption(doc).Decrypt();
            XmlElement root = doc.DocumentElement;
            HarmonyInstructionName = root.GetAttribute(GlobalVariables.ConfigurationName);
            ProductName = root.GetAttribute(GlobalVariables.VersionId);
            IncludeValue = root[IncludeSetting]?[GlobalVariables.Value].InnerText;
            AdditionalContent = root[GlobalVariables.AdditionalSettings]?[GlobalVariables.Value].InnerText;
            ProjectWiseCfgLocation = root[GlobalVariables.PwCfgLoc]?[GlobalVariables.Value].InnerText;
        }

        private static void AppendValue(XmlElement root, string elementName, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                XmlElement element = root.OwnerDocument.CreateElement(elementName);
                XmlElement valueElement = root.OwnerDocument.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = value;
                element.AppendChild(valueElement);
                root.AppendChild(element);
            }
        }
    }
}
