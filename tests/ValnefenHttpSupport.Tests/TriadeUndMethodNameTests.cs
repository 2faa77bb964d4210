/*
 * Checks that building a Triade takes over Triade.Master unless renew is false, and that
 * MethodNameHelper formats names as owner, double colon, member.
 */
using System;
using System.Threading;
using Valnefen.HttpSupport.Base;
using Xunit;

// Triade.Master and the client pool are process-wide
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValnefenHttpSupport.Tests
{
    public class TriadeUndMethodNameTests
    {
        [Fact]
        public void Triade_MasterBleibtOderWirdErneuert()
        {
            var alt = Triade.Master = new Triade("http://a/", "http://a/api/", new CancellationTokenSource());
            // With renew: false, Master still holds alt.
            new Triade("http://b/", "http://b/api/", new CancellationTokenSource(), renew: false);
            Assert.Same(alt, Triade.Master);
            // Leaving renew at its default replaces Master.
            var neu = new Triade("http://c/", "http://c/api/", new CancellationTokenSource());
            Assert.Same(neu, Triade.Master);
        }

        [Fact]
        public void MethodNameHelper_GibtTypUndGlied()
        {
            // The member part is the calling test method's own name.
            Assert.Equal("HttpHelper::MethodNameHelper_GibtTypUndGlied", MethodNameHelper.CallerMemberName("HttpHelper"));
            Assert.Equal("TriadeUndMethodNameTests::X", MethodNameHelper.CallerMemberName(this, "X"));
            // A null owner prints as "?", and the exception's type name is used as the member.
            Assert.Equal("?::InvalidOperationException", MethodNameHelper.ExceptionName(null, new InvalidOperationException()));
        }
    }
}
