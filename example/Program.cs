// Does the host program's part, so that the three panes can be tried: for each dialog step it finds
// the pane by [ActivityPresentation], hands it variables and a dataset, raises its events and shows
// the parameters that the pane saved. It reports the window's pointer moves to the mouse hook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using AutoMate.Plugins.Dialogs.Activities.Show;
using AutoMate.Plugins.Dialogs.UI.Activities.Show;
using AutoMate.Plugins.UI;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Utilities.WinApi.GlobalHook;

static class Program
{
    [STAThread]
    static void Main()
    {
        var variables = new[] { "answer", "name", "count" };
        var datasets = new Dictionary<string, string[]> { ["customers"] = new[] { "id", "name", "city" } };
        // Each step pairs a step type with a factory that builds its settings from a parameter
        // dictionary. The pane receives those settings as the ActivityChanged binder.
        var steps = new (Type Activity, Func<IDictionary<string, string>, object> Settings)[]
        {
            (typeof(MessageBoxActivity), parameters => new MessageBoxSettings(parameters)),
            (typeof(InputBoxActivity), parameters => new InputBoxSettings(parameters)),
            (typeof(ChoiceActivity), parameters => new ChoiceBoxSettings(parameters)),
        };
        var tabs = new TabControl();
        var window = new Window { Title = "Dialogs plug-in panes", Width = 480, Height = 720, Content = tabs };
        foreach (var step in steps)
        {
            // First throws when no type in the assembly that holds MessageBoxEditor names this
            // step in its ActivityPresentation attribute.
            Type editor = typeof(MessageBoxEditor).Assembly.GetTypes()
                .First(type => type.GetCustomAttribute<ActivityPresentationAttribute>()?.Presents == step.Activity);
            var pane = (ActivityPropertyPane)Activator.CreateInstance(editor);
            // Each tab has one dictionary. It is still empty when the settings are built, so every
            // tab starts from defaults, and each later save overwrites keys in the same
            // dictionary.
            var parameters = new Dictionary<string, string>();
            // Raised before ActivityChanged, so AutoMateVariables and GetColumns already answer by
            // the time the pane gets its settings.
            pane.RaiseEditorInitialized(variables, datasets);
            pane.RaiseActivityChanged(step.Settings(parameters));

            var ok = new Button { Content = "OK" };
            ok.Click += (sender, e) =>
            {
                // If validation fails, ActivityChanging is not raised, so the dictionary keeps
                // what the last valid save wrote.
                if (!pane.RaiseActivityValidating())
                    return;
                pane.RaiseActivityChanging(parameters);
                MessageBox.Show(string.Join(Environment.NewLine, parameters.Select(p => p.Key + " = " + p.Value)), "Saved parameters");
            };
            DockPanel.SetDock(ok, Dock.Bottom);
            // Each pane gets EditorDestroying once, when the window closes.
            window.Closed += (sender, e) => pane.RaiseEditorDestroying();
            tabs.Items.Add(new TabItem { Header = step.Activity.Name, Content = new DockPanel { Children = { ok, new ScrollViewer { Content = pane } } } });
        }
        window.MouseMove += (sender, e) =>
        {
            // HookManager expects screen coordinates, so the position is converted from
            // window-relative first. The int casts drop fractions, and only moves over this window
            // are reported.
            Point screen = window.PointToScreen(e.GetPosition(window));
            HookManager.ReportMouseMove((int)screen.X, (int)screen.Y);
        };
        new Application().Run(window);
    }
}
