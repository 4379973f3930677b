using System.IO;
using System.Xml;
using Harmony.Common;

namespace Harmony.DesignApps
{
    /// <summary>
    /// Reads or writes an encrypted xml instructions file for AutoCAD that has
    /// preferences needed to write an AutoCAD startup script file. 
    /// </summary>
    public class AcadComposerFile
    {
        /// <summary>
        /// This is the instructions file path, used by both the writer and the reader.
        /// </summary>
        private string _instructionFile;

        private string _AcadFile;
	    private string _Platform;
        private string _AcadProfileName;
        private string _AcadProductName;
        private string _AcadProductVersion;
        private string _AcadMainCui;
        private string _AcadEnterpriseCui;
        private string _AcadSupportPathValue;
        /// <summary>
        /// This defaults to false for a new instance, while a file with no append child reads back
        /// as true.
        /// </summary>
        private bool   _AcadSupportPathAppend;
        private string _AcadTrustedPathValue;
        private string _AcadPlotSpoolerPathValue;
        private string _AcadPrinterConfigurationValue;
        private string _AcadPrinterDescriptionValue;
        private string _AcadPlotStyleLocationValue;
        private string _AcadTemplatesLocationValue;
        private string _AcadSheetSetTemplatesLocationValue;
        private string _AcadQnewTemplateValue;
        private string _AcadSheetTemplateValue;
        private string _AcadLogFileLocationValue;
        private string _AcadTempFileLocationValue;
        private string _AcadTempXrefFileLocationValue;
        private string _AcadAutoSaveLocationValue;
        private string _AcadToolPalettesPathValue;
        /// <summary>
        /// This defaults to false here, while a file with no append child reads back as true.
        /// </summary>
        private bool   _AcadToolPalettesPathAppend;
        /// <summary>
        /// This holds the startup text stored in the file's single lispLine element.
        /// </summary>
        private string _AdditionalContent;
        private string _UnitOfMeasure;
        private string _C3dPressureNetworkCatalogDbFile;
        private string _C3dPipeNetworkPipeCatalog;
        private string _C3dPipeNetworkStructureCatalog;
        private string _C3dPipeNetworkSharedContentPath;
        private string _CadworxProductName;
        private string _CadworxProductVersion;

        /// <summary>
        /// The one argument constructor sets the file name and the platform
        /// to Design Web. This is because this argument is not used for 
        /// Cadworx or Nuworx currently.
        /// </summary>
        /// <param name="filename"></param>
        public AcadComposerFile(string filename)
        {
            // The path is used both for writing and for reading, and it is not checked here. The
            // write method creates only the shared instructions folder, so the path is expected to
            // point inside it.
            _instructionFile = filename;
			// The platform is written as a root attribute on every save. The reader never reads it
			// back, so after a read it keeps this default.
			this.Platform = "Design Web";
        }

        /// <summary>
        /// DWG file pathname
        /// </summary>
        public string AcadFile
        {
            // This value is never written to or read from the instructions file.
            get { return _AcadFile; }
            set { _AcadFile = value; }
        }
	
        /// <summary>
        /// The platform name, currently unused.
        /// </summary>
        public string Platform
        {
            get { return _Platform; }
            set { _Platform = value; }
        }

		/// <summary>
		/// The AutoCAD profile name.
		/// </summary>
		public string AcadProfileName
		{
			get { return _AcadProfileName; }
			set { _AcadProfileName = value; }
		}

        /// <summary>
        /// The AutoCAD product name in the Register.
        /// </summary>
        public string AcadProductName
        {
            get { return _AcadProductName; }
            set { _AcadProductName = value; }
        }
	
        /// <summary>
        /// The AutoCAD product version in the Register.
        /// </summary>
        public string AcadProductVersion
        {
            get { return _AcadProductVersion;}
            set { _AcadProductVersion = value; }
        }

        /// <summary>
        /// The main cui file to be set in AutoCAD.
        /// </summary>
        public string AcadMainCui
        {
            get { return _AcadMainCui;}
            set { _AcadMainCui = value; }
        }

