/*
 * Edits the settings of a message box activity in a property pane, with a MessageBoxSettings
 * object bound as the DataContext. When an activity is loaded, its settings are bound and
 * expanders holding non-default values are opened. Validation then checks the required fields and
 * the click-action editors in screen order, and the settings are saved into the activity
 * parameters when the activity changes. A global mouse hook, attached on initialization and
 * removed on destruction, copies cursor coordinates into the fixed-position fields while capture
 * is checked, and Insert clears that check box.
 */
using System;
using System.Windows;

using AutoMate.Plugins.UI;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.Dialogs.Activities.Show;
using AutoMate.Resources.Plugins.Dialogs;
using AutoMate.Utilities.WinApi.GlobalHook;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.UI.WPF.Controls;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    /// <summary>
    /// Interaction logic for MessageBoxEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(MessageBoxActivity))]
    public partial class MessageBoxEditor : ActivityPropertyPane
    {
        public MessageBoxEditor()
        {
            InitializeComponent();

            // Validation and saving read Settings, which is set only in the ActivityChanged
            // handler, so they need an activity to have been loaded first.
            EditorInitialized += MessageBoxEditor_Initialized;
            EditorDestroying += MessageBoxEditor_Destroying;
            ActivityChanged += MessageBoxEditor_ActivityChanged;
            ActivityChanging += MessageBoxEditor_ActivityChanging;
            ActivityValidating += MessageBoxEditor_ActivityValidating;
        }


        /// <summary>
        /// Hook the AutoMate Variables list into the custom drop-down boxes
        /// on the Click Action selector.
        /// </summary>
        private void MessageBoxEditor_Initialized(object sender, EditorInitializedEventArgs args)
        {
            this.cas0.AutoMateVariables = AutoMateVariables;
            this.cas1.AutoMateVariables = AutoMateVariables;
            this.cas2.AutoMateVariables = AutoMateVariables;

            // The hook reports mouse moves anywhere on screen, so it must be removed in the
            // Destroying handler or this pane would go on receiving events after it closes.
            HookManager.MouseMove += HookManager_ElementPickerMouseMove;
        }

        private void MessageBoxEditor_Destroying(object sender, EditorDestroyingEventArgs args)
        {
            HookManager.MouseMove -= HookManager_ElementPickerMouseMove;
        }

        /// <summary>
        /// Controls are read and written only inside the dispatcher call, queued at Background
        /// priority so rapid mouse moves don't crowd out input and rendering.
        /// </summary>
        private void HookManager_ElementPickerMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Settings is null until an activity has been loaded, and mouse moves before then
                // are ignored.
                if (this.Settings != null)
                {
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Coordinates are copied only while capture is checked and the position
                        // fields are enabled; for example, a move to (640, 480) sets the fields to
                        // "640" and "480".
                        if (cbCapture.IsChecked == true && txtXPos.IsEnabled)
                        {
                            txtXPos.Text = e.X.ToString();
                            txtYPos.Text = e.Y.ToString();
                        }
                    }), System.Windows.Threading.DispatcherPriority.Background);
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Backed by DataContext, so setting it rebinds every XAML binding of the pane.
        /// </summary>
        public MessageBoxSettings Settings
        {
            get { return (MessageBoxSettings)DataContext; }
            set { DataContext = value; }
        }


        /// <summary>
        /// Expand those Expanders which would be most likely to yield errors if left closed.
        /// </summary>
        private void Autoexpand()
        {
            // General is always opened, and the other sections open only when one of their
            // settings differs from its default, so that a non-default value isn't hidden.
            this.expGeneral.IsExpanded = true;

            // Buttons opens when, for instance, the default button isn't the first click action's
            // button or any of the first three click actions does something.
            if (
                Settings.Buttons != DialogButtonSet.Default ||
                !Settings.PauseUntilDismissed ||
                Settings.IsResultVariableEnabled ||
                Settings.IsAutoSelectEnabled||
                (Settings.ClickActions.Count > 0 && Settings.DefaultButton != Settings.ClickActions[0].Button) ||
                (Settings.ClickActions.Count > 0 && Settings.ClickActions[0].ActionType != ClickActionType.Nothing) ||
                (Settings.ClickActions.Count > 1 && Settings.ClickActions[1].ActionType != ClickActionType.Nothing) ||
                (Settings.ClickActions.Count > 2 && Settings.ClickActions[2].ActionType != ClickActionType.Nothing)
            )
            {
                this.expButtons.IsExpanded = true;
            }

            if (
                Settings.Placement != DialogPlacement.Default ||
                Settings.Icon != DialogIcon.None
            )
            {
                this.expAdvanced.IsExpanded = true;
            }
        }


        private void MessageBoxEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starting as invalid makes every early return report failure; checks stop at the
            // first failing field, and IsValid becomes true only when all of them pass.
            args.IsValid = false;

            if (!Validate(this.txtMessage, !String.IsNullOrWhiteSpace(this.txtMessage.Text), R.ErrorMissingMessage))
                return;

            // Each click-action editor is checked only when a click action exists for its slot,
            // matching the editors made visible by cmbButtonTypes_SelectionChanged.
            if (this.Settings.ClickActions.Count > 0 && !this.cas0.Validate(this))
                return;

            if (this.Settings.ClickActions.Count > 1 && !this.cas1.Validate(this))
                return;

            if (this.Settings.ClickActions.Count > 2 && !this.cas2.Validate(this))
                return;

            // A disabled field means its option is off, so the field isn't required.
            if (this.cmbReturnValue.IsEnabled && !Validate(this.cmbReturnValue, !String.IsNullOrWhiteSpace(this.cmbReturnValue.Text), R.ErrorMissingReturnVariable))
                return;

            if (this.txtAutoClickTime.IsEnabled && !Validate(this.txtAutoClickTime, !String.IsNullOrWhiteSpace(this.txtAutoClickTime.Text), R.ErrorMissingTimeout))
                return;

            // Coordinates are required only for a fixed position; other placements don't use them.
            if (Settings.Placement == DialogPlacement.FixedPosition)
            {
                if (!Validate(this.txtXPos, !String.IsNullOrWhiteSpace(this.txtXPos.Text), R.ErrorMissingXPos))
                    return;

                if (!Validate(this.txtYPos, !String.IsNullOrWhiteSpace(this.txtYPos.Text), R.ErrorMissingYPos))
                    return;
            }

            args.IsValid = true;
        }


        private void MessageBoxEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Writes the edited settings into the activity's parameters.
            this.Settings.Save(args.Parameters, this);
        }


        private void MessageBoxEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // Must come before Autoexpand, which reads the new settings.
            this.Settings = args.Binder as MessageBoxSettings;
            Autoexpand();
        }


        /// <summary>
        /// We want the number of ClickAction editors visible to correspond to the selected button type,
        /// so we should also manually set each Clickaction editor's button in stride.
        /// </summary>
        private void cmbButtonTypes_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The index is pre-incremented on each line, testing slots 0, 1 and 2 in turn; with
            // two click actions, cas0 and cas1 receive them and cas2 gets null.
            int index = -1;
            this.cas0.ClickAction = Settings.ClickActions.Count > ++index ? Settings.ClickActions[index] : null;
            this.cas1.ClickAction = Settings.ClickActions.Count > ++index ? Settings.ClickActions[index] : null;
            this.cas2.ClickAction = Settings.ClickActions.Count > ++index ? Settings.ClickActions[index] : null;

            // Reset so that the same slots decide visibility; with two actions, cas2 is collapsed.
            index = -1;
            this.cas0.Visibility = Settings.ClickActions.Count > ++index ? Visibility.Visible : Visibility.Collapsed;
            this.cas1.Visibility = Settings.ClickActions.Count > ++index ? Visibility.Visible : Visibility.Collapsed;
            this.cas2.Visibility = Settings.ClickActions.Count > ++index ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Clear the check box on an Insert key.
        /// </summary>
        private void cbCapture_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Pressing Insert while the check box has focus stops coordinate capture and keeps the
            // last copied position.
            if (e.Key == System.Windows.Input.Key.Insert)
                this.cbCapture.IsChecked = false;
        }
    }
}
