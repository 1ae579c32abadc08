/*
 * Extends WebClient so that every request it builds gets a configurable timeout (5000 ms by
 * default) for both connecting and reading/writing, uses keep-alive, and uses one shared cookie
 * container.
 */
using System;
using System.Net;

namespace SELTALIO.Win
{
    public class DPTWebClient:WebClient
    {
        /// <summary>
        /// Static, so every instance in the process sends and stores the same cookies.
        /// </summary>
        private static CookieContainer _CookieContainer = new CookieContainer();
        private int _timeout = 5000; 
        public int TimeOut
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)base.GetWebRequest(address);
            myHttpWebRequest.Timeout = this.TimeOut;
            myHttpWebRequest.ReadWriteTimeout = this.TimeOut;
            myHttpWebRequest.KeepAlive = true;
            myHttpWebRequest.CookieContainer = _CookieContainer;
            return myHttpWebRequest;
        }
    }
}
