/*
 * Edits one dialog button's ClickAction, which is bound through the DataContext of root. The
 * variable combo box lists the host's variables through AutoMateVariables.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Resources.Plugins.Dialogs;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    /// <summary>
    /// Edits what a click on one dialog button does; a Set variable action names its variable.
    /// </summary>
    public partial class ClickActionSelector : UserControl
    {
        public ClickActionSelector()
        {
            InitializeComponent();
        }

        public IEnumerable<string> AutoMateVariables
        {
            get => (IEnumerable<string>)cmbVariable.ItemsSource;
            set => cmbVariable.ItemsSource = value;
        }

        public ClickAction ClickAction
        {
            get => (ClickAction)root.DataContext;
            set => root.DataContext = value;
        }

        /// <summary>
        /// Passes when ClickAction is null, when its type is not SetVariable, or when the combo box
        /// text is not blank. It checks the typed text, not ClickAction.Variable.
        /// </summary>
        public bool Validate(ActivityPropertyPane pane) =>
            pane.Validate(cmbVariable, ClickAction?.ActionType != ClickActionType.SetVariable || !string.IsNullOrWhiteSpace(cmbVariable.Text), R.ErrorMissingClickActionVariable);
    }
}
