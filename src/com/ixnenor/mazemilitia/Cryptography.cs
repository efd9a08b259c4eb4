using System.Security.Cryptography;
using System.Text;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Authentication values that SendToDB adds to its forms.
    /// </summary>
    public static class Cryptography
    {
        /// <summary>
        /// A new random number for each request.
        /// </summary>
        public static string number
        {
            get { return UnityEngine.Random.Range(100000, 1000000).ToString(); }
        }

        /// <summary>
        /// The MD5 hash of the UTF-8 input as 32 lower-case hex digits.
        /// </summary>
        public static string GenerateMD5(string input)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder hex = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                hex.Append(hash[i].ToString("x2"));
            }
            return hex.ToString();
        }
    }
}
