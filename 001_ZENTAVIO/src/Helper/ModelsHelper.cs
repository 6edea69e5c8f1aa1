/*
 * Reads the label stored by the TgDisplayName attribute on a property.
 */
using System.Linq;
using System.Reflection;

namespace ZENTAVIO.Helper
{
    public static class ModelsHelper
    {
        public static string GetDisplayName(PropertyInfo property)
        {
            var displayNameAttribute = property.GetCustomAttribute<TgDisplayName>();
            // A missing attribute falls back to the property's own name.
            return displayNameAttribute != null ? displayNameAttribute.tgDisplayName : property.Name;
        }
        public static string? GetDisplayName<T>(string propertyName)
        {
            // Looks up a public property by its exact, case-sensitive name. Unlike the overload
            // above, a missing property or missing attribute returns null rather than a fallback.
            var property = typeof(T).GetProperty(propertyName);
            if (property == null)
            {
                // پراپرتی پیدا نشد
                return null;
            }

            var attribute = property.GetCustomAttributes(typeof(TgDisplayName), true)
                                    .FirstOrDefault() as TgDisplayName;
            return attribute?.tgDisplayName;
        }
    }
}
