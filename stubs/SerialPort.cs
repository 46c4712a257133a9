// Stand-in for the serial port and the MCP unit on it. Mono on Linux cannot open a pseudo-terminal
// as a serial port and never raises SerialPort.DataReceived, and there is no MCP unit here, so this
// class takes the place of System.IO.Ports.SerialPort (only the members that the program calls)
// and answers the program's commands as one MCP unit would. The build compiles it only when not
// building on Windows. The unit's EEPROM is erased (0xFF) unless the environment variable
// MCP_EEPROM names a file of decimal bytes, one a line; it is read each time a port opens.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace FlightDataLogger
{
    public class SerialPort : Component
    {
        private const int DumpLength = 32751;
        private const byte Version = 11;

        // The unit: there is one, so its serial number and EEPROM outlive a port.
        private static readonly object unit = new object();
        private static int serialNumber = 65535;
        private static byte[] eeprom = new byte[32768];
        private static List<byte> groups = new List<byte>(); //7-bit bytes received since the last 0xFA

        private Queue<byte[]> line = new Queue<byte[]>(); //what the unit has sent that has not yet arrived
        private int lineOffset; //how much of line.Peek() has arrived
        private Queue<byte> received = new Queue<byte>(); //arrived and not yet read
        private bool streaming, dumping;
        private byte[] dumpSent;
        private int liveRecord = 1;
        private volatile bool isOpen;

        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
        }

        public static string[] GetPortNames()
        {
            return new string[] { "COM1" };
        }

        public int ReadTimeout { get; set; }
        public bool RtsEnable { get; set; }
        public bool IsOpen { get { return isOpen; } }

        /// <summary>
        /// Raised on the port's own thread, one call at a time. The event arguments are null: their
        /// constructor is not public, and the program does not read them.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived;

        public void Open()
        {
            lock (unit)
            {
                for (int i = 0; i < eeprom.Length; i++)
                    eeprom[i] = 0xFF;
                string image = Environment.GetEnvironmentVariable("MCP_EEPROM");
                if (!String.IsNullOrEmpty(image))
                {
                    string[] lines = File.ReadAllLines(image);
                    for (int i = 0; i < lines.Length && i < eeprom.Length; i++)
                        eeprom[i] = byte.Parse(lines[i]);
                }
            }
            isOpen = true;
            Thread thread = new Thread(RunLine);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Close()
        {
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            isOpen = false;
            base.Dispose(disposing);
        }

        public int BytesToRead
        {
            get { lock (unit) return received.Count; }
        }

        /// <summary>
        /// Waits up to ReadTimeout for a byte, then reads what has arrived, up to count bytes.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (unit)
            {
                Stopwatch waited = Stopwatch.StartNew();
                while (received.Count == 0)
                {
                    int left = ReadTimeout - (int)waited.ElapsedMilliseconds;
                    if (left <= 0)
                        throw new TimeoutException("The operation has timed out.");
                    Monitor.Wait(unit, left);
                }
                int read = 0;
                for (; read < count && received.Count > 0; read++)
                    buffer[offset + read] = received.Dequeue();
                return read;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            lock (unit)
            {
                for (int i = offset; i < offset + count; i++)
                    Command(buffer[i]);
            }
        }

        private void Command(byte command)
        {
            if (command < 0x80)
            {
                groups.Add(command);
            }
            else if (command == 0xFA)
            {
                // The last four groups, high group first.
                serialNumber = 0;
                for (int i = Math.Max(0, groups.Count - 4); i < groups.Count; i++)
                    serialNumber = (serialNumber << 7) | groups[i];
                groups.Clear();
            }
            else if (command == 0xFB)
            {
                // Four 7-bit groups, low group first, 0xFE for a version 2 unit, then padding.
                byte[] reply = new byte[16];
                for (int i = 0; i < reply.Length; i++)
                    reply[i] = 0xFF;
                for (int i = 0; i < 4; i++)
                    reply[i] = (byte)((serialNumber >> (7 * i)) & 127);
                reply[4] = 0xFE;
                line.Enqueue(reply);
                streaming = true;
            }
            else if (command == 0xFC)
            {
                dumping = true;
                line.Enqueue(new byte[] { Version });
            }
            else if (command == 0xFD || command == 0xFF)
            {
                dumping = true;
                dumpSent = new byte[DumpLength];
                Array.Copy(eeprom, dumpSent, DumpLength);
                line.Enqueue(dumpSent);
            }
        }

        /// <summary>
        /// The line: what the unit sends arrives at most 16 bytes at a time, a few milliseconds
        /// apart, each message on its own; DataReceived follows each arrival. Outside a dump, once
        /// the port has asked for the serial number, a live frame is sent every 0.5 s.
        /// </summary>
        private void RunLine()
        {
            Stopwatch sinceFrame = Stopwatch.StartNew();
            while (isOpen)
            {
                bool arrived = false;
                lock (unit)
                {
                    if (line.Count == 0 && streaming && !dumping && sinceFrame.ElapsedMilliseconds >= 500)
                    {
                        sinceFrame.Restart();
                        byte[] frame = LiveFrame();
                        if (frame != null)
                            line.Enqueue(frame);
                    }
                    if (line.Count > 0)
                    {
                        byte[] message = line.Peek();
                        int length = Math.Min(16, message.Length - lineOffset);
                        for (int i = 0; i < length; i++)
                            received.Enqueue(message[lineOffset + i]);
                        lineOffset += length;
                        if (lineOffset == message.Length)
                        {
                            line.Dequeue();
                            lineOffset = 0;
                            if (message == dumpSent)
                                dumping = false;
                        }
                        Monitor.PulseAll(unit);
                        arrived = true;
                    }
                }
                if (arrived && isOpen && DataReceived != null)
                    DataReceived(this, null);
                Thread.Sleep(2);
            }
        }

        /// <summary>
        /// 0xAA, bytes 0-7 of the next written record, its counter at 9-11, zeros after. The
        /// records from 1 up to the first erased one are replayed in turn.
        /// </summary>
        private byte[] LiveFrame()
        {
            if (liveRecord >= eeprom.Length / 16 || Erased(liveRecord))
                liveRecord = 1;
            if (Erased(liveRecord))
                return null;
            byte[] frame = new byte[16];
            frame[0] = 0xAA;
            Array.Copy(eeprom, liveRecord * 16, frame, 1, 8);
            Array.Copy(eeprom, liveRecord * 16 + 9, frame, 9, 3);
            liveRecord++;
            return frame;
        }

        private static bool Erased(int record)
        {
            for (int i = record * 16; i < record * 16 + 16; i++)
                if (eeprom[i] != 0xFF)
                    return false;
            return true;
        }
    }
}
