/*
 * Declares an abstract communication layer whose subclasses must send one out-of-band byte.
 */
using System.Net.Sockets;
using CommOp.Data;

namespace CommOp.Communicate
{
    abstract class TCPLayer : CommLayerBase
    {
        #region Abstract Method

        public abstract void WriteOOBData(byte data);

        #endregion
    }    
}
