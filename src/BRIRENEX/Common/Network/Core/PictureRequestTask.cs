using System;
using System.Collections;

using UnityEngine;

namespace BRIRENEX.Common.Network.Core
{
    /// <summary>
    /// Downloads one picture and hands the texture to the callback on a later frame. The task lives
    /// on the caller's object and removes itself when it is done; if that object is destroyed first,
    /// the callback is never called.
    /// </summary>
    public class PictureRequestTask : MonoBehaviour
    {
        /// <summary>
        /// The callback gets the texture, or null when the picture could not be downloaded. An
        /// optimized picture is compressed, which saves memory at some loss of quality.
        /// </summary>
        public void Send(string pictureUrl, Action<Texture2D> callbackAction, bool isToOptimizePicture)
        {
            StartCoroutine(DownloadPicture(pictureUrl, callbackAction, isToOptimizePicture));
        }

        private IEnumerator DownloadPicture(string pictureUrl, Action<Texture2D> callbackAction, bool isToOptimizePicture)
        {
            Texture2D texture = null;

            WWW www = null;
            try
            {
                www = new WWW(pictureUrl);
            }
            catch (Exception e)
            {
                Debug.LogWarning(string.Format("Picture {0} could not be requested: {1}", pictureUrl, e.Message));
            }

            if (www != null)
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    texture = www.texture;

                    if (isToOptimizePicture && texture != null)
                    {
                        texture.Compress(false);
                    }
                }
                else
                {
                    Debug.LogWarning(string.Format("Picture {0} could not be downloaded: {1}", pictureUrl, www.error));
                }

                www.Dispose();
            }

            Destroy(this);

            if (callbackAction != null)
            {
                callbackAction(texture);
            }
        }
    }
}
