/*
 * Unit tests, with no scene built, of Helper's parsing, formatting, text, array, shuffle,
 * comparer, date-packing and box-collider methods, plus the JSON parser and XMLNode path lookup.
 * The collider test makes its own GameObjects and destroys them in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Blocksters.Terrain;
using Syravia.BlockWorld;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void ParseEnumIgnoresCaseAndParseColorKnowsNames()
	{
		Assert.Equal(WorldMode.Mode_Creative, Helper.ParseEnum<WorldMode>("mode_CREATIVE"));
		Assert.Throws<ArgumentException>(() => Helper.ParseEnum<WorldMode>("Flying"));
		Assert.Throws<ArgumentNullException>(() => Helper.ParseEnum<WorldMode>(null));
		// The first call builds the table; an unknown name gives white then and after.
		Assert.Equal(Color.white, Helper.ParseColor("pink"));
		Assert.Equal(Color.red, Helper.ParseColor("red"));
		Assert.Equal(Color.gray, Helper.ParseColor("grey"));
		Assert.Equal(Color.white, Helper.ParseColor("pink"));
	}

	[Fact]
	public void NumbersTruncateAndFormat()
	{
		// Invariant culture makes the expected strings use a dot as the decimal separator.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.Equal(3.14, Helper.Truncate(3.14159, 2));
		// FormatDouble writes 12.345 to two places as 12.35 and writes 0.5 without its leading
		// zero.
		Assert.Equal("12.35", Helper.FormatDouble(12.345, 2));
		Assert.Equal(".5", Helper.FormatDouble(0.5, 2));
		// FormatValue puts a plus sign on positive values; by these cases 2.5 keeps its decimal
		// while -2.6 becomes a whole -3, and a third argument of false drops the sign.
		Assert.Equal("+0.4", Helper.FormatValue(0.4f));
		Assert.Equal("-0.4", Helper.FormatValue(-0.4f));
		Assert.Equal("+2.5", Helper.FormatValue(2.5f));
		Assert.Equal("-3", Helper.FormatValue(-2.6f));
		Assert.Equal("3", Helper.FormatValue(3f, 0, false));
		Assert.Equal("+25%", Helper.FormatPercent(0.25f));
		Assert.Equal("-25.6%", Helper.FormatPercent(-0.256f, 1));
		Assert.Equal("50%", Helper.FormatPercent(0.5f, 0, false));
	}

	[Fact]
	public void TextTrimsAndCutsAtFirstMatch()
	{
		Assert.Equal("ab c", Helper.TrimText("\r\n\t ab c \n"));
		Assert.Equal("", Helper.TrimText(null));
		// Everything from the first "=" on is dropped; a separator at the start leaves "", and no
		// separator leaves the text whole.
		Assert.Equal("key", Helper.ReplaceAfter("key=value=x", "="));
		Assert.Equal("", Helper.ReplaceAfter("=x", "="));
		Assert.Equal("abc", Helper.ReplaceAfter("abc", "="));
	}

	[Fact]
	public void ArraysFloatsVectorsAndBlocks()
	{
		Assert.Equal(new[] { 1, 2, 3 }, Helper.AppendArray(new[] { 1, 2 }, new[] { 3 }));
		Assert.True(Helper.ArrayNull<int>(null));
		Assert.True(Helper.ArrayNull(new int[0]));
		Assert.False(Helper.ArrayNull(new[] { 1 }));
		Assert.True(Helper.Approximately(1f, 1.05f, 0.1f));
		Assert.True(Helper.Approximately(1.05f, 1f, 0.1f));
		// A difference equal to the tolerance (1 against 1.5 with 0.5) is not approximate, in
		// either order, while 0.05 within 0.1 is.
		Assert.False(Helper.Approximately(1f, 1.5f, 0.5f));
		Assert.False(Helper.Approximately(1.5f, 1f, 0.5f));
		// Each coordinate is rounded down: -0.5 gives -1 and 1.9 gives 1.
		var cell = Helper.Convert(new Vector3(-0.5f, 1.9f, 2f));
		Assert.Equal((-1, 1, 2), (cell.X, cell.Y, cell.Z));
		Assert.Same(BlockTypes.Acid, Helper.GetBlock(BlockTypes.Acid).type);
		Assert.Same(BlockTypes.None, Helper.NoneBlock.type);
	}

	[Fact]
	public void ShuffleKeepsItemsAndAnySlotMayStay()
	{
		var original = Enumerable.Range(0, 10).ToList();
		var firsts = new HashSet<int>();
		// Each value comes first with chance 1/10 per run, so a value never coming first in 300
		// runs has odds near 0.9^300, about 2e-14.
		for (int n = 0; n < 300; n++)
		{
			var list = original.ToList();
			Helper.Shuffle(list);
			Assert.Equal(original, list.OrderBy(i => i));
			firsts.Add(list[0]);
			list = original.ToList();
			Helper.Shuffle(list, 1);
			// With a second argument of 1, at most two slots differ from the sorted start, as
			// after one exchange.
			Assert.True(list.Where((v, i) => v != i).Count() <= 2);
		}
		Assert.Equal(original, firsts.OrderBy(i => i));
		Assert.Throws<ArgumentOutOfRangeException>(() => Helper.Shuffle(original.ToList(), 11));
	}

	[Fact]
	public void DuplicateKeyComparerKeepsEqualKeys()
	{
		var sorted = new SortedList<int, string>(new Helper.DuplicateKeyComparer<int>());
		sorted.Add(2, "b");
		sorted.Add(1, "a");
		sorted.Add(2, "c");
		Assert.Equal(new[] { 1, 2, 2 }, sorted.Keys);
		// The comparer never reports equal keys, so SortedList keeps both 2s, and for the same
		// reason a lookup of 2 finds nothing.
		Assert.False(sorted.ContainsKey(2));
	}

	[Fact]
	public void DatesAndTimesPackIntoInts()
	{
		Assert.Equal(1036531, Helper.SerializeDate(new DateTime(2024, 3, 15)));
		Assert.Equal(new DateTime(2024, 3, 15), Helper.DeserializeDate(1036531));
		Assert.Equal(62893, Helper.SerializeTime(new DateTime(1, 1, 1, 13, 45, 30)));
		Assert.Equal(new DateTime(2024, 3, 15, 13, 45, 30), Helper.DeserializeDateTime(1036531, 62893));
		var last = new DateTime(4095, 12, 31, 23, 59, 59);
		Assert.Equal(last, Helper.DeserializeDateTime(Helper.SerializeDate(last), Helper.SerializeTime(last)));
		Assert.Throws<ArgumentOutOfRangeException>(() => Helper.DeserializeDate(0));
	}

	[Fact]
	public void BoxCollidersMeasureGapsPerAxis()
	{
		var a = new GameObject("BoxA").AddComponent<BoxCollider>();
		a.size = new Vector3(6, 6, 6);
		var b = new GameObject("BoxB").AddComponent<BoxCollider>();
		b.center = new Vector3(1, 0, 0);
		b.size = new Vector3(4, 4, 4);
		b.transform.localScale = new Vector3(2, 2, 2);
		try
		{
			// Centres 10 apart, half sizes 3 and 4.
			b.transform.position = new Vector3(8, 0, 0);
			// B's world centre is its position plus the scaled centre, 8 + 1 × 2 = 10, and its
			// half size is 4 × 2 / 2 = 4, so the x gap is 10 − 3 − 4 = 3.
			Assert.Equal(3f, Helper.Distance(a, b));
			Assert.Equal(3f, Helper.Distance2D(a, b));
			Assert.False(Helper.IsColliding(a, b));
			Assert.False(Helper.IsColliding2D(a, b));
			b.transform.position = new Vector3(5, 0, 0);
			// At 5 the centre is 7 and the gap is 7 − 3 − 4 = 0: touching counts as colliding.
			Assert.True(Helper.IsColliding(a, b));
			Assert.Equal(0f, Helper.Distance(a, b));
			b.transform.position = new Vector3(5, 0, 20);
			Assert.False(Helper.IsColliding(a, b));
			Assert.True(Helper.IsColliding2D(a, b));
			// The x gap is 0 and the z gap is 20 − 3 − 4 = 13; the 2D checks leave z out, so they
			// see a touch.
			Assert.Equal(13f, Helper.Distance(a, b));
			Assert.Equal(0f, Helper.Distance2D(a, b));
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(a.gameObject);
			UnityEngine.Object.DestroyImmediate(b.gameObject);
		}
	}

	[Fact]
	public void ParseJSONReadsEveryValueAsString()
	{
		// Every scalar, even the unquoted 2 and 5, comes back as a string; objects become
		// Hashtables and arrays ArrayLists.
		var json = JSON.ParseJSON("{\"name\":\"Steve\",\"stats\":{\"hp\":\"10\",\"lvl\":2},\"tags\":[\"a\",\"b\"],\"e\":\"\",\"n\":5}");
		Assert.Equal("Steve", json["name"]);
		var stats = (Hashtable) json["stats"];
		Assert.Equal("10", stats["hp"]);
		Assert.Equal("2", stats["lvl"]);
		Assert.Equal(new[] { "a", "b" }, ((ArrayList) json["tags"]).Cast<string>());
		Assert.Equal("", json["e"]);
		Assert.Equal("5", json["n"]);
		Assert.Equal(5, json.Count);
	}

	[Fact]
	public void ParseJSONStoresNothingAfterNestedClose()
	{
		// Newlines between items and after a nested close add no extra entry, so the list has
		// exactly 2.
		var list = (ArrayList) JSON.ParseJSON("{\"list\": [\n {\"a\":\"1\"},\n {\"b\":\"2\"}\n ]\n}")["list"];
		Assert.Equal(2, list.Count);
		Assert.Equal("2", ((Hashtable) list[1])["b"]);
		var json = JSON.ParseJSON("{\"s\":\"x\",\"o\":{\"k\":\"v\"}}");
		Assert.Equal(2, json.Count);
		Assert.Equal("v", ((Hashtable) json["o"])["k"]);
	}

	// As the parser builds it: every child tag sits in a list, so a path names a tag, then an index.
	static XMLNode Quest()
	{
		var steps = new XMLNodeList();
		foreach (var id in new[] { "#start", "#end" })
			steps.Add(new XMLNode { ["id"] = id });
		var quest = new XMLNodeList { new XMLNode { ["title"] = "Tutorial", ["step"] = steps } };
		return new XMLNode { ["quest"] = quest };
	}

	[Fact]
	public void XMLNodeWalksPathsThroughLists()
	{
		var root = Quest();
		Assert.Equal("Tutorial", root.GetValue("quest>0>title"));
		Assert.Equal("#end", root.GetValue("quest>0>step>1>id"));
		Assert.Equal("#start", root.GetNode("quest>0>step>0").GetValue("id"));
		Assert.Equal(2, root.GetNodeList("quest>0>step").Count);
	}

	[Fact]
	public void XMLNodeStopsAtValueAndAnswersNullForMissingKey()
	{
		var root = Quest();
		// A path that goes on past a string value returns that value.
		Assert.Equal("Tutorial", root.GetValue("quest>0>title>text"));
		Assert.Null(root.GetValue("quest>0>author"));
		Assert.Null(root.GetNode("journal"));
		Assert.Null(root.GetValue("quest>0>step>0>npc"));
	}
}
