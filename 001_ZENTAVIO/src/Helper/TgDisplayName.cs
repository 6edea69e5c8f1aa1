/*
 * Attribute holding a display label for a property. It may appear once per property, is not
 * inherited, and is read by ModelsHelper.
 */
using System;

namespace ZENTAVIO.Helper
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    internal sealed class TgDisplayName : Attribute
    {
        public string tgDisplayName { get; }

        public TgDisplayName(string displayName)
        {
            tgDisplayName = displayName;
        }
    }
}
