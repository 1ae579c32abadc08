namespace DorsaVo.BaseCom
{
    /// <summary>
    /// Return codes of the PC/SC calls.
    /// </summary>
    public static class SCardReturnCode
    {
        /// <summary>
        /// The call succeeded.
        /// </summary>
        public const int SCARD_S_SUCCESS = 0;
    }
}
