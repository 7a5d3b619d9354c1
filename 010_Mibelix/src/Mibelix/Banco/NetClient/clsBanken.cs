/*
 * Holds a list of clsBankDaten behind the ICollection interface, with each member passing straight
 * to the list. It also stores five values for a send run: a cancel flag, an active flag, progress,
 * a request count and a success flag. The two delegates give the signatures for a send-finished
 * callback that carries its success flag and for a callback that receives one output line.
 */
using System;
using System.Collections.Generic;
using Mibelix.Banco;

namespace Mibelix.Banco.NetClient
{
    public delegate void SendFinishedEventHandler(bool Success);
    public delegate void WriteLineEventHandler(string message);
    public class clsBanken : IEnumerable<clsBankDaten>, ICollection<clsBankDaten>
    {
        List<clsBankDaten> mBanken;
        private bool mCancelSend = false;
        private bool mSendActive = false;
        private int mProgress = 0;
        private int mRequests = 0;
        private bool mSuccess = false;

        public clsBanken()
        {
            mBanken = new List<clsBankDaten>();
        }

        /// <summary>
        /// The class never reads any of these state properties itself; whatever code runs the send
        /// sets and checks them.
        /// </summary>
        public bool CancelSend
        {
            get { return mCancelSend; }
            set { mCancelSend = value; }
        }

        public bool SendActive
        {
            get { return mSendActive; }
            set { mSendActive = value; }
        }

        public int Progress
        {
            get { return mProgress; }
            set { mProgress = value; }
        }

        public int Requests
        {
            get { return mRequests; }
            set { mRequests = value; }
        }

        public bool Success
        {
            get { return mSuccess; }
            set { mSuccess = value; }
        }

        /// <summary>
        /// The enumerator comes from the inner List, so adding or removing items during enumeration
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerator<clsBankDaten> GetEnumerator()
        {
            return mBanken.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mBanken.GetEnumerator();
        }

        public void Add(clsBankDaten item)
        {
            mBanken.Add(item);
        }

        public void Clear()
        {
            mBanken.Clear();
        }

        public bool Contains(clsBankDaten item)
        {
            return mBanken.Contains(item);
        }

        public void CopyTo(clsBankDaten[] array, int arrayIndex)
        {
            mBanken.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mBanken.Count; }
        }

        /// <summary>
        /// Always false: the collection can be changed through Add, Remove and Clear.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(clsBankDaten item)
        {
            return mBanken.Remove(item);
        }
    }
}
