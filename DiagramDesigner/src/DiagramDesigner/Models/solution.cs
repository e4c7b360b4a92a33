/*
 * Describes a solution for serialization: its version, taken from settings at construction, the
 * active project's relative path, and a list of projects, each identified by relative path.
 */
using MVVM_Framework;

using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Xml.Serialization;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Models
{
    class SolutionObject
    {
        public string Version { get; set; } = Infrastructure.Settings.Instance.ProjectVersion;
        public string ActiveProjectRelativePath { get; set; } = "";
        public List<SolutionProjectObject> Projects { get; set; } = new List<SolutionProjectObject>();
    }

    class SolutionProjectObject
    {
        public string RelativePath { get; set; } = "";
    }

}
