/*
 * Holds the choices and the two small records that the dialog settings store. A settings class
 * writes each enum value as its member name and reads it back with Enum.Parse, so a renamed member
 * no longer loads from saved parameters. ClickAction holds one button's reaction and is saved
 * under a prefix such as "ClickActions[0].".
 */
using System.ComponentModel;

namespace AutoMate.Plugins.Dialogs.Actions.Show
{
    /// <summary>
    /// MessageBoxSettings.ButtonsOf gives None no buttons, and gives both Default and OK a single
    /// OK button.
    /// </summary>
    public enum DialogButtonSet { None, Default, AbortRetryIgnore, OK, OKCancel, RetryCancel, YesNo }

    public enum InputBoxButton { Cancel, OK }

    /// <summary>
    /// What a dialog does when one of its buttons is clicked; SetVariable writes a value into a variable.
    /// </summary>
    public enum ClickActionType { Nothing, None, FreezeUntil, SetVariable }

    /// <summary>
    /// The settings pick their own start value here: the choice step uses CenterScreen, the input
    /// step uses TopLeft, and the message step keeps Default.
    /// </summary>
    public enum DialogPlacement { Default, FixedPosition, CenterScreen, Manual, TopLeft, Custom }

    public enum DialogIcon { None, Information, Question, Warning, Error }

    public enum TimeUnit { Seconds, Minutes, Hours }

    public enum ChoiceListType { DropDownList, RadioButtons, ListBox, CheckBoxes }

    public enum ItemSource { ManualEntry, Dataset, Array }

    public enum ChoiceReturnType { ValueColumn }

    /// <summary>
    /// A new ClickAction starts with ActionType Nothing, the first member.
    /// </summary>
    public class ClickAction
    {
        public string Button { get; set; }
        public ClickActionType ActionType { get; set; }
        public string Variable { get; set; }
        public string Value { get; set; }
    }

    public class ChoiceListItem : INotifyPropertyChanged
    {
        bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Value { get; set; }
        public string Caption { get; set; }

        /// <summary>
        /// Only IsSelected raises PropertyChanged, and it does so on every set, even one that
        /// changes nothing.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}
