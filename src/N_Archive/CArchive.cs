/*
 * Keeps one shared, lazily created list of archive entries and reports whether the entry just
 * before the newest one is a SET operation. CreateArchive has to run first, because until then the
 * list is null and Archive, ClearArchive and both SET queries would dereference it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using N_BrileVia;
using N_Protocol;
using N_Datagram;
using N_TreeItemAttribute;
using N_ArchiveEntry;

namespace N_Archive
{
    public static class CArchive
    {
        private static List<CArchiveEntry> _oArchiveEntryList;

        public static List<CArchiveEntry> Archive
        {
            get
            {
                return _oArchiveEntryList;
            }
        }

        public static void ClearArchive()
        {
            _oArchiveEntryList.Clear();
        }

        public static bool LastOpCodeIsSet
        {
            get
            {
                // The inspected entry is second from the end, so with fewer than two entries no
                // SET can be reported.
                if (Archive.Count < 2)
                    return false;

                if (Archive[Archive.Count - 2].OpCodeType == CDatagram.EOpCode.SET)
                    return true;

                return false;
            }
        }

        public static CArchiveEntry LastSetArchiveEntry
        {
            get
            {
                if (Archive.Count < 2)
                    return null;

                if (LastOpCodeIsSet)
                    return Archive[Archive.Count - 2];

                return null;
            }
        }

        public static void CreateArchive()
        {
            if (_oArchiveEntryList == null)
                _oArchiveEntryList = new List<CArchiveEntry>();

        }






    }
}
