using Amazon;
using Amazon.Runtime;
using Amazon.S3;

namespace Harmony.Common
{
    /// <summary>
    /// Builds a template provider backed by a new S3 client on every call, so credentials are
    /// reread from disk each time.
    /// </summary>
    public static class AutodeskProfileTemplateProviderFactory
    {
        public static IAutodeskProfileTemplateProvider Create()
        {
            AwsCredentialsConfig credentials = AwsCredentialsLoader.Load();
            // Region must be a valid system name such as "us-east-1"; the bucket is shared with
            // the shortcut provider.
            // The setting holds the bucket and a key prefix: split at the first slash.
            string[] bucketAndPrefix = GlobalVariables.autodeskProfileTemplateBucket.Split(new[] { '/' }, 2);
            return new S3AutodeskProfileTemplateProvider(
                new AmazonS3Client(new BasicAWSCredentials(credentials.AccessKeyId, credentials.SecretAccessKey), RegionEndpoint.GetBySystemName(credentials.Region)),
                bucketAndPrefix[0],
                bucketAndPrefix[1] + "/" + StringResources.GetString(-1207099054));
        }
    }
}
