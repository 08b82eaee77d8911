using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Talrotro.SmartClient.Hosting.ConnectionCheck
{
    public sealed class WebExceptionResponseText
    {
        private WebExceptionResponseText()
        { }

        #region Static Methods
        /// <summary>
        /// Attempt to get the text of the response from the passed Exception.
        /// The search the entire exception chain until a WebException is found, and
        /// return the response text from its Response member
        /// </summary>
        /// <param name="x">The Exception</param>
        /// <param name="MaxSize">Set a maximum size of the result.
        /// Normally I'd just limit the response text to some number of bytes,
        /// but for our purposes, it is helpful to have the entire sdstatus.</param>
        /// <returns>The text of the WebResponse if found, else String.Empty</returns>
        public static string GetResponseText(Exception x, int MaxSize)
        {
            WebException wx = null;
            int loopTerminator = 0;

            // Walks outward-in: the first WebException found, outermost first, wins even if a
            // deeper one also carries a response.
            while (null != x && null == wx)
            {
                // Paranoia: don't allow a crazy runaway loop
                // 100 is WAY more than we need or expect for something this simple.
                // If by some chance we encounter some exception chain longer than this,
                // maybe we're looking at the wrong place anyhow.
                if (++loopTerminator > 100)
                    break;

                wx = x as WebException;
                x = x.InnerException;
            }

            if (null == wx) return "";

            // Returns "" when no WebException is in the chain or its Response is null; MaxSize is
            // passed straight to the reader below.
            return GetLimitedResponseText(wx.Response, MaxSize);
        }

        /// <summary>
        /// Attempt to return a text string from the given WebResponse
        /// </summary>
        /// <param name="response"></param>
        /// <param name="MaxSize">Set a maximum size of the result.
        /// Normally I'd just limit the response text to some number of bytes,
        /// but for our purposes, it is helpful to have the entire sdstatus.
        /// </param>
        /// <returns></returns>
        private static string GetLimitedResponseText(WebResponse response, int MaxSize)
        {
            if (null == response) return "";

            string sResponse = "";
            try
            {
                // Disposing the stream also releases the connection held by the WebResponse.
                Stream responseStream = response.GetResponseStream();

                // make sure we only do one try-catch.
                using (responseStream)
                using (TextReader readStream = new StreamReader(responseStream))
                {
                    // A negative MaxSize throws here, and the catch turns it into "".
                    char[] cArr = new char[MaxSize];
                    char[] resultSetTerminator = new char[] { '\n', '-', '-', 'C', 'U', 'T', '-', '-' };
                    int len = readStream.ReadBlock(cArr, 0, MaxSize);

                    // ReadBlock fills the buffer completely only when the response held at least
                    // MaxSize chars, so a full buffer is treated as truncated.
                    if (len > MaxSize - 1)
                    {
                        len = MaxSize;
                        // The last 8 chars of a truncated result are overwritten with "\n--CUT--".
                        // With MaxSize 100, chars 92 to 99 become the marker, so MaxSize must be
                        // at least 8 or CopyTo throws, and that is swallowed below.
                        resultSetTerminator.CopyTo(cArr, MaxSize - resultSetTerminator.Length);
                    }

                    sResponse = new string(cArr, 0, len);

                }
            }
            catch { /* ignore */ }

            return sResponse;
        }
        #endregion // Static Methods
    }
}
