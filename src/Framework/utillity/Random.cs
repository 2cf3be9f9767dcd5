/*
 * Builds random text by drawing each character on its own from the 52 letters, or from the 62
 * letters and digits.
 */
namespace utillity
{
    public static class Random
    {
        private const string gLetters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string gDigits = "0123456789";

        //-------------------------------------------------------------------
        // a random text of the given length; letters, and digits too when asked
        public static string getAllInclusion(int _length, bool _isDigit)
        {
            string kPool = _isDigit ? gLetters + gDigits : gLetters;
            char[] kText = new char[_length];
            for (int i = 0; i < _length; ++i)
            {
                // The int overload of Range excludes its top, so indices run 0 to 51 or 0 to 61; a
                // length of 0 gives an empty string.
                kText[i] = kPool[UnityEngine.Random.Range(0, kPool.Length)];
            }
            return new string(kText);
        }
    }
}
