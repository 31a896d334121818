/*
 * Bundles an archive type, a timestamp and a CTimeoutParameter into one EventArgs, so a single
 * handler argument carries all three; the constructor fixes the values.
 */
using System;

using N_ArchiveEntry;
using N_Protocol;

namespace N_Timeout
{
    /// <summary>
    /// internal used to pass the parameter.
    /// </summary>
    public class CTimeoutEvent : EventArgs
    {
        private CArchiveEntry.EArchiveType _eArchiveType;
        private CTimeoutParameter _oTimeoutParameter;
        private DateTime _stDateTime;

        public CArchiveEntry.EArchiveType ArchiveType
        {
            get { return _eArchiveType; }
        }

        public DateTime DateTime
        {
            get { return _stDateTime; }
        }

        public CTimeoutParameter TimeoutParameter
        {
            get { return _oTimeoutParameter; }
        }

        /// <summary>
        /// The parameter object is kept by reference, so later changes to it show through
        /// TimeoutParameter; pass a DeepClone copy when a snapshot is needed.
        /// </summary>
        public CTimeoutEvent(CArchiveEntry.EArchiveType eArchiveType, DateTime stDateTime, CTimeoutParameter oTimeoutParameter)
        {
            _eArchiveType = eArchiveType;
            _stDateTime = stDateTime;
            _oTimeoutParameter = oTimeoutParameter;
        }
    }
}
