/*
 * Checks the dialog settings without a window. It covers the button-set choice lists, how click
 * actions and the default button follow the button set, and which list types allow multiselect. It
 * then saves each step's settings into a dictionary and builds new settings from it, comparing the
 * values that come back.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.Dialogs.UI.Activities.Show;
using Xunit;

public class DialogsTests
{
    /// <summary>
    /// Writes into the given dictionary, or a new one, and returns it. Passing the dictionary from
    /// an earlier save shows what Save leaves behind.
    /// </summary>
    static Dictionary<string, string> Saved(ActivitySettings settings, Dictionary<string, string> parameters = null)
    {
        parameters = parameters ?? new Dictionary<string, string>();
        settings.Save(parameters);
        return parameters;
    }

    [Fact]
    public void ButtonSetListsGiveTheirChoicesInOrder()
    {
        // Expects the modal list to give every DialogButtonSet except None, in declaration order,
        // and the modeless list to show just None and Default.
        Assert.Equal(new object[] { DialogButtonSet.Default, DialogButtonSet.AbortRetryIgnore, DialogButtonSet.OK, DialogButtonSet.OKCancel, DialogButtonSet.RetryCancel, DialogButtonSet.YesNo },
            new ModalDialogButtonSet().Items.Select(item => item.Key));
        Assert.Equal(new[] { "None", "Default" }, new ModelessDialogButtonSet().Items.Select(item => item.Value));
    }

    [Fact]
    public void MessageBoxClickActionsAndDefaultButtonFollowTheButtonSet()
    {
        // With empty parameters, the Default set gives one OK action.
        var settings = new MessageBoxSettings(new Dictionary<string, string>());
        Assert.Equal(new[] { "OK" }, settings.ClickActions.Select(action => action.Button));

        settings.Buttons = DialogButtonSet.AbortRetryIgnore;
        Assert.Equal(new[] { "Abort", "Retry", "Ignore" }, settings.ClickActions.Select(action => action.Button));
        Assert.Equal("Abort", settings.DefaultButton);

        // OKCancel with default Cancel, then RetryCancel: Cancel is still a button of the new set,
        // so it stays the default.
        settings.Buttons = DialogButtonSet.OKCancel;
        settings.DefaultButton = "Cancel";
        settings.Buttons = DialogButtonSet.RetryCancel;
        Assert.Equal("Cancel", settings.DefaultButton);

        // No buttons leaves no actions and no default button.
        settings.Buttons = DialogButtonSet.None;
        Assert.Empty(settings.ClickActions);
        Assert.Null(settings.DefaultButton);
    }

    [Theory]
    [InlineData(ChoiceListType.DropDownList, false)]
    [InlineData(ChoiceListType.RadioButtons, false)]
    [InlineData(ChoiceListType.ListBox, true)]
    [InlineData(ChoiceListType.CheckBoxes, true)]
    public void MultiselectSupportFollowsTheListType(ChoiceListType listType, bool supported)
    {
        Assert.Equal(supported, new ChoiceBoxSettings(new Dictionary<string, string>()) { ListType = listType }.SupportsMultiselect);
    }

    [Fact]
    public void MessageBoxSettingsSurviveASaveAndReload()
    {
        // The initializer runs after the constructor, so Buttons = YesNo rebuilds the list as Yes,
        // No before DefaultButton is set.
        var settings = new MessageBoxSettings(new Dictionary<string, string>())
        {
            Message = "Go on?", Buttons = DialogButtonSet.YesNo, DefaultButton = "No", PauseUntilDismissed = false, Placement = DialogPlacement.FixedPosition, X = "10",
        };
        // Index 1 is the No button of the YesNo set.
        settings.ClickActions[1].ActionType = ClickActionType.SetVariable;
        settings.ClickActions[1].Variable = "answer";

        var loaded = new MessageBoxSettings(Saved(settings));
        Assert.Equal(("Go on?", DialogButtonSet.YesNo, "No", false, DialogPlacement.FixedPosition, "10"),
            (loaded.Message, loaded.Buttons, loaded.DefaultButton, loaded.PauseUntilDismissed, loaded.Placement, loaded.X));
        // The Yes action was never changed, so it loads back as Nothing.
        Assert.Equal(ClickActionType.Nothing, loaded.ClickActions[0].ActionType);
        Assert.Equal((ClickActionType.SetVariable, "answer"), (loaded.ClickActions[1].ActionType, loaded.ClickActions[1].Variable));
    }

    [Fact]
    public void InputBoxSettingsSurviveASaveAndReload()
    {
        // AutoSelectTimeUnit comes from the shared base, so this also checks an inherited enum
        // stored by name.
        var settings = new InputBoxSettings(new Dictionary<string, string>()) { Message = "Name?", MaskInput = true, DefaultButton = InputBoxButton.OK, AutoSelectTimeUnit = TimeUnit.Minutes };
        settings.OnCancel.ActionType = ClickActionType.FreezeUntil;

        var loaded = new InputBoxSettings(Saved(settings));
        Assert.Equal(("Name?", true, InputBoxButton.OK, TimeUnit.Minutes, ClickActionType.FreezeUntil),
            (loaded.Message, loaded.MaskInput, loaded.DefaultButton, loaded.AutoSelectTimeUnit, loaded.OnCancel.ActionType));
    }

    [Fact]
    public void ChoiceSettingsSurviveASaveAndReloadWithTheirListItems()
    {
        var settings = new ChoiceBoxSettings(new Dictionary<string, string>()) { ListType = ChoiceListType.CheckBoxes, ItemSource = ItemSource.Dataset, Dataset = "customers" };
        settings.ListItems.Add(new ChoiceListItem { Value = "1", Caption = "One", IsSelected = true });
        settings.ListItems.Add(new ChoiceListItem { Value = "2", Caption = "Two" });
        settings.ListItems.Add(new ChoiceListItem { Value = "3", Caption = "Three" });
        // This first save writes keys for three items, ListItems[0] to ListItems[2].
        Dictionary<string, string> parameters = Saved(settings);
        // Saving again into the same dictionary after removing one item must clear the
        // ListItems[2] keys, or the reload would find three items.
        settings.ListItems.RemoveAt(2);

        var loaded = new ChoiceBoxSettings(Saved(settings, parameters));
        Assert.Equal((ChoiceListType.CheckBoxes, ItemSource.Dataset, "customers"), (loaded.ListType, loaded.ItemSource, loaded.Dataset));
        // IsSelected round-trips through its stored text form.
        Assert.Equal(new[] { ("1", "One", true), ("2", "Two", false) }, loaded.ListItems.Select(item => (item.Value, item.Caption, item.IsSelected)));
    }
}
