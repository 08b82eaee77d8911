/*
 * A version request value and a helper that matches image requests with their asynchronous
 * replies. GetImageByIdHelper keeps one pending callback per correlation id:
 * RegisterProcessImageByIdCallback stores it, and ProcessImageById checks the reply against it,
 * removes the entry and runs the callback on the thread pool.
 */
using System;
using System.Diagnostics;

namespace Talrotro.SmartClient.Util
{
    public struct ForcedVersion
    {
        readonly string _version;
        readonly bool _isLatestPreferred;

        /// <summary>
        /// Backs Null: no version, with IsLatestPreferred set to false.
        /// </summary>
        static readonly ForcedVersion _null = new ForcedVersion(null, false);

        public ForcedVersion(string version, bool isLatestPreferred)
        {
            _version = version;
            _isLatestPreferred = isLatestPreferred;
        }

        public static ForcedVersion Null { get { return _null; } }

        public string Version { get { return _version; } }
        public bool IsLatestPreferred { get { return _isLatestPreferred; } }
    }

    public class GetImageByIdHelper
    {
        private class GetImageData
        {
            public GetImageData(uint imageId, InternalScGetImageEventHandler handler)
            {
                this.ImageId = imageId;
                this.Handler = handler;
            }

            public uint ImageId { get; private set; }
            public InternalScGetImageEventHandler Handler { get; private set; }
    
        }

        private readonly System.Collections.Hashtable _getImageHandlers;

        public GetImageByIdHelper()
        {
            // A synchronized table, with explicit locks on SyncRoot below, so that each
            // check-then-add and check-then-remove runs as a single step.
            _getImageHandlers = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
        }

        public void RegisterProcessImageByIdCallback(uint imageId, uint correlationId, InternalScGetImageEventHandler callback)
        {
            if(callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            try
            {
                lock(_getImageHandlers.SyncRoot)
                {
                    // Registering a second time under a pending correlation id throws; only a
                    // matching ProcessImageById frees the id.
                    if(_getImageHandlers.ContainsKey(correlationId))
                    {
                        throw new ArgumentException("Duplicate correlation Ids are not allowed.", "correlationId");
                    }
                    _getImageHandlers[correlationId] = new GetImageData(imageId, callback);
                }
            }
            catch(Exception ex)
            {
                // The failure is logged here and is still rethrown to the caller.
                Logger.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// A reply with an unknown correlation id does nothing. For example, after image 7 is
        /// registered under id 42, a reply (8, 42) logs an error and leaves the entry pending, a
        /// reply (7, 42) removes it and runs the callback, and a later (7, 42) finds nothing.
        /// </summary>
        public void ProcessImageById(uint imageId, uint correlationId, string imagePath, string errorMessage)
        {
            GetImageData data;

            try
            {
                Trace.WriteLine(string.Format("Received Image Path in Application Host id:{0} corr:{1} path:{2}", imageId, correlationId, imagePath));
                data = null;

                lock(_getImageHandlers.SyncRoot)
                {
                    if(_getImageHandlers.ContainsKey(correlationId))
                    {
                        data = (GetImageData)(_getImageHandlers[correlationId]);

                        // On a mismatch the registration stays in place, so the correct reply can
                        // still complete it.
                        if(imageId != data.ImageId)
                        {
                            Logger.WriteLine(ILoggingLevel.ERROR, "Expected image id {0}, got {1}", data.ImageId, imageId);
                            data = null;
                        }
                        else
                        {
                            _getImageHandlers.Remove(correlationId);
                        }
                    }
                }

                //
                // Make sure that we're not holding up a thread that's coming in from
                // ScGetImageByid.  We're holding a DapiApiTags lock here, and it's 
                // crucial that we release it as soon as possible if there's someone else
                // waiting for it.
                if(data != null)
                {
                    // The callback runs on a pool thread after the lock has been released, so
                    // exceptions it throws are not caught by this method's handler.
                    System.Threading.ThreadPool.QueueUserWorkItem(
                        state =>
                        data.Handler(imageId, correlationId, imagePath, errorMessage)
                        );
                }
            }
            catch(Exception ex)
            {
                Logger.LogException(ex);
                throw;
            }
        }
    }
}
