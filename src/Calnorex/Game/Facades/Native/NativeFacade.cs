/*
 * Shares a texture through the platform's native share dialog. Share encodes the texture as PNG,
 * writes it to a file under the persistent data path, looks up four localized texts for the given
 * group, and passes the file path and texts to NativeAccess.Share, whose async result it returns.
 * IsShareSupported reports whether NativeAccess supports sharing at all.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Calnorex.Commons.Facades;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Native;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Game.Facades.Native
{
    public class NativeFacade : BaseFacade
    {
        [Inject]
        private NativeAccess NativeAccess { get; set; }

        [Inject]
        private I18n I18n { get; set; }

        public bool IsShareSupported()
        {
            return this.NativeAccess.SupportsSharing;
        }

        /// <summary>
        /// Share <paramref name="texture"/>, using a share dialog prompt to the user. 
        /// The appearance of the share prompt may depend on the platform.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="groupKey"></param>
        /// <param name="replaceObject"></param>
        /// <returns></returns>
        public AsyncResult<bool> Share(Texture2D texture, string groupKey, Dictionary<string, object> replaceObject = null)
        {
            // The same file name is used on every call, so each share overwrites the previous
            // image.
            string textureFilename = Path.Combine(Application.persistentDataPath, "share.png");

            try
            {
                File.WriteAllBytes(textureFilename, texture.EncodeToPNG());
                this.log.Info("Share image saved in: " + textureFilename);
            }
            catch (Exception e)
            {
                this.log.Error("Cannot share image because cannot save file", e);
                // If the write fails, an already-failed result with code "expt" is returned and
                // the native dialog is never opened.
                return new AsyncResult<bool>("expt", e.Message);
            }

            string chooserTitle = this.GetText(groupKey, "ChooserTitle", replaceObject);
            string subject = this.GetText(groupKey, "Subject", replaceObject);
            string text = this.GetText(groupKey, "Text", replaceObject);
            string url = this.GetText(groupKey, "Url", replaceObject);

            return this.NativeAccess.Share(chooserTitle, subject, text, textureFilename, url);
        }

        private string GetText(string groupKey, string textKey, Dictionary<string, object> replaceObject = null)
        {
            // For groupKey "Win" and textKey "Subject" the key is "UI.Sharing.Win.Subject". A key
            // absent from I18n yields null rather than an error.
            string fullKey = string.Format("UI.Sharing.{0}.{1}", groupKey, textKey);
            return this.I18n.ContainKey(fullKey) ? this.I18n.GetText(fullKey, replaceObject) : null;
        }
    }
}
