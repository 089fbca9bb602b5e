/*
 * Builds a ThriftTestRequest whose aggregate field and every collection carry copies of one fixed
 * SimpleTypes value: empty, one-item and five-item lists, sets, string-keyed maps and int-keyed
 * maps. It then checks a ThriftTestResponse for the same shape. MakeSimpleTypes and
 * VerifySimpleTypes hold the same constants twice, so a value changed in one must change in the
 * other or every verification fails. Checks go through Assert.True, one assertion per count and
 * per field.
 */
#define ASSERT

using System;
using System.Collections.Generic;
using ThriftProtocol;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Collections;
using BridaFen;

public class ThriftTest
{
	public ThriftTest()
	{
	}

	public static ThriftTestRequest MakeThriftTestRequest()
	{
		// Every element is a separate object from its own MakeSimpleTypes call, with equal field
		// values.
		ThriftTestRequest m = new ThriftTestRequest();

		m.Aggregated = MakeSimpleTypes();

		m.ListEmpty = new List<SimpleTypes>();

		m.ListOfOne = new List<SimpleTypes>();
		m.ListOfFive = new List<SimpleTypes>();
		m.ListOfOne.Add(MakeSimpleTypes());
		m.ListOfFive.Add(MakeSimpleTypes());
		m.ListOfFive.Add(MakeSimpleTypes());
		m.ListOfFive.Add(MakeSimpleTypes());
		m.ListOfFive.Add(MakeSimpleTypes());
		m.ListOfFive.Add(MakeSimpleTypes());

		m.SetEmpty = new THashSet<SimpleTypes>();

		// All five values added here are identical, so SetOfFive reaches five entries only if
		// THashSet treats separate SimpleTypes objects as distinct; the response check expects
		// exactly five.
		m.SetOfOne = new THashSet<SimpleTypes>();
		m.SetOfFive = new THashSet<SimpleTypes>();
		m.SetOfOne.Add(MakeSimpleTypes());
		m.SetOfFive.Add(MakeSimpleTypes());
		m.SetOfFive.Add(MakeSimpleTypes());
		m.SetOfFive.Add(MakeSimpleTypes());
		m.SetOfFive.Add(MakeSimpleTypes());
		m.SetOfFive.Add(MakeSimpleTypes());

		m.MapStringEmpty = new Dictionary<string, SimpleTypes>();

		// Dictionary.Add throws on a repeated key, so each key here must be unique;
		// VerifyThriftTestResponse looks up exactly these keys, so renaming one means renaming it
		// there too.
		m.MapStringOfOne = new Dictionary<string, SimpleTypes>();
		m.MapStringOfFive = new Dictionary<string, SimpleTypes>();
		m.MapStringOfOne.Add("one", MakeSimpleTypes());
		m.MapStringOfFive.Add("one", MakeSimpleTypes());
		m.MapStringOfFive.Add("two", MakeSimpleTypes());
		m.MapStringOfFive.Add("three", MakeSimpleTypes());
		m.MapStringOfFive.Add("four", MakeSimpleTypes());
		m.MapStringOfFive.Add("five", MakeSimpleTypes());

		m.Mapi32Empty = new Dictionary<int, SimpleTypes>();

		m.Mapi32OfOne = new Dictionary<int, SimpleTypes>();
		m.Mapi32OfFive = new Dictionary<int, SimpleTypes>();
		m.Mapi32OfOne.Add(1, MakeSimpleTypes());
		m.Mapi32OfFive.Add(1, MakeSimpleTypes());
		m.Mapi32OfFive.Add(2, MakeSimpleTypes());
		m.Mapi32OfFive.Add(3, MakeSimpleTypes());
		m.Mapi32OfFive.Add(4, MakeSimpleTypes());
		m.Mapi32OfFive.Add(5, MakeSimpleTypes());
		
		return m;
	}

	/// <summary>
	/// Checks only sizes and the constant field values, not that the response matches a particular
	/// request; lists and sets are walked in full, while maps are read by the fixed keys one to
	/// five.
	/// </summary>
	public static void VerifyThriftTestResponse(ThriftTestResponse m)
	{
		VerifySimpleTypes(m.Aggregated);

		Assert.True(m.ListEmpty.Count == 0);

		Assert.True(m.ListOfOne.Count == 1);
		Assert.True(m.ListOfFive.Count == 5);
		foreach (SimpleTypes i in m.ListOfOne) {
			VerifySimpleTypes(i);
		}
		foreach (SimpleTypes i in m.ListOfFive) {
			VerifySimpleTypes(i);
		}

		Assert.True(m.SetEmpty.Count == 0);

		Assert.True(m.SetOfOne.Count == 1);
		Assert.True(m.SetOfFive.Count == 5);
		foreach (SimpleTypes i in m.SetOfOne) {
			VerifySimpleTypes(i);
		}
		foreach (SimpleTypes i in m.SetOfFive) {
			VerifySimpleTypes(i);
		}

		Assert.True(m.MapStringEmpty.Count == 0);

		Assert.True(m.MapStringOfOne.Count == 1);
		Assert.True(m.MapStringOfFive.Count == 5);
		VerifySimpleTypes(m.MapStringOfOne["one"]);
		VerifySimpleTypes(m.MapStringOfFive["one"]);
		VerifySimpleTypes(m.MapStringOfFive["two"]);
		VerifySimpleTypes(m.MapStringOfFive["three"]);
		VerifySimpleTypes(m.MapStringOfFive["four"]);
		VerifySimpleTypes(m.MapStringOfFive["five"]);

		Assert.True(m.Mapi32Empty.Count == 0);

		Assert.True(m.Mapi32OfOne.Count == 1);
		Assert.True(m.Mapi32OfFive.Count == 5);
		VerifySimpleTypes(m.Mapi32OfOne[1]);
		VerifySimpleTypes(m.Mapi32OfFive[1]);
		VerifySimpleTypes(m.Mapi32OfFive[2]);
		VerifySimpleTypes(m.Mapi32OfFive[3]);
		VerifySimpleTypes(m.Mapi32OfFive[4]);
		VerifySimpleTypes(m.Mapi32OfFive[5]);
	}

