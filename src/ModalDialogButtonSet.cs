/*
 * Lists the button-set choices offered for a modal dialog: the default set and the standard button
 * combinations, leaving out None.
 */
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.UI.WPF.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    public class ModalDialogButtonSet : EnumDictionary
    {
        /// <summary>
        /// Built anew on each read by ExtractEnumAsReadOnly from this array of allowed values.
        /// </summary>
        public override ReadOnlyCollection<KeyValuePair<object, string>> Items => 
            ExtractEnumAsReadOnly(typeof(DialogButtonSet),
                new IConvertible[]
                { 
                    DialogButtonSet.Default, DialogButtonSet.AbortRetryIgnore,
                    DialogButtonSet.OK, DialogButtonSet.OKCancel,
                    DialogButtonSet.RetryCancel, DialogButtonSet.YesNo,
                });
    }
}
