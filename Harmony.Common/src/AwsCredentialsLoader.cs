/*
 * Reads the AWS access key, secret key and region from a fixed XML file into an
 * AwsCredentialsConfig. Load makes sure the file is stored encrypted: on the first read it
 * encrypts the file and saves it, and it always reads the values decrypted in memory.
 * LoadPlainText reads the same elements with no decryption.
 */
using System;
using System.IO;
using System.Xml;

namespace Harmony.Common
{
    public class AwsCredentialsConfig
    {
        public string AccessKeyId { get; set; }
        public string SecretAccessKey { get; set; }
        public string Region { get; set; }
    }

    public static class AwsCredentialsLoader
    {
        private static readonly string _path = @"C:\ProgramData\Autodesk\ApplicationPlugins\Harmony.Addin\aws-credentials.xml";
        public static AwsCredentialsConfig Load()
        {
            var doc = new XmlDocument();
            // Keeps whitespace nodes, so Save writes the file back with its original layout.
            doc.PreserveWhitespace = true;
            doc.Load(_path);

            //decrypt node values
            var secure = new XmlEncryption(doc);

            // On a plain file, encrypt and save first, then decrypt only in memory; decrypting
            // before Save would write the secrets back in plain text.
            if (!secure.IsEncrypted())
            {
                secure.Encrypt();
                doc.Save(_path);
                secure.Decrypt();
            }
            else
            {
                secure.Decrypt();
            }

            var root = doc.DocumentElement;
            
            // Only the access key is required; a missing secret key or region comes back as null.
            if (string.IsNullOrWhiteSpace(root.SelectSingleNode("AWS_ACCESS_KEY")?.InnerText))
                throw new InvalidOperationException("AWS credentials are missing. Please contact Harmony Support.");

            return new AwsCredentialsConfig
            {
                AccessKeyId = root.SelectSingleNode("AWS_ACCESS_KEY")?.InnerText,
                SecretAccessKey = root.SelectSingleNode("AWS_SECRET_KEY")?.InnerText,
                Region = root.SelectSingleNode("AWS_REGION")?.InnerText
            };
        }

        public static AwsCredentialsConfig LoadPlainText()
        {
            // Unlike Load, this checks that the file exists first and returns the values exactly
            // as stored.
            if (!File.Exists(_path))
                throw new FileNotFoundException("AWS credentials file not found.", _path);

            var doc = new XmlDocument();
            doc.Load(_path);

            var root = doc.DocumentElement;

            return new AwsCredentialsConfig
            {
                AccessKeyId = root.SelectSingleNode("AWS_ACCESS_KEY")?.InnerText,
                SecretAccessKey = root.SelectSingleNode("AWS_SECRET_KEY")?.InnerText,
                Region = root.SelectSingleNode("AWS_REGION")?.InnerText
            };
        }
    }

}
