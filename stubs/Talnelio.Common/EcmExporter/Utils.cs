// Stand-in for the host SDK's helpers (Talnelio.Common.EcmExporter.Utils and EmbeddedResourcesManager):
// XML serialization, password encryption and embedded bitmaps.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Talnelio.Common.EcmExporter
{
    public static class Utils
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Talnelio.Common.EcmExporter.Utils"));
        private static readonly byte[] Marker = Encoding.ASCII.GetBytes("TLN1");

        /// <summary>
        /// XmlSerializer output without declaration or namespaces; the root element is the type name.
        /// </summary>
        public static string SerializeToXml(object value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    new XmlSerializer(value.GetType()).Serialize(writer, value, namespaces);
                }
                return text.ToString();
            }
        }

        public static object DeserializeFromXml(string xml, Type type)
        {
            using (var reader = new StringReader(xml))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>
        /// AES with a random IV, as base64 text; null or empty text comes back unchanged.
        /// </summary>
        public static string EncryptString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                var plain = Marker.Concat(Encoding.UTF8.GetBytes(text)).ToArray();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        /// <summary>
        /// Reverses EncryptString; text that is not its output (such as a password that was never
        /// encrypted) comes back unchanged.
        /// </summary>
        public static string DecryptString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            try
            {
                var data = Convert.FromBase64String(text);
                if (data.Length < 32 || data.Length % 16 != 0)
                    return text;
                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    aes.IV = data.Take(16).ToArray();
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        var plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                        if (plain.Length < Marker.Length || !plain.Take(Marker.Length).SequenceEqual(Marker))
                            return text;
                        return Encoding.UTF8.GetString(plain, Marker.Length, plain.Length - Marker.Length);
                    }
                }
            }
            catch (FormatException)
            {
                return text;
            }
            catch (CryptographicException)
            {
                return text;
            }
        }
    }

    public static class EmbeddedResourcesManager
    {
        /// <summary>
        /// Loads the bitmap embedded in type's assembly whose resource name ends with "." + name +
        /// ".bmp" (case-sensitive).
        /// </summary>
        public static Bitmap GetBitmap(Type type, string name)
        {
            var assembly = type.Assembly;
            var suffix = "." + name + ".bmp";
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(suffix, StringComparison.Ordinal))
                ?? throw new FileNotFoundException($"No embedded bitmap '{name}' in {assembly.GetName().Name}");
            using (var stream = assembly.GetManifestResourceStream(resource))
            using (var bitmap = new Bitmap(stream))
            {
                return new Bitmap(bitmap);
            }
        }
    }
}
