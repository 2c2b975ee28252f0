// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels): sign-in, title data from a file (env PLAYFAB_TITLE_DATA) and receipt checks, answered on the next frame (as a web request's answer comes later) without a network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum WebRequestType { UnityWww, HttpWebRequest, UnityWebRequest }

    public static class PlayFabSettings
    {
        public static string TitleId;
        public static WebRequestType RequestType = WebRequestType.UnityWww;
        public static int RequestTimeout = 2000;
        public static bool RequestKeepAlive = true;
        public static bool CompressApiData = true;
    }

    public enum PlayFabErrorCode { Success = 0, Unknown = 1, ServiceUnavailable = 1123, InvalidParams = 1000, InvalidReceipt = 1080, ReceiptAlreadyUsed = 1081, ReceiptCancelled = 1082 }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public object CustomData;
    }

    public static class PlayFabClientAPI
    {
        static readonly HashSet<string> usedReceipts = new HashSet<string>();

        // The answer reaches the caller on a later frame, never inside the call that asked for it.
        static void Later(Action answer)
        {
            UnityStandIn.Engine.later.Add(answer);
        }

        static bool Offline(string call, Action<PlayFabError> errorCallback, object customData)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable) return false;
            Fail(call, errorCallback, PlayFabErrorCode.ServiceUnavailable, "no network", customData, 0);
            return true;
        }

        static void Fail(string call, Action<PlayFabError> errorCallback, PlayFabErrorCode code, string message, object customData, int http = 400)
        {
            Debug.Log("PlayFab: " + call + " failed: " + code);
            if (errorCallback != null) Later(() => errorCallback(new PlayFabError { HttpCode = http, Error = code, ErrorMessage = message, CustomData = customData }));
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (Offline("LoginWithCustomID", errorCallback, customData)) return;
            if (request == null || string.IsNullOrEmpty(request.CustomId))
            {
                Fail("LoginWithCustomID", errorCallback, PlayFabErrorCode.InvalidParams, "CustomId is required", customData);
                return;
            }
            // The PlayFabId here is a hash of the title and custom id, so one pair always gets one
            // id, and CreateAccount is ignored; PlayFab itself answers AccountNotFound for an
            // unknown id unless CreateAccount is true.
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes((request.TitleId ?? PlayFabSettings.TitleId) + "/" + request.CustomId));
            string id = Convert.ToHexString(hash, 0, 8);
            Debug.Log("PlayFab: LoginWithCustomID ok");
            if (resultCallback != null) Later(() => resultCallback(new LoginResult { PlayFabId = id, SessionTicket = id + "-session", CustomData = customData }));
        }

        // Title data: the flat JSON object (key -> string) in the file named by env PLAYFAB_TITLE_DATA; none without it.
        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (Offline("GetTitleData", errorCallback, customData)) return;
            var data = new Dictionary<string, string>();
            string path = Environment.GetEnvironmentVariable("PLAYFAB_TITLE_DATA");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                try
                {
                    using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                        foreach (var p in doc.RootElement.EnumerateObject())
                            data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                }
                catch (Exception e)
                {
                    Fail("GetTitleData", errorCallback, PlayFabErrorCode.Unknown, "title data file unreadable: " + e.Message, customData, 500);
                    return;
                }
            }
            Debug.Log("PlayFab: GetTitleData ok (" + data.Count + " keys)");
            if (resultCallback != null) Later(() => resultCallback(new GetTitleDataResult { Data = data, CustomData = customData }));
        }

        // A receipt with its signature passes once; the same receipt again is ReceiptAlreadyUsed; a missing part is InvalidReceipt.
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            const string call = "ValidateGooglePlayPurchase";
            if (Offline(call, errorCallback, customData)) return;
            if (request == null || string.IsNullOrEmpty(request.ReceiptJson) || string.IsNullOrEmpty(request.Signature))
            {
                Fail(call, errorCallback, PlayFabErrorCode.InvalidReceipt, "receipt or signature missing", customData);
                return;
            }
            // The signature is never verified, so any non-empty one passes, and used receipts are
            // remembered only in memory for this run; PlayFab checks the signature against the
            // title's Google Play key.
            if (!usedReceipts.Add(request.ReceiptJson))
            {
                Fail(call, errorCallback, PlayFabErrorCode.ReceiptAlreadyUsed, "receipt already used", customData);
                return;
            }
            Debug.Log("PlayFab: ValidateGooglePlayPurchase ok");
            if (resultCallback != null) Later(() => resultCallback(new ValidateGooglePlayPurchaseResult { CustomData = customData }));
        }
    }
}

namespace PlayFab.ClientModels
{
    public class PlayFabResultCommon { public object CustomData; }

    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
    }

    public class UserAccountInfo { public string PlayFabId; }

    public class GetPlayerCombinedInfoResultPayload { public UserAccountInfo AccountInfo; }

    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public string SessionTicket;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetTitleDataRequest { }

    public class GetTitleDataResult : PlayFabResultCommon { public Dictionary<string, string> Data; }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
        public string CurrencyCode;
        public uint? PurchasePrice;
    }

    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon { }
}
