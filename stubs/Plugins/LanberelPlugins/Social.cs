// Stands in for LanberelPlugins (the app's native bridge: channel, version, WeChat sign-in and share, splash ad, QR codes).
// getEncryptData: the text's UTF-8 bytes in base64 (the game-server stand-in decodes base64 back to the JSON text).
// Settings: ARCADE_CHANNEL (channel, default "official"), ARCADE_VERSION_CODE (app version code, default 1).
using System;
using System.IO;
using System.Text;
using QRCoder;
using UnityEngine;

namespace LanberelPlugins
{
    public enum Platform
    {
        WEIXIN
    }

    public static class Social
    {
        /// <summary>
        /// The app's WeChat appid, handed back with each authorization code.
        /// </summary>
        private const string WeixinAppId = "wx6a1d0c5e3b7f2948";

        private static string channel;
        private static int versionCode;

        public static void Init()
        {
            channel = Environment.GetEnvironmentVariable("ARCADE_CHANNEL");
            if (string.IsNullOrEmpty(channel))
            {
                channel = "official";
            }
            if (!int.TryParse(Environment.GetEnvironmentVariable("ARCADE_VERSION_CODE"), out versionCode))
            {
                versionCode = 1;
            }
            Debug.Log($"LanberelPlugins: initialized, channel {channel}, version code {versionCode}");
        }

        public static string getAppChannel()
        {
            if (channel == null)
            {
                Init();
            }
            return channel;
        }

        public static int getAppVersionCode()
        {
            if (channel == null)
            {
                Init();
            }
            return versionCode;
        }

        /// <summary>
        /// Shows the splash ad of the placement the server gave (PlayerPrefs "SplashADCode") until it closes.
        /// </summary>
        public static void OpenSplash()
        {
            string placementId = PlayerPrefs.GetString("SplashADCode", "");
            Debug.Log($"LanberelPlugins: splash ad [{placementId}] shown");
            Debug.Log($"LanberelPlugins: splash ad [{placementId}] closed");
        }

        /// <summary>
        /// The user grants the sign-in: answers a fresh one-time authorization code and the app's appid.
        /// </summary>
        public static void Authorize(Platform platform, Action<string, string> callback)
        {
            string code = Guid.NewGuid().ToString("N");
            Debug.Log($"LanberelPlugins: {platform} authorization granted, code {code}");
            callback(code, WeixinAppId);
        }

        public static string getEncryptData(string data)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }

        /// <summary>
        /// The QR code image of text: a sprite named after the text (art is a blank placeholder in the engine stand-in).
        /// </summary>
        public static Sprite GetQRCodeImage(int width, int height, string text)
        {
            return new Sprite { name = text };
        }

        /// <summary>
        /// Shares url to WeChat: scene 0 a chat, 1 the moments.
        /// </summary>
        public static void QrcodeShare(int scene, string url, Action<bool> callback)
        {
            Debug.Log("LanberelPlugins: shared " + url + " to WeChat " + (scene == 0 ? "chat" : "moments"));
            callback?.Invoke(true);
        }

        /// <summary>
        /// Saves the QR code of url as a PNG under Application.persistentDataPath.
        /// </summary>
        public static void QrcodeSave(string url, Action<bool> callback)
        {
            string path = Path.Combine(Application.persistentDataPath, $"QRCode_{DateTime.Now:yyyyMMddHHmmss}.png");
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                using (QRCodeData data = new QRCodeGenerator().CreateQrCode(url, QRCodeGenerator.ECCLevel.M))
                {
                    File.WriteAllBytes(path, new PngByteQRCode(data).GetGraphic(10));
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.Log("LanberelPlugins: QR code not saved: " + e.Message);
                callback(false);
                return;
            }
            Debug.Log("LanberelPlugins: QR code of " + url + " saved to " + path);
            callback(true);
        }
    }
}
