using Harmony.Desktop;

namespace App.Admin
{
    /// <summary>
    /// The cloud library page's work off the UI thread: it names no WPF type.
    /// </summary>
    public sealed partial class MainWindow2
    {
        /// <summary>
        /// Installs the standard as the cloud defines it now: StandardProcessor brings its files
        /// from the source to the target, and on success the local catalogue records it, which
        /// asks for the list to be reread. The result is StandardProcessor's message.
        /// </summary>
        void CopyResourcesToNetwork(ResourceItem item, ref string result, ref bool updateLocalList)
        {
            ResourceItem standard = new ResourceLoader().RetrieveShared(item);
            if (standard == null)
            {
                result = "The cloud holds no standard " + item.StandardDisplayTitle + ".";
                return;
            }

            StandardProcessor standardProcessor = new StandardProcessor(standard);
            standardProcessor.CheckAndSetStandard();
            if (standardProcessor.Success)
            {
                XmlTools.AddResourceToLocalXmlList(standard);
                updateLocalList = true;
            }
            result = standardProcessor.Message;
        }

        /// <summary>
        /// Rewrites the local catalogue's rows with the cloud's current definitions, asking for the
        /// list to be reread when any row was rewritten.
        /// </summary>
        void UpdateLocalXmlList(ref string result, ref bool updateLocalList)
        {
            int updated = new ResourceLoader().RetrieveSharedDataToArray();
            updateLocalList = updated > 0;
            result = updated + " standard(s) of the local catalogue were updated from the cloud.";
        }
    }
}
