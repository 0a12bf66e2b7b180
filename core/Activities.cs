namespace AutoMate.Plugins.Dialogs.Activities.Show
{
    /// <summary>The steps that the panes edit; each pane names its step in [ActivityPresentation].</summary>
    public class MessageBoxActivity { }

    public class InputBoxActivity { }

    public class ChoiceActivity { }
}
