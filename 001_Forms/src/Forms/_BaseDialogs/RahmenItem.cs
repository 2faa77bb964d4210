/*
 * A plain data holder for a stored frame, with its ID, name and size in pixels.
 */
namespace Forms._BaseDialogs
{
    /// <summary>
    /// Ein gespeicherter Bildrahmen (Tabelle bildrahmen).
    /// </summary>
    public class RahmenItem
    {
        public int RahmenID { get; set; }
        public string RahmenName { get; set; }
        public int BreitePx { get; set; }
        public int HoehePx { get; set; }

        /// <summary>
        /// Returning the name makes list and combo controls show it as the item text.
        /// </summary>
        public override string ToString()
        {
            return RahmenName;
        }
    }
}
