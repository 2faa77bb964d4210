using Shopware_6.Base;
using Shopware_6.Data.Singular;
using Shopware6Server;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

// 003 keeps process-wide static state (HttpHelper.BaseAddress, Triade.Master, client pools, caches,
// tokens): the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shopware6.Tests
{
    /// <summary>
    /// One stand-in server (stubs/Shopware6Server) on a free port of 127.0.0.1 for the whole run.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        public StandInServer Server { get; } = StandInServer.Start();

        public string Url => Server.BaseUrl;

        public StandInFixture() => Anmelden();

        /// <summary>
        /// Login as the program does it; a test that moved the static state elsewhere gets it back.
        /// </summary>
        public void Anmelden() => new ShopwareService(Url);

        /// <summary>
        /// The id of the seed record whose field has the value.
        /// </summary>
        public Guid Id(string entity, string feld, string wert)
            => new Guid((string)Server.Store.Datensätze(entity).First(d => (string)d[feld] == wert)["id"]);

        /// <summary>
        /// An address of 127.0.0.1 whose port was free a moment ago: nothing answers there.
        /// </summary>
        public static string UrlOhneServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            return url;
        }

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// A test class on the shared stand-in; each test starts logged in.
    /// </summary>
    public abstract class StandInTest
    {
        protected readonly StandInFixture fx;

        protected StandInTest(StandInFixture fx)
        {
            this.fx = fx;
            fx.Anmelden();
        }
    }

    [CollectionDefinition(Name)]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
        public const string Name = "Shopware 6 stand-in";
    }
}
