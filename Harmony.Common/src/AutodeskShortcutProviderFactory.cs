/*
 * Builds an S3-backed shortcut provider from the XML-loaded credentials and from the same bucket
 * setting that the profile template factory uses.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;

namespace Harmony.Common
{
    public static class AutodeskShortcutProviderFactory
    {
        public static IAutodeskShortcutProvider Create()
        {
            AwsCredentialsConfig credentials = AwsCredentialsLoader.Load();
            // The setting holds the bucket and a key prefix: split at the first slash.
            string[] bucketAndPrefix = GlobalVariables.autodeskProfileTemplateBucket.Split(new[] { '/' }, 2);
            // The setting must contain a slash: "b/x/y" splits into bucket "b" and prefix "x/y",
            // so the key prefix becomes "x/y/" followed by the resource segment.
            return new S3AutodeskShortcutProvider(
                new AmazonS3Client(new BasicAWSCredentials(credentials.AccessKeyId, credentials.SecretAccessKey), RegionEndpoint.GetBySystemName(credentials.Region)),
                bucketAndPrefix[0],
                bucketAndPrefix[1] + "/" + StringResources.GetString(-1207099009));
        }
    }
}
