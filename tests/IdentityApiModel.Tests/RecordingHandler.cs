using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace IdentityApiModel.Tests
{
    /// <summary>
    /// Records the path of every request the client sends; where Reply is set, it answers the calls other than the
    /// sign-in itself instead of the server.
    /// </summary>
    public class RecordingHandler : DelegatingHandler
    {
        public List<string> Paths { get; } = new List<string>();

        public Func<HttpResponseMessage> Reply { get; set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Recorded before any reply, so Paths also lists calls that never reach the server.
            this.Paths.Add(request.RequestUri.AbsolutePath);
            // Sign-in always goes to the server, so the client still holds a real token while
            // other calls are answered by Reply.
            if (this.Reply != null && request.RequestUri.AbsolutePath != "/Login/SignIn")
            {
                return Task.FromResult(this.Reply());
            }
            return base.SendAsync(request, cancellationToken);
        }
    }
}
