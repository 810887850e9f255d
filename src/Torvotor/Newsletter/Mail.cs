/*
 * Sends an email address to a newsletter endpoint as a blocking form POST and logs the response
 * body.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

namespace Torvotor.Newsletter
{
    public class Mail
    {
        public const string IP = "http://newsletter.example/newsletter/facebook-sign";
        private const string NAME = "pl.torvotor.relaxingmusicromanticpiano";

        public static bool sendRequest(string email)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(IP);
            // The address is percent-escaped, with null sent as empty, which keeps the body
            // ASCII-safe for the encoding below.
            string format = "email=" + Uri.EscapeDataString(email ?? string.Empty);
            format = format + "&name=" + NAME;
            byte[] bytes = Encoding.ASCII.GetBytes(format);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = bytes.Length;

            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            string end = (new StreamReader(response.GetResponseStream())).ReadToEnd();
            Debug.Log("Newsletter: " + end);
            // Returns true whenever no exception occurs; network or HTTP errors thrown by
            // GetResponse propagate to the caller.
            return true;
        }
    }
}
