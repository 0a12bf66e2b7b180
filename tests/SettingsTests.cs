using System.Collections.Generic;
using System.Linq;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.Dialogs.UI.Activities.Show;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void MessageBoxSettingsSurviveASaveAndReload()
    {
        var settings = new MessageBoxSettings(new Dictionary<string, string>()) { Message = "Go on?", Buttons = DialogButtonSet.YesNo, PauseUntilDismissed = false };
        settings.DefaultButton = "No";
        settings.ClickActions[1].ActionType = ClickActionType.SetVariable;
        settings.ClickActions[1].Variable = "answer";
        var parameters = new Dictionary<string, string>();
        settings.Save(parameters);
        var loaded = new MessageBoxSettings(parameters);
        Assert.Equal("Go on?", loaded.Message);
        Assert.Equal(DialogButtonSet.YesNo, loaded.Buttons);
        Assert.Equal("No", loaded.DefaultButton);
        Assert.False(loaded.PauseUntilDismissed);
        Assert.Equal("answer", loaded.ClickActions[1].Variable);
    }
}
