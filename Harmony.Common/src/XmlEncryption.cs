using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Harmony.Common
{
    /// <summary>
    /// Encrypts and decrypts the values of an XML document in place: the text of its elements and
    /// the values of its attributes. Element and attribute names stay readable, so a reader can
    /// find its nodes before it decrypts. Given an element name, only elements of that name (their
    /// text and attributes) are touched. An encrypted value carries a marker, so encrypting twice
    /// or decrypting a plain value changes nothing.
    /// </summary>
    public class XmlEncryption
    {
        private const string Marker = "enc:";
        private static readonly byte[] Key = LambdaEncryptionHelper.GenerateKey("Harmony.Common.XmlEncryption.v1");

        private readonly XmlDocument _document;
        private readonly string _elementName;

        public XmlEncryption(XmlDocument document)
            : this(document, null)
        {
        }

        public XmlEncryption(XmlDocument document, string elementName)
        {
            _document = document;
            _elementName = elementName;
        }

        public void Encrypt()
        {
            foreach (XmlNode node in ValueNodes())
            {
                if (!node.Value.StartsWith(Marker, StringComparison.Ordinal))
                {
                    node.Value = Marker + EncryptValue(node.Value);
                }
            }
        }

        public void Decrypt()
        {
            foreach (XmlNode node in ValueNodes())
            {
                if (node.Value.StartsWith(Marker, StringComparison.Ordinal))
                {
                    node.Value = DecryptValue(node.Value.Substring(Marker.Length));
                }
            }
        }

        /// <summary>
        /// True when any value of the document is encrypted.
        /// </summary>
        public bool IsEncrypted()
        {
            foreach (XmlNode node in ValueNodes())
            {
                if (node.Value.StartsWith(Marker, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        private List<XmlNode> ValueNodes()
        {
            List<XmlNode> nodes = new List<XmlNode>();
            if (_document.DocumentElement == null)
            {
                return nodes;
            }
            if (String.IsNullOrEmpty(_elementName))
            {
                Collect(_document.DocumentElement, nodes);
            }
            else
            {
                foreach (XmlNode element in _document.GetElementsByTagName(_elementName))
                {
                    Collect(element, nodes);
                }
            }
            return nodes;
        }

        private static void Collect(XmlNode node, List<XmlNode> nodes)
        {
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Prefix != "xmlns" && attribute.Name != "xmlns" && !String.IsNullOrEmpty(attribute.Value))
                    {
                        nodes.Add(attribute);
                    }
                }
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if ((child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA) && !String.IsNullOrEmpty(child.Value))
                {
                    nodes.Add(child);
                }
                else if (child.NodeType == XmlNodeType.Element)
                {
                    Collect(child, nodes);
                }
            }
        }

        private static string EncryptValue(string value)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(value);
                        cs.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        private static string DecryptValue(string value)
        {
            byte[] data = Convert.FromBase64String(value);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] iv = new byte[16];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(cs, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
