/*
 * Holds a receipt's store name and its still-encoded payload string.
 */
using UnityEngine;

public class RecieptAmazon  {

	public string Store;
	public string Payload;

}
