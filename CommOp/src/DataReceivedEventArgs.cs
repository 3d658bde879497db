/*
 * Carries a received byte array, an optional source description and a new-data flag to handlers of
 * a data-received event.
 */
using System;

namespace CommOp
{


    /// <summary>
    /// Event object for asynchronous Data-received event
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {

        public byte[] Data;
        /// <summary>
        /// Neither constructor sets this, so it stays null unless assigned afterwards.
        /// </summary>
        public string DataSourceDescription;
        public bool NewData = false;


        /// <summary>
        /// Stores the array reference as given and leaves NewData false.
        /// </summary>
        public DataReceivedEventArgs(byte[] data)
        {
            this.Data = data;
            NewData = false;
        }

        public DataReceivedEventArgs(byte[] data, bool newData)
        {
            this.Data = data;
            NewData = newData;

        }

    }
}
