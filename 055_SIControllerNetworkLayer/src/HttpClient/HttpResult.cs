namespace HttpClient
{
    /// <summary>
    /// A server's answer: code 0 is success (the code of the reply's {code, data, message}, or
    /// the HTTP status where the reply carries none, -1 when no reply came); data is the reply's
    /// data as JSON.
    /// </summary>
    public class HttpResult
    {
        public int code { get; set; }

        public object data { get; set; }
    }
}
