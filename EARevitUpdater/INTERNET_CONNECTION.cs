using System;

namespace EARevitUpdater
{
    /// <summary>
    /// Connection flags that wininet's InternetGetConnectedState reports.
    /// </summary>
    [Flags]
    public enum INTERNET_CONNECTION : uint
    {
        INTERNET_CONNECTION_PROXY = 0x04,
        INTERNET_CONNECTION_OFFLINE = 0x20
    }
}
