/*
 * Uploads image bytes as base64 through the shared request behaviour and gives the caller a URL
 * made from the server address and the response body. Only one save can wait on a callback at a
 * time. ClearCallback drops that callback and marks the uploads still in flight so their answers
 * are skipped.
 */
using System;
using UnityEngine;
using SimpleJSON;

namespace Social
{
    public static class SNPhotoSaver
    {
        private const string FILE_NAME = "temp_photo.png";
        
        private static Action<string> sOnPhotoSaved;
        /// <summary>
        /// Uploads sent and not answered yet, and how many of them had their callback cleared; as
        /// answers come in the order of the uploads, those answers come first and are dropped.
        /// </summary>
        private static int sUploadsInProgress;
        private static int sClearedUploads;
        
        public static void Save(byte[] data, Action<string> onPhotoSaved)
        {
            // While a callback is waiting, the new caller gets null at once and the pending save
            // goes on unchanged.
            if (sOnPhotoSaved != null)
            {
                Debug.LogError("[SNPhotoSaver] saving is already in progress");
                onPhotoSaved(null);
                return;
            }
            
            sOnPhotoSaved = onPhotoSaved;
            SaveData(data);
        }
        
        public static void ClearCallback()
        {
            // For example, with two uploads in flight the next two answers are dropped, even if
            // Save is called again meanwhile.
            sClearedUploads = sUploadsInProgress;
            sOnPhotoSaved = null;
        }
        
        private static void SaveData(byte[] data)
        {
            SingletonBehaviour<RequestBehaviour>.instance.SetHandler(
                RequestBehaviour.Requests.uploadImage, OnScreenshotUploaded);
            
            string screenshotData = Convert.ToBase64String(data);
            // Counted before sending so that each answer's decrement matches one upload.
            sUploadsInProgress++;
            
            SingletonBehaviour<RequestBehaviour>.instance.Send(
                RequestBehaviour.Requests.uploadImage,
                null,
                screenshotData);
        }
        
        private static void OnScreenshotUploaded(JSONNode json)
        {
            sUploadsInProgress--;
            if (sClearedUploads > 0)
            {
                sClearedUploads--;
                return;
            }
            // The URL is the server address followed by the string in the response's "body" field.
            string picture = Communication.RequestURL.serverURL + (string)json["body"];
            
            CallComplete(picture);
            
            // The handler is registered again before every send, so removing it here only lasts
            // until the next Save.
            SingletonBehaviour<RequestBehaviour>.instance.SetHandler(
                RequestBehaviour.Requests.uploadImage, null);
        }

        private static RequestBehaviour.RequestHandler fp;

        private static void CallComplete(string picture)
        {
            // The callback is cleared after it runs, which lets a new Save start; with no callback
            // the URL is discarded.
            if (sOnPhotoSaved != null)
            {
                sOnPhotoSaved(picture);
                sOnPhotoSaved = null;
            }
        }
    }
}