        /// <summary>
        /// The enterprise cui file to be set in AutoCAD.
        /// </summary>
        public string AcadEnterpriseCui
        {
            get { return _AcadEnterpriseCui;}
            set { _AcadEnterpriseCui = value; }
        }
	
		/// <summary>
		/// AutoCAD support pathanes to be set. 
		/// Equivalent to the PYTHONPATH environmental variable. 
		/// </summary>
		public string AcadSupportPathValue
		{
			get { return _AcadSupportPathValue; }
			set { _AcadSupportPathValue = value; }
		}

        /// <summary>
        /// True = append the specified paths, false = overwrite paths.
        /// </summary>
		public bool AcadSupportPathAppend
		{
			// This is serialized as "True" or "False" in the append child of the support path
			// parameter.
			get { return _AcadSupportPathAppend; }
			set { _AcadSupportPathAppend = value; }
		}

		/// <summary>
		/// AutoCAD trusted paths to be set.
		/// </summary>
		public string AcadTrustedPathValue
		{
			get { return _AcadTrustedPathValue; }
			set { _AcadTrustedPathValue = value; }
		}

		/// <summary>
		/// AutoCAD plot spooler paths to be set.
		/// </summary>
		public string AcadPlotSpoolerPathValue
		{
			get { return _AcadPlotSpoolerPathValue; }
			set { _AcadPlotSpoolerPathValue = value; }
		}

		public string AcadPrinterConfigurationValue
		{
			get { return _AcadPrinterConfigurationValue; }
			set { _AcadPrinterConfigurationValue = value; }
		}

		public string AcadPrinterDescriptionValue
		{
			get { return _AcadPrinterDescriptionValue; }
			set { _AcadPrinterDescriptionValue = value; }
		}

		public string AcadPlotStyleLocationValue
		{
			get { return _AcadPlotStyleLocationValue; }
			set { _AcadPlotStyleLocationValue = value; }
		}

		public string AcadTemplatesLocationValue
		{
			get { return _AcadTemplatesLocationValue; }
			set { _AcadTemplatesLocationValue = value; }
		}

		public string AcadSheetSetTemplatesLocationValue
		{
			get { return _AcadSheetSetTemplatesLocationValue; }
			set { _AcadSheetSetTemplatesLocationValue = value; }
		}

		public string AcadQnewTemplateValue
		{
			get { return _AcadQnewTemplateValue; }
			set { _AcadQnewTemplateValue = value; }
		}

		public string AcadSheetTemplateValue
		{
			get { return _AcadSheetTemplateValue; }
			set { _AcadSheetTemplateValue = value; }
		}

		public string AcadLogFileLocationValue
		{
			get { return _AcadLogFileLocationValue; }
			set { _AcadLogFileLocationValue = value; }
		}

		public string AcadTempFileLocationValue
		{
			get { return _AcadTempFileLocationValue; }
			set { _AcadTempFileLocationValue = value; }
		}

		public string AcadTempXrefFileLocationValue
		{
			get { return _AcadTempXrefFileLocationValue; }
            set { _AcadTempXrefFileLocationValue = value; }
        }

		public string AcadAutoSaveLocationValue
		{
			get { return _AcadAutoSaveLocationValue; }
            set { _AcadAutoSaveLocationValue = value; }
        }

		public string AcadToolPalettesPathValue
		{
			get { return _AcadToolPalettesPathValue; }
			set { _AcadToolPalettesPathValue = value; }
		}

        public bool AcadToolPalettesPathAppend
        {
            // This is serialized as "True" or "False" in the append child of the tool palettes
            // parameter.
            get { return _AcadToolPalettesPathAppend; }
            set { _AcadToolPalettesPathAppend = value; }
        }

		/// <summary>
		/// Set when additional lisp routines needed to be run when starting AutoCAD
		/// for the Nuworx program. This lisp text will be executed as if typed onto
		/// the AutoCAD command line.
		/// </summary>
		public string AdditionalContent
		{
			get { return _AdditionalContent; }
			set { _AdditionalContent = value; }
		}

