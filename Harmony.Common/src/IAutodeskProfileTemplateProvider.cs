using System.Xml;

namespace Harmony.Common
{
    /// <summary>
    /// Source of Autodesk profile templates and exported profiles, by name.
    /// </summary>
    public interface IAutodeskProfileTemplateProvider
    {
        XmlDocument LoadTemplate(string templateName);
        byte[] LoadProfileAws(string profileAwsName);
    }
}
