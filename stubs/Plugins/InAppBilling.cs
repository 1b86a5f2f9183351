// A stand-in for the store's billing plug-in; the store itself is not rebuilt.
// It answers unpaid: a bought id comes back among the failed ids. Only a test's own call to AcceptNextPurchase
// makes the next purchase succeed.
using System;
using System.Collections.Generic;

public static class InAppBilling
{
	static readonly List<string> successful = new List<string>();
	static readonly List<string> failed = new List<string>();
	static bool acceptNext;

	public static void AcceptNextPurchase() { acceptNext = true; }

	public static void Init() { }

	public static bool Buy(string productId)
	{
		Console.WriteLine("store: buy " + productId);
		successful.Remove(productId);
		failed.Remove(productId);
		(acceptNext ? successful : failed).Add(productId);
		acceptNext = false;
		return true;
	}

	public static string[] getSuccessfulIds() { return successful.ToArray(); }

	public static string[] getFailedIds() { return failed.ToArray(); }
}
