/*
 * Holds the host uris and cancellation source of one connection and keeps a static current
 * instance, Master, that request builders read. With renew true a new Triade always becomes
 * Master; with renew false it does so only when none is set yet. Reading Master before any Triade
 * exists throws NullReferenceException.
 */
using System;
using System.Threading;

namespace Shopware_6.Base
{
    public class Triade
    {
        #region Konstruktoren

        public Triade(String hostUri, string hostApiUri, CancellationTokenSource cts, bool renew = true)
        {
            Cts = cts;
            HostUri = hostUri;
            HostApiUri = hostApiUri;

            if (renew)
            {
                Triade.main = this;
            }
            else { if (Triade.main == null) Triade.main = this; }
        }

        #endregion Konstruktoren

        #region Private

        private static Triade main;

        #endregion Private

        public String HostUri { get; private set; }

        public String HostApiUri { get; private set; }

        public CancellationTokenSource Cts { get; private set; }

        public static Triade Master
        {
            get => Triade.main ?? throw new NullReferenceException();
            set => Triade.main = value;
        }
    }
}