		/// <summary>
		/// Valid values are "English" or anything else, which is treated as Metric. When the read
		/// finds an empty attribute it sets "Metric".
		/// </summary>
		public string UnitOfMeasure
		{
			get { return _UnitOfMeasure; }
			set { _UnitOfMeasure = value; }
		}

		/// <summary>
		/// The metric and English catalog types both map to this one property.
		/// </summary>
		public string C3dPressureNetworkCatalogDbFile
		{
			get { return _C3dPressureNetworkCatalogDbFile; }
			set { _C3dPressureNetworkCatalogDbFile = value; }
		}

		/// <summary>
		/// The metric and English catalog types both map to this one property.
		/// </summary>
		public string C3dPipeNetworkPipeCatalog
		{
			get { return _C3dPipeNetworkPipeCatalog; }
			set { _C3dPipeNetworkPipeCatalog = value; }
		}

		public string C3dPipeNetworkStructureCatalog
		{
			get { return _C3dPipeNetworkStructureCatalog; }
			set { _C3dPipeNetworkStructureCatalog = value; }
		}

		/// <summary>
		/// This is written and read under the "Civil 3d Content File Shared" type.
		/// </summary>
		public string C3dPipeNetworkSharedContentPath
		{
			get { return _C3dPipeNetworkSharedContentPath; }
			set { _C3dPipeNetworkSharedContentPath = value; }
		}

		/// <summary>
		/// A non-empty name is what causes both Cadworx attributes to be written.
		/// </summary>
		public string CadworxProductName
		{
			get { return _CadworxProductName; }
			set { _CadworxProductName = value; }
		}

		/// <summary>
		/// This is written only when the Cadworx product name is non-empty.
		/// </summary>
		public string CadworxProductVersion
		{
			get { return _CadworxProductVersion; }
			set { _CadworxProductVersion = value; }
		}

