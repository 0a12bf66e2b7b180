/*
 * Holds the settings of the message step. The button set decides the click action list, one action
 * per button, saved as "ClickActions[i].". The constructor order matters: setting Buttons builds
 * the list, Read may set Buttons again, and only then are the actions read by index into the list
 * that results.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMate.Plugins.Dialogs.Actions.Show;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    public class MessageBoxSettings : ActivitySettings
    {
        DialogButtonSet buttons;
        string defaultButton;

        public MessageBoxSettings(IDictionary<string, string> parameters)
        {
            // Must come before Read, because ClickActions stays null until this setter runs and
            // the loop below counts it.
            Buttons = DialogButtonSet.Default;
            Read(parameters, "", this);
            for (int i = 0; i < ClickActions.Count; i++)
                Read(parameters, $"ClickActions[{i}].", ClickActions[i]);
        }

        /// <summary>
        /// A new button set brings one click action a button of the set; the default button stays
        /// when the set still has it, else it becomes the set's first.
        /// </summary>
        public DialogButtonSet Buttons
        {
            get => buttons;
            set
            {
                // Returns early only when the set is unchanged and the list already exists. Any
                // real change discards every edited action.
                if (value == buttons && ClickActions != null)
                    return;
                buttons = value;
                ClickActions = ButtonsOf(value).Select(button => new ClickAction { Button = button }).ToList();
                OnPropertyChanged(nameof(ClickActions));
                // For example, OKCancel with default Cancel switched to RetryCancel keeps Cancel.
                // Switching to None leaves an empty list, and FirstOrDefault makes DefaultButton
                // null.
                if (!ClickActions.Any(action => action.Button == DefaultButton))
                    DefaultButton = ClickActions.FirstOrDefault()?.Button;
            }
        }

        public string DefaultButton
        {
            get => defaultButton;
            set
            {
                defaultButton = value;
                OnPropertyChanged(nameof(DefaultButton));
            }
        }

        /// <summary>
        /// Write skips this property because its type is neither string, bool nor an enum; Save
        /// writes the actions itself.
        /// </summary>
        public IList<ClickAction> ClickActions { get; private set; }
        public bool PauseUntilDismissed { get; set; } = true;
        public bool IsResultVariableEnabled { get; set; }
        public DialogIcon Icon { get; set; }

        public override void Save(IDictionary<string, string> parameters)
        {
            base.Save(parameters);
            for (int i = 0; i < ClickActions.Count; i++)
                Write(parameters, $"ClickActions[{i}].", ClickActions[i]);
        }

        /// <summary>
        /// Returns the captions in button order, and the default button falls back to the first of
        /// them.
        /// </summary>
        static string[] ButtonsOf(DialogButtonSet set)
        {
            switch (set)
            {
                case DialogButtonSet.None: return new string[0];
                case DialogButtonSet.AbortRetryIgnore: return new[] { "Abort", "Retry", "Ignore" };
                case DialogButtonSet.OKCancel: return new[] { "OK", "Cancel" };
                case DialogButtonSet.RetryCancel: return new[] { "Retry", "Cancel" };
                case DialogButtonSet.YesNo: return new[] { "Yes", "No" };
                default: return new[] { "OK" };
            }
        }
    }
}
