/*
 * One reference node whose value is either an assembly name or a file path. A value that contains
 * the platform directory separator is treated as external and displayed by its file name. For an
 * external reference that does not exist at its stored path, the file is looked for by name in the
 * project file's directory and the value is repointed there. That check runs at construction and
 * again when OwnerProject is assigned, because only then is the project directory known.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Media;
using DiagramDesigner.Models;
using Languages.Properties;
using System;
using System.IO;

namespace DiagramDesigner.ViewModels
{
    internal class ReferencesItem : TreeViewItem
    {
        private string _displayName = Languages.Properties.Resources.NoName;
        private bool _isexternal = false;
        private string _itemValue;

        public string DisplayName => _displayName;

        public override string ToString()
        {
            return DisplayName;
        }
        private ProjectViewModel _ownerProject = null;
        public ProjectViewModel OwnerProject
        {
            get { return _ownerProject; }
            // Reruns the path check once the project, and with it the project directory, is known.
            internal set
            {
                _ownerProject = value;
                if (IsExternal)
                {
                    CheckPath();
                }
            }
        }
        public string ItemValue { get { return _itemValue; } }
        public bool IsExternal { get { return _isexternal; } }

        public ReferencesItem(string refItem)
        {
            SetData(refItem);
            if (IsExternal)
            {
                CheckPath();
            }
        }
        private void SetData(string refItem)
        {
            _itemValue = refItem;
            // Only the platform separator is checked. Example with '/': "lib/My.dll" is external
            // and displays "My.dll", while "System.Xml" is internal and displays as is.
            if (refItem.Contains($"{Path.DirectorySeparatorChar}"))
            {
                _isexternal = true;
                _displayName = Path.GetFileName(refItem);
            }
            else
            {
                _isexternal = false;
                _displayName = refItem;
            }
        }
        /// <summary>
        /// Example: /old/lib/My.dll is missing, and the project file is in /proj, so if
        /// /proj/My.dll exists the item value becomes that path. Otherwise the value is left as it
        /// was, and errors are swallowed.
        /// </summary>
        private void CheckPath()
        {
            try
            {
                if (System.IO.File.Exists(_itemValue))
                {
                    return;
                }
                var fileName = Path.GetFileName(_itemValue);
                var directory = OwnerProject?.ProjectFile?.DirectoryName;
                if (directory.IsEmpty())
                {
                    return;
                }
                var correctedPath = Path.Combine(directory, fileName);
                if (System.IO.File.Exists(correctedPath) == false)
                {
                    return;
                }
                SetData(correctedPath);
            }
            catch
            {
            }
        }
    }
}
