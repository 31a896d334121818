using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

/// <summary>
/// The device's serial line for a test: a socat pty pair whose one end is the link COM1 in the
/// working folder, where the program opens it. With a protocol the device stand-in serves the
/// other end; without one the test itself is the device and reads and writes that end.
/// </summary>
sealed class SerialLine : IDisposable
{
    public static string ComLink { get { return Path.Combine(Environment.CurrentDirectory, "COM1"); } }

    readonly string _strDeviceEnd = Path.Combine(Path.GetTempPath(), "brilevia-test-" + Guid.NewGuid().ToString("N"));
    readonly Process _oSocat;
    Process _oStub;
    FileStream _oIn, _oOut;

    public readonly List<string> StubLog = new List<string>();

    public SerialLine(string strProtocol = null)
    {
        File.Delete(ComLink);
        _oSocat = Run("socat", "pty,raw,echo=0,link=" + ComLink + " pty,raw,echo=0,link=" + _strDeviceEnd);
        for (int i = 0; i < 100 && !(File.Exists(ComLink) && File.Exists(_strDeviceEnd)); i++) Thread.Sleep(50);
        if (strProtocol != null) StartStub(strProtocol);
    }

    void StartStub(string strProtocol)
    {
        _oStub = Run("mono", "\"" + StubExe + "\" serial " + _strDeviceEnd + " " + strProtocol);
        _oStub.OutputDataReceived += (s, e) => { if (e.Data != null) lock (StubLog) StubLog.Add(e.Data); };
        _oStub.BeginOutputReadLine();
    }

    /// <summary>
    /// Stops the stand-in; the line stays, so the program's frames go unanswered.
    /// </summary>
    public void StopStub()
    {
        _oStub.Kill();
        _oStub.WaitForExit();
    }

    public bool StubSaw(string strText)
    {
        lock (StubLog) return StubLog.Exists(l => l.Contains(strText));
    }

    /// <summary>
    /// Whether the stand-in received a frame of one of the type characters that starts with the
    /// content.
    /// </summary>
    public bool StubGot(string strTypes, string strContent)
    {
        lock (StubLog) return StubLog.Exists(l => l.Length > 8 && l.StartsWith("RX <02>") && strTypes.IndexOf(l[7]) >= 0 && l.Substring(8).StartsWith(strContent));
    }

    public static string StubExe { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStub.exe"); } }

    public static Process Run(string strFile, string strArgs)
    {
        ProcessStartInfo oStart = new ProcessStartInfo(strFile, strArgs);
        oStart.UseShellExecute = false;
        oStart.RedirectStandardOutput = true;
        oStart.RedirectStandardError = true;
        return Process.Start(oStart);
    }

    // ---------------------------------------------------------------- the test as the device

    public void Write(params byte[] abyData)
    {
        if (_oOut == null) _oOut = new FileStream(_strDeviceEnd, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        _oOut.Write(abyData, 0, abyData.Length);
        _oOut.Flush();
    }

    /// <summary>
    /// Reads from the device end until the given byte arrived; returns all bytes read.
    /// </summary>
    public List<byte> ReadUntil(byte byLast, int iCountAfter = 0)
    {
        if (_oIn == null) _oIn = new FileStream(_strDeviceEnd, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
        List<byte> oRead = new List<byte>();
        int iAfter = -1;
        while (iAfter < iCountAfter)
        {
            int iByte = _oIn.ReadByte();
            if (iByte < 0) break;
            oRead.Add((byte)iByte);
            if (iAfter >= 0 || iByte == byLast) iAfter++;
        }
        return oRead;
    }

    public void Dispose()
    {
        if (_oStub != null && !_oStub.HasExited) StopStub();
        if (_oIn != null) _oIn.Dispose();
        if (_oOut != null) _oOut.Dispose();
        _oSocat.Kill();
        _oSocat.WaitForExit();
        File.Delete(ComLink);
    }
}
