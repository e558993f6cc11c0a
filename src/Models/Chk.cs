namespace LTax4.Models
{
    /// <summary>
    /// The marker of the land office staging rows: a check flag that is set, and the line number of
    /// a record's first owner line.
    /// </summary>
    public static class Chk
    {
        public const string Yes = "1";
    }
}
