using UnityEngine;
using Ixdalor;

namespace Ixdalor
{
	//Error codes used in BankCallback delegate call
	public enum BankError
	{
		/// <summary>
		/// Values start at 40001 so they do not clash with the analytics and common error ranges.
		/// </summary>
		InvalidStateTransition	= 40001,	//Received state tansition that was not allowed 
		DeadTransaction			= 40002,	//State Transition occured on Transaction that has completed or errored out already
		GetItemFail				= 40003,	//Server likely never sent a response
		PurchaseFail			= 40004,	//Server rejected charging user
		CreditFail				= 40005,	//Server rejected crediting server
		TransactionAlreadyOpen	= 40006,	//User had an open transaction that needs to finish first
		ProcessFail				= 40007,	//Game Server did not get back to us
		InvalidCredentials		= 40008,	//Credentials or required additional data is missing/invalid
		/// <summary>
		/// Covers HTTP error responses from the server.
		/// </summary>
		UnkownError				= 40009,	//Server responded with a HTTP err
		PaymentCancelled		= 40010,	//Payment was cancelled prior to charging
		PaymentInvalid			= 40011,	//Invalid Payment Token
		PaymentNotAllowed		= 40012		//User does not have the ability to charge their Bank
	}
}
