/*
 * Declares the Win32 interop needed to send a WM_COPYDATA message whose payload buffer comes from
 * LocalAlloc and is released through the struct's Dispose, plus JSON helpers that turn a JToken
 * into a typed value. CastJsonValue reads enums as integers, normalizes line breaks in strings,
 * wraps any conversion failure in an exception that quotes the parent node shortened by
 * ToString(maxLength), and calls ThrowValueMissingException when an empty value is not allowed.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Tirescan.Gui
{
    public class Win32
    {
        public const int WM_COPYDATA = 0x004A;

        public const int WM_SYSCOMMAND = 0x0112;

        [DllImport("user32.dll", SetLastError = false)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref CopyDataStruct lParam);

        [DllImport("kernel32.dll", EntryPoint = "LocalAlloc", SetLastError = true)]
        public static extern IntPtr LocalAlloc(int flag, int size);



        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr p);


        /// <summary>
        /// Field order matches the native COPYDATASTRUCT: dwData, cbData as a byte count, lpData as
        /// the buffer pointer. Dispose zeroes lpData after freeing it, so a second Dispose on the
        /// same instance does nothing; a copy of the struct still holds the old pointer.
        /// </summary>
        public struct CopyDataStruct : IDisposable
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;

            public void Dispose()
            {
                if (lpData != IntPtr.Zero)
                {
                    LocalFree(lpData);
                    lpData = IntPtr.Zero;
                }
            }
        }
    }
    

    public static class ApiExtensions
    {
        public static T CastJsonValue<T>(this JToken token, bool allowEmptyValue = true)
        {
            if (token == null)
            {
                throw new ArgumentNullException(nameof(token));
            }
            // Only a JValue is checked here, so an empty string like "key": "" is rejected before
            // conversion and the error quotes the parent property for context.
            if (!allowEmptyValue && token is JValue embedded && string.IsNullOrEmpty(embedded.ToString()))
            {
                ThrowValueMissingException(token.Parent ?? token);
            }
            T value;
            try
            {
                // The token is read as int and unboxed to T, so a JSON 2 becomes the enum member
                // with value 2; a member name given as text fails and ends in the catch below.
                if (typeof(Enum).IsAssignableFrom(typeof(T)))
                {
                    value = (T)(object)token.Value<int>();
                }
                else
                {
                    value = ((token != null) ? Extensions.Value<T>((IEnumerable<JToken>)token) : default(T));
                    // Every "\r\n", lone "\r" and lone "\n" becomes Environment.NewLine and the
                    // ends are trimmed, so " a\rb\n" becomes "a", NewLine, "b".
                    if (value is string text && !string.IsNullOrEmpty(text))
                    {
                        value = (T)Convert.ChangeType(Regex.Replace(text, "\\r\\n?|\\n", Environment.NewLine).Trim(), typeof(T));
                    }
                }
            }
            catch
            {
                // The ToString extension returns null for a null Parent, so a root token gives an
                // empty quote instead of a second exception.
                throw new Exception($"Wrong data type for value at: ' {token.Parent.ToString(50)} '\nNode expacted \"{typeof(T).Name}\", \"{token.Type}\" was passed.");
            }
            // A null result, for example a JSON null read into a reference type, counts as missing
            // just like an empty string.
            if (!allowEmptyValue && (value == null || (value is string str && string.IsNullOrEmpty(str))))
            {
                ThrowValueMissingException(token.Parent ?? token);
            }
            return value;
        }


        /// <summary>
        /// Line breaks are removed before the cut, so the text fits on one line of an error message
        /// and holds at most maxLength characters; a null token gives null.
        /// </summary>
        public static string ToString(this JToken token, int maxLength)
        {
            if (token == null)
            {
                return null;
            }
            string? text = (token.ToString() ?? "").Replace("\n", "").Replace("\r", "");
            if (text.Length > maxLength)
            {
                text = text.Substring(0, maxLength);
            }
            return text;
        }

        public static void ThrowValueMissingException(JToken token)
        {
            if (token == null)
            {
                throw new ArgumentNullException(nameof(token));
            }
            throw new Exception("The value for the key at ' " + token.ToString(50) + " ' is missing.");
        }
    }
}
