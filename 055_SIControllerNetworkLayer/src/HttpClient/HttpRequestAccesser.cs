/*
 * Sends one HTTP request through HttpWebRequest and folds every outcome into an HttpResult. HTTP
 * 200 with an envelope code of 0 gives code 0 and the envelope's data. Any other HTTP status gives
 * that status. HTTP 200 with a nonzero envelope code gives the envelope's code. A transport error
 * gives -1 with the exception message. The two named overloads forward to HttpRequestNew with
 * explicit arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace HttpClient
{
    /// <summary>
    /// JSON requests to the controllers and their servers. The answer is unwrapped from the
    /// servers' {code, data, message} envelope.
    /// </summary>
    public static class HttpRequestAccesser
    {
        public static HttpResult HttpRequestNew(string url, string body, string method, string contentType,
            Dictionary<string, string> headers = null, int timeout = 5000, string token = "")
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.ContentType = contentType;
                // Timeout bounds getting the response and ReadWriteTimeout bounds streaming the
                // body; both default to 5000 ms.
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                if (!string.IsNullOrEmpty(token))
                {
                    // The token goes in as the raw Authorization value, with no scheme prefix
                    // added.
                    request.Headers["Authorization"] = token;
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        request.Headers[header.Key] = header.Value;
                    }
                }
                if (!string.IsNullOrEmpty(body))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    request.ContentLength = bytes.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                else if (method != "GET" && method != "HEAD")
                {
                    // A body-less request other than GET or HEAD still declares ContentLength 0,
                    // so it is sent with an explicit empty body.
                    request.ContentLength = 0;
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // A non-success status arrives as a WebException. Taking its Response lets the
                    // status and the error body reach ToResult instead of becoming -1. Failures
                    // with no response, such as timeouts, fall through to the outer catch.
                    response = (HttpWebResponse)ex.Response;
                }
                using (response)
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return ToResult((int)response.StatusCode, reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including a bad URL or a non-numeric envelope code in
                // ToResult, becomes code -1 with the message as data.
                return new HttpResult { code = -1, data = ex.Message };
            }
        }

        public static HttpResult HttpRequestWithHeader(string url, string body, string method, string contentType,
            int timeout, Dictionary<string, string> headers)
        {
            return HttpRequestNew(url, body, method, contentType, headers, timeout, "");
        }

        public static HttpResult HttpRequestNew_Userver(string url, string body, string method, string contentType,
            Dictionary<string, string> headers, int timeout, string token)
        {
            return HttpRequestNew(url, body, method, contentType, headers, timeout, token);
        }

        private static HttpResult ToResult(int status, string content)
        {
            // Only 200 maps to 0; for example, 201 or 204 comes back as code 201 or 204, which
            // ControlBase.SendURLData counts as DeviceError.
            int code = status == (int)HttpStatusCode.OK ? 0 : status;
            JObject reply = null;
            try
            {
                // A body that is not a JSON object, such as plain text or an array, leaves reply
                // null.
                reply = JToken.Parse(content) as JObject;
            }
            catch (Newtonsoft.Json.JsonException)
            {
            }
            if (reply == null || reply["code"] == null)
            {
                // Without a code field the raw body is the data; for example, "[1,2]" with HTTP
                // 200 gives code 0 and data "[1,2]".
                return new HttpResult { code = code, data = content };
            }
            JToken data = reply["data"];
            // The HTTP status takes precedence over the envelope code: HTTP 500 with {"code":0}
            // gives 500, and HTTP 200 with {"code":7} gives 7. The data is the JToken itself, or
            // null when it is absent or JSON null.
            return new HttpResult { code = code != 0 ? code : (int)reply["code"], data = data == null || data.Type == JTokenType.Null ? null : data };
        }
    }
}
