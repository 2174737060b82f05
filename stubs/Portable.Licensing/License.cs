// Replacement of the Portable.Licensing library, which no registry serves. It reads a licence
// file and verifies it for real: expiry, and an ECDSA (P-256, SHA-256) signature checked with the
// public key that the caller holds. No licence is issued with this project, so every check of the
// Awn libraries fails and their services stay inactive.
//
// Licence file: <License><Type>Standard|Trial</Type><Expiration>yyyy-MM-ddTHH:mm:ss</Expiration>
// <Customer><Name>…</Name></Customer><ProductFeatures><Feature name="…">…</Feature></ProductFeatures>
// <Signature>base64 DER signature</Signature></License>; the signature covers the License element
// without its Signature, written without formatting, in UTF-8.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace Portable.Licensing
{
    public enum LicenseType
    {
        Trial = 1,
        Standard = 2,
    }

    public sealed class Customer
    {
        public string Name { get; internal set; }
    }

    public sealed class LicenseAttributes
    {
        private readonly XElement element;

        internal LicenseAttributes(XElement element)
        {
            this.element = element;
        }

        /// <summary>The value of the feature named key, or null when the licence has none.</summary>
        public string Get(string key)
        {
            return element?.Elements("Feature").FirstOrDefault(f => (string)f.Attribute("name") == key)?.Value;
        }
    }

    public sealed class License
    {
        private readonly XElement xml;

        private License(XElement xml)
        {
            this.xml = xml;
        }

        public LicenseType Type => (LicenseType)Enum.Parse(typeof(LicenseType), (string)xml.Element("Type") ?? "Trial");

        public DateTime Expiration
        {
            get
            {
                string text = (string)xml.Element("Expiration");
                return text == null ? DateTime.MaxValue : DateTime.Parse(text, CultureInfo.InvariantCulture);
            }
        }

        public Customer Customer => new Customer { Name = (string)xml.Element("Customer")?.Element("Name") };

        public LicenseAttributes ProductFeatures => new LicenseAttributes(xml.Element("ProductFeatures"));

        /// <summary>Parses a licence file; throws XmlException when it is not one.</summary>
        public static License Load(string xmlString)
        {
            XElement element = XElement.Parse(xmlString);
            if (element.Name != "License")
                throw new System.Xml.XmlException("Not a licence file.");
            return new License(element);
        }

        /// <summary>True when the Signature element matches the data under publicKey (base64 of a
        /// DER SubjectPublicKeyInfo).</summary>
        internal bool VerifySignature(string publicKey)
        {
            try
            {
                string signature = (string)xml.Element("Signature");
                if (string.IsNullOrEmpty(signature))
                    return false;
                XElement unsigned = new XElement(xml);
                unsigned.Element("Signature").Remove();
                byte[] data = Encoding.UTF8.GetBytes(unsigned.ToString(SaveOptions.DisableFormatting));
                ISigner signer = SignerUtilities.GetSigner("SHA256withECDSA");
                signer.Init(false, PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey)));
                signer.BlockUpdate(data, 0, data.Length);
                return signer.VerifySignature(Convert.FromBase64String(signature));
            }
            catch (Exception)
            {
                // A malformed key or signature verifies nothing.
                return false;
            }
        }
    }
}
