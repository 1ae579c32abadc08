namespace AxIDCARDREADERLib
{
    /// <summary>
    /// The sink AxIDCardReader hands to the control's connection point. _DIDCardReaderEvents
    /// declares no events, so there is nothing to pass on to the wrapper.
    /// </summary>
    public class AxIDCardReaderEventMulticaster : IDCARDREADERLib._DIDCardReaderEvents
    {
        private AxIDCardReader parent;

        public AxIDCardReaderEventMulticaster(AxIDCardReader parent)
        {
            this.parent = parent;
        }
    }
}
