/*
 * Keeps datagrams in a first-in, first-out queue held in a list: Add appends at the end,
 * GetNextDatagram removes and returns the item at index 0, and Clear drops every entry.
 */
using System.Collections.Generic;


namespace N_DatagramList
{
    public class CDatagramList
    {
        public List<N_Datagram.CDatagram> DatagramList
        {
            // Returns the internal list itself, so changes made through it change the queue.
            get { return _oDatagramList; }
        }
        private List<N_Datagram.CDatagram> _oDatagramList = null;


        public bool DatagramAvailable
        {
            get
            {
                if (_oDatagramList.Count == 0) 
                    return false;
                else
                {
                    return true;
                }
            }
        }

        public CDatagramList()
        {
            _oDatagramList = new List<N_Datagram.CDatagram>();
        }

        public void Add(N_Datagram.CDatagram oDatagram)
        {
            _oDatagramList.Add(oDatagram);
        }

        public void Clear()
        {
            _oDatagramList.Clear();
        }

        public N_Datagram.CDatagram GetNextDatagram()
        {
            // An empty list gives null instead of throwing, and RemoveAt(0) moves every remaining
            // item down one place.
            if (DatagramAvailable)
            {
                N_Datagram.CDatagram oDatagram = _oDatagramList[0];
                _oDatagramList.RemoveAt(0);

                return oDatagram;
            }
            else
                return null;
        }
    }
}
