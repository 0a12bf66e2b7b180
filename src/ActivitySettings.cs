using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.UI.WPF;

namespace AutoMate.Plugins.Dialogs.UI.Activities.Show
{
    /// <summary>
    /// What the three dialog panes share: the settings a pane binds to, read from a step's parameters
    /// and saved back into them, each text, switch and choice under its property's name.
    /// </summary>
    public abstract class ActivitySettings : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }
        public string Message { get; set; }
        public string ResultVariable { get; set; }
        public bool BringToFront { get; set; }
        public bool IsAutoSelectEnabled { get; set; }
        public string AutoSelectTime { get; set; }
        public TimeUnit AutoSelectTimeUnit { get; set; }
        public DialogPlacement Placement { get; set; }
        public string X { get; set; }
        public string Y { get; set; }

        /// <summary>
        /// Saves the settings into the step's parameters when the pane's step is changing.
        /// </summary>
        public void Save(IDictionary<string, string> parameters, ActivityPropertyPane pane)
        {
            Save(parameters);
        }

        public virtual void Save(IDictionary<string, string> parameters)
        {
            Write(parameters, "", this);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected static void Write(IDictionary<string, string> parameters, string prefix, object item)
        {
            foreach (PropertyInfo property in Stored(item))
                parameters[prefix + property.Name] = Convert.ToString(property.GetValue(item), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets each stored property of the item that the parameters hold; false when they hold none.
        /// </summary>
        protected static bool Read(IDictionary<string, string> parameters, string prefix, object item)
        {
            bool found = false;
            foreach (PropertyInfo property in Stored(item))
            {
                if (!parameters.TryGetValue(prefix + property.Name, out string text))
                    continue;
                Type type = property.PropertyType;
                property.SetValue(item, type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
                found = true;
            }
            return found;
        }

        static IEnumerable<PropertyInfo> Stored(object item) =>
            item.GetType().GetProperties().Where(p => p.CanWrite && (p.PropertyType == typeof(string) || p.PropertyType == typeof(bool) || p.PropertyType.IsEnum));
    }
}
