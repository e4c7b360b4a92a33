/*
 * Pairs an id object with display text, and ToString returns the text, so formatting shows Value.
 */
namespace OCRModules
{
    public class ComboItem
    {
        public object Id;
        public string Value;

        public ComboItem()
        {

        }

        public ComboItem(object id, string value)
        {
            Id = id;
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
