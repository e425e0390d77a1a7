/*
 * Pairs display text with any value; ToString returns the text for list controls to show.
 */
namespace OEM_KS98.Items
{
    public class ComboboxItem
    {
        public string Text { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
