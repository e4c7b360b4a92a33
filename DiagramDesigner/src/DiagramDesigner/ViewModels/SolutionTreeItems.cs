/*
 * Tree nodes for the solution view: one root that wraps the SolutionViewModel, and one node per
 * project that is either loaded or known only by its path. Both kinds of node read their display
 * name and children live from the underlying view models. They raise change notifications for both
 * values so the tree reads them again. The root does this when Refresh is called, and a loaded
 * project node does it whenever its project's Header or Children changes.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Languages.Properties;
using DiagramDesigner.Models;

namespace DiagramDesigner.ViewModels
{
    internal class SolutionRootItem : TreeViewItem
    {///<summary>
     /// The virtual root of the solution, containing all the projects
     ///</summary>
        readonly SolutionViewModel _owner;
        public SolutionRootItem(SolutionViewModel owner)
        {
            _owner = owner;
            IsExpanded = true;
        }
        public string DisplayName
        {
            get => _owner.Header;
        }
        public IList Children
        {
            get => _owner.ProjectItems;
        }
        public override string ToString()
        {
            // Identifies the root by the solution file's full path, falling back to the header
            // when no solution file is set.
            return _owner.SolutionFile?.FullName ?? DisplayName;
        }
        internal void Refresh()
        {
            OnPropertyChanged(nameof(DisplayName));
            OnPropertyChanged(nameof(Children));
        }
    }
    internal class SolutionProjectItem : TreeViewItem
    {
        private readonly string _missingProjectPath;

        public SolutionProjectItem(ProjectViewModel project)
        {
            Project = project;
            HookProject(project);
        }

        /// <summary>
        /// Node for a project given only by its path; Project stays null, so IsMissing is true and
        /// no events are hooked.
        /// </summary>
        public SolutionProjectItem(string missingProjectPath)
        {
            _missingProjectPath = missingProjectPath;
        }

        public ProjectViewModel Project { get; }
        public bool IsMissing => Project == null;
        public string ProjectPath => Project?.ProjectFile?.FullName ?? _missingProjectPath ?? "";
        public string DisplayName
        {
            get
            {
                if (Project != null)
                {
                    return System.IO.Path.GetFileNameWithoutExtension(Project.Header);
                }

                // A missing project shows its file name without extension, so a path ending in
                // Robot.proj is formatted with Robot; a blank path falls back to the generic
                // missing-project text.
                var projectName = System.IO.Path.GetFileNameWithoutExtension(ProjectPath);
                if (!string.IsNullOrWhiteSpace(projectName))
                {
                    return string.Format(Resources.SolutionMissingProjectDisplayName, projectName);
                }

                return Resources.SolutionMissingProject;
            }
        }
        public IList Children
        {
            get
            {
                // A new collection is built on every read, with the project's References node
                // first and then the instance's children; a missing project has no children.
                var result = new ObservableCollection<TreeViewItem>();
                if (Project == null) return result;
                result.Add(Project.References);
                foreach (var i in Project.Instance.Children.Cast<TreeViewItem>())
                {
                    result.Add(i);
                }
                return result;
            }
        }
        public override string ToString()
        {
            return ProjectPath;
        }

        private void HookProject(ProjectViewModel project)
        {
            if (project == null) return;
            project.PropertyChanged += Project_PropertyChanged;
        }

        private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Either change re-raises both DisplayName and Children, because the name comes from
            // Header and the list from the project's children.
            if (e.PropertyName == nameof(ProjectViewModel.Header) || e.PropertyName == nameof(ProjectViewModel.Children))
            {
                OnPropertyChanged(nameof(DisplayName));
                OnPropertyChanged(nameof(Children));
            }
        }
    }
}
