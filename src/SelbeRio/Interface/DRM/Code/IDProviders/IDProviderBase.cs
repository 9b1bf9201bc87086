namespace SelbeRio.Interface.DRM.Code.IDProviders
{
    /// <summary>
    /// Supplies the machine id that activations are bound to.
    /// </summary>
    public abstract class IDProviderBase
    {
        public delegate void IDRecivedDelegate(string id);

        /// <summary>
        /// Raised on every RequestID with the id read, "INVALID_ID" when none could be read.
        /// </summary>
        public event IDRecivedDelegate IDRecived;

        public bool Ready { get; private set; }

        public string ID { get; private set; }

        public abstract PlatformIDType GetIDType();

        protected abstract string ReadID();

        public void RequestID()
        {
            if (!Ready)
            {
                string id = ReadID();
                ID = string.IsNullOrWhiteSpace(id) ? "INVALID_ID" : id;
                Ready = true;
            }
            IDRecived?.Invoke(ID);
        }
    }
}
