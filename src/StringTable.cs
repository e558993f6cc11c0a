namespace LTax4
{
    /// <summary>
    /// The project's hidden strings. Their table is not in the tree, so each key gives a neutral
    /// token made from the key itself; nothing is decoded.
    /// </summary>
    public static class StringTable
    {
        public static string akb(int key)
        {
            return "akb" + key;
        }

        public static string Get(int key)
        {
            return akb(key);
        }
    }
}
