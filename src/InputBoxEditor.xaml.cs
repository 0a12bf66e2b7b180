/*
 * Edits the settings of an input-box step in a property pane whose DataContext is the settings
 * object. The host drives it through events: when the step changes, the new settings become the
 * DataContext, the cancel-action selector gets its action, and sections in use are expanded; when
 * the step is changing, settings are saved; on validation, required fields are checked in order. A
 * global mouse hook, attached on initialize and detached on destroying, copies the pointer
 * position into the X/Y boxes while capture is checked.
 */
using System;
using AutoMate.Plugins.UI;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.UI.WPF.Controls;
using System.Windows;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Utilities.WinApi.GlobalHook;
using AutoMate.Plugins.Dialogs.Activities.Show;
using System.Windows.Input;
using AutoMate.Resources.Plugins.Dialogs;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
	/// <summary>
	/// Interaction logic for InputBoxEditor.xaml
	/// </summary>
	[ActivityPresentation(Presents = typeof(InputBoxActivity))]
	public partial class InputBoxEditor : ActivityPropertyPane
	{
		public InputBoxEditor()
		{
			InitializeComponent();

			EditorInitialized += InputBoxEditor_Initialized;
			EditorDestroying += InputBoxEditor_Destroying;
			ActivityChanged += InputBoxEditor_ActivityChanged;
			ActivityChanging += InputBoxEditor_ActivityChanging;
			ActivityValidating += InputBoxEditor_ActivityValidating;

			Loaded += InputBoxEditor_Loaded;
		}

		private void InputBoxEditor_Loaded(object sender, RoutedEventArgs e)
		{
			txtMessage.SelectAll();
			txtMessage.Focus();
		}

		private void InputBoxEditor_Initialized(object sender, EditorInitializedEventArgs args)
		{
			casOnCancel.AutoMateVariables = AutoMateVariables;
			// This global subscription keeps the pane referenced until the Destroying handler
			// removes it, so the two must pair.
			HookManager.MouseMove += HookManager_ElementPickerMouseMove;
		}

		private void InputBoxEditor_Destroying(object sender, EditorDestroyingEventArgs args)
		{
			HookManager.MouseMove -= HookManager_ElementPickerMouseMove;
		}

		private void HookManager_ElementPickerMouseMove(object sender, AutoMate.Utilities.WinApi.GlobalHook.MouseEventArgs e)
		{
			// Controls must be touched on the UI thread, so the update is queued through the
			// Dispatcher at Background priority, behind input and rendering.
			Dispatcher.BeginInvoke(new Action(() =>
				{
					// IsChecked is nullable, so comparing with true treats an indeterminate box as
					// off.
					if (cbCapture.IsChecked == true && txtXPos.IsEnabled)
					{
						txtXPos.Text = e.X.ToString();
						txtYPos.Text = e.Y.ToString();
					}
				}),
			System.Windows.Threading.DispatcherPriority.Background);
		}

		public InputBoxSettings Settings
		{
			get => (InputBoxSettings)DataContext;
			set => DataContext = value;
		}

		private void Autoexpand()
		{
			expGeneral.IsExpanded = true;
			// For example, a default button of OK with no cancel action still opens the Buttons
			// section.
			if (Settings.OnCancel.ActionType != ClickActionType.None
				|| Settings.DefaultButton != InputBoxButton.Cancel
				|| Settings.IsAutoSelectEnabled)
			{
				expButtons.IsExpanded = true;
			}
			if (Settings.Placement != DialogPlacement.TopLeft || Settings.Icon != DialogIcon.None)
			{
				expAdvanced.IsExpanded = true;
			}
		}

		private void InputBoxEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
		{
			// Starting invalid means any early return rejects the step; the first failing check
			// stops the rest.
			args.IsValid = false;

			if (!Validate(txtMessage, !string.IsNullOrWhiteSpace(txtMessage.Text), R.ErrorMissingMessage))
				return;

			if (cmbReturnValue.IsEnabled && !Validate(cmbReturnValue, !string.IsNullOrWhiteSpace(cmbReturnValue.Text), R.ErrorMissingReturnVariable))
				return;

			if (!casOnCancel.Validate(this))
				return;

			if (txtAutoClickTime.IsEnabled && !Validate(txtAutoClickTime, !string.IsNullOrWhiteSpace(txtAutoClickTime.Text), R.ErrorMissingTimeout))
			{
				return;
			}

			// X and Y are required only when placement is Custom, read from Settings rather than
			// the combo.
			if (Settings.Placement == DialogPlacement.Custom)
			{
				if (!Validate(txtXPos, !string.IsNullOrWhiteSpace(txtXPos.Text), R.ErrorMissingXPos))
					return;
				if (!Validate(txtYPos, !string.IsNullOrWhiteSpace(txtYPos.Text), R.ErrorMissingYPos))
					return;
			}

			args.IsValid = true;
		}

		private void InputBoxEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
		{
			Settings.Save(args.Parameters, this);
		}

		private void InputBoxEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
		{
			Settings = args.Binder as InputBoxSettings;

			// The selector gets the cancel action before Autoexpand reads the same settings.
			casOnCancel.ClickAction = Settings.OnCancel;

			Autoexpand();
		}

		private void cbCapture_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Insert turns capture off, leaving the last captured coordinates in the boxes.
			if (e.Key == Key.Insert)
				cbCapture.IsChecked = false;
		}
	}
}
