using System;

namespace GPSmeter_core
{
    /// <summary>
    /// Encodes binary data (images) as Base64 characters.
    /// </summary>
    public class Base64Encoder
    {
        private byte[] source;

        /// <summary>
        /// The array is held by reference, not copied. A null input makes GetEncoded throw.
        /// </summary>
        public Base64Encoder(byte[] input)
        {
            source = input;
        }

        public char[] GetEncoded()
        {
            return Convert.ToBase64String(source).ToCharArray();
        }
    }

    /// <summary>
    /// Decodes Base64 characters to binary data.
    /// </summary>
    public class Base64Decoder
    {
        private char[] source;

        public Base64Decoder(char[] input)
        {
            source = input;
        }

        public byte[] GetDecoded()
        {
            // Decodes the whole array. Invalid characters or an invalid length throw a
            // FormatException.
            return Convert.FromBase64CharArray(source, 0, source.Length);
        }
    }
}
