using Emc.Documentum.Rest.DataModel;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Extensions
{
   public static class PersistenceObjectExtensions
   {
      /// <summary>
      /// With security off, the item gets an empty ACL and inherits from its parent.
      /// </summary>
      public static void UpdatePropertiesAndAcl(this PersistentObject content, Item item, bool exportSecurity)
      {
         DocumentumCloudPropertySets.UpdatePropertyAndPropertySet(item, content);

         if (exportSecurity)
         {
            item.ACL = RepositoryExtensions.GetAccessControlList(content.GetPropertyString("owner_name"), content.GetPropertyString("acl_name"));
            // Security is inherited only when the parent's ACL is the same instance, since the
            // ACLs are shared from the cached map.
            item.InheritSecurity = item.Parent?.ACL == item.ACL;
         }
         else
         {
            item.ACL = new AccessControlList();
            item.InheritSecurity = true;
         }
      }

      /// <summary>
      /// Indicate whether this object is a virtual document.
      /// </summary>
      public static bool IsVirtualDoc(this PersistentObject document)
      {
         // Only the exact string "1" counts as a virtual document; null or any other value gives
         // false.
         return document.GetPropertyString("r_is_virtual_doc")?.Equals("1") ?? false;
      }

      /// <summary>
      /// Indicate whether r_Has_Rendition flag set has value or not
      /// if the flag is set will store a value greater than zero.
      /// </summary> 
      public static bool HasRendition(this PersistentObject document)
      {
         // int.Parse throws if the returned title is not numeric. When no rendition row exists,
         // the lookup returns "0".
         if (int.Parse(RepositoryExtensions.HasRendition(document.GetPropertyString("r_object_id"))) > 0)
         {
            return true;
         }

         return false;
      }

      /// <summary>
      /// Indicate whether the folder adapters present this document as a folder of its own: a
      /// virtual document or a document with renditions, when the matching option is on.
      /// </summary>
      public static bool IsShownAsFolder(this PersistentObject document, CustomOptions options)
      {
         return options?.ExportVirtualDocuments == true && document.IsVirtualDoc()
                || options?.ExportRenditions == true && document.HasRendition();
      }

      public static float GetVersionFromLabel(this PersistentObject document)
      {
         if (!float.TryParse(document.GetRepeatingString("r_version_label", 0), out float version))
            version = 1.0f;
         return version;
      }
   }
}
