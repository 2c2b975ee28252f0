/*
 * The outer receipt read by JsonUtility in IAPController; its Payload holds further JSON.
 */
using UnityEngine;

public class RecieptAndroid  {
	public string Store;
	public string Payload;
}
