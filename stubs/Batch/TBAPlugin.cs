// Stand-in for the Batch offers plugin (no server): offers come only when a test raises the delegates; codes go to TBAPlugin.RedeemHandler.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TBAPlugin
{
	// Set by the game; a test raises them to hand it an offer.
	public static Action<Batch.Offer> OnRedeemAutomaticOffer;
	public static Action<string> OnRedeemURLCodeFound;
	public static Action<string, Batch.Offer> OnRedeemURLSuccess;
	public static Action<string, Batch.FailReason, Batch.CodeErrorInfo> OnRedeemURLFailed;
	public static Action<List<Batch.Feature>> OnAutoRestore;

	// Test hook: code -> its offer, or null for an invalid code. Without it every code fails with a network error.
	public static Func<string, Batch.Offer> RedeemHandler;

	// Answers at once, inside the call (synchronous).
	public static void RedeemCode(string code, Batch.RedeemCodeSuccessHandler onSuccess, Batch.RedeemCodeFailedHandler onFailure)
	{
		Debug.Log("[Batch stand-in] RedeemCode " + code);
		if (RedeemHandler == null)
		{
			onFailure(code, Batch.FailReason.NETWORK_ERROR, new Batch.CodeErrorInfo(Batch.CodeErrorType.UNKNOWN));
			return;
		}
		Batch.Offer offer = RedeemHandler(code);
		if (offer == null)
		{
			onFailure(code, Batch.FailReason.INVALID_CODE, new Batch.CodeErrorInfo(Batch.CodeErrorType.NOT_FOUND));
		}
		else
		{
			onSuccess(code, offer);
		}
	}
}

namespace Batch
{
	public delegate void RedeemCodeSuccessHandler(string code, Offer offer);
	public delegate void RedeemCodeFailedHandler(string code, FailReason reason, CodeErrorInfo infos);

	public enum FailReason
	{
		NETWORK_ERROR,
		INVALID_CODE
	}

	public enum CodeErrorType
	{
		UNKNOWN,
		NOT_FOUND
	}

	public class CodeErrorInfo
	{
		public CodeErrorType Type;

		public CodeErrorInfo(CodeErrorType type)
		{
			Type = type;
		}
	}

	public class Offer
	{
		public string Reference;
		public List<Feature> Features = new List<Feature>();
		public List<Resource> Resources = new List<Resource>();
		public Dictionary<string, string> AdditionalParameters = new Dictionary<string, string>();
	}

	public class Feature
	{
		public string Reference;
	}

	public class Resource
	{
		public string Reference;
		public int Quantity;
	}
}
