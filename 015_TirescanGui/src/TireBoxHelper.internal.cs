/*
 * Shows the GUI controller's export dialogs for tire maps and, after a single-map export, offers
 * to open the file that was written. Each single-map method wraps its map in a one-element array
 * and calls the matching multi-map overload. It then takes the first returned path and prompts
 * only if that file exists on disk. The "all segments" variants first require the TS_Analyse
 * module, then pass every segment, including the primary one, to the multi-map overload. STL
 * export first asks for a quality value, and a NaN quality means the user cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Tirescan.Data;

namespace Tirescan.Gui
{
	internal static class TireBoxHelper
	{
		/// <summary>
		/// A null or empty path does nothing. On Yes the file is started through the shell, so it
		/// opens in whatever program the system associates with it. A failure to start it is
		/// reported through HandleError instead of being thrown to the caller.
		/// </summary>
		public static void ShowOpenFileDlg(string filepath)
		{
			if (!string.IsNullOrEmpty(filepath))
			{
				var result = GuiController.ShowMessageBox(string.Format(Tirescan.Gui.Properties.Strings.OpenExportedFileQ, System.IO.Path.GetFileName(filepath)), Tirescan.Gui.Properties.Strings.OpenExportedFileQTitle, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
				if (result == System.Windows.Forms.DialogResult.Yes)
				{
					try
					{
						System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = filepath, UseShellExecute = true });
					}
					catch (Exception ex)
					{
						Forms.FormMessageHandler.HandleError(ex, "Failed to open file");
					}
				}
			}
		}

		public static async Task<string> ExportToStl(RasteredMap map)
		{
			// NaN is the cancel signal from the quality dialog, so the method returns an empty
			// string without showing the export dialog.
			float quality = Tirescan.Gui.GuiController.Instance.ShowExportStlQualityDlg();
			if (float.IsNaN(quality))
				return string.Empty;
			// An empty result array gives null from FirstOrDefault. File.Exists(null) is false, so
			// no prompt appears and null is returned.
			string path = (await ExportStl(new[] { map }, quality))?.FirstOrDefault();
			if (System.IO.File.Exists(path))
				ShowOpenFileDlg(path);

			return path;
		}
		/// <summary>
		/// Every exception here, including those from the dialogs, is shown through HandleError and
		/// swallowed, so awaiting callers never see a failure.
		/// </summary>
		public static async Task ExportSegmentsToStlOfAllSegments(TireMap tire)
		{
			try
			{
				if (!GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
					return;

				float quality = Tirescan.Gui.GuiController.Instance.ShowExportStlQualityDlg();
				if (float.IsNaN(quality))
					return;
				await ExportStl(tire.GetAllSegmentsIncludePrimary(), quality);
			}
			catch (Exception ex)
			{
				Forms.FormMessageHandler.HandleError(ex);
			}
		}

		/// <summary>
		/// Returns an empty array instead of null when the maps are null or the quality is NaN, so
		/// callers' FirstOrDefault still works and yields null.
		/// </summary>
		private static Task<string[]> ExportStl(IEnumerable<RasteredMap> maps, float quality)
			=> maps != null && !float.IsNaN(quality) ? Tirescan.Gui.GuiController.Instance.ShowExportStlDlg(maps, quality) : Task.FromResult(Array.Empty<string>());

		public static async Task<string> ExportRawData(RasteredMap map)
		{
			string path = (await ExportRawData(new[] { map }))?.FirstOrDefault();
			if (System.IO.File.Exists(path))
				ShowOpenFileDlg(path);

			return path;
		}
		public static async Task<string[]> ExportRawData(IEnumerable<RasteredMap> map)
		=> (await Tirescan.Gui.GuiController.Instance.ShowExportRawDataDlg(map)) ?? Array.Empty<string>();

		/// <summary>
		/// This method has no try/catch, unlike the STL and measure-point variants, so exceptions
		/// reach the awaiting caller.
		/// </summary>
		public static async Task ExportSegmentsRawDataOfAllSegments(TireMap tire)
		{
			if (!GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
				return;
			await ExportRawData(tire.GetAllSegmentsIncludePrimary());
		}

		public static async Task<string> ExportEnvelope(RasteredMap map)
		{
			string path = (await ExportEnvelope(new[] { map }))?.FirstOrDefault();
			if (System.IO.File.Exists(path))
				ShowOpenFileDlg(path);

			return path;
		}
		public static async Task<string[]> ExportEnvelope(IEnumerable<RasteredMap> maps)
		=> (await Tirescan.Gui.GuiController.Instance.ShowExportEnvelopeRawDataDlg(maps)) ?? Array.Empty<string>();

		public static async Task ExportEnvelopeOfAllSegments(TireMap tire)
		{
			if (!GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
				return;
			await ExportEnvelope(tire.GetAllSegmentsIncludePrimary());
		}

		/// <summary>
		/// The dialog is not awaited and no path comes back, so there is no offer to open the file.
		/// </summary>
		public static void ExportToTstMap(BaseTireMap tire)
		{
			Tirescan.Gui.GuiController.Instance.ShowExportTstMapDlg(tire);
		}
		public static async Task<string> ExportTreadDepthImage(BaseTireMap tire)
		{
			string path = (await ExportTreadDepthImage(new[] { tire }))?.FirstOrDefault();
			if (System.IO.File.Exists(path))
				ShowOpenFileDlg(path);

			return path;
		}
		public static Task<string[]> ExportTreadDepthImage(IEnumerable<BaseTireMap> maps)
		=> maps != null ? Tirescan.Gui.GuiController.Instance.ShowExportTreadDepthImgDlg(maps) : Task.FromResult(Array.Empty<string>());

		public static async Task ExportTreadDepthImageOfAllSegments(TireMap tire)
		{
			if (!GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
				return;
			await ExportTreadDepthImage(tire.GetAllSegmentsIncludePrimary());
		}

		public static async Task<string> ExportFalseColorImage(RasteredMap map)
		{
			string path = (await ExportFalseColorImage(new[] { map }))?.FirstOrDefault();
			if (System.IO.File.Exists(path))
				ShowOpenFileDlg(path);

			return path;
		}
		public static Task<string[]> ExportFalseColorImage(IEnumerable<RasteredMap> maps)
		=> maps != null ? Tirescan.Gui.GuiController.Instance.ShowExportFalseColorImgDlg(maps) : Task.FromResult(Array.Empty<string>());

		public static async Task ExportFalseColorImageOfAllSegments(TireMap tire)
		{
			if (!GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
				return;
			await ExportFalseColorImage(tire.GetAllSegmentsIncludePrimary());
		}

		public static async Task<string> ExportMeasurePoints(BaseTireMap map)
		{
			string path = (await ExportMeasurePoints(new[] { map }))?.FirstOrDefault();
			if (System.IO.File.Exists(path))
				ShowOpenFileDlg(path);

			return path;
		}
		public static Task<string[]> ExportMeasurePoints(IEnumerable<BaseTireMap> maps)
		=> maps != null ? Tirescan.Gui.GuiController.Instance.ShowExportUserMeasurePointDlg(maps) : Task.FromResult(Array.Empty<string>());

		public static async Task ExportMeasurePointsOfAllSegments(TireMap tire)
		{
			try
			{
				if (!GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
					return;

				await ExportMeasurePoints(tire.GetAllSegmentsIncludePrimary());
			}
			catch (Exception ex)
			{
				Forms.FormMessageHandler.HandleError(ex);
			}
		}

		/// <summary>
		/// backColor is dark gray when the tire has data and transparent when it is null or empty,
		/// while the image itself is rendered on a transparent background. backColor is set even
		/// when a zero or negative width or height makes the method return null without rendering.
		/// </summary>
		public static Core.MapImage CreateTreadImage(BaseTireMap tire, Size size, out Color backColor)
		{
			if (tire != null && !tire.IsEmpty)
				backColor = Color.FromArgb(40, 40, 40);
			else
				backColor = Color.Transparent;

			return size.Width > 0 && size.Height > 0 ? Core.Controller.Instance.RenderTireRatingImage(
																		   tire,
																		   size,
																		   Color.Transparent,
																		   true,
																		   false,
																		   true,
																		   Core.UnplausibleDisplaySyle.BasedOnModuleAndSettings) : null;
		}
	}
}
