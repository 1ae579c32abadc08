/*
 * Declares four bool-returning delegate types; two pass a byte array by ref so callees can replace
 * it.
 */
using System;

namespace DorsaVo.BaseCom.Control
{
    public delegate bool CheckVerZWDelegate(ref Byte[] ozw, Byte[] nzw);

    public delegate bool OpenSbDelegate();

    public delegate bool CheckZWDelegate(Byte[] ozw, Byte[] nzw);

    public delegate bool GetZWDelegate(ref Byte[] ozw);
}
