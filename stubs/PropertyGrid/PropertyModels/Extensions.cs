// Stands in for PropertyModels.Extensions of the property grid package (not served here).
using System.ComponentModel;
using System.Linq;

namespace PropertyModels.Extensions
{
    public static class PropertyDescriptorExtensions
    {
        /// <summary>
        /// The first attribute of type T that the descriptor carries, or null.
        /// </summary>
        public static T GetCustomAttribute<T>(this PropertyDescriptor property) where T : System.Attribute
        {
            return property.Attributes.OfType<T>().FirstOrDefault();
        }
    }
}
