/*
 * Receipt payload fields: receipt id, user id and a sandbox flag.
 */
using UnityEngine;

public class RecieptAmazonPayload  {

	public string receiptId;

	public string userId;

	public bool isSandbox;
}
