using System.Globalization;

namespace Utility
{
    /// <summary>
    /// A float kept only as AES text in memory, encrypted under its name.
    /// </summary>
    public class CryptoFloat
    {
        private string name;
        private string encrypted;

        public CryptoFloat(string name)
        {
            this.name = name;
            value = 0f;
        }

        public float value
        {
            get { return float.Parse(AES.AESDecrypt128(encrypted, name), CultureInfo.InvariantCulture); }
            set { encrypted = AES.AESEncrypt128(value.ToString("R", CultureInfo.InvariantCulture), name); }
        }
    }
}
