/*
 * Sink object implementing _DIDCardReaderEvents, hidden in type libraries, whose cookie field
 * starts at zero.
 */
namespace IDCARDREADERLib;

using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _DIDCardReaderEvents_SinkHelper : _DIDCardReaderEvents
{
    public int m_dwCookie;

    internal _DIDCardReaderEvents_SinkHelper()
    {
        this.m_dwCookie = 0;
    }
}
