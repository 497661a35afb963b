// Stand-in for the one SerialPort member that Mono leaves out: setting ReceivedBytesThreshold
// throws NotImplementedException there. The threshold only paces the DataReceived event, which
// the form does not use, so the value is kept and nothing else changes. The form's serialPort1
// is of this type; all else is System.IO.Ports.SerialPort's own.
using System.ComponentModel;

namespace RFID_Demo_Software
{
    public class MonoSerialPort : System.IO.Ports.SerialPort
    {
        public MonoSerialPort(IContainer container)
            : base(container)
        {
        }

        public new int ReceivedBytesThreshold { get; set; }
    }
}
