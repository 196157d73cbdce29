using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SyveTra.GigabitSystem.Log;

namespace LCT.Utils.Helpers.HTTP
{
    /// <summary>
    /// JSON requests over HTTP or HTTPS. Each call returns the response body, or an empty string
    /// when the request cannot be made. After SetCert509 a server certificate issued by that CA
    /// is trusted as well as those the system trusts.
    /// </summary>
    public class HttpClientHelper
    {
        private readonly HttpClient _client;
        private X509Certificate2 _ca;

        public HttpClientHelper()
        {
            HttpClientHandler handler = new HttpClientHandler();
            handler.ServerCertificateCustomValidationCallback = ValidateServer;
            _client = new HttpClient(handler);
        }

        /// <summary>
        /// CA certificate (DER or PEM bytes) that the server's certificate may be issued by.
        /// </summary>
        public void SetCert509(byte[] cert)
        {
            _ca = new X509Certificate2(cert);
        }

        /// <summary>
        /// GET; param, when not empty, is the query string.
        /// </summary>
        public string Get(string url, string param)
        {
            return Send(HttpMethod.Get, string.IsNullOrEmpty(param) ? url : url + "?" + param, null, false);
        }

        /// <summary>
        /// GET carrying a JSON body.
        /// </summary>
        public string GetByBody(string url, string json)
        {
            return Send(HttpMethod.Get, url, json, false);
        }

        public string Post(string url, string json)
        {
            return Send(HttpMethod.Post, url, json, false);
        }

        /// <summary>
        /// POST that also asks for a JSON answer in its headers.
        /// </summary>
        public string PostAddHeaders(string url, string json)
        {
            return Send(HttpMethod.Post, url, json, true);
        }

        private string Send(HttpMethod method, string url, string json, bool acceptJson)
        {
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(method, url))
                {
                    if (json != null)
                        request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                    if (acceptJson)
                        request.Headers.Add("Accept", "application/json");
                    using (HttpResponseMessage response = _client.SendAsync(request).Result)
                        return response.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("HttpClientHelper >> " + method + " " + url + " >> " + ex.GetBaseException().Message);
                return string.Empty;
            }
        }

        private bool ValidateServer(HttpRequestMessage request, X509Certificate2 cert, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
                return true;
            if (_ca == null || errors != SslPolicyErrors.RemoteCertificateChainErrors)
                return false;
            using (X509Chain own = new X509Chain())
            {
                own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                own.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                own.ChainPolicy.ExtraStore.Add(_ca);
                return own.Build(cert) && own.ChainElements[own.ChainElements.Count - 1].Certificate.Thumbprint == _ca.Thumbprint;
            }
        }
    }
}
