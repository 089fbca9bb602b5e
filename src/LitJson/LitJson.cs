/*
 * Shared LitJson types: exporter, importer and wrapper-factory delegates, the IJsonWrapper
 * interface that acts as both a list and an ordered dictionary with typed getters and setters,
 * public token and value-type enums, and internal parser states. A second namespace adds three-way
 * status codes for Ixdalor calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace LitJson
{
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
	/// <summary>
	/// Non-generic, internal counterparts of the delegates above, working on object.
	/// </summary>
	delegate void ExporterFunc (object obj, JsonWriter writer);

	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
	delegate object ImporterFunc (object input);

	public delegate IJsonWrapper WrapperFactory();

	// Internal - used in daisy-chaining exporter/importer contexts
	public interface IJsonWrapper : IList, IOrderedDictionary {
		bool IsArray { get; }
		bool IsBoolean { get; }
		bool IsInt { get; }
		bool IsLong { get; }
		bool IsObject { get; }
		bool IsString { get; }
		bool IsFloat { get; }
		bool IsDouble { get; }

		bool GetBoolean ();
		int GetInt ();
		long GetLong ();
		JsonType GetJsonType ();
		string GetString ();
		float GetFloat ();
		double GetDouble ();

		void SetBoolean (bool val);
		void SetInt (int val);
		void SetLong (long val);
		void SetJsonType (JsonType type);
		void SetString (string val);
		void SetFloat (float val);
		void SetDouble (double val);
		
		string ToJson ();
		void ToJson (JsonWriter writer);
	}

	public enum JsonToken {
		None,

		ObjectStart,
		PropertyName,
		ObjectEnd,

		ArrayStart,
		ArrayEnd,

		Int,
		Long,
		Float,
		Double,

		String,

		Boolean,
		Null
	}

	public enum JsonType {
		None,

		Object,
		Array,
		String,
		Int,
		Long,
		Float,
		Double,
		Boolean
	}

	enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}

	struct PropertyMetadata {
		public bool   IsField;
		public Type   Type;
	}

	/// <summary>
	/// Values start at Char.MaxValue + 1, which is 65536, so every char from 0 to 65535 can stand
	/// as a token by itself without colliding with these names.
	/// </summary>
	internal enum ParserToken {
		// Parser Stuff
		None         = System.Char.MaxValue + 1,
		Number,
		True,
		False,
		Null,
		CharSeq,
		// Single char
		Char,
		Text,
		Object,
		ObjectPrime,
		Pair,
		PairRest,
		Array,
		ArrayPrime,
		Value,
		ValueRest,
		String,

		// Lexer Stuff
		End,
		Epsilon
	}
}

namespace Ixdalor
{
	/// <summary>
	/// Each status is success, error, or the user backing out by dismissing or cancelling.
	/// </summary>
	public enum DismissableAPIStatus {
		DismissableAPIStatusSuccess,
		DismissableAPIStatusError,
		DismissableAPIStatusDismiss
	}

	public enum CancelableAPIStatus {
		CancelableAPIStatusSuccess,
		CancelableAPIStatusError,
		CancelableAPIStatusCancel
	}
}
