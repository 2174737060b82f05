using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN
{
	/// <summary>
	/// The members of the obfuscator runtime that its callers use and the delivery does not hold.
	/// They decode nothing: the hidden strings stay hidden (every one reads as empty), and the
	/// cipher of the runtime is not there (null), so its Encrypt and Decrypt cannot run.
	/// </summary>
	internal partial class EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
	{
		/// <summary>
		/// Accessor of the hidden string number n. Nothing is decoded, so every string is empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(int n)
		{
			return string.Empty;
		}

		/// <summary>
		/// The runtime's check in front of a guarded block. It answers so that the guarded code
		/// runs: true at the sites that run their code on true (`if (!check(n)) return;`), false
		/// at the others (`if (check(n)) return;`). 72-136 are the sites of 018.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(int n)
		{
			return n == 72 || n == 108 || n == 112 || n == 136 || n == 216 || n == 224 || n == 232;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static SymmetricAlgorithm EEBGJAKFOLHHEKEFEDGONFFDEDKDIJEGDDAM()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] HJPNNDDLMEPCCEKMKMGCBEDAIMBBKNOOGNCG(byte[] data)
		{
			return null;
		}
	}
}
