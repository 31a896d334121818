/*
 * Starts the stub executable under mono in tcp mode on a loopback port and gathers its output
 * lines, so tests can ask with Saw what it received. Dispose kills the process and waits for it to
 * exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The device stand-in serving FTL over TCP on 127.0.0.1 at a free port.
/// </summary>
sealed class TcpDevice : IDisposable
{
    public readonly int Port = FreePort();
    readonly Process _oStub;
    readonly List<string> _oLog = new List<string>();

    public TcpDevice()
    {
        _oStub = SerialLine.Run("mono", "\"" + SerialLine.StubExe + "\" tcp " + Port);
        _oStub.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_oLog) _oLog.Add(e.Data); };
        _oStub.BeginOutputReadLine();
        // Waits up to 100 × 50 ms = 5 s for "listening", then goes on even if it never appears.
        for (int i = 0; i < 100 && !Saw("listening"); i++) Thread.Sleep(50);
    }

    public static int FreePort()
    {
        // Port 0 lets the system choose a free port, and stopping the listener frees it again.
        TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
        oListener.Start();
        int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
        oListener.Stop();
        return iPort;
    }

    public bool Saw(string strText)
    {
        // The lock is needed because the output handler adds lines from another thread.
        lock (_oLog) return _oLog.Exists(l => l.Contains(strText));
    }

    public void Dispose()
    {
        _oStub.Kill();
        _oStub.WaitForExit();
    }
}
