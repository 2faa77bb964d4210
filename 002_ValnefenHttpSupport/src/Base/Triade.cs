/*
 * Holds the login and API base URLs with a shared cancellation token source. One instance is kept
 * as the process-wide Master, which HttpHelper reads when building request URIs.
 */
using System.Diagnostics;
using System.Threading;

namespace Valnefen.HttpSupport.Base
{
    public class Triade
    {
        private static Triade main;

        /// <summary>
        /// With renew true each new instance replaces Master; with false it becomes Master only
        /// when none exists yet.
        /// </summary>
        public Triade(string hostUri, string hostApiUri, CancellationTokenSource cts, bool renew = true)
        {
            this.Cts = cts;
            this.HostUri = hostUri;
            this.HostApiUri = hostApiUri;

            if (renew)
                main = this;
            else if (main == null)
                main = this;
        }

        /// <summary>
        /// BaseUrl of API Login
        /// </summary>
        public string HostUri { [DebuggerStepThrough] get; private set; }

        /// <summary>
        /// BaseUrl of API Alles
        /// </summary>
        public string HostApiUri { [DebuggerStepThrough] get; private set; }

        public CancellationTokenSource Cts { [DebuggerStepThrough] get; private set; }

        /// <summary>
        /// Reading Master before any instance exists, or after it was set to null, throws
        /// NullReferenceException.
        /// </summary>
        public static Triade Master
        {
            [DebuggerStepThrough]
            get { return main ?? throw new System.NullReferenceException(); }
            set { main = value; }
        }
    }
}
