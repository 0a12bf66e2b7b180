/*
 * Holds the settings of the choice step. On top of the shared ones, it reads and saves a cancel
 * action under "OnCancel." and a list of items under "ListItems[i].". Items load by index until
 * the first index with no stored key, so a gap in the indexes ends the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMate.Plugins.Dialogs.Actions.Show;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    public class ChoiceBoxSettings : ActivitySettings
    {
        public ChoiceBoxSettings(IDictionary<string, string> parameters)
        {
            // Set before Read, so a stored Placement replaces it.
            Placement = DialogPlacement.CenterScreen;
            Read(parameters, "", this);
            Read(parameters, "OnCancel.", OnCancel);
            // The index is ListItems.Count. For example, stored keys for ListItems[0]. and
            // ListItems[1]. give two items; the read at ListItems[2]. finds nothing, and that
            // fresh item is dropped.
            for (var item = new ChoiceListItem(); Read(parameters, $"ListItems[{ListItems.Count}].", item); item = new ChoiceListItem())
                ListItems.Add(item);
        }

        public ChoiceListType ListType { get; set; }

        /// <summary>Only list types that show several choices at once let more than one be picked.</summary>
        public bool SupportsMultiselect => ListType == ChoiceListType.ListBox || ListType == ChoiceListType.CheckBoxes;

        /// <summary>
        /// Starts true whatever ListType is; SupportsMultiselect is worked out separately.
        /// </summary>
        public bool AllowMultiselect { get; set; } = true;
        public bool ForceSelection { get; set; }
        public ItemSource ItemSource { get; set; }
        public ObservableCollection<ChoiceListItem> ListItems { get; } = new ObservableCollection<ChoiceListItem>();
        public string Dataset { get; set; }
        public string CaptionColumn { get; set; }
        public string DatasetIndex { get; set; }
        public ChoiceReturnType ReturnType { get; set; }
        public string ValueColumn { get; set; }
        public string Array { get; set; }
        public string ArrayIndex { get; set; }
        public ClickAction OnCancel { get; } = new ClickAction { Button = "Cancel", ActionType = ClickActionType.FreezeUntil };

        public override void Save(IDictionary<string, string> parameters)
        {
            base.Save(parameters);
            Write(parameters, "OnCancel.", OnCancel);
            // Removing every old item key first means a shorter list leaves no stale entries.
            // ToList copies the keys so they can be removed during the loop.
            foreach (string key in parameters.Keys.Where(key => key.StartsWith("ListItems[")).ToList())
                parameters.Remove(key);
            for (int i = 0; i < ListItems.Count; i++)
                Write(parameters, $"ListItems[{i}].", ListItems[i]);
        }
    }
}
