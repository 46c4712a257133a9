/*
 * Keeps one shared 8N1 serial port behind a singleton and offers connect, disconnect, raw write
 * and polled read. InitCOM closes any earlier port before opening a new one. If opening fails, the
 * port is left null and Status holds the exception message. Writes and reads return false when no
 * open port exists.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;

namespace FlightDataLogger
{
	public class COMWrapper
	{
		private SerialPort port;

		#region Singleton
		private COMWrapper()
		{
			this.Status = "COM port not connected.";
		}

		private class Nested
		{
			/// <summary>
			/// The nested holder class delays construction until Instance is first read.
			/// </summary>
			internal static readonly COMWrapper instance = new COMWrapper();
		}

		public static COMWrapper Instance
		{ get { return Nested.instance; } }
		#endregion

		public string Status { get; private set; }

		public void InitCOM(string PortName, int Baud)
		{
			if (port != null)
				port.Close();

			try
			{
				port = new SerialPort(PortName, Baud, Parity.None, 8, StopBits.One); //port's never null

				port.ReadTimeout = 2000;

				port.Open();

				port.Disposed += port_Dispose;
			}
			catch (Exception e)
			{
				Status = e.Message;
				// Nulling the port makes Connected and the read/write guards report no connection.
				port = null;
			}

			if (port != null)
				Status = "COM port connected.";
		}

		public void port_Dispose(object sender, EventArgs ea)
		{
			Console.WriteLine("Port was disposed");
		}

		public bool Connected { get { return port != null && port.IsOpen; } }

		public SerialPort GetPort()
		{
			return port;
		}

		public void KillCOM()
		{
			if (port != null && port.IsOpen)
				port.Close();
			Status = "COM port not connected.";
		}

		public bool WriteCustom(byte[] Write)
		{
			if (port == null || !port.IsOpen)
				return false;

			for (int i = 0; i < Write.Length; i++)
				if (Write[i] == 250)
					Console.WriteLine("Wrote serial number");

			port.Write(Write, 0, Write.Length);
			return true;
		}

		public bool ReadCustom(byte[] Read)
		{
			if (port == null || !port.IsOpen)
				return false;

			int bytesRead = 0;

			Stopwatch sw = new Stopwatch();
			sw.Start();
			// Polls every 10 ms for up to 2000 ms until at least one byte arrives.
			while (port.BytesToRead == 0 && sw.ElapsedMilliseconds < 2000)
			{
				Thread.Sleep(10);
			}
			sw.Stop();

			if (sw.ElapsedMilliseconds >= 2000)
			{
				Console.WriteLine("Read timeout");
			}
			else
			{
				// A single Read takes whatever is buffered, so it may fill less than the whole
				// array.
				bytesRead = port.Read(Read, 0, Read.Length);
			}

			return bytesRead > 0;
		}
	}
}
