using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN;
using ProtectionMetadata;
namespace HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN
{
	internal partial class EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
	{
		internal class MarkerAttribute : Attribute
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			[EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MarkerAttribute(typeof(EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MarkerAttribute.Holder<object>[]))]
			public MarkerAttribute(object value)
			{
				global::ProtectionRuntime.GuardHooks.Enter();
			}

			internal class Holder<T>
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				public Holder()
				{
					global::ProtectionRuntime.GuardHooks.Enter();
				}

				internal static bool AlwaysTrue()
				{
					return true;
				}

				internal static bool AlwaysFalse()
				{
					return false;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string DecodeString(string arrayA21)
		{
            // The input must be Base64 of UTF-16LE bytes. Malformed Base64 throws FormatException,
            // which is not caught here.
            byte[] bytes = System.Convert.FromBase64String(arrayA21);
			return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static uint GetMarkerLength(uint arrayA21)
		{
			// The argument is ignored. The result is always the length of the literal, which is
			// 25.
			return (uint)"{11111-22222-10009-11112}".Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAssemblyPath(object arrayA21)
		{
			try
			{
				if (File.Exists(((Assembly)arrayA21).Location))
				{
					return ((Assembly)arrayA21).Location;
				}
			}
			catch
			{
			}
			try
			{
				if (File.Exists(((Assembly)arrayA21).GetName().CodeBase.ToString().Replace("file:///", "")))
				{
					return ((Assembly)arrayA21).GetName().CodeBase.ToString().Replace("file:///", "");
				}
			}
			catch
			{
			}
			try
			{
				// This is a reflection fallback for any object with a readable Location property.
				// If the property is missing, the null result throws and is swallowed.
				if (File.Exists(arrayA21.GetType().GetProperty("Location").GetValue(arrayA21, new object[0]).ToString()))
				{
					return arrayA21.GetType().GetProperty("Location").GetValue(arrayA21, new object[0]).ToString();
				}
			}
			catch
			{
			}
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] ReadAllBytes(string arrayA21)
		{
			byte[] array;
			// FileShare.Read lets other readers keep the file open while it is read.
			using (FileStream fileStream = new FileStream(arrayA21, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				int num = 0;
				long num2 = fileStream.Length;
				// The cast truncates files of 2 GB or more, so only smaller files are read in
				// full.
				int num3 = (int)num2;
				array = new byte[num3];
				// Read may return fewer bytes than requested, so it loops until the remaining
				// count reaches zero. If the file shrinks mid-read, Read returns 0 and the loop
				// never ends.
				while (num3 > 0)
				{
					int num4 = fileStream.Read(array, num, num3);
					num += num4;
					num3 -= num4;
				}
			}
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] Decrypt(byte[] arrayA21)
		{
			MemoryStream memoryStream = new MemoryStream();
			SymmetricAlgorithm symmetricAlgorithm = EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.EEBGJAKFOLHHEKEFEDGONFFDEDKDIJEGDDAM();
			symmetricAlgorithm.Key = new byte[32];
			symmetricAlgorithm.IV = new byte[]
			{
				157,
				131,
				208,
				90,
				156,
				56,
				18,
				154,
				115,
				61,
				6,
				100,
				75,
				10,
				136,
				239
			};
			// The write-mode decryptor pushes plaintext into memoryStream. Close flushes the final
			// padded block, so ToArray must come after it.
			CryptoStream cryptoStream = new CryptoStream(memoryStream, symmetricAlgorithm.CreateDecryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(arrayA21, 0, arrayA21.Length);
			cryptoStream.Close();
			byte[] array = memoryStream.ToArray();
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] GetFirstBlock()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] GetSecondBlock()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] GetThirdBlock()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] GetFourthBlock()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] GetMarkerA1()
		{
			// The string is never empty, so the first branch is always taken. Both branches return
			// the same two bytes.
			string text = "{11111-22222-30001-00001}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] GetMarkerA2()
		{
			string text = "{11111-22222-30001-00002}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] GetMarkerB1()
		{
			string text = "{11111-22222-40001-00001}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] GetMarkerB2()
		{
			string text = "{11111-22222-40001-00002}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] GetMarkerC1()
		{
			string text = "{11111-22222-50001-00001}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] GetMarkerC2()
		{
			string text = "{11111-22222-50001-00002}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] GetMarkerD1()
		{
			string text = "{11111-22222-60001-00001}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] GetMarkerD2()
		{
			string text = "{11111-22222-60001-00002}";
			if (text.Length > 0)
			{
				return new byte[]
				{
					1,
					2
				};
			}
			return new byte[]
			{
				1,
				2
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void VerifyIntegrity()
		{
			// This compares an encryption of the assembly's public key token against a fixed
			// string. It returns only on a match; otherwise it recurses without end. The token
			// 33554514 is resolved through MetadataTokens against the main module.
			if (EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.Encrypt(Convert.ToBase64String(Type.GetTypeFromHandle(MetadataTokens.GetTypeHandle(33554514)).Assembly.GetName().GetPublicKeyToken()), " ") != "  ")
			{
				for (;;)
				{
					EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.VerifyIntegrity();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string Encrypt(string arrayA21, string arrayA22)
		{
			byte[] bytes = Encoding.Unicode.GetBytes(arrayA21);
			byte[] array = bytes;
			// The key is 32 bytes, which is a 256-bit key for whatever algorithm
			// EEBGJAKFOLHHEKEFEDGONFFDEDKDIJEGDDAM returns.
			byte[] array2 = new byte[32];
			byte[] array3 = EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.HJPNNDDLMEPCCEKMKMGCBEDAIMBBKNOOGNCG(Encoding.Unicode.GetBytes(arrayA22));
			MemoryStream memoryStream = new MemoryStream();
			SymmetricAlgorithm symmetricAlgorithm = EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.EEBGJAKFOLHHEKEFEDGONFFDEDKDIJEGDDAM();
			symmetricAlgorithm.Key = array2;
			symmetricAlgorithm.IV = array3;
			CryptoStream cryptoStream = new CryptoStream(memoryStream, symmetricAlgorithm.CreateEncryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(array, 0, array.Length);
			// Close must run before ToArray, or the final padded block is missing from the Base64
			// output.
			cryptoStream.Close();
			return System.Convert.ToBase64String(memoryStream.ToArray());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysTrue()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysFalse()
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReturnsTrueFirst()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReturnsFalseFirst()
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReturnsTrueSecond()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReturnsFalseSecond()
		{
			return false;
		}
	}
}
