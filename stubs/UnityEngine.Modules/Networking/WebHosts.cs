// Host API of the networking stand-in (namespace StandIn, not part of Unity): which host names the
// program's requests may reach. The setting STANDIN_HOSTS (environment variable), e.g.
// "api.service.example=127.0.0.1:8377,other.example=127.0.0.1:9000", maps a host name the code names
// to an address on this machine, reached over http (https becomes http for mapped hosts). Loopback
// addresses (localhost, 127.x.x.x, ::1) are reached as written. Every other host is unreachable: the
// request ends with a connection error, as it would without a network.
using System;
using System.Collections.Generic;
using System.Net;

namespace StandIn
{
    public static class WebHosts
    {
        private static readonly Dictionary<string, string> s_Extra = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static int s_InFlight;

        internal static void RequestStarted() { System.Threading.Interlocked.Increment(ref s_InFlight); }

        internal static void RequestEnded() { System.Threading.Interlocked.Decrement(ref s_InFlight); }

        /// <summary>Requests whose answer has not come back from the network or disk yet.</summary>
        public static int InFlight { get { return System.Threading.Volatile.Read(ref s_InFlight); } }

        /// <summary>
        /// Waits (wall clock, up to timeoutMs) until no request is still talking to the network; their
        /// results are then posted to the frame loop and finish on the next frame. True when none is left.
        /// </summary>
        public static bool WaitForResponses(int timeoutMs)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (InFlight > 0)
            {
                if (sw.ElapsedMilliseconds >= timeoutMs) return false;
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Maps a host name to "address:port" for this process (in addition to STANDIN_HOSTS; overrides it).</summary>
        public static void Map(string host, string address)
        {
            lock (s_Extra)
            {
                if (address == null) s_Extra.Remove(host);
                else s_Extra[host] = address;
            }
        }

        /// <summary>The current mapping: STANDIN_HOSTS, then Map's entries.</summary>
        public static Dictionary<string, string> Current()
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string setting = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
            if (!string.IsNullOrEmpty(setting))
            {
                foreach (var entry in setting.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = entry.IndexOf('=');
                    if (eq <= 0) continue;
                    string host = entry.Substring(0, eq).Trim();
                    string address = entry.Substring(eq + 1).Trim();
                    if (host.Length > 0 && address.Length > 0) map[host] = address;
                }
            }
            lock (s_Extra)
            {
                foreach (var kv in s_Extra) map[kv.Key] = kv.Value;
            }
            return map;
        }

        /// <summary>
        /// Where a request for uri goes: the mapped http address, the loopback uri itself, or null (unreachable;
        /// a mapped host too while the network cable is pulled).
        /// </summary>
        public static Uri Resolve(Uri uri)
        {
            string address;
            if (Current().TryGetValue(uri.Host, out address))
            {
                if (NetworkState.Reachability == UnityEngine.NetworkReachability.NotReachable) return null;
                string host = address;
                int port = 80;
                int colon = address.LastIndexOf(':');
                if (colon > 0 && address.IndexOf(']') < colon)
                {
                    host = address.Substring(0, colon);
                    int p;
                    if (int.TryParse(address.Substring(colon + 1), out p)) port = p;
                }
                var b = new UriBuilder(uri) { Scheme = "http", Host = host.Trim('[', ']'), Port = port };
                return b.Uri;
            }
            if (IsLoopback(uri.Host)) return uri;
            return null;
        }

        private static bool IsLoopback(string host)
        {
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
            IPAddress ip;
            return IPAddress.TryParse(host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip);
        }
    }
}