		/// <summary>
		/// Writes every non-empty setting as a child of the input root and then encrypts the whole
		/// document. Empty or null string properties produce no parameter, so reading such a file
		/// leaves those properties untouched. Parameter order follows the blocks below, and the
		/// reader does not depend on it.
		/// </summary>
		public void CreateEncryptedAcadInstructionsFile()
        {
            // Deleting first means a failed write leaves no file rather than a stale one from an
            // earlier run.
            if (File.Exists(_instructionFile)) 
            { 
                File.Delete(_instructionFile); 
            }

            // Save fails if the target folder does not exist. This creates the shared instructions
            // folder and does nothing if it is already there.
            Directory.CreateDirectory(GlobalVariables.localAppInstructionsPath);

            // Create an xml document in memory.
            XmlDocument xOutDoc = new XmlDocument();
            XmlNode xRootNode = xOutDoc.CreateElement("input");
            xOutDoc.AppendChild(xRootNode);

            // Save the document to a file and auto-indent the output.
            xOutDoc.Save(_instructionFile);

            // Read the document in includign whitespace nodes
            XmlDocument xCad = new XmlDocument();
            // Whitespace must be set before Load, otherwise whitespace-only text nodes are dropped
            // while the file is parsed.
            xCad.PreserveWhitespace = true;  
            xCad.Load(_instructionFile);

            // Obtain the root node of the XmlDocument
            XmlNode root = xCad.SelectSingleNode("input");
            XmlElement element;
            element = root as XmlElement;
            // SetAttribute with a null value stores an empty attribute, so unset profile, product
            // or version properties read back as empty strings.
            // The platform, product and profile name go under the names the readers of
            // instruction files look up (XmlTools).
            element.SetAttribute("platformSpecifier", Platform);

			element.SetAttribute("name", AcadProfileName);
            element.SetAttribute("product", AcadProductName);
			element.SetAttribute("AcadProductVersion",  AcadProductVersion);
            // Both Cadworx attributes are written together and only when the name is non-empty.
            // The reader uses the presence of the name attribute to decide whether to read the
            // version.
            if (!string.IsNullOrEmpty(CadworxProductName))
            {
                element.SetAttribute("CadworxProductName", CadworxProductName);
                element.SetAttribute("CadworxProductVersion",  CadworxProductVersion);
            }
            // UnitOfMeasure is stored whenever it is set; the reader defaults an empty one to
            // "Metric".
            if (!string.IsNullOrEmpty(UnitOfMeasure))
            { 
                element.SetAttribute("UnitOfMeasure",  UnitOfMeasure);
            }

            // AcadTrustedPathValue
            if (!string.IsNullOrEmpty(AcadTrustedPathValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "registry";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadTrustedPath";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                // Multiple paths travel as one string. Any separators inside it are kept as
                // written, and neither side splits them.
                valueNode.InnerText = AcadTrustedPathValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadMainCui
            if (!string.IsNullOrEmpty(AcadMainCui))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "command";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadMainCui";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadMainCui;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadEnterpriseCui
            if (!string.IsNullOrEmpty(AcadEnterpriseCui))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "command";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadEnterpriseCui";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The enterprise cui to set for AutoCAD";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadEnterpriseCui;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }
            
            // AcadSupportPathValue
            if (!string.IsNullOrEmpty(AcadSupportPathValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                // The support path is one of the parameters that carries an append child. An
                // absent append child is read as true.
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadSupportPath";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadSupportPathValue;
                newElem.AppendChild(valueNode);

                // Set the append/overwrite AutoCAD support path flag.
                XmlNode appendNode = xCad.CreateElement("append");
                // Booleans are written as "True" or "False". The reader only checks for the exact
                // text "True", so any other spelling reads back as false.
                if (AcadSupportPathAppend)
                {
                    appendNode.InnerText = "True";
                }
                else
                {
                    appendNode.InnerText = "False"; 
                }
                newElem.AppendChild(appendNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadPlotSpoolerPathValue
            if (!string.IsNullOrEmpty(AcadPlotSpoolerPathValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "command";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadPlotSpoolerPath";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadPlotSpoolerPathValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadPrinterConfigurationValue
            if (!string.IsNullOrEmpty(AcadPrinterConfigurationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadPrinterConfigurationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadPrinterConfigurationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadPrinterDescriptionValue
            if (!string.IsNullOrEmpty(AcadPrinterDescriptionValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadPrinterDescriptionValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadPrinterDescriptionValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }
            
            // AcadPlotStyleLocationValue
            if (!string.IsNullOrEmpty(AcadPlotStyleLocationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadPlotStyleLocationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadPlotStyleLocationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadTemplatesLocationValue
            if (!string.IsNullOrEmpty(AcadTemplatesLocationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadTemplatesLocationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadTemplatesLocationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadSheetSetTemplatesLocationValue
            if (!string.IsNullOrEmpty(AcadSheetSetTemplatesLocationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadSheetSetTemplatesLocationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadSheetSetTemplatesLocationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadQnewTemplateValue
            if (!string.IsNullOrEmpty(AcadQnewTemplateValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadQnewTemplateValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadQnewTemplateValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadSheetTemplateValue
            if (!string.IsNullOrEmpty(AcadSheetTemplateValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadSheetTemplateValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadSheetTemplateValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadLogFileLocationValue
            if (!string.IsNullOrEmpty(AcadLogFileLocationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "registry";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadLogFileLocationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadLogFileLocationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadTempFileLocationValue
            if (!string.IsNullOrEmpty(AcadTempFileLocationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "command";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadTempFileLocationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadTempFileLocationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadTempXrefFileLocationValue
            if (!string.IsNullOrEmpty(AcadTempXrefFileLocationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "registry";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadTempXrefFileLocationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadTempXrefFileLocationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadAutoSaveLocationValue
            if (!string.IsNullOrEmpty(AcadAutoSaveLocationValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                nameNode.InnerText = "registry";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadAutoSaveLocationValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadAutoSaveLocationValue;
                newElem.AppendChild(valueNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

            // AcadToolPalettesPathValue
            if (!string.IsNullOrEmpty(AcadToolPalettesPathValue))
            {
                // Create a parameter node
                XmlNode newElem = xCad.CreateElement("parameter");

                // Set the name element of the new node
                XmlNode nameNode = xCad.CreateElement("name");
                // The tool palettes path also carries an append child, with the same default of
                // true on read.
                nameNode.InnerText = "variable";
                newElem.AppendChild(nameNode);

                // Set the type of the new node
                XmlNode typeNode = xCad.CreateElement("type");
                typeNode.InnerText = "AcadToolPalettesPathValue";
                newElem.AppendChild(typeNode);

                // Set the description element of the new node
                XmlNode descNode = xCad.CreateElement("description");
                descNode.InnerText = "The AutoCAD trusted paths to set";
                newElem.AppendChild(descNode);
                
                // Set the value of the new node
                XmlNode valueNode = xCad.CreateElement("value");
                valueNode.InnerText = AcadToolPalettesPathValue;
                newElem.AppendChild(valueNode);

                // Set the append/overwrite AutoCAD tool palattes path flag.
                XmlNode appendNode = xCad.CreateElement("append");
                // This follows the same "True" and "False" convention as the support path append
                // flag.
                if (AcadToolPalettesPathAppend)
                {
                    appendNode.InnerText = "True";
                }
                else
                {
                    appendNode.InnerText = "False"; 
                }
                newElem.AppendChild(appendNode);
                
                // Append the new parameter to the root node
                root.AppendChild(newElem);
            }

			// C3dPressureNetworkCatalogDbFile
			if (!string.IsNullOrEmpty(C3dPressureNetworkCatalogDbFile))
			{
				// Create a parameter node
				XmlNode newElem = xCad.CreateElement("parameter");

				// Set the name element of the new node
				XmlNode nameNode = xCad.CreateElement("name");
                // When AcadProductVersion equals this exact string, the name child gets a
                // different label. Comparison is ordinal string equality, so "25" or "25.00" take
                // the else branch.
                if ( AcadProductVersion == "25.0" )
                {
                    nameNode.InnerText = "C3dPressureNetworkCatalogSqliteFile";
                }
                else
                {
                    nameNode.InnerText = "C3dPressureNetworkCatalogDbFile";
                }
				newElem.AppendChild(nameNode);

                // Any UnitOfMeasure other than exactly "English", including null, gets the Metric
                // type. The reader maps both types to the same property.
                if (UnitOfMeasure == "English")
                {
				    // Set the type of the new node
				    XmlNode typeNode = xCad.CreateElement("type");
				    typeNode.InnerText = "Civil 3d Pressure Network Catalog File English";
				    newElem.AppendChild(typeNode);
                }
                else
                {
				    // Set the type of the new node
				    XmlNode typeNode = xCad.CreateElement("type");
				    typeNode.InnerText = "Civil 3d Pressure Network Catalog File Metric";
				    newElem.AppendChild(typeNode);
                }

				// Set the description element of the new node
				XmlNode descNode = xCad.CreateElement("description");
				descNode.InnerText = "The enterprise cui to set for AutoCAD";
				newElem.AppendChild(descNode);

				// Set the value of the new node
				XmlNode valueNode = xCad.CreateElement("value");
				valueNode.InnerText = C3dPressureNetworkCatalogDbFile;
				newElem.AppendChild(valueNode);

				// Append the new parameter to the root node
				root.AppendChild(newElem);
			}
            
			// C3dPipeNetworkPipeCatalog
			if (!string.IsNullOrEmpty(C3dPipeNetworkPipeCatalog))
			{
				// Create a parameter node
				XmlNode newElem = xCad.CreateElement("parameter");

				// Set the name element of the new node
				XmlNode nameNode = xCad.CreateElement("name");
                // This uses the same exact-string version switch as the pressure catalog above,
                // choosing which label the name child carries.
                if ( AcadProductVersion == "25.0" )
                {
				    nameNode.InnerText = "C3dPipeNetworkPipeCatalogXmlFile";
                }
                else
                {
				    nameNode.InnerText = "C3dPipeNetworkPipeCatalog";
                }
				newElem.AppendChild(nameNode);

                if (UnitOfMeasure == "English")
                {
				    // Set the type of the new node
				    XmlNode typeNode = xCad.CreateElement("type");
				    typeNode.InnerText = "Civil 3d Pipe Catalog File English";
				    newElem.AppendChild(typeNode);
                }
                else
                {
				    // Set the type of the new node
				    XmlNode typeNode = xCad.CreateElement("type");
				    typeNode.InnerText = "Civil 3d Pipe Catalog File Metric";
				    newElem.AppendChild(typeNode);
                }

				// Set the description element of the new node
				XmlNode descNode = xCad.CreateElement("description");
				descNode.InnerText = "The enterprise cui to set for AutoCAD";
				newElem.AppendChild(descNode);

				// Set the value of the new node
				XmlNode valueNode = xCad.CreateElement("value");
				valueNode.InnerText = C3dPipeNetworkPipeCatalog;
				newElem.AppendChild(valueNode);

				// Append the new parameter to the root node
				root.AppendChild(newElem);
			}
          
			// C3dPipeNetworkStructureCatalog
			if (!string.IsNullOrEmpty(C3dPipeNetworkStructureCatalog))
			{
				// Create a parameter node
				XmlNode newElem = xCad.CreateElement("parameter");

				// Set the name element of the new node
				XmlNode nameNode = xCad.CreateElement("name");
				nameNode.InnerText = "C3dPipeNetworkStructureCatalog";
				newElem.AppendChild(nameNode);

				// Set the type of the new node
				XmlNode typeNode = xCad.CreateElement("type");
				typeNode.InnerText = "C3dPipeNetworkStructureCatalog";
				newElem.AppendChild(typeNode);

				// Set the description element of the new node
				XmlNode descNode = xCad.CreateElement("description");
				descNode.InnerText = "The Civil 3d structure catalog to set";
				newElem.AppendChild(descNode);

				// Set the value of the new node
				XmlNode valueNode = xCad.CreateElement("value");
				valueNode.InnerText = C3dPipeNetworkStructureCatalog;
				newElem.AppendChild(valueNode);

				// Append the new parameter to the root node
				root.AppendChild(newElem);
			}

			// C3dPipeNetworkSharedContentPath
			if (!string.IsNullOrEmpty(C3dPipeNetworkSharedContentPath))
			{
				// Create a parameter node
				XmlNode newElem = xCad.CreateElement("parameter");

				// Set the name element of the new node
				XmlNode nameNode = xCad.CreateElement("name");
                // The name child uses the same version switch as the pipe catalog. The reader
                // tells this entry apart from the pipe catalog only by its type child.
                if ( AcadProductVersion == "25.0" )
                {
				    nameNode.InnerText = "C3dPipeNetworkPipeCatalogXmlFile";
                }
                else
                {
				    nameNode.InnerText = "C3dPipeNetworkPipeCatalog";
                }
				newElem.AppendChild(nameNode);
                
				// Set the type of the new node
				XmlNode typeNode = xCad.CreateElement("type");
				typeNode.InnerText = "Civil 3d Content File Shared";
				newElem.AppendChild(typeNode);

				// Set the description element of the new node
				XmlNode descNode = xCad.CreateElement("description");
				descNode.InnerText = "The enterprise cui to set for AutoCAD";
				newElem.AppendChild(descNode);
                
				// Set the value of the new node
				XmlNode valueNode = xCad.CreateElement("value");
				valueNode.InnerText = C3dPipeNetworkSharedContentPath;
				newElem.AppendChild(valueNode);

				// Append the new parameter to the root node
				root.AppendChild(newElem);
			}

            // AdditionalContent
            if (!string.IsNullOrEmpty(AdditionalContent))
            {
                // The extra startup text goes into a separate element, outside the parameter list,
                // so the parameter loop in the reader never sees it.
                XmlNode newElem = xCad.CreateElement("lispOutputFile");
                
                XmlNode contentNode = xCad.CreateElement("lispLine");
                // InnerText escapes markup characters, so parentheses, quotes and angle brackets
                // in the startup text survive the round trip unchanged.
                contentNode.InnerText = AdditionalContent;
                newElem.AppendChild(contentNode);
                
                root.AppendChild(newElem);
            }

            // Encrypt the file
            new XmlEncryption(xCad).Encrypt();

            // This overwrites the plain file saved earlier with the encrypted document, at the
            // same path that ReadAcadComposerFile loads.
            xCad.Save(_instructionFile);
        }
        
        /// <summary>
        /// Fills this instance's properties from the file given to the constructor. Properties with
        /// no matching attribute or parameter are left as they were, so reusing one instance across
        /// reads can mix values.
        /// </summary>
        public void ReadAcadComposerFile()
        {
            XmlDocument xCad = new XmlDocument();
            // Loading throws if the file is missing or is not well-formed XML. Nothing here
            // catches that, so the caller sees the exception.
            xCad.Load(_instructionFile);

            // Decryption has to run before any attribute or element is read, because the encrypted
            // content is not readable XML until this call returns.
            new XmlEncryption(xCad).Decrypt();
            xCad.SelectSingleNode("input");
            XmlElement root = xCad.DocumentElement;
            
            // GetAttribute returns an empty string, not null, for a missing attribute. A value
            // written from null therefore reads back as empty.
            AcadProfileName = root.GetAttribute("name");
            AcadProductName = root.GetAttribute("product");
            AcadProductVersion = root.GetAttribute("AcadProductVersion");
            // UnitOfMeasure is read when the writer stored it; an empty attribute becomes
            // "Metric" here. Without the attribute UnitOfMeasure keeps its previous value.
            if (root.HasAttribute("UnitOfMeasure")) 
            {
                UnitOfMeasure = root.GetAttribute("UnitOfMeasure");
                if (string.IsNullOrEmpty(UnitOfMeasure))
                {UnitOfMeasure = "Metric";}
            }
            // The Cadworx pair is read only when the name attribute exists, mirroring the writer,
            // which stores both only for a non-empty name. If the version attribute is absent
            // while the name is present, GetAttribute returns an empty string.
            if (root.HasAttribute("CadworxProductName"))
            {
                CadworxProductName = root.GetAttribute("CadworxProductName");
                CadworxProductVersion = root.GetAttribute("CadworxProductVersion");
            }

            // GetElementsByTagName searches the whole document, not only direct children of the
            // root. A parameter that appears twice with the same type lets the later one win.
            foreach (XmlNode node in xCad.GetElementsByTagName("parameter") )
            {
                // The type child picks the property to fill, not the name child. Several
                // parameters share a name such as "command", "variable" or "registry", so only the
                // type tells them apart. A parameter with no type child makes this line throw.
                string type = node["type"].InnerText;

                // Unknown type values fall through with no effect, so a file may carry parameters
                // this reader ignores. Matching is exact and case-sensitive against the strings
                // the writer emits.
                switch (type)
                {
                    case "AcadMainCui":
                        // A parameter with no value child throws here.
                        AcadMainCui = node["value"].InnerText;
                        break;

                    case "AcadEnterpriseCui":
                        AcadEnterpriseCui = node["value"].InnerText;
                        break;

                    case "AcadTrustedPath":
                        AcadTrustedPathValue = node["value"].InnerText;
                        break;

                    // A missing append child means append, so files without that child keep the
                    // additive behavior. An append child with any text other than exactly "True"
                    // means overwrite, including "true" in lower case.
                    case "AcadSupportPath":
                        AcadSupportPathValue = node["value"].InnerText;
                        if(node.SelectSingleNode("append") != null)
                        {
                            if(node["append"].InnerText == "True")
                            {
                                AcadSupportPathAppend = true;
                            }
                            else
                            {
                                AcadSupportPathAppend = false;
                            }
                        } 
                        else 
                        { 
                            AcadSupportPathAppend = true; 
                        }
                        break;

                    case "AcadPlotSpoolerPath":
                        AcadPlotSpoolerPathValue = node["value"].InnerText;
                        break;

                    case "AcadPrinterConfigurationValue":
                        AcadPrinterConfigurationValue = node["value"].InnerText;
                        break;

                    case "AcadPrinterDescriptionValue":
                        AcadPrinterDescriptionValue = node["value"].InnerText;
                        break;

                    case "AcadPlotStyleLocationValue":
                        AcadPlotStyleLocationValue = node["value"].InnerText;
                        break;

                    case "AcadTemplatesLocationValue":
                        AcadTemplatesLocationValue = node["value"].InnerText;
                        break;

                    case "AcadSheetSetTemplatesLocationValue":
                        AcadSheetSetTemplatesLocationValue = node["value"].InnerText;
                        break;

                    case "AcadQnewTemplateValue":
                        AcadQnewTemplateValue = node["value"].InnerText;
                        break;

                    case "AcadSheetTemplateValue":
                        AcadSheetTemplateValue = node["value"].InnerText;
                        break;

                    case "AcadLogFileLocationValue":
                        AcadLogFileLocationValue = node["value"].InnerText;
                        break;

                    case "AcadTempFileLocationValue":
                        AcadTempFileLocationValue = node["value"].InnerText;
                        break;

                    case "AcadTempXrefFileLocationValue":
                        AcadTempXrefFileLocationValue = node["value"].InnerText;
                        break;

                    case "AcadAutoSaveLocationValue":
                        AcadAutoSaveLocationValue = node["value"].InnerText;
                        break;

                    // This uses the same append rule as the support path: absent means true, and
                    // only the exact text "True" means true.
                    case "AcadToolPalettesPathValue":
                        AcadToolPalettesPathValue = node["value"].InnerText;
                        if(node.SelectSingleNode("append") != null)
                        {
                            if(node["append"].InnerText == "True")
                            {
                                AcadToolPalettesPathAppend = true;
                            }
                            else
                            {
                                AcadToolPalettesPathAppend = false;
                            }
                        } 
                        else 
                        { 
                            AcadToolPalettesPathAppend = true; 
                        }
                        break;

                    // The writer picks the Metric or English type from UnitOfMeasure, so both
                    // spellings fill the same property. The unit is taken from the root attribute,
                    // not from this type string.
                    case "Civil 3d Pressure Network Catalog File Metric":
                        C3dPressureNetworkCatalogDbFile = node["value"].InnerText;
                        break;

                    case "Civil 3d Pressure Network Catalog File English":
                        C3dPressureNetworkCatalogDbFile = node["value"].InnerText;
                        break;

                    // As with the pressure catalog, both unit variants fill one property.
                    // Whichever appears last in document order wins.
                    case "Civil 3d Pipe Catalog File Metric":
                        C3dPipeNetworkPipeCatalog = node["value"].InnerText;
                        break;

                    case "Civil 3d Pipe Catalog File English":
                        C3dPipeNetworkPipeCatalog = node["value"].InnerText;
                        break;

                    case "C3dPipeNetworkStructureCatalog":
                        C3dPipeNetworkStructureCatalog = node["value"].InnerText;
                        break;

                    // This type string is the only thing that tells the shared content path apart
                    // from the pipe catalog. On write, both can carry the same name child.
                    case "Civil 3d Content File Shared":
                        C3dPipeNetworkSharedContentPath = node["value"].InnerText;
                        break;
                }
            }

            // If the file holds more than one lispOutputFile, the last one wins. Only the first
            // lispLine inside each is read. With no such element, AdditionalContent keeps whatever
            // value it had before the call.
            foreach (XmlNode node in xCad.GetElementsByTagName("lispOutputFile") )
            {
                AdditionalContent = node["lispLine"].InnerText;
            }
        }
    }
}
