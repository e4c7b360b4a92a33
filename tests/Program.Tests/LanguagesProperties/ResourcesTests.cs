using System.Reflection;
using Xunit;

namespace Program.Tests.LanguagesPropertiesTests;

public class ResourcesTests
{
    [Fact]
    public void EveryTextOfTheDesignerIsInTheAssembly()
    {
        var texts = typeof(Languages.Properties.Resources)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(property => property.PropertyType == typeof(string))
            .ToDictionary(property => property.Name, property => (string)property.GetValue(null));

        Assert.True(texts.Count > 1000);
        Assert.Empty(texts.Where(text => string.IsNullOrWhiteSpace(text.Value)).Select(text => text.Key));
        Assert.Equal("Delete this folder?", Languages.Properties.Resources.DeleteFolder);
        // the texts DiagramDesigner formats take their arguments
        Assert.Equal("Remove block \"Click\"?", string.Format(Languages.Properties.Resources.MessageRemoveBlock, "Click"));
        // the property grid reads the dotted keys and their descriptions by name
        Assert.Equal("Caption", Languages.Properties.Resources.ResourceManager.GetString("Property.Caption"));
        Assert.False(string.IsNullOrEmpty(Languages.Properties.Resources.ResourceManager.GetString("Property.Caption.Description")));
    }
}
