/*
 * Adds a raw value to an exporter item's property. Null, empty strings and unset dates are
 * skipped, and dates become text. For choice properties, new values are added to the property's
 * Choices list, and ';'-joined strings are split into arrays. Errors from AddPropertyValue are
 * logged and swallowed.
 */
using System;
using System.Collections.Generic;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Extensions
{
   public static class ItemExtensions
   {
      public static void SetItemPropertyValue(this Item item, Property property, object value)
      {
         switch (value)
         {
            case null:
               return;
            case string _ when string.IsNullOrEmpty(value.ToString()):
               return;
            // Year 1 is the default DateTime value, treated as "no date".
            case DateTime _ when ((DateTime)value).Year == 1:
               return;
            case DateTime _:
               // Round-trip ISO 8601 text.
               value = ((DateTime)value).ToString("o");
               break;
         }

         // Handle choices
         if (property.PropertyType == PropertyType.Choice || property.PropertyType == PropertyType.RepeatingChoice)
         {
            switch (value)
            {
               case string _:
                  // This is necessary when actual value is really an array, just delimited by ";"
                  if (value.ToString().Contains(";"))
                  {
                     var list = new List<string>();
                     // "a;b" becomes ["a","b"]; pieces are not trimmed, and "a;" keeps an empty
                     // second piece.
                     foreach (var o in value.ToString().Split(';'))
                     {
                        if (!property.Choices.Contains(o))
                           property.Choices.Add(o);
                        list.Add(o);
                     }
                     value = list.ToArray();
                  }
                  else
                  {
                     if (!property.Choices.Contains(value))
                        property.Choices.Add(value);
                  }
                  break;
               case string[] _:
                  {
                     var values = value as string[];
                     // An empty array sets nothing.
                     if (values.Length == 0) return;
                     for (var i = 0; i < values.Length; i++)
                     {
                        // Trims in place, changing the caller's array.
                        if (values[i] != null) values[i] = values[i].Trim();
                        if (!property.Choices.Contains(values[i]))
                           property.Choices.Add(values[i]);
                     }
                  }
                  break;
            }
         }

         try
         {
            item.AddPropertyValue(property, value);
         }
         catch (Exception ex)
         {
            // Not rethrown: the caller cannot tell the value was dropped, only the debug log
            // records it.
            Log.DebugWrite("ItemExtensions", ex, $@"An error occurred at item '{item.Href}' when setting property '{property.Title}' to '{value}'");
         }
      }
   }
}
