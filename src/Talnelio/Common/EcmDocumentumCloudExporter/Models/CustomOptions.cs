/*
 * Holds the exporter's connection and export settings as public fields and produces three derived
 * copies that differ only in the Password element. Each method serializes this instance to XML
 * through Utils, then finds the CustomOptions/Password node. One method deletes that node and
 * returns the rest as text. The other two replace its value with the result of Utils.EncryptString
 * or Utils.DecryptString and deserialize a new CustomOptions from the edited XML. Changes are made
 * on the XmlDocument copy, not on this instance's fields.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
	[Serializable]
	public class CustomOptions : ICustomOptions
	{
		public string DirectRoots;
		public string DocBase;
		public bool ExportRenditions;

		public bool ExportSecurity;
		public bool ExportVersions;
		public bool ExportVirtualDocuments;
		public bool ExportXPermsSetAsRole;

		public string ImportSecurityEntities;
		public bool LinkFolderFirstLocationOnly;
		public bool LinkItemFirstLocationOnly;

		public string Password;
		public bool RememberPassword;
		public bool SkipCheckedOutItems;
		public bool SkipNestedGroupsOrSubgroups;
		public string TimeZoneInfoId;
		public string Username;

		public string WebtopUrl;

		public string GetPasswordFreeCustomOptions()
		{
			var xml = Utils.SerializeToXml(this);
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			var nav = doc.CreateNavigator();
			var passwordNode = nav.SelectSingleNode("CustomOptions/Password");
			// If the serialized XML has no Password element, the other settings pass through
			// unchanged.
			if (passwordNode != null)
			{
				passwordNode.DeleteSelf();
			}
			// InnerXml drops the CustomOptions wrapper, so the string holds only the child
			// elements, one per serialized field.
			return nav.SelectSingleNode("CustomOptions").InnerXml;
		}

		public object GetPasswordEncryptedCustomOptions()
		{
			var xml = Utils.SerializeToXml(this);
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			var nav = doc.CreateNavigator();
			var passwordNode = nav.SelectSingleNode("CustomOptions/Password");
			if (passwordNode != null)
			{
				passwordNode.SetValue(Utils.EncryptString(passwordNode.Value));
			}
			// OuterXml keeps the root element, which deserializing back into a CustomOptions
			// needs.
			return Utils.DeserializeFromXml(nav.SelectSingleNode("CustomOptions").OuterXml, typeof(CustomOptions));
		}

		public object GetPasswordDecryptedCustomOptions()
		{
			var xml = Utils.SerializeToXml(this);
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			var nav = doc.CreateNavigator();
			var passwordNode = nav.SelectSingleNode("CustomOptions/Password");
			if (passwordNode != null)
			{
				passwordNode.SetValue(Utils.DecryptString(passwordNode.Value));
			}
			return Utils.DeserializeFromXml(nav.SelectSingleNode("CustomOptions").OuterXml, typeof(CustomOptions));
		}
	}
}
