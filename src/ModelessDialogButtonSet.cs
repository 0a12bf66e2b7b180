/*
 * Lists the button-set choices for a modeless dialog, which offers only no buttons or the default
 * set.
 */
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.UI.WPF.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    public class ModelessDialogButtonSet : EnumDictionary
    {
        public override ReadOnlyCollection<KeyValuePair<object, string>> Items =>
            ExtractEnumAsReadOnly(typeof(DialogButtonSet),
                new IConvertible[]
                {
                    DialogButtonSet.None,DialogButtonSet.Default
                });
    }
}
