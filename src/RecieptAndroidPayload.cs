/*
 * The inner receipt payload; its json and signature go to PlayFab's Google Play validation.
 */
using UnityEngine;

public class RecieptAndroidPayload  {

    public string json;

    public string signature;
}
