/*
 * Copies values by reflection for each public source property whose name and type exactly match a
 * writable public property on the target. Properties whose types differ are skipped.
 * Reference-type values are assigned directly, so the target holds the same object references.
 */
using System.Linq;

namespace ZENTAVIO.Helper
{
    public static class PropertyCopier<TSource, TTarget>
    {
        public static void Copy(TSource source, TTarget target)
        {
            var sourceProperties = typeof(TSource).GetProperties();
            var targetProperties = typeof(TTarget).GetProperties();

            foreach (var sourceProperty in sourceProperties)
            {
                // SingleOrDefault throws if more than one target property matches both the name
                // and the type.
                var targetProperty = targetProperties.SingleOrDefault(p => p.Name == sourceProperty.Name && p.PropertyType == sourceProperty.PropertyType);

                if (targetProperty != null && targetProperty.CanWrite)
                {
                    targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                }
            }
        }
    }
}
