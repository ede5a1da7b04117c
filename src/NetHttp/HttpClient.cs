/*
 * Reports game events to a server as HTTP GET query strings and provides synchronous GET and POST
 * helpers. LogEnter and LogRecharge share a lazily cached id from the first network interface,
 * join it with the fixed key=value fields and send through Get. Get and Post configure the request
 * through init_Request, block until the response body is read as a string, and return null on any
 * exception.
 */
using UnityEngine;
using System.IO;
using System.Net;
using System.Text;
using System.Net.NetworkInformation;

namespace NetHttp
{
    class HttpClient
    {
        public static string GameName = "GameName=WZYXDLD";   //游戏名称
        public static string channel = "channel=AYX";   //渠道
        public static string version = "version=1.0";   //游戏版本
        public static string serverURL = "http://203.0.113.10:8012?";   //游戏服务器地址
        /// <summary>
        /// Empty means not yet looked up; with no interfaces it stays empty, user is sent blank and
        /// the lookup repeats next call.
        /// </summary>
        private static string netID = string.Empty;
        public HttpClient()
        {
            
        }
        public static string LogEnter()
        {
            if (netID.Length == 0)
            {
                NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();
                if (nis.Length > 0)
                {
                    netID = nis[0].Id;
                }
            }
            string strHttpHeader = string.Empty;
            string strStatus = string.Empty;
            // serverURL already ends in ? and each static field already holds key=value, giving
            // serverURL + type=start&user=<id>&GameName=...&channel=...&version=...
            return Get(serverURL + "type=start" + "&user=" + netID + "&" + GameName + "&" + channel + "&" + version, ref strHttpHeader, ref strStatus);
        }

        public static string LogRecharge(string ItemID, string RMB)
        {
            if (netID.Length == 0)
            {
                NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();
                if (nis.Length > 0)
                {
                    netID = nis[0].Id;
                }
            }
            string strHttpHeader = string.Empty;
            string strStatus = string.Empty;
            // ItemID and RMB are concatenated unencoded, so callers must pass values without &, =
            // or spaces.
            return Get(serverURL + "type=buy" + "&user=" + netID + "&" + GameName + "&" + channel + "&" + version + "&item=" + ItemID + "&rmb=" + RMB, ref strHttpHeader, ref strStatus);
        }

        private static void init_Request(ref HttpWebRequest request)
        {
            request.Accept = "text/json,*/*;q=0.5";
            request.Headers.Add("Accept-Charset", "utf-8;q=0.7,*;q=0.7");
            request.Headers.Add("Accept-Encoding", "gzip, deflate, x-gzip, identity; q=0.9");
            request.AutomaticDecompression = DecompressionMethods.GZip;
            // Timeout is in milliseconds; after one second GetResponse throws a WebException,
            // which Get and Post turn into null.
            request.Timeout = 1000;
        }
        public static string Get(string url, ref string HttpHeader, ref string status)
        {
            try
            {
                // A malformed URL throws, and a non-HTTP scheme either throws or makes the cast
                // null; both paths end in null.
                HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;

                if (httpWebRequest != null)
                {
                    string ret = null;

                    init_Request(ref httpWebRequest);

                    using (WebResponse response = httpWebRequest.GetResponse())
                    {
                        // HttpHeader is written only when a response arrives; on failure the
                        // caller's value is left as it was.
                        HttpHeader = response.Headers.ToString();

                        using (StreamReader _responseStream = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                        {
                            ret = _responseStream.ReadToEnd();
                        }
                    }

                    return ret;
                }
            }
            catch { }
            return null;
        }

        public static string Post(string url, string data)
        {
            try
            {
                HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                if (httpWebRequest != null)
                {
                    string ret = null;

                    init_Request(ref httpWebRequest);

                    httpWebRequest.Method = "POST";
                    // The body is sent without waiting for a 100 Continue reply.
                    httpWebRequest.ServicePoint.Expect100Continue = false;

                    httpWebRequest.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
                    // ContentLength counts UTF-8 bytes, not characters: a=é is 3 characters but 4
                    // bytes; it and Method must be set before GetRequestStream.
                    httpWebRequest.ContentLength = bytes.Length;
                    using (Stream outputStream = httpWebRequest.GetRequestStream())
                    {
                        outputStream.Write(bytes, 0, bytes.Length);
                    }
                    using (WebResponse response = httpWebRequest.GetResponse())
                    {
                        using (StreamReader _responseStream = new StreamReader(response.GetResponseStream()))
                        {
                            ret = _responseStream.ReadToEnd();
                        }
                    }

                    return ret;
                }
            }
            catch { }
            return null;
        }

    }
}
