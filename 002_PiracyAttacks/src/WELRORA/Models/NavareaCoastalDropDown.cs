/*
 * Pairs an integer ID with a title, both set by the constructor, for drop-down entries.
 */
namespace WELRORA.Models
{
    public class NavareaCoastalDropDown
    {
        public int ID { get; set; }
        public string Title { get; set; }

        public NavareaCoastalDropDown(int id, string title)
        {
            ID = id;
            Title = title;
        }
    }
}
