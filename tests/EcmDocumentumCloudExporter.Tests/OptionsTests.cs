/*
 * Checks the options model on its own. It covers how CustomOptionsParser reads an XML element
 * (attribute over element, defaults for missing or unreadable values) and how the exporter's
 * CustomOptionsData and CustomOptions setters treat input they cannot use. It also checks that the
 * password-free dump and the encrypted copy leave the source options unchanged.
 */
using System;
using System.Text;
using System.Xml;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Xunit;

namespace EcmDocumentumCloudExporter.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Loads the literal XML and hands its root element to the parser, casting the result to
        /// the concrete options type.
        /// </summary>
        private static CustomOptions Parse(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return (CustomOptions)new CustomOptionsParser().GetCustomOptions(document.DocumentElement);
        }

        [Fact]
        public void Parser_AttributeBeforeElement_EmptyAttributes_Defaults()
        {
            // DocBase, ExportVersions, ExportSecurity and Username each appear as both attribute
            // and element, so the asserts show which source wins: attribute "demo" beats element
            // "ignored", and attribute false beats element true.
            var options = Parse("<Options DocBase='demo' ExportVersions='false' ExportSecurity='' Username=''>" +
                                "<DocBase>ignored</DocBase><ExportVersions>true</ExportVersions><ExportSecurity>false</ExportSecurity>" +
                                "<Username>element</Username><ExportRenditions>yes</ExportRenditions><WebtopUrl>http://host/services</WebtopUrl></Options>");

            Assert.Equal("demo", options.DocBase);
            Assert.False(options.ExportVersions);
            // An empty boolean attribute falls through to the element; an empty string attribute is kept.
            Assert.False(options.ExportSecurity);
            Assert.Equal("", options.Username);
            // A value that is not a boolean, and a missing one, take the default.
            Assert.True(options.ExportRenditions);
            Assert.True(options.ExportVirtualDocuments);
            Assert.False(options.SkipCheckedOutItems);
            Assert.Equal("http://host/services", options.WebtopUrl);
            // No TimeZoneInfoId is given in the XML, so the local time zone id is the expected
            // default.
            Assert.Equal(TimeZoneInfo.Local.Id, options.TimeZoneInfoId);
        }

        [Fact]
        public void CustomOptionsData_IgnoresWhatItCannotRead_AndTheSetterRefusesOtherTypes()
        {
            var exporter = Shared.Exporter;
            var options = Shared.Options();
            exporter.CustomOptions = options;

            // Invalid base64, base64 of XML with the wrong root, and null are set in turn; none
            // may replace or clear the options set just before.
            exporter.CustomOptionsData = "not base64";
            exporter.CustomOptionsData = Convert.ToBase64String(Encoding.UTF8.GetBytes("<NotOptions/>"));
            exporter.CustomOptionsData = null;
            Assert.Same(options, exporter.CustomOptions);

            // A plain string and null are both refused with ArgumentException, and the earlier
            // options stay in place.
            Assert.Throws<ArgumentException>(() => exporter.CustomOptions = "options");
            Assert.Throws<ArgumentException>(() => exporter.CustomOptions = null);
            Assert.Same(options, exporter.CustomOptions);
        }

        [Fact]
        public void PasswordFreeDumpAndEncryptedCopies()
        {
            var options = Shared.Options();

            var dump = options.GetPasswordFreeCustomOptions();
            Assert.DoesNotContain("<Password>", dump);
            Assert.Contains("<Username>dmadmin</Username>", dump);

            var encrypted = (CustomOptions)options.GetPasswordEncryptedCustomOptions();
            // Only the password differs in the encrypted copy; decrypting that copy restores the
            // plain text, and the source object keeps its plain password throughout.
            Assert.NotEqual(Shared.Password, encrypted.Password);
            Assert.Equal(options.DocBase, encrypted.DocBase);
            Assert.Equal(Shared.Password, ((CustomOptions)encrypted.GetPasswordDecryptedCustomOptions()).Password);
            Assert.Equal(Shared.Password, options.Password);
        }
    }
}
