using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Helper methods.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Iterates through a string and appends each character.
        /// </summary>
        /// <param name="secureString"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static SecureString AppendString(this SecureString secureString, string str)
        {
            if (secureString == null)
            {
                throw new ArgumentNullException(nameof(secureString));
            }

            // A null string appends nothing, while a null SecureString throws.
            var tempTxt = str ?? string.Empty;

            for (int i = 0; i < tempTxt.Length; i++)
            {
                char letter = tempTxt[i];
                secureString.AppendChar(letter);
            }

            return secureString;
        }

        /// <summary>
        /// Get clear from secure string.
        /// </summary>
        /// <param name="secureStr"></param>
        /// <returns></returns>
        public static string GetClearString(this SecureString secureStr)
        {
            if (secureStr == null)
                return null;

            IntPtr ptr = IntPtr.Zero;

            try
            {
                // The text is copied to unmanaged memory and back into an ordinary managed string,
                // which stays in memory until collected.
                ptr = Marshal.SecureStringToGlobalAllocUnicode(secureStr);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                // Runs when ptr is still zero as well, which happens if the conversion threw; the
                // unmanaged copy is zeroed before it is freed.
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
