// Stand-in for the host program's plug-in SDK: a list of enum choices for a drop-down.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AutoMate.Plugins.UI.WPF.Utilities
{
    public abstract class EnumDictionary
    {
        public abstract ReadOnlyCollection<KeyValuePair<object, string>> Items { get; }

        /// <summary>
        /// The given values of the enum type, in the order given, each with its name as display text.
        /// </summary>
        protected static ReadOnlyCollection<KeyValuePair<object, string>> ExtractEnumAsReadOnly(Type enumType, IConvertible[] values) =>
            values.Select(v => new KeyValuePair<object, string>(v, Enum.GetName(enumType, v))).ToList().AsReadOnly();
    }
}
