using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace DiagramDesigner
{
    /// <summary>
    /// The view of a view model shown as content (the find window, the argument, expression,
    /// image and variable windows): XxxViewModel is shown by DiagramDesigner.Views.XxxView.
    /// </summary>
    public class ViewLocator : IDataTemplate
    {
        private static Type ViewType(object data)
        {
            var name = data?.GetType().Name;
            if (name == null || !name.EndsWith("ViewModel", StringComparison.Ordinal))
                return null;
            var type = typeof(ViewLocator).Assembly.GetType("DiagramDesigner.Views." + name[..^"Model".Length]);
            return type != null && typeof(Control).IsAssignableFrom(type) ? type : null;
        }

        public bool Match(object data) => ViewType(data) != null;

        public Control Build(object param) => (Control)Activator.CreateInstance(ViewType(param));
    }
}
