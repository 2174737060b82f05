/*
 * Handles error reporting and outgoing traffic for the service. OnError hands an error to
 * ShowError, through the SynchronizationContext when one is set; ShowError then raises
 * MessageWaitingEvent or builds a message box from the current message. Process_LoggedIn sends the
 * login record and copies its identity fields into logoffRecord and ready, so Process_Connected
 * sends a logoff matching the last login. Every outgoing object goes through SendObject into
 * sendWorker's queue; SendMsg sends files as a series of DataChunk objects.
 */
using System;
using System.ComponentModel;
using CyneRa.PelleRio.Exceptions;
using System.IO;
using System.Threading;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio
{
    public sealed partial class AwnService : Component, ISupportInitialize, IAwnService
    {
        #region Private Methods
        private void OnError(object e)
        {
            // With no context, ShowError runs at once on the calling thread.
            if (SynchronizationContext == null)
            {
                ShowError(e);
                return;
            }
            try
            {
                // Post is asynchronous, so ShowError runs later on the context's thread. An
                // ObjectDisposedException from a context that is already disposed is swallowed,
                // and the error is dropped.
                SynchronizationContext.Post(new SendOrPostCallback(ShowError), e);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void ShowError(object e)
        {
            // When this check is false, nothing is reported at all.
            if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(216))
            {
                return;
            }
            // A subscriber replaces the message box. The posted object is passed as the sender,
            // and the box itself never uses it, since its text comes from this.message.
            if (MessageWaitingEvent != null)
            {
                MessageWaitingEvent.Invoke(e, EventArgs.Empty);
                return;
            }
            uint type;
            string strCaption;
            // Error and Fatal share type 16, Warning uses 48 and any other severity uses 64; each
            // gets its own caption.
            switch (this.message.Severity)
            {
                case AwnMessageSeverity.Error:
                    strCaption = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1128);
                    type = 16;
                    break;
                case AwnMessageSeverity.Fatal:
                    strCaption = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1132);
                    type = 16;
                    break;
                case AwnMessageSeverity.Warning:
                    strCaption = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1136);
                    type = 48;
                    break;
                default:
                    strCaption = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1140);
                    type = 64;
                    break;
            }
            #region Native MessageBox
            // Only Windows NT platforms show anything. There 0x1000 is OR'd in, so a Warning ends
            // with type 48 | 0x1000 = 0x1030.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                type |= 0x1000;
                // The text is the caption, the message number in invariant culture and then the
                // message text, joined by two fixed separators.
                string strMessage =
                    strCaption + 
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1144) + 
                    this.message.Number.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1148) + this.message.Text;
                ShowMessageBox(0, strMessage, strCaption, type);
            }
            #endregion
        }

        private void Reannounce()
        {
            // The timestamp is local time, refreshed on each send.
            loginRecord.Header.Time = new AwnDateTime(DateTime.Now);
            loginRecord.SetAction(AwnAction.Announce);
            SendObject(loginRecord);
        }

        private void Process_LoggedIn()
        {
            // The polarity here is the reverse of the checks in ShowError and SendFile: a true
            // result skips the login.
            if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(220))
            {
                return;
            }
            loginRecord.Header.Time = new AwnDateTime(DateTime.Now);
            loginRecord.SetAction(AwnAction.Login);
            SendObject(loginRecord);
            // The flag is set once the login has been queued, not once it has been delivered.
            _loggedIn = true;
            // These copies let a later Process_Connected send a logoff with the same identity as
            // this login. If this method has not run, logoffRecord keeps its earlier values.
            logoffRecord.DIQuality = loginRecord.DIQuality;
            logoffRecord.DOQuality = loginRecord.DOQuality;
            logoffRecord.License = loginRecord.License;
            logoffRecord.Priority = loginRecord.Priority;
            logoffRecord.Repeat = loginRecord.Repeat;
            logoffRecord.RepeatSince = loginRecord.RepeatSince;
            logoffRecord.SetName(loginRecord.GetName());
            logoffRecord.Header.DId = loginRecord.Header.DId;
            logoffRecord.Header.DLoc = loginRecord.Header.DLoc;
            logoffRecord.Header.Id = loginRecord.Header.Id;
            logoffRecord.Header.Version = loginRecord.Header.Version;
            ready.Header.DId = loginRecord.Header.DId;
            ready.Header.DLoc = loginRecord.Header.DLoc;
            // ready takes its routing fields and version from the login, but its own fixed header
            // Id.
            ready.Header.Id = AwnHeaderId.ReadyId;
            ready.Header.Version = loginRecord.Header.Version;
        }

        private void Process_Connected()
        {
            logoffRecord.Header.Time = new AwnDateTime(DateTime.Now);
            logoffRecord.SetAction(AwnAction.Logoff);
            // The queue gets the result of Clone, not the shared logoffRecord itself.
            SendObject((AwnObject)logoffRecord.Clone());
            _loggedIn = false;
        }

        private void SendMsg(IAwnSend e)
        {
            // A null Data matches neither test, so it falls through to the exception.
            if (e.Data is AwnFile)
            {
                SendFile(e);
            }
            else if (e.Data is AwnMemory)
            {
                // Memory payloads go to OnReceivedMessage and never reach the send queue.
                OnReceivedMessage(e);
            }
            else
            {
                throw new AwnIllegalOperationException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1152));
            }
        }

        private void SendObject(IAwnObject e)
        {
            // When sendWorker is null, the object is silently dropped.
            sendWorker?.Enqueue(e);
        }
        #endregion Private Methods

        #region SendFile
        private void SendFile(IAwnSend e)
        {
            if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(224))
            {
                return;
            }
            FileInfo fileInfo = new FileInfo(((AwnFile)e.Data).FileName);
            // A missing file is skipped without a log entry.
            if (!fileInfo.Exists) return;
            try
            {
                // Only a FileNotFoundException from OpenRead reaches the outer catch. Other
                // exceptions from opening the file reach the caller.
                BufferedStream fileStream = new BufferedStream(fileInfo.OpenRead());
                try
                {
                    // Each pass reads the next chunk from the current position until the whole
                    // file has been consumed.
                    while (fileStream.Position < fileStream.Length)
                    {
                        // Each chunk is addressed with the service's own DId and DLoc.
                        CyneRa.PelleRio.Internal.DataChunk memory = new CyneRa.PelleRio.Internal.DataChunk { Header = { DId = header.DId, DLoc = header.DLoc } };
                        if (memory.ReadChunk(fileStream))
                        {
                            debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(900) + memory);
                            SendObject(memory);
                        }
                        else
                        {
                            // A chunk that fails to read is logged and not sent, and the loop goes
                            // on.
                            debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1156) + fileInfo.FullName);
                        }
                    }
                    fileStream.Close();
                }
                catch (IOException ex)
                {
                    // Read errors stop the transfer partway, so the chunks already queued stay
                    // queued.
                    debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1160) + ex.Message);
                }
            }
            catch (FileNotFoundException exception)
            {
                debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1164) + exception.Message);
            }
        }
        #endregion
    }
}
