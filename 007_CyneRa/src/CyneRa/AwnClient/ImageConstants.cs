/*
 * Defines twelve integer codes, zero through eleven, that name status images such as abort,
 * active, car, pause and four finished variants; being constants, their values are compiled into
 * each caller.
 */
using System.Runtime.CompilerServices;

namespace CyneRa.AwnClient
{
	public static class ImageConstants
	{
		public const int ImageAbort = 0;

		public const int ImageActive = 1;

		public const int ImageActiveLocked = 2;

		public const int ImageCar = 3;

		public const int ImageFinished = 4;

		public const int ImageFinishedDanger = 5;

		public const int ImageFinishedError = 6;

		public const int ImageFinishedOk = 7;

		public const int ImageFinishedWarning = 8;

		public const int ImageNew = 9;

		public const int ImageNotCompleted = 10;

		public const int ImagePause = 11;
	}
}
