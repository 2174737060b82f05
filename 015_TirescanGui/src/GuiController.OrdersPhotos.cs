/*
 * Handles milanix network order events, the locally stored order list, and tire and vehicle photo
 * capture for the GUI controller. When the network order list changes and no milanix order is
 * running, the newest planned order that matches this station's DLoc or worker and has not been
 * offered yet is offered to the user. Local orders live in `orders`, guarded by `orderLock`.
 * ApplyOrder runs an order's commands one by one inside a waiting dialog and clears `activeOrder`
 * on abort or crash. Photo capture runs inside a waiting dialog that can be cancelled through a
 * StatusToken, optionally crops or blurs a tire's first photo, and then inserts the photo through
 * `controller`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyneRa.AwnClient;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;
using LANNELIO;
using DORVEZA.Devices;
using Tirescan.Milanix;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using VALMETIX;
using LANNELIO.Devices;
using LANNELIO.Devices.Bsm;

namespace Tirescan.Gui;

public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
{
	/// <summary>
	/// An order qualifies when its data is an AwnOrder in Planned state and either its planned DLoc
	/// equals GetMilanixDLoc() or its planned worker equals asaApi.Worker, both compared ignoring
	/// case.
	/// </summary>
	private async void OnMilanixOrderListChanged(object sender, EventArgs e)
	{
		if (!disableMilanixOrderPrompt && MilanixCurrentOrder == null)
		{
			try
			{
				// The array snapshot is used both for filtering and for pruning, so both steps see
				// the same set of network orders.
				IAwnSend[] orders = asaApi.OrderList.ToArray();
				IEnumerable<IAwnSend> orderList = orders.Where((IAwnSend o) => o.Data is AwnOrder awnOrder && awnOrder.OrderState == AwnOrderState.Planned && (string.Compare(awnOrder.OrderPlannedDLoc, GetMilanixDLoc(), ignoreCase: true) == 0 || 0 == string.Compare(awnOrder.OrderPlannedWorker, asaApi.Worker, ignoreCase: true)));
				if (orderList.Any())
				{
					// Newest header time first, so the most recent order not yet offered is the
					// one chosen.
					orderList = from o in orderList
						orderby ((IAwnObject)o).Header.Time.Time descending
						select o;
					IAwnSend requestOrder = null;
					// milanixRequestedList records orders already offered, so each order is
					// prompted at most once while it stays in the network list.
					lock (asaOrderRequestLock)
					{
						// Iterating a copy allows removal from milanixRequestedList inside the
						// loop; entries absent from the current snapshot are dropped so the list
						// does not keep stale orders.
						IAwnSend[] array = milanixRequestedList.ToArray();
						foreach (IAwnSend requested in array)
						{
							if (!orders.Contains(requested))
							{
								milanixRequestedList.Remove(requested);
							}
						}
						// Only one order is offered per change event; the loop stops at the first
						// entry not yet recorded.
						foreach (IAwnSend item in orderList)
						{
							if (!milanixRequestedList.Contains(item))
							{
								requestOrder = item;
								milanixRequestedList.Add(requestOrder);
								break;
							}
						}
					}
					if (requestOrder != null)
					{
						// Closing any dialog with the same title first means at most one order
						// request prompt is open at a time; OK starts the order, Cancel leaves it
						// recorded so it is not offered again.
						await Task.Run(delegate
						{
							try
							{
								CloseDialogs(Properties.AsaStrings.AsaOrderRequestTitle);
								if (ShowMessageBox(string.Format(Properties.AsaStrings.StartAsaOrderQ, "\"" + requestOrder.Reference + " Pos: " + requestOrder.Pos + "\""), Properties.AsaStrings.AsaOrderRequestTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
								{
									MilanixStartOrder(requestOrder);
								}
							}
							catch (Exception exception)
							{
								HandleErrors(exception);
							}
						});
					}
				}
				else
				{
					// No qualifying planned order remains, so any open request prompt is closed.
					CloseDialogs(Properties.AsaStrings.AsaOrderRequestTitle);
				}
			}
			catch (Exception exception)
			{
				// An exception leaving an async void handler would be rethrown on the
				// synchronization context, so it is only logged here.
				Log(exception);
			}
		}
	}

	/// <summary>
	/// The message is posted without waiting, so the abort with reason ByProgram starts before the
	/// user has seen it.
	/// </summary>
	private void OnMilanixOrderResumed(object sender, AwnClientUpdateEventArgs e)
	{
		BeginInvokeOnGuiThread(new MethodInvoker(delegate
		{
			ShowMessageBox(string.Format(Properties.AsaStrings.AsaOrderAborting, e.Send.Reference.Order), "milanix", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}));
		MilanixAbortOrder(EAsaAbortReason.ByProgram);
	}

	private void OnMilanixClientCrashed(object sender, AwnClientUpdateEventArgs e)
	{
		BeginInvokeOnGuiThread(new MethodInvoker(delegate
		{
			ShowMessageBox(string.Format(Properties.ErrorStrings.ASA_ORDER_ABORTED_AFTER_CRASH, e.Send.Reference.Order), "milanix", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}));
	}

	/// <summary>
	/// Severity None is shown like a warning; Critical and Error get the error title and Hand icon;
	/// any other severity uses the plain "milanix" title. A null message is reported as an unknown
	/// error.
	/// </summary>
	private void OnMilanixMessageReceived(object sender, AwnClientMessageEventArgs e)
	{
		string message;
		string title;
		MessageBoxIcon icon;
		string logText;
		if (e.Message != null)
		{
			message = "milanix:\n" + e.Message.Text;
			logText = "Milanix message number: " + e.Message.Number + $" ({e.Message.Severity})";
			switch (e.Message.Severity)
			{
			default:
				title = "milanix";
				icon = MessageBoxIcon.Asterisk;
				break;
			case AwnMessageSeverity.Warning:
			case AwnMessageSeverity.None:
				title = Properties.ErrorStrings.MILANIX_WARNING_TITLE;
				icon = MessageBoxIcon.Exclamation;
				break;
			case AwnMessageSeverity.Critical:
			case AwnMessageSeverity.Error:
				title = Properties.ErrorStrings.MILANIX_ERROR_TITLE;
				icon = MessageBoxIcon.Hand;
				break;
			}
		}
		else
		{
			message = "milanix " + Core.Properties.ErrorStrings.UNKNOWN_ERROR;
			title = "milanix";
			icon = MessageBoxIcon.Hand;
			logText = message;
		}
		Log(logText, ELogType.Info);
		BeginInvokeOnGuiThread(new MethodInvoker(delegate
		{
			ShowMessageBox(message, title, MessageBoxButtons.OK, icon);
		}));
	}

	/// <summary>
	/// Form events are forwarded to controller events so subscribers need no reference to the form.
	/// </summary>
	private void MainForm_Shown(object sender, EventArgs e)
	{
		this.MainFormShown?.Invoke(sender, e);
	}

	private void MainForm_ResizeEnd(object sender, EventArgs e)
	{
		this.MainFormResizeEnd?.Invoke(sender, e);
	}

	private void MainForm_ResizeBegin(object sender, EventArgs e)
	{
		this.MainFormResizeBegin?.Invoke(sender, e);
	}

	public void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		this.PropertyChanged?.Invoke(sender, e);
	}

	/// <summary>
	/// When called off the GUI thread the call is posted and returns at once, so handlers always
	/// run on the GUI thread, possibly after the caller continues.
	/// </summary>
	public void RaisePropertyChanged([CallerMemberName] string propertyName = "")
	{
		if (InvokeRequired)
		{
			BeginInvokeOnGuiThread(new MethodInvoker(delegate
			{
				RaisePropertyChanged(propertyName);
			}));
		}
		else
		{
			RaisePropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// Static event, so subscribers receive settings changes regardless of controller instance.
	/// </summary>
	public static void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		GuiController.SettingsPropertyChanged?.Invoke(sender, e);
	}

	/// <summary>
	/// Failures are reported through HandleErrors with an import error text instead of being thrown
	/// to the caller.
	/// </summary>
	public async Task ReadAllOrdersAsync()
	{
		try
		{
			await Task.Run(ReadAllOrders);
		}
		catch (Exception e)
		{
			HandleErrors(e, Properties.ErrorStrings.ERROR_IMPORTING_ORDERS);
		}
	}

	/// <summary>
	/// The list is replaced as a whole, and OrderListChanged is raised while orderLock is still
	/// held.
	/// </summary>
	public void ReadAllOrders()
	{
		lock (orderLock)
		{
			orders = Order.ReadAllOrders(ORDER_LIST_DIR).ToList();
			if (this.OrderListChanged != null)
			{
				this.OrderListChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Returns the same list instance that AddOrder and DeleteOrder change, not a copy.
	/// </summary>
	public List<Order> GetOrderInfoList()
	{
		return orders;
	}

	public int GetOrderCount()
	{
		return orders.Count;
	}

	public Order GetActiveOrder()
	{
		return activeOrder;
	}

	/// <summary>
	/// Applying the order that is already active is allowed; a different order while one is active
	/// shows a message and returns false. The result is true only if activeOrder still equals the
	/// order after every command, e.g. a second command returning false clears activeOrder and
	/// yields false.
	/// </summary>
	public async Task<bool> ApplyOrder(Order order)
	{
		Data.IMapProject project = this.controller.Project;
		if (!(project is PkwProject4W) && !(project is CustomTireProject))
		{
			throw new WarningException(Properties.Strings.Order_only_to_pkw_project);
		}
		if (activeOrder != null && order.ID != activeOrder.ID)
		{
			ShowMessageBox(string.Format(Properties.Strings.AOrderAlreadyAssigned, activeOrder.ID), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return false;
		}
		await WaitingForm.StartShowDialog(Properties.Strings.Order_is_loading, async delegate
		{
			try
			{
				// A failure reading the commands goes to the outer catch, which logs a crash and
				// clears activeOrder.
				string[] cmds = order.ReadCmds();
				activeOrder = order;
				if (order != null)
				{
					string text = "Order started: \"" + order.ID + "\"";
					Logger.Log(text);
				}
				string[] array = cmds;
				foreach (string cmd in array)
				{
					try
					{
						// An empty command is treated as an error, so the user gets the
						// Ignore/Abort choice below.
						if (string.IsNullOrEmpty(cmd))
						{
							throw new Exception(Properties.ErrorStrings.ORDER_IS_EMPTY_OR_BROKEN);
						}
						// A false result stops the order without a prompt.
						if (!(await ExecuteApiCmdAsync(cmd)))
						{
							Logger.Log("Order aborted: \"" + order?.ID + "\"");
							activeOrder = null;
							break;
						}
					}
					catch (Exception e)
					{
						ButtonTexts buttons = ButtonTexts.FromOkCancel(Properties.Strings.Ignore, Properties.Strings.Abort);
						// OK (labelled Ignore) continues with the next command; anything else
						// aborts and clears activeOrder.
						if (HandleErrors(Properties.Strings.Error_On_Order + ":\n" + MakeReadableException(e).Message, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, buttons) != DialogResult.OK)
						{
							Logger.Log("Order aborted: \"" + order?.ID + "\"");
							activeOrder = null;
							break;
						}
					}
				}
			}
			catch (Exception exception2)
			{
				Logger.Log("Order crashed: \"" + order?.ID + "\"");
				activeOrder = null;
				HandleErrors(exception2);
			}
		}, MainForm);
		// Raised after the waiting dialog ends, whatever the outcome.
		if (this.OrderListChanged != null)
		{
			this.OrderListChanged(this, EventArgs.Empty);
		}
		return activeOrder == order;
	}

	/// <summary>
	/// Null is ignored, and an order whose ID matches the active order is refused with a message.
	/// </summary>
	public void DeleteOrder(Order order)
	{
		if (order == null)
		{
			return;
		}
		if (activeOrder != null && order.ID == activeOrder.ID)
		{
			ShowMessageBox(string.Format(Properties.Strings.AOrderAlreadyAssigned, activeOrder.ID), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		lock (orderLock)
		{
			orders.Remove(order);
			order.Delete();
			string text = "Order deleted: \"" + order.ID + "\"";
			Logger.Log(text, ELogType.Info);
			if (this.OrderListChanged != null)
			{
				this.OrderListChanged(this, new EventArgs());
			}
		}
	}

	/// <summary>
	/// An order with a null ID is ignored. A matching ID merges the new data into the stored order
	/// via SyncWithOtherOrder rather than adding a duplicate; the event is raised after the lock is
	/// released.
	/// </summary>
	public void AddOrder(Order order)
	{
		if (order?.ID == null)
		{
			return;
		}
		lock (orderLock)
		{
			Order existingOrder = orders.FirstOrDefault((Order internorder) => order.ID.Equals(internorder?.ID));
			if (existingOrder == null)
			{
				orders.Add(order);
				string text = "Order added: \"" + order.ID + "\"";
				Logger.Log(text, ELogType.Info);
			}
			else
			{
				existingOrder.SyncWithOtherOrder(order);
				string text2 = "Order extended: \"" + order.ID + "\"";
				Logger.Log(text2, ELogType.Info);
			}
		}
		if (this.OrderListChanged != null)
		{
			this.OrderListChanged(this, new EventArgs());
		}
	}

	/// <summary>
	/// Returns early if the list dialog is already open; off the GUI thread the call is marshalled
	/// synchronously, and it is refused while an order is active.
	/// </summary>
	public void ShowOrderListDlg(string selectOrderId = "")
	{
		if (this.IsDialogShown<OrderlistForm>())
		{
			return;
		}
		if (InvokeRequired)
		{
			InvokeOnGuiThread(new MethodInvoker(delegate
			{
				ShowOrderListDlg(selectOrderId);
			}));
		}
		else
		{
			if (IsOrderActive)
			{
				ShowMessageBox(string.Format(Properties.Strings.AOrderAlreadyAssigned, activeOrder.ID), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			using OrderlistForm orderlistForm = new OrderlistForm();
			if (!string.IsNullOrEmpty(selectOrderId))
			{
				orderlistForm.SelectedOrderId = selectOrderId;
			}
			ShowDialog(orderlistForm);
		}
	}

	/// <summary>
	/// The insert index is 0 when new photos go to the front, otherwise the current count; e.g.
	/// with 3 pictures and the setting off, index 3 appends. A null photo returns -1 and inserts
	/// nothing, while a null tire throws.
	/// </summary>
	public int AddTirePhoto(BaseTireMap tire, TireScanPhoto photo)
	{
		ArgumentNullException.ThrowIfNull(tire, "tire");
		if (photo == null)
		{
			return -1;
		}
		int num = 0;
		if (!Properties.Settings.Default.AddNewPhotoesAtFront)
		{
			num = tire.Pictures.Count;
		}
		controller.InsertTirePhoto(tire, photo, num);
		return num;
	}

	public int AddVehiclePhoto(IMapProject vehicle, TireScanPhoto photo)
	{
		ArgumentNullException.ThrowIfNull(vehicle, "vehicle");
		if (photo == null)
		{
			return -1;
		}
		int num = 0;
		if (!Properties.Settings.Default.AddNewPhotoesAtFront)
		{
			num = vehicle.Pictures.Count;
		}
		controller.InsertVehiclePhoto(vehicle, photo, num);
		return num;
	}

	/// <summary>
	/// Cancellation is checked before and after the delay and before the photo is built. Auto crop
	/// and blur apply only when the tire has no pictures yet.
	/// </summary>
	public async Task<TireScanPhoto> ShowGrabTirePhotoDlg(BaseTireMap tire, int delayMs = 0, int index = -1)
	{
		if (tire == null)
		{
			return null;
		}
		if (controller.GetTireCameraDevice(true) == null)
		{
			throw new WarningException(Properties.Strings.NoCameraAvailable);
		}
		TireScanPhoto tsPhoto = null;
		StatusToken statusToken = new StatusToken(Core.Properties.Strings.GrabbingRimImage);
		bool openPhotoGallery = false;
		await WaitingForm.StartShowDialog(statusToken, delegate
		{
			try
			{
				statusToken.CancellationToken.ThrowIfCancellationRequested();
				if (delayMs > 0)
				{
					Thread.Sleep(delayMs);
				}
				statusToken.CancellationToken.ThrowIfCancellationRequested();
				Image image = this.controller.GrabTirePhoto();
				if (image != null)
				{
					statusToken.CancellationToken.ThrowIfCancellationRequested();
					string fileTitle = "TIRE_PICTURE_" + DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss");
					tsPhoto = this.controller.CreateTireScanPhoto(image, fileTitle);
					bool autoCropWheelInTireImage = AutoCropWheelInTireImage;
					bool autoBlurWheelBackgroundInImage = AutoBlurWheelBackgroundInImage;
					if ((autoCropWheelInTireImage || autoBlurWheelBackgroundInImage) && tire.Pictures.Count == 0)
					{
						try
						{
							statusToken.StatusText = Core.Properties.Strings.SearchingTireInImage;
							// No tire found throws before any crop. Blur needs a valid result, and
							// ThrowErrorIfInvalid runs after cropping, so an invalid detection
							// still leaves a cropped photo that the user then reviews.
							ImageTireFinderResult imageTireFinderResult = Core.Controller.Instance.FindTireInImage(tsPhoto, statusToken.CancellationToken);
							imageTireFinderResult.ThrowErrorIfNoTireFound();
							ImageTireArea tireImageArea = imageTireFinderResult.TireImageArea;
							if (autoCropWheelInTireImage)
							{
								statusToken.StatusText = Properties.Strings.TireIsCropped;
								CropTireInPhoto(tsPhoto, ref tireImageArea);
							}
							if (autoBlurWheelBackgroundInImage && imageTireFinderResult.IsValid)
							{
								statusToken.StatusText = Properties.Strings.TireIsCropped;
								BlurTireBackgroundInPhoto(tsPhoto, tireImageArea.TireArea);
							}
							imageTireFinderResult.ThrowErrorIfInvalid();
						}
						catch (NoValidTireFoundInImageException ex)
						{
							Logger.Log(ex, "Failed to crop tire photo.");
							string infoText = ex.Message;
							if (ex.IsDetectionMayInaccurate)
							{
								infoText = infoText + " " + Properties.Strings.ImageTireDetectionMayNotAccurate;
							}
							// The verify view lets the user keep the crop or undo it.
							ShowPhotoTireCropVerifyView(tsPhoto, infoText);
						}
						catch (NoTireFoundInImageException ex2)
						{
							Logger.Log(ex2, "Failed to crop tire photo.");
							if (FormMessageHandler.HandleError(ex2, Properties.Strings.TireImageDetectionFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, ButtonTexts.FromOk(Properties.Strings.ShowPhoto)) == DialogResult.OK)
							{
								openPhotoGallery = true;
							}
						}
						catch (Exception ex3)
						{
							Logger.Log(ex3, "Failed to crop tire photo.");
							bool flag = tsPhoto?.Image != null;
							// Showing the photo is offered only if an image exists, and the
							// gallery opens only in that case.
							if (FormMessageHandler.HandleError(ex3, Properties.Strings.TireImageDetectionFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, ButtonTexts.FromOk(flag ? Properties.Strings.ShowPhoto : null)) == DialogResult.OK)
							{
								openPhotoGallery = flag;
							}
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				Logger.Log("Capture tire photo aborted.");
			}
		}, MainForm);
		// Insertion happens after the waiting dialog closes, at the given index or via
		// AddTirePhoto's front/end rule.
		if (tsPhoto != null)
		{
			if (index > -1)
			{
				controller.InsertTirePhoto(tire, tsPhoto, index);
			}
			else
			{
				AddTirePhoto(tire, tsPhoto);
			}
			if (openPhotoGallery)
			{
				ShowTirePhotoGallery(tire, tsPhoto);
			}
			// If the photo is not in the tire's list after insertion and the gallery, null is
			// returned.
			if (tire.Pictures.IndexOf(tsPhoto) < 0)
			{
				tsPhoto = null;
			}
		}
		return tsPhoto;
	}

	/// <summary>
	/// Off the GUI thread the call is marshalled synchronously and its result is returned. The
	/// dialog is 80% of the main form, e.g. 1000x800 gives 800x640. Any result other than OK undoes
	/// every edit until CanUndo is false, restoring the uncropped image.
	/// </summary>
	public DialogResult ShowPhotoTireCropVerifyView(TireScanPhoto photo, string infoText, Form parent = null)
	{
		if (photo == null)
		{
			throw new ArgumentNullException("photo");
		}
		if (InvokeRequired)
		{
			return (DialogResult)InvokeOnGuiThread(() => ShowPhotoTireCropVerifyView(photo, infoText, parent));
		}
		Logger.Log("Image tire detection bad: " + infoText, ELogType.Warn);
		using PhotoVerifyDialog photoVerifyDialog = new PhotoVerifyDialog();
		photoVerifyDialog.Photo = photo.Image;
		photoVerifyDialog.InfoMessage = infoText;
		photoVerifyDialog.OkButtonText = Properties.Strings.KeepCropping;
		photoVerifyDialog.CancelButtonText = Properties.Strings.DiscardCropping;
		if (MainForm != null)
		{
			photoVerifyDialog.Width = (int)((float)MainForm.Width * 0.8f);
			photoVerifyDialog.Height = (int)((float)MainForm.Height * 0.8f);
		}
		DialogResult dialogResult = ShowDialog(photoVerifyDialog, parent);
		if (dialogResult != DialogResult.OK)
		{
			Logger.Log("User selected discard tire cropping, original photo will be restored.");
			while (photo.CanUndo)
			{
				photo.Undo();
			}
		}
		return dialogResult;
	}

	/// <summary>
	/// Without options, a square crop is used, with the tire area percentage taken from settings;
	/// tireArea is passed by ref so the controller can update it.
	/// </summary>
	public bool CropTireInPhoto(TireScanPhoto tirePhoto, ref ImageTireArea tireArea, TireCropOptions options = null)
	{
		if (options == null)
		{
			options = new TireCropOptions
			{
				CropQuadratic = true,
				TireAreaPerc = Properties.Settings.Default.CropWheelInImagePercentage
			};
		}
		return controller.CropTireInPhoto(tirePhoto, ref tireArea, options);
	}

	/// <summary>
	/// The blur tint comes from user settings.
	/// </summary>
	public bool BlurTireBackgroundInPhoto(TireScanPhoto tirePhoto, Rectangle tireArea)
	{
		return controller.BlurTireBackgroundInPhoto(tirePhoto, tireArea, Properties.Settings.Default.BlurWheelBackgroundTint);
	}

	/// <summary>
	/// Unlike the tire variant, the photo is inserted inside the waiting dialog and no cropping is
	/// done.
	/// </summary>
	public async Task<TireScanPhoto> ShowGrabVehiclePhotoDlg(IMapProject vehicle, int delayMs = 0, int index = -1)
	{
		if (vehicle == null)
		{
			return null;
		}
		if (controller.GetVehicleCameraDevice(true) == null)
		{
			throw new WarningException(Properties.Strings.NoCameraAvailable);
		}
		TireScanPhoto tsPhoto = null;
		StatusToken statusToken = new StatusToken(Core.Properties.Strings.GrabbingVehicleImage);
		await WaitingForm.StartShowDialog(statusToken, delegate
		{
			try
			{
				statusToken.CancellationToken.ThrowIfCancellationRequested();
				if (delayMs > 0)
				{
					Thread.Sleep(delayMs);
				}
				statusToken.CancellationToken.ThrowIfCancellationRequested();
				Image image = this.controller.GrabVehiclePhoto();
				if (image != null)
				{
					statusToken.CancellationToken.ThrowIfCancellationRequested();
					string fileTitle = "VEHICLE_PICTURE_" + DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss");
					tsPhoto = this.controller.CreateTireScanPhoto(image, fileTitle);
					if (tsPhoto != null)
					{
						if (index > -1)
						{
							controller.InsertVehiclePhoto(vehicle, tsPhoto, index);
						}
						else
						{
							AddVehiclePhoto(vehicle, tsPhoto);
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				Logger.Log("Capture vehicle photo aborted.");
			}
		}, MainForm);
		return tsPhoto;
	}

	/// <summary>
	/// Makes the gallery view-only: adding and deleting are disabled, and it opens centred on its
	/// parent without a taskbar entry.
	/// </summary>
	public static void SetGalleryDefaultSettings(PicturePresenter gallery)
	{
		gallery.MinimizeBox = false;
		gallery.ShowIcon = false;
		gallery.ShowInTaskbar = false;
		gallery.StartPosition = FormStartPosition.CenterParent;
		gallery.BackColor = Color.White;
		gallery.AllowAddPictures = false;
		gallery.AllowDeletion = false;
	}
}
