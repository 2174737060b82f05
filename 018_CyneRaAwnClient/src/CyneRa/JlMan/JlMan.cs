/*
 * Builds and holds a list of Download objects from an XML settings file and prepares their
 * services for use. Set SettingsFile, DefaultLicense, TempDir and UseMemory first, then call
 * Initialize, which loads the file and walks it through ProcessMainNode down to AddDownload.
 * AddDownload configures and stores each entry. NewDownload, NewUpload and CloneDownload work on
 * entries already in that list, and Dispose releases them all.
 */
#define TRACE

using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Xml;

using CyneRa.PelleRio;
using CyneRa.MKSCharset;

namespace CyneRa.JlMan
{
    internal sealed class JlMan
    {
        private const string Token1 = "KSqNLggqpRw1gKDbJK6C";
        private const string Token2 = "S8Iy/gh84kvQ23FJNrzH";
        private const string Token3 = "Zf5ZGEcOUT4E3fvbfyp.";
        private const string Token4 = "1tQEXiFCkYZ7VfnFyMAA";

        private bool announce = false;
        private bool disposed = false;
        private SynchronizationContext context = null;
        private XmlDocument xDoc = null;
        private bool debug;
        private string dLoc;
        private string settingsFile;
        private string defLicense;
        private string mainDId;
        private readonly ArrayList downloads = new ArrayList();
        private string tempDir;
        private bool useMemory;

        public bool Debug
        {
            get { return debug; }
            private set { debug = value; }
        }
        public string DLoc
        {
            get { return dLoc; }
            private set { dLoc = value; }
        }
        public string SettingsFile
        {
            get { return settingsFile; }
            set { settingsFile = value; }
        }
        public string DefaultLicense
        {
            get { return defLicense; }
            set { defLicense = value; }
        }
        public string MainDId
        {
            get { return mainDId; }
            private set { mainDId = value; }
        }
        public ArrayList Downloads
        {
            get { return downloads; }
        }
        public string TempDir
        {
            get { return tempDir; }
            set { tempDir = value; }
        }
        public bool UseMemory
        {
            get { return useMemory; }
            set { useMemory = value; }
        }

        /// <summary>
        /// Creates no new service: returns the download's own service after reconfiguring it, or
        /// null when the download or its service is null. Active is set false, so the caller
        /// decides when it starts.
        /// </summary>
        public AwnService NewDownload(Download d, AwnRepeat r)
        {
            AwnService s = null;
            if (d != null)
            {
                AwnService a = d.Service;
                if (a != null)
                {
                    s = d.Service;
                    s.Active = false;
                    s.Repeat = r;
                    s.UseMemory = UseMemory;
                    s.DIQuality = AwnDIQuality.Compressed;
                    s.DOQuality = AwnDOQuality.Compressed;
                }
            }
            return s;
        }
        /// <summary>
        /// Same as NewDownload except that DIQuality is Optimized instead of Compressed.
        /// </summary>
        public AwnService NewUpload(Download d, AwnRepeat r)
        {
            AwnService s = null;

            if (d != null)
            {
                AwnService esv = d.Service;
                if (esv != null)
                {
                    s = d.Service;
                    s.Active = false;
                    s.UseMemory = UseMemory;
                    s.Repeat = r;
                    s.DIQuality = AwnDIQuality.Optimized;
                    s.DOQuality = AwnDOQuality.Compressed;
                }
            }
            return s;
        }