	/// <summary>
	/// Writes each field on its own debug line, in the same order in which MakeSimpleTypes sets
	/// them.
	/// </summary>
	private static void LogSimpleTypes(SimpleTypes t)
	{
		Log.Debug("BoolTrue: " + t.BoolTrue);
		Log.Debug("BoolFalse: " + t.BoolFalse);
		Log.Debug("I16Zero: " + t.I16Zero);
		Log.Debug("I16PosHuge: " + t.I16PosHuge);
		Log.Debug("I16NegHuge: " + t.I16NegHuge);
		Log.Debug("I32Zero: " + t.I32Zero);
		Log.Debug("I32PosHuge: " + t.I32PosHuge);
		Log.Debug("I32NegHuge: " + t.I32NegHuge);
		Log.Debug("I64Zero: " + t.I64Zero);
		Log.Debug("I64PosHuge: " + t.I64PosHuge);
		Log.Debug("I64NegHuge: " + t.I64NegHuge);
		Log.Debug("DoubleZero: " + t.DoubleZero);
		Log.Debug("DoublePosOneThird: " + t.DoublePosOneThird);
		Log.Debug("DoubleNegOneThird: " + t.DoubleNegOneThird);
		Log.Debug("DoublePosHuge: " + t.DoublePosHuge);
		Log.Debug("DoubleNegHuge: " + t.DoubleNegHuge);
		Log.Debug("StringEmpty: " + t.StringEmpty);
		Log.Debug("StringFooBar: " + t.StringFooBar);
	}

	private static SimpleTypes MakeSimpleTypes()
	{
		// 9007199254740991 is 2^53 − 1, the largest integer up to which an IEEE 754 double holds
		// every integer exactly, so the 64-bit and double values keep their exact value through a
		// double. The 16- and 32-bit negatives stop one short of MinValue, which keeps each range
		// symmetric around zero.
		return new SimpleTypes {
			BoolTrue = true,
			BoolFalse = false,
			I16Zero = 0,
			I16PosHuge = 32767, // Int16.MaxValue
			I16NegHuge = -32767, // Int16.MinValue is -32768. http://www.objc.io/issue-7/type-safety.html
			I32Zero = 0,
			I32PosHuge = Int32.MaxValue,
			I32NegHuge = -2147483647, // Int32.MinValue is -2147483648. http://www.objc.io/issue-7/type-safety.html
			I64Zero = 0,
			I64PosHuge = 9007199254740991, // Int64.MaxValue is 9223372036854775807. http://ecma262-5.com/ELS5_HTML.htm#Section_8.5
			I64NegHuge = -9007199254740991, // Int64.MinValue is -9223372036854775808. http://ecma262-5.com/ELS5_HTML.htm#Section_8.5
			DoubleZero = 0.0,
			DoublePosOneThird = 1.0/3.0,
			DoubleNegOneThird = -1.0/3.0,
			DoublePosHuge = 9007199254740991.0,  // C# Double.MaxValue is 1.7976931348623157E+308. http://www.objc.io/issue-7/type-safety.html
			DoubleNegHuge = -9007199254740991.0,  // C# Double.MinValue is -1.7976931348623157E+308. http://www.objc.io/issue-7/type-safety.html
			StringEmpty = String.Empty,
			StringFooBar = "FooBar"
		};
	}

	private static void VerifySimpleTypes(SimpleTypes t)
	{
		bool expectedBool = true;
		Assert.True(t.BoolTrue == expectedBool);
		Assert.True(! t.BoolFalse);
		Assert.True(t.I16Zero == 0);
		Assert.True(t.I16PosHuge == 32767); // Int16.MaxValue
		Assert.True(t.I16NegHuge == -32767); // Int16.MinValue is -32768. http://www.objc.io/issue-7/type-safety.html
		Assert.True(t.I32Zero == 0);
		Assert.True(t.I32PosHuge == Int32.MaxValue);
		Assert.True(t.I32NegHuge == -2147483647); // Int32.MinValue is -2147483648. http://www.objc.io/issue-7/type-safety.html
		Assert.True(t.I64Zero == 0);
		Assert.True(t.I64PosHuge == 9007199254740991); // Int64.MaxValue is 9223372036854775807. http://ecma262-5.com/ELS5_HTML.htm#Section_8.5
		Assert.True(t.I64NegHuge == -9007199254740991); // Int64.MinValue is -9223372036854775808. http://ecma262-5.com/ELS5_HTML.htm#Section_8.5
		Assert.True(t.DoubleZero == 0.0);
		// Exact equality on doubles: 1.0/3.0 is computed the same way in MakeSimpleTypes, so this
		// passes only if the value arrives with every bit unchanged, not rounded through shorter
		// text.
		Assert.True(t.DoublePosOneThird == (1.0/3.0));
		Assert.True(t.DoubleNegOneThird == (-1.0/3.0));
		Assert.True(t.DoublePosHuge == 9007199254740991.0); // C# Double.MaxValue is 1.7976931348623157E+308. http://www.objc.io/issue-7/type-safety.html
		Assert.True(t.DoubleNegHuge == -9007199254740991.0); // C# Double.MinValue is -1.7976931348623157E+308. http://www.objc.io/issue-7/type-safety.html
		Assert.True(t.StringEmpty == String.Empty);
		Assert.True(t.StringFooBar == "FooBar");
	}
}
