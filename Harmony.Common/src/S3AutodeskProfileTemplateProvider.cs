/*
 * Fetches objects from one S3 bucket under a fixed key prefix, either parsing them as XML
 * templates or returning their raw bytes. Both loaders build the key as base path, a slash and the
 * object name, so the default prefix and "AutodeskTemplate.xml" give
 * "autodesk-profile-seeds/AutodeskTemplate.xml". They differ in failure handling: LoadTemplate
 * logs and rethrows every error, while LoadProfileAws turns every error into null.
 */
using System;
using System.IO;
using System.Xml;
using Amazon.S3;
using Amazon.S3.Model;

namespace Harmony.Common
{
    /// <summary>
    /// AWS S3-based implementation that reads Autodesk profile templates from an S3 bucket.
    /// </summary>
    public class S3AutodeskProfileTemplateProvider : IAutodeskProfileTemplateProvider
    {
        private readonly IAmazonS3 _s3Client;
        private readonly string _bucketName;
        private readonly string _basePath;

        /// <summary>
        /// Creates a new instance of the <see cref="S3AutodeskProfileTemplateProvider"/> class.
        /// </summary>
        /// <param name="s3">The AWS S3 client wrapper.</param>
        /// <param name="bucketName">The name of the S3 bucket containing profile templates.</param>
        /// <param name="basePath">
        /// The folder path (prefix) within the bucket where templates are stored, e.g. "templates/".
        /// </param>
        public S3AutodeskProfileTemplateProvider(
            IAmazonS3 s3,
            string bucketName,
            string basePath = "autodesk-profile-seeds")
        {
            _s3Client = s3;
            _bucketName = bucketName;
            _basePath = basePath;
        }

        /// <summary>
        /// Loads an Autodesk profile template from the configured S3 bucket.
        /// </summary>
        /// <param name="templateName">
        /// The name of the template file, e.g. "AutodeskTemplate.xml".
        /// </param>
        /// <returns>
        /// An <see cref="XmlDocument"/> containing the contents of the specified template.
        /// </returns>
        /// <exception cref="System.Exception">Thrown when the XML cannot be loaded from S3.</exception>
        public XmlDocument LoadTemplate(string templateName)
        {
            var key = _basePath + "/" + templateName;

            try
            {
                var request = new GetObjectRequest
                {
                    BucketName = _bucketName,
                    Key = key
                };

                // GetObject blocks until S3 responds; the response, its stream and the reader are
                // all disposed when the block exits, including on exceptions.
                using (var response = _s3Client.GetObject(request))
                using (var stream = response.ResponseStream)
                using (var reader = new StreamReader(stream))
                {
                    var xmlContent = reader.ReadToEnd();

                    var doc = new XmlDocument();
                    // LoadXml parses an already decoded string, so the text encoding comes from
                    // the StreamReader and not from the XML declaration. The reader uses UTF-8
                    // unless a byte order mark says otherwise, and malformed content throws
                    // XmlException into the catch below.
                    doc.LoadXml(xmlContent);
                    return doc;
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(
                    "Failed to load Autodesk template XML from S3: " +
                    templateName + ". Error: " + ex.Message);
                // A bare throw keeps the original stack trace, and a missing object is rethrown
                // too, unlike in LoadProfileAws.
                throw;
            }
        }

        /// <summary>
        /// Loads the Autodesk profile AWS settings file from S3.
        /// </summary>
        /// <param name="profileAwsName">
        /// The object name of the profile AWS settings file, e.g. "profileAws.txt".
        /// </param>
        /// <returns>
        /// A byte array containing the raw bytes of the file in S3.
        /// Returns <c>null</c> if the file does not exist or cannot be loaded.
        /// </returns>
        public byte[] LoadProfileAws(string profileAwsName)
        {
            var key = _basePath + "/" + profileAwsName;

            try
            {
                var request = new GetObjectRequest
                {
                    BucketName = _bucketName,
                    Key = key
                };

                using (var response = _s3Client.GetObject(request))
                using (var stream = response.ResponseStream)
                using (var ms = new MemoryStream())
                {
                    // Copying the whole body into memory returns the exact bytes, with no text
                    // decoding.
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
            catch (AmazonS3Exception ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                // File doesn't exist -> caller can decide what to do (e.g., return null).
                return null;
            }
            catch (Exception ex)
            {
                // Other failures, including S3 errors that are not NotFound and so fall through
                // the filter above, are logged and also yield null. A null result therefore does
                // not tell the caller whether the object was missing or the load failed.
                SolutionTools.Log(
                    "Failed to load Autodesk profile AWS template from S3: " +
                    profileAwsName + ". Error: " + ex.Message);
                return null;
            }
        }
    }
}
