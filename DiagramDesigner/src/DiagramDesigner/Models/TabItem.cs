/*
 * Describes one designer tab: the diagram view model it shows, the project that owns it, and flags
 * derived from them. Update raises a change for IsMain, because that flag depends on the file
 * item's Main value, which this object cannot observe.
 */
using System.Xml.Linq;
using DiagramDesigner.ViewModels;
using MVVM_Framework;
using static DiagramDesigner.Extensions;

namespace DiagramDesigner.Models;

sealed internal class TabItem : BindableBase
{
    private int _tabIndex = 0;
    public int TabIndex
    {
        get => _tabIndex;
        set => SetProperty(ref _tabIndex, value);
    }

    public DiagramViewModel Content { get; set; }
    public ProjectViewModel OwnerProject { get; set; }
	public bool IsDiagram => Content?.IsDiagram == true;
    public bool IsMain => IsDiagram && Content?.FileItem?.Main == true;
    /// <summary>
    /// With Content null, both IsDiagram and IsWelcome are false.
    /// </summary>
    public bool IsWelcome => Content?.IsDiagram == false;
    public bool IsPinned { get; set; } = false;

    public string NavigationKey
    {
        get
        {
            if (IsDiagram == false) { return ""; }
            // Joins project and diagram paths, e.g. "C:\p\A.proj::C:\p\Main.xml"; non-diagram tabs
            // get "".
            return OwnerProject?.ProjectFile?.FullName + "::" + Content?.ThisPath?.FullName;
        }
    }

    internal void Update() => OnPropertyChanged(nameof(IsMain));
}

public class Template
{
    public XElement Diagram { get; set; }
    public IEnumerable<DiagramProperty> Properties { get; set; }
}
