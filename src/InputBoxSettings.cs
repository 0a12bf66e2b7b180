/*
 * Holds the settings of the input step. TopLeft placement and a cancel action of None are set
 * before Read, so stored values replace them. Save adds the cancel action under "OnCancel.".
 */
using System.Collections.Generic;
using AutoMate.Plugins.Dialogs.Actions.Show;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    public class InputBoxSettings : ActivitySettings
    {
        public InputBoxSettings(IDictionary<string, string> parameters)
        {
            Placement = DialogPlacement.TopLeft;
            Read(parameters, "", this);
            Read(parameters, "OnCancel.", OnCancel);
        }

        public string DefaultValue { get; set; }
        /// <summary>
        /// Kept as text, like AutoSelectTime, and stored exactly as entered.
        /// </summary>
        public string MaxLength { get; set; }
        public bool MaskInput { get; set; }
        /// <summary>
        /// Cancel unless a saved value says otherwise.
        /// </summary>
        public InputBoxButton DefaultButton { get; set; } = InputBoxButton.Cancel;
        public ClickAction OnCancel { get; } = new ClickAction { Button = "Cancel", ActionType = ClickActionType.None };
        public DialogIcon Icon { get; set; }

        public override void Save(IDictionary<string, string> parameters)
        {
            base.Save(parameters);
            Write(parameters, "OnCancel.", OnCancel);
        }
    }
}
