// Stand-in for the device's trust store: besides the system's own roots, the stand-ins trust the one server certificate
// whose PEM file the setting GAME_SERVER_CERT names (the server stand-in writes its self-signed one to cert.pem), as a
// device trusts a certificate installed on it. Unset, only the system's roots are trusted.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace UnityStandIn
{
    public static class ServerTrust
    {
        public static bool Trusts(X509Certificate certificate, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None) return true;
            string file = Environment.GetEnvironmentVariable("GAME_SERVER_CERT");
            if (certificate == null || string.IsNullOrEmpty(file) || !File.Exists(file)) return false;
            using X509Certificate2 trusted = X509Certificate2.CreateFromPem(File.ReadAllText(file));
            return certificate.GetRawCertData().SequenceEqual(trusted.RawData);
        }

        public static HttpClientHandler Handler() => new HttpClientHandler { ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => Trusts(certificate, errors) };
    }
}
