// Stand-in for the host program's plug-in SDK: the property pane base class, its events and the
// attribute that ties a pane to its activity. The host hands in variables and datasets and raises
// the events through the Raise... methods; nothing else of the SDK is here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoMate.Plugins.UI
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityPresentationAttribute : Attribute
    {
        public Type Presents { get; set; }
    }

    public class EditorInitializedEventArgs : EventArgs { }

    public class EditorDestroyingEventArgs : EventArgs { }

    public class ActivityChangedEventArgs : EventArgs
    {
        public object Binder { get; set; }
    }

    public class ActivityChangingEventArgs : EventArgs
    {
        public IDictionary<string, string> Parameters { get; set; }
    }

    public class ActivityValidateEventArgs : EventArgs
    {
        public bool IsValid { get; set; }
    }

    public delegate void EditorInitializedEventHandler(object sender, EditorInitializedEventArgs args);
    public delegate void EditorDestroyingEventHandler(object sender, EditorDestroyingEventArgs args);
    public delegate void ActivityChangedEventHandler(object sender, ActivityChangedEventArgs args);
    public delegate void ActivityChangingEventHandler(object sender, ActivityChangingEventArgs args);
    public delegate void ActivityValidateEventHandler(object sender, ActivityValidateEventArgs args);
}

namespace AutoMate.Plugins.UI.WPF
{
    public class ActivityPropertyPane : UserControl
    {
        public event EditorInitializedEventHandler EditorInitialized;
        public event EditorDestroyingEventHandler EditorDestroying;
        public event ActivityChangedEventHandler ActivityChanged;
        public event ActivityChangingEventHandler ActivityChanging;
        public event ActivityValidateEventHandler ActivityValidating;

        public IEnumerable<string> AutoMateVariables { get; private set; }

        IDictionary<string, string[]> datasets = new Dictionary<string, string[]>();

        public void RaiseEditorInitialized(IEnumerable<string> variables, IDictionary<string, string[]> datasetColumns)
        {
            AutoMateVariables = variables;
            datasets = datasetColumns;
            EditorInitialized?.Invoke(this, new EditorInitializedEventArgs());
        }

        public void RaiseActivityChanged(object binder) => ActivityChanged?.Invoke(this, new ActivityChangedEventArgs { Binder = binder });

        public bool RaiseActivityValidating()
        {
            var args = new ActivityValidateEventArgs { IsValid = true };
            ActivityValidating?.Invoke(this, args);
            return args.IsValid;
        }

        public void RaiseActivityChanging(IDictionary<string, string> parameters) => ActivityChanging?.Invoke(this, new ActivityChangingEventArgs { Parameters = parameters });

        public void RaiseEditorDestroying() => EditorDestroying?.Invoke(this, new EditorDestroyingEventArgs());

        /// <summary>
        /// Marks the control with the error, or clears the mark, and returns the condition. A failing
        /// control is brought to the user: its sections are expanded and it takes the focus.
        /// </summary>
        public bool Validate(Control control, bool successCondition, string error)
        {
            control.ToolTip = successCondition ? null : error;
            if (successCondition)
            {
                control.ClearValue(BorderBrushProperty);
                return true;
            }
            control.BorderBrush = Brushes.Red;
            for (DependencyObject parent = control; parent != null; parent = LogicalTreeHelper.GetParent(parent))
                if (parent is Expander expander)
                    expander.IsExpanded = true;
            control.UpdateLayout();
            control.BringIntoView();
            control.Focus();
            return false;
        }

        /// <summary>
        /// The column names of a dataset the host handed in, or none when there is no such dataset.
        /// </summary>
        public IEnumerable<string> GetColumns(string datasetName, bool ignoreCase)
        {
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return datasets.FirstOrDefault(d => string.Equals(d.Key, datasetName, comparison)).Value ?? new string[0];
        }
    }
}
