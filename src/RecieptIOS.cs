/*
 * A receipt whose Payload is returned unchanged by IAPController's GetRecieptIOS.
 */
using UnityEngine;

public class RecieptIOS  {
	public string Store;
	public string Payload;
}
