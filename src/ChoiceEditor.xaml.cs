/*
 * Edits the settings of a choice-dialog activity in a WPF property pane whose DataContext holds a
 * ChoiceBoxSettings object. Editor lifecycle events drive it. When the activity changes, the
 * binder becomes the settings and expanders open to match them. Validation checks fields in a
 * fixed order and stops at the first failure, and saving writes the settings into the activity
 * parameters. A global mouse hook, added on initialization and removed on destroy, copies cursor
 * coordinates into the position boxes while capture is on. Manual-entry items are edited in a data
 * grid whose handlers keep single and forced selection consistent and show grid errors in a
 * tooltip.
 */
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.UI;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.UI.WPF.Controls;
using AutoMate.Resources.Plugins.Dialogs;
using AutoMate.Utilities.WinApi.GlobalHook;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
  [ActivityPresentation(Presents = typeof(AutoMate.Plugins.Dialogs.Activities.Show.ChoiceActivity))]
  public partial class ChoiceEditor : ActivityPropertyPane
  {
    /// <summary>
    /// Most handlers below dereference Settings, which is the DataContext cast to
    /// ChoiceBoxSettings; ActivityChanged is where this pane assigns it.
    /// </summary>
    public ChoiceEditor()
    {
      InitializeComponent();
      EditorInitialized += new EditorInitializedEventHandler(ChoiceEditor_EditorInitialized);
      EditorDestroying += new EditorDestroyingEventHandler(ChoiceEditor_EditorDestroying);

      ActivityChanged += new ActivityChangedEventHandler(ChoiceEditor_ActivityChanged);
      ActivityChanging += new ActivityChangingEventHandler(ChoiceEditor_ActivityChanging);
      ActivityValidating += new ActivityValidateEventHandler(ChoiceEditor_ActivityValidating);
    }

    private void ChoiceEditor_EditorDestroying(object sender, EditorDestroyingEventArgs args)
    {
      // Pairs with the += in EditorInitialized; without it the global hook would keep a reference
      // to this pane and keep queuing updates after it is destroyed.
      HookManager.MouseMove -= HookManager_ElementPickerMouseMove;
    }

    void ChoiceEditor_EditorInitialized(object sender, EditorInitializedEventArgs args)
    {
      casOnCancel.AutoMateVariables = AutoMateVariables;

      HookManager.MouseMove += HookManager_ElementPickerMouseMove;
    }

    private void HookManager_ElementPickerMouseMove(object sender, AutoMate.Utilities.WinApi.GlobalHook.MouseEventArgs e)
    {
      // The text boxes are only touched inside a Dispatcher callback, queued at Background
      // priority so these updates rank below input and rendering.
      Dispatcher.BeginInvoke(new Action(() =>
      {
        // Coordinates are written only while capture is checked and the X box is enabled; a move
        // to (640, 480) sets the boxes to "640" and "480".
        if (cbCapture.IsChecked == true && txtXPos.IsEnabled)
        {
          txtXPos.Text = e.X.ToString();
          txtYPos.Text = e.Y.ToString();
        }
      }), DispatcherPriority.Background);
    }

    /// <summary>
    /// The cast throws if the DataContext holds another type, and yields null if it is unset.
    /// </summary>
    public ChoiceBoxSettings Settings
    {
      get { return (ChoiceBoxSettings)DataContext; }
      set { DataContext = value; }
    }

    /// <summary>
    /// General always opens. Buttons opens unless the cancel action is FreezeUntil with
    /// ForceSelection off and auto-select off; in that case Advanced opens instead when multiselect
    /// is off. A placement other than CenterScreen also opens Advanced.
    /// </summary>
    private void Autoexpand()
    {
      expGeneral.IsExpanded = true;

      if (!(Settings.OnCancel.ActionType == ClickActionType.FreezeUntil &&
        !Settings.ForceSelection) || Settings.IsAutoSelectEnabled)
      {
        expButtons.IsExpanded = true;
      }
      else if (!Settings.AllowMultiselect)
      {
        expAdv.IsExpanded = true;
      }

      if (Settings.Placement != DialogPlacement.CenterScreen)
      {
        expAdv.IsExpanded = true;
      }
    }

    void ChoiceEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      // Starts as invalid so that every early return leaves it false; only reaching the end marks
      // the activity valid.
      args.IsValid = false;

      // Checks run top to bottom and return at the first failure, so only one error is raised per
      // validation.
      if (!Validate(cmbReturnValue, !string.IsNullOrWhiteSpace(cmbReturnValue.Text), R.ErrorMissingReturnVariable))
      {
        return;
      }

      // Which inputs are required depends on the item source; any other source skips straight to
      // the cancel-action checks.
      if (Settings.ItemSource == ItemSource.Array)
      {
        if (!Validate(txtArray, !string.IsNullOrWhiteSpace(txtArray.Text), R.ErrorMissingArray))
        {
          return;
        }
        if (!Validate(txtArrayIndex, !string.IsNullOrWhiteSpace(txtArrayIndex.Text), R.ErrorMissingIndex))
        {
          return;
        }
      }
      else if (Settings.ItemSource == ItemSource.Dataset)
      {
        if (!Validate(cmbDataset, !string.IsNullOrWhiteSpace(cmbDataset.Text), R.ErrorMissingDataset))
        {
          return;
        }
        if (!Validate(cmbCaptionColumn, !string.IsNullOrWhiteSpace(cmbCaptionColumn.Text), R.ErrorMissingCaptionColumn))
        {
          return;
        }
        if (!Validate(txtDatasetIndex, !string.IsNullOrWhiteSpace(txtDatasetIndex.Text), R.ErrorMissingIndex))
        {
          return;
        }
        // The value column is required only when the return type reads a value column.
        if (Settings.ReturnType == ChoiceReturnType.ValueColumn && !Validate(txtValueColumn, !string.IsNullOrWhiteSpace(txtValueColumn.Text), R.ErrorMissingValueColumn))
        {
          return;
        }
      }
      else if (Settings.ItemSource == ItemSource.ManualEntry)
      {
        if (!ValidateGrid(Settings.ListItems.Count > 0, R.ErrorMissingListItems))
          return;

        bool hasSelection = false;
        // Value is checked before Caption, and the loop stops at the first item missing either
        // one; the offending cell (column 0 for value, 1 for caption) becomes current and opens
        // for editing.
        foreach (ChoiceListItem item in Settings.ListItems)
        {
          if (item.IsSelected)
            hasSelection = true;

          if (string.IsNullOrEmpty(item.Value))
          {
            // The result is ignored because a false condition always fails; the call is made for
            // the error tooltip it shows.
            ValidateGrid(false, R.ErrorMissingListItemValue);
            dgItems.CurrentCell = new DataGridCellInfo(item, dgItems.Columns[0]);
            dgItems.BeginEdit();
            return;
          }

          if (string.IsNullOrEmpty(item.Caption))
          {
            ValidateGrid(false, R.ErrorMissingListItemCaption);
            dgItems.CurrentCell = new DataGridCellInfo(item, dgItems.Columns[1]);
            dgItems.BeginEdit();
            return;
          }
        }

        // hasSelection covers all items, since this runs only after every item has passed the
        // loop.
        if (Settings.ForceSelection && !ValidateGrid(hasSelection, R.ErrorSelectOneOrMore))
          return;
      }

      // The cancel-action control runs its own checks and is passed this pane.
      if (!casOnCancel.Validate(this))
        return;

      if (Settings.IsAutoSelectEnabled && !Validate(txtAutoClickTime, !string.IsNullOrWhiteSpace(txtAutoClickTime.Text), R.ErrorMissingTimeout))
      {
        return;
      }

      // Coordinates are required only for manual placement.
      if (Settings.Placement == DialogPlacement.Manual)
      {
        if (!Validate(txtXPos, !string.IsNullOrWhiteSpace(txtXPos.Text), R.ErrorMissingXPos))
          return;
        if (!Validate(txtYPos, !string.IsNullOrWhiteSpace(txtYPos.Text), R.ErrorMissingYPos))
          return;
      }

      args.IsValid = true;
    }

    void ChoiceEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
    {
      // Writes the edited settings into the activity parameters.
      Settings.Save(args.Parameters, this);
    }

    void ChoiceEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      Settings = args.Binder as ChoiceBoxSettings;
      casOnCancel.ClickAction = Settings.OnCancel;

      Autoexpand();
    }

    #region Manual entry choices

    private void AddButton_Click(object sender, RoutedEventArgs e)
    {
      // A new row starts blank and unselected, so validation flags it until both value and caption
      // are filled.
      ChoiceListItem item = new ChoiceListItem
      {
        Caption = string.Empty,
        Value = string.Empty,
        IsSelected = false
      };
      Settings.ListItems.Add(item);
      // The grid is focused and the row selected before BeginEdit opens column 0, the value
      // column, of the new row.
      dgItems.Focus();
      dgItems.SelectedItem = item;
      BeginEdit(item, 0);
    }

    private void RemoveButton_Click(object sender, RoutedEventArgs e)
    {
      // Acts only on the grid's selected row; with no selection nothing is removed.
      ChoiceListItem item = dgItems.SelectedItem as ChoiceListItem;
      if (item != null)
        Settings.ListItems.Remove(item);
    }

    private void dgItems_LostFocus(object sender, RoutedEventArgs e)
    {
      ClearGridValidation();
    }

    private void dgItems_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
      ClearGridValidation();
    }

    /// <summary>
    /// Undoes what ValidateGrid sets: hides the shared tooltip and clears the error style from the
    /// grid.
    /// </summary>
    private void ClearGridValidation()
    {
      ToolTip tt = (ToolTip)dgItems.ToolTip;
      if (tt != null)
      {
        tt.Visibility = Visibility.Collapsed;
        tt.IsOpen = false;
      }
      dgItems.Style = null;
    }

    /// <summary>
    /// Returns true with no side effects when the condition holds. Otherwise it styles the grid
    /// with the "HasError" resource, reuses the grid's tooltip (creating it on first failure),
    /// shows the message below the grid, opens the General expander and returns false.
    /// </summary>
    private bool ValidateGrid(bool successCondition, string error)
    {
      if (successCondition)
        return true;

      dgItems.BringIntoView();
      dgItems.UpdateLayout();
      dgItems.Style = (Style)FindResource("HasError");

      ToolTip tt = (ToolTip)dgItems.ToolTip;
      if (tt == null)
        dgItems.ToolTip = tt = new ToolTip();
      tt.Content = error;
      tt.PlacementTarget = dgItems;
      tt.Placement = PlacementMode.Bottom;
      tt.VerticalAlignment = VerticalAlignment.Bottom;
      tt.Visibility = Visibility.Visible;
      tt.IsOpen = true;
      dgItems.Focus();
      expGeneral.IsExpanded = true;

      return false;
    }

    /// <summary>
    /// Keeps only the first selected item in list order; with items 2 and 4 selected, item 2 stays
    /// and item 4 is cleared. With zero or one selected nothing changes.
    /// </summary>
    private void Deselect()
    {
      ChoiceListItem first = null;
      foreach (var item in Settings.ListItems)
      {
        if (item.IsSelected)
        {
          if (first == null)
            first = item;
          else
            item.IsSelected = false;
        }
      }
    }

    /// <summary>
    /// Switching list type to one without multiselect, or while it is off, reduces the selection to
    /// a single item.
    /// </summary>
    private void cmbListType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (!Settings.SupportsMultiselect || !Settings.AllowMultiselect)
        Deselect();
    }

    private void Multiselect_Toggled(object sender, RoutedEventArgs e)
    {
      if (!Settings.SupportsMultiselect || !Settings.AllowMultiselect)
        Deselect();
    }

    /// <summary>
    /// In single-select mode, checking a box clears every other item, so the most recent check
    /// wins, unlike Deselect, which keeps the first.
    /// </summary>
    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
      if (!Settings.AllowMultiselect || !Settings.SupportsMultiselect)
      {
        CheckBox cb = sender as CheckBox;
        if (cb != null)
        {
          ChoiceListItem item = cb.DataContext as ChoiceListItem;
          if (item != null)
          {
            foreach (ChoiceListItem other in Settings.ListItems)
              if (other != item)
                other.IsSelected = false;
          }
        }
      }
    }

    /// <summary>
    /// With ForceSelection on, unchecking the only selected item re-selects it; if any other item
    /// is still selected, the uncheck stands.
    /// </summary>
    private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
    {
      if (Settings.ForceSelection)
      {
        foreach (ChoiceListItem item in Settings.ListItems)
          if (item.IsSelected)
            return;

        CheckBox cb = sender as CheckBox;
        if (cb != null)
        {
          ChoiceListItem item = cb.DataContext as ChoiceListItem;
          if (item != null)
            item.IsSelected = true;
        }
      }
    }

    /// <summary>
    /// Turning on ForceSelection selects the first item when nothing is selected; an empty list or
    /// an existing selection is left alone.
    /// </summary>
    private void ForceSelection_Checked(object sender, RoutedEventArgs e)
    {
      if (Settings.ListItems.Count < 1)
        return;

      foreach (ChoiceListItem item in Settings.ListItems)
        if (item.IsSelected)
          return;
      Settings.ListItems[0].IsSelected = true;
    }

    /// <summary>
    /// One click on an editable cell focuses it and selects the cell or its row according to
    /// SelectionUnit; the event is not marked handled, so default handling continues.
    /// </summary>
    private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      DataGridCell cell = sender as DataGridCell;
      if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
      {
        if (!cell.IsFocused)
          cell.Focus();

        DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
        if (dataGrid != null)
        {
          if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
          {
            if (!cell.IsSelected)
              cell.IsSelected = true;
          }
          else
          {
            DataGridRow row = FindVisualParent<DataGridRow>(cell);
            if (row != null && !row.IsSelected)
              row.IsSelected = true;
          }
        }
      }
    }

    /// <summary>
    /// Starts at the element itself and walks up, returning the nearest element of type T; a parent
    /// that is not a UIElement ends the walk with null.
    /// </summary>
    static T FindVisualParent<T>(UIElement element) where T : UIElement
    {
      UIElement parent = element;

      while (parent != null)
      {
        T correctlyTyped = parent as T;
        if (correctlyTyped != null)
          return correctlyTyped;

        parent = VisualTreeHelper.GetParent(parent) as UIElement;
      }

      return null;
    }

    /// <summary>
    /// Depth-first search over the children in order, excluding parent itself; returns the first
    /// match, or null when none exists.
    /// </summary>
    private static T GetVisualChild<T>(Visual parent) where T : Visual
    {
      T child = default(T);

      int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < numVisuals; i++)
      {
        Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
        child = v as T;
        if (child == null)
        {
          child = GetVisualChild<T>(v);
        }
        if (child != null)
        {
          break;
        }
      }
      return child;
    }

    /// <summary>
    /// Finds the row, then its cells presenter, then the cell at the column index, scrolling when a
    /// container is not generated. If the row still is not generated, nothing is edited.
    /// </summary>
    private void BeginEdit(object item, int column)
    {
      DataGridRow rowContainer = (DataGridRow)dgItems.ItemContainerGenerator.ContainerFromItem(item);
      if (rowContainer == null)
      {
        // might be virtualized out of view
        dgItems.UpdateLayout();
        dgItems.ScrollIntoView(item);
        rowContainer = (DataGridRow)dgItems.ItemContainerGenerator.ContainerFromItem(item);
      }

      if (rowContainer != null)
      {
        DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

        DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
        if (cell == null)
        {
          // might be virtualized out of view
          dgItems.ScrollIntoView(item, dgItems.Columns[column]);
          cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
        }

        // If the cell is still not generated after scrolling, nothing is edited.
        if (cell != null)
        {
          cell.Focus();
          dgItems.BeginEdit();
        }
      }
    }
    #endregion Manual entry choices

    /// <summary>
    /// The caption choices are rebuilt on every opening from the dataset box's current text, so
    /// they follow later dataset edits.
    /// </summary>
    private void cmbCaptionColumn_DropDownOpened(object sender, EventArgs e)
    {
      cmbCaptionColumn.ItemsSource = GetColumns(cmbDataset.Text, true);
    }

    /// <summary>
    /// Pressing Insert while the capture box has focus turns capture off, leaving the last captured
    /// coordinates in the boxes.
    /// </summary>
    private void cbCapture_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Insert)
        cbCapture.IsChecked = false;
    }
  }
}