        /// <summary>
        /// Main downloads and downloads without a service are never cloned. The copy keeps info,
        /// priority and kind, but its ID comes from GetPostableOLoc, so only IDs with that method's
        /// prefix produce a clone. The new entry is appended to Downloads, so Dispose also releases
        /// it.
        /// </summary>
        public Download CloneDownload(Download d)
        {
            if ((d != null) && (d.Service != null) && (d.Kind != DownloadKind.Main))
            {
                string oLoc = GetPostableOLoc(d.Service.DId);
                if (!string.IsNullOrEmpty(oLoc))
                {
                    return AddDownload(oLoc, d.Service.Info, d.Service.Priority, d.Kind);
                }
            }
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Downloads is not cleared here, so each call appends the entries parsed from the file
        /// again.
        /// </summary>
        public void Initialize(bool pAnnounce, SynchronizationContext pContext)
        {
            context = pContext;
            announce = pAnnounce;
            if (xDoc == null)
            {
                xDoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities named in the
                // file.
                xDoc.XmlResolver = null;
            }
            try
            {
                xDoc.Load(SettingsFile);
                ProcessMainNode();
            }
            catch (XmlException e)
            {
                Trace.WriteLine(MKSString.GetString(8) + e);
                throw;
            }
        }
        /// <summary>
        /// A null ID fails at the Length check with NullReferenceException. Any length other than
        /// 10 throws ArgumentOutOfRangeException. Returns the first match or null, and copies the
        /// current DLoc onto the match's service, because AddDownload copied DLoc only once at
        /// creation.
        /// </summary>
        public Download GetDownloadByDId(string pID)
        {
            Download d = null;

            if (pID.Length != 10)
            {
                throw new ArgumentOutOfRangeException(MKSString.GetString(12) + pID + MKSString.GetString(16));
            }
            foreach (Download e in Downloads)
            {
                if (e.Service.DId == pID)
                {
                    d = e;
                    d.Service.DLoc = DLoc;
                    break;
                }
            }
            return d;
        }

        /// <summary>
        /// The flag makes repeated calls do nothing. Downloads are disposed only on the explicit
        /// path; the finalizer passes false and just sets the flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                foreach (Download d in Downloads)
                {
                    d.Dispose();
                }
            }
            disposed = true;
        }
        private void ProcessMainNode()
        {
            // When this check passes, nothing is read and Downloads stays empty.
            if (MKSString.IsEnabled(0))
            {
                return;
            }
            XmlElement e = xDoc.DocumentElement;
            if (e == null)
            {
                throw new XmlException(MKSString.GetString(20) + SettingsFile);
            }
            if (e.Name != MKSString.GetString(24))
            {
                throw new XmlException(MKSString.GetString(28) + SettingsFile);
            }
            // Each child is cast straight to XmlElement, so only element children are expected
            // here, unlike ProcessDownloadsNode, which skips other node types.
            foreach (XmlElement xmlElement in e.ChildNodes)
            {
                if (xmlElement.Name == MKSString.GetString(32))
                {
                    // An empty location is accepted; only values longer than 10 characters are
                    // rejected.
                    if (xmlElement.InnerText.Length > 10)
                    {
                        throw new XmlException(MKSString.GetString(36) + SettingsFile);
                    }
                    DLoc = xmlElement.InnerText;
                }
                else if (xmlElement.Name == MKSString.GetString(40))
                {
                    ProcessMainDownloadNode(xmlElement);
                }
                else if (xmlElement.Name == MKSString.GetString(44))
                {
                    ProcessDownloadsNode(xmlElement);
                }
                else if (xmlElement.Name == MKSString.GetString(48))
                {
                    // The first comparison is culture-invariant and case-sensitive and the second
                    // is ordinal; either match turns Debug on, and nothing turns it off. Downloads
                    // added before this element keep the earlier Debug value, because AddDownload
                    // copies it when each entry is created.
                    if (string.Compare(MKSString.GetString(52), xmlElement.InnerText, false, CultureInfo.InvariantCulture) == 0)
                    {
                        Debug = true;
                    }
                    if (string.CompareOrdinal(MKSString.GetString(56), xmlElement.InnerText) == 0)
                    {
                        Debug = true;
                    }
                }
                else if (xmlElement.Name != MKSString.GetString(60))
                {
                    throw new XmlException(MKSString.GetString(64) + xmlElement.Name + MKSString.GetString(68) + SettingsFile);
                }
            }
        }
        private void ProcessMainDownloadNode(XmlElement e)
        {
            // Only the first child is examined, and it must be a download element; any later
            // children are ignored.
            XmlElement xmlElement = e.FirstChild as XmlElement;
            if (xmlElement == null || xmlElement.Name != MKSString.GetString(72))
            {
                throw new XmlException(MKSString.GetString(76) + SettingsFile);
            }
            ProcessDownloadNode(xmlElement, DownloadKind.Main);
        }
        private void ProcessDownloadsNode(XmlElement e)
        {
            // When this check fails, the whole downloads section is skipped.
            if (!MKSString.IsEnabled(4))
            {
                return;
            }
            foreach (XmlNode xmlNode in e.ChildNodes)
            {
                XmlElement xmlElement = xmlNode as XmlElement;
                if (xmlElement == null)
                {
                    continue;
                }
                if (xmlElement.Name != MKSString.GetString(72))
                {
                    throw new XmlException(MKSString.GetString(80) + xmlElement.Name + MKSString.GetString(68) + SettingsFile);
                }
                // Any child node, including text, sends the element down the group path.
                if (xmlElement.ChildNodes.Count != 0)
                {
                    ProcessDownloadGroupNode(xmlElement);
                }
                else
                {
                    ProcessDownloadNode(xmlElement, DownloadKind.Item);
                }
            }
        }
        private void ProcessDownloadNode(XmlElement e, DownloadKind v)
        {
            // GetAttribute returns an empty string for a missing attribute, so both attributes are
            // required and must be non-empty.
            string info = e.GetAttribute(MKSString.GetString(84));
            string id = e.GetAttribute(MKSString.GetString(88));
            if (info.Length == 0 || id.Length == 0)
            {
                throw new XmlException(MKSString.GetString(92) + SettingsFile);
            }
            // Every download from the file gets the fixed priority 9. If several main elements
            // appear, the last one sets MainDId.
            AddDownload(id, info, 9, v);
            if (v == DownloadKind.Main)
            {
                MainDId = id;
            }
        }
        private void ProcessDownloadGroupNode(XmlElement e)
        {
            // The group element is registered as an entry of kind Group before its members, which
            // then follow it in Downloads.
            ProcessDownloadNode(e, DownloadKind.Group);
            foreach (XmlNode xmlNode in e.ChildNodes)
            {
                XmlElement xmlElement = xmlNode as XmlElement;
                if (xmlElement != null)
                {
                    if (xmlElement.Name != MKSString.GetString(96))
                    {
                        throw new XmlException(MKSString.GetString(100) + xmlElement.Name + MKSString.GetString(68) + SettingsFile);
                    }
                    ProcessDownloadNode(xmlElement, DownloadKind.Item);
                }
            }
        }
        /// <summary>
        /// Announcing defaults to the flag passed to Initialize. The license is chosen by the first
        /// ID prefix that matches, falling back to DefaultLicense. The last prefix also turns
        /// announcing off, so clones from CloneDownload are never announced.
        /// </summary>
        private Download AddDownload(string pID, string pInfo, int prio, DownloadKind v)
        {
            bool u = announce;
            Download download = new Download(pInfo, v, context);
            string license;

            if (pID.StartsWith(MKSString.GetString(104)))
            {
                license = MKSString.GetString(108);
            }
            else if (pID.StartsWith(MKSString.GetString(112)))
            {
                license = MKSString.GetString(116);
            }
            else if (pID.StartsWith(MKSString.GetString(120)))
            {
                license = MKSString.GetString(124);
            }
            else if (pID.StartsWith(MKSString.GetString(128)))
            {
                license = MKSString.GetString(132);
                u = false;
            }
            else
            {
                license = DefaultLicense;
            }

            // DLoc, Debug and TempDir are copied at creation; later changes to them reach this
            // service only through GetDownloadByDId, which refreshes DLoc.
            download.Service.License = license;
            download.Service.DId = pID;
            download.Service.DLoc = DLoc;
            download.Service.Priority = prio;
            download.Service.Debug = Debug;
            download.Service.TempDir = TempDir;
            // A main download is never announced; it is marked to log in when it becomes active.
            if (v == DownloadKind.Main)
            {
                download.Service.LoginOnActive = true;
            }
            else if (u)
            {
                download.Service.Announce();
            }
            Downloads.Add(download);
            return download;
        }
        /// <summary>
        /// Returns null unless the ID has the first license prefix. Otherwise the result is the
        /// last license prefix followed by characters 5 to 9 of the ID; for a 10-character ID that
        /// is its last five characters. An ID shorter than 10 characters with that prefix throws
        /// ArgumentOutOfRangeException from Substring.
        /// </summary>
        public string GetPostableOLoc(string pID)
        {
            if (pID.StartsWith(MKSString.GetString(104)))
            {
                return MKSString.GetString(128) + pID.Substring(5, 5);
            }
            return null;
        }
        ~JlMan()
        {
            Dispose(false);
        }
    }
}
