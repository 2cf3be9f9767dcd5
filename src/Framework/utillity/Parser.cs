/*
 * Splits text on a separator string, and gives null back for null text instead of throwing.
 */
namespace utillity
{
    public static class Parser
    {
        //-------------------------------------------------------------------
        public static string[] parserFromSplit(string _value, string _separator)
        {
            if (_value == null)
            {
                return null;
            }
            return _value.Split(_separator);
        }
    }
}
