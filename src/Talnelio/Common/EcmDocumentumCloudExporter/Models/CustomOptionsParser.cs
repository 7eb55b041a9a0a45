/*
 * Builds a CustomOptions from one XML node, reading each setting first as an attribute of that
 * node, then as a child element of the same name, and otherwise using a per-setting default.
 */
using System;
using System.Xml;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
	/// <summary>
	/// Parses the XML into a CustomOptions instance
	/// </summary>
	public class CustomOptionsParser : ICustomOptionsParser
	{
		public object GetCustomOptions(XmlNode node)
		{
			// TimeZoneInfoId falls back to the local machine's zone id. Most export and link flags
			// default to true, while ExportXPermsSetAsRole and both Skip flags default to false.
			var customOptions = new CustomOptions
			{
				DocBase = GetStringValue(node, "DocBase", string.Empty),
				TimeZoneInfoId = GetStringValue(node, "TimeZoneInfoId", TimeZoneInfo.Local.Id),

				ExportSecurity = GetBoolValue(node, "ExportSecurity", true),
				ExportXPermsSetAsRole = GetBoolValue(node, "ExportXPermsSetAsRole", false),
				ExportVersions = GetBoolValue(node, "ExportVersions", true),
				ExportVirtualDocuments = GetBoolValue(node, "ExportVirtualDocuments", true),
				ExportRenditions = GetBoolValue(node, "ExportRenditions", true),

				ImportSecurityEntities = GetStringValue(node, "ImportSecurityEntities", string.Empty),
				WebtopUrl = GetStringValue(node, "WebtopUrl", string.Empty),
				LinkFolderFirstLocationOnly = GetBoolValue(node, "LinkFolderFirstLocationOnly", true),
				LinkItemFirstLocationOnly = GetBoolValue(node, "LinkItemFirstLocationOnly", true),

				Password = GetStringValue(node, "Password", string.Empty),
				Username = GetStringValue(node, "Username", string.Empty),
				DirectRoots = GetStringValue(node, "DirectRoots", string.Empty),

				SkipCheckedOutItems = GetBoolValue(node, "SkipCheckedOutItems", false),
				SkipNestedGroupsOrSubgroups = GetBoolValue(node, "SkipNestedGroupsOrSubgroups", false)
			};

			return customOptions;
		}

		/// <summary>
		/// A non-empty attribute always decides the result: an unparsable value such as "yes"
		/// returns the default without looking at any child element. An empty attribute is ignored
		/// and the element is tried instead. bool.TryParse accepts "true" or "false" in any letter
		/// case, with surrounding whitespace.
		/// </summary>
		private static bool GetBoolValue(XmlNode node, string name, bool defaultVal)
		{
			bool result;
			var attr = node.Attributes[name];
			if (attr != null)
			{
				var raw = attr.Value;
				if (!string.IsNullOrEmpty(raw))
				{
					if (bool.TryParse(raw, out result))
					{
						return result;
					}
					return defaultVal;
				}
			}
			var elem = node.SelectSingleNode(name);
			if (elem != null)
			{
				if (bool.TryParse(elem.InnerText, out result))
				{
					return result;
				}

				return defaultVal;
			}

			return defaultVal;
		}

		/// <summary>
		/// An attribute that is present but empty returns the empty string and does not fall back
		/// to a child element, unlike GetBoolValue.
		/// </summary>
		private static string GetStringValue(XmlNode node, string name, string defaultVal)
		{
			var attr = node.Attributes[name];
			if (attr != null)
			{
				return attr.Value;
			}
			var elem = node.SelectSingleNode(name);
			if (elem != null)
			{
				return elem.InnerText;
			}

			return defaultVal;
		}
	}
}
